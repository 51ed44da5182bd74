/*
 * Edits the consumed amount of one checklist supply and returns the same supply object to the
 * caller. Prepare shows the current amount as text, or empty when none is set. SaveCommand parses
 * the text and, on success, updates Consumed, Necessary and Cost before closing with that object.
 * Close leaves without a result.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;

namespace Syletix.Mobile.Core.ViewModels.Checklist
{
    public class ChecklistSupplyViewModel : BaseViewModel<ChecklistSupplyDto, ChecklistSupplyDto>
    {
        private readonly IMvxNavigationService _navigationService;
        public ChecklistSupplyDto Supply;

        public string Consumed { get; set; }
          
        public ChecklistSupplyViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(ChecklistSupplyDto parameter)
        {
            Supply = parameter;
            // A missing amount shows as an empty field. A present one is formatted with the
            // current culture.
            Consumed = parameter.Consumed.HasValue ? parameter.Consumed.Value.ToString() : "";
            this.RaiseAllPropertiesChanged();
        }

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    double consumed;
                    // An empty field and unparsable text such as "abc" both get the same
                    // empty-field message. Parsing uses the current culture, so the decimal
                    // separator follows the device settings.
                    if (string.IsNullOrEmpty(Consumed) || !double.TryParse(Consumed, out consumed))
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Consumed));
                    }
                    else
                    {
                        // The fields are written only after a successful parse. For example, "3.5"
                        // under a culture that uses a point gives Consumed 3.5, Necessary 3.5 and
                        // Cost 0.
                        Supply.Consumed = consumed;
                        Supply.Necessary = Supply.Consumed.Value;
                        Supply.Cost = 0;

                        await _navigationService.Close(this, Supply);
                    }
                });
            }
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Leaves without a result. Because SaveCommand writes fields only after
                    // validation, Supply is unchanged on this path.
                    await _navigationService.Close(this);
                });
            }
        }
    }
}
