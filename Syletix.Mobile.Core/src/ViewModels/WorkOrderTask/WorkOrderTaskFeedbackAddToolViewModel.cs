/*
 * Lets the user pick a tool and a needed quantity for a work order task and returns the entry to
 * the page that opened it. Prepare either loads an existing entry into the fields or starts a
 * blank one. FindSupplyCommand loads the tools and fills SelectedSupply from a finder page.
 * SaveCommand checks both fields, writes them into that same entry object and closes with it as
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackAddToolViewModel : BaseViewModel<WorkOrderTaskAddSupplyDto, WorkOrderTaskSupplyDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly ISupplyService _supplyService;
        /// <summary>
        /// Entries already on the task. FindSupplyCommand reads the tool entries from this list, so
        /// it must not be null.
        /// </summary>
        private List<WorkOrderTaskSupplyDto> _supplies;
        /// <summary>
        /// Always set by Prepare. SaveCommand fills and returns this same object.
        /// </summary>
        private WorkOrderTaskSupplyDto _supply;

        #region Getter/Setter

        public SupplyDto SelectedSupply { get; set; }
        public string Necessary { get; set; }
        public bool CanEdit { get; set; }

        #endregion

        #region Construction/Initialization

        public WorkOrderTaskFeedbackAddToolViewModel(IMvxNavigationService navigationService,
            ISupplyService supplyService)
        {
            _navigationService = navigationService;
            _supplyService = supplyService;
        }

        public override void Prepare(WorkOrderTaskAddSupplyDto parameter)
        {
            _supply = parameter.Supply;
            _supplies = parameter.Supplies;

            // Only the first task is read, so Tasks must hold at least one item. Editing needs
            // that task to be editable and to need no authorization at all, whatever the
            // authorization value.
            CanEdit = parameter.Tasks[0].CanEdit && !parameter.Tasks[0].WithAuthorization;

            if (_supply != null)
            {
                SelectedSupply = _supply.Supply;
                // The quantity is held as text for the view and parsed back on save.
                Necessary = _supply.Necessary.ToString();
            }
            else
            {
                _supply = new WorkOrderTaskSupplyDto();
            }

            // Auto-properties raise no change events, so one refresh publishes the values set
            // above.
            RaiseAllPropertiesChanged();
        }

        #endregion

        #region Navigation

        public ICommand FindSupplyCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var items = await ResponseBuilder.ExecuteAsync(() =>
                    {
                        return _supplyService.GetTools();
                    });

                    // The finder gets every tool, plus the tools already on the task as a second
                    // list. The last returned item becomes the selection, and a null result or an
                    // item that is not a SupplyDto clears it.
                    var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(items.Select(x => (EntityDto)x).ToList(), _supplies.Where(x => x.Supply.IsTool == true).Select(y => (EntityDto)y.Supply).ToList()));

                    SelectedSupply = result?.LastOrDefault() as SupplyDto;

                    await RaisePropertyChanged(() => SelectedSupply);
                });
            }
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await _navigationService.Close(this);
                });
            }
        }
        #endregion

        #region Ok/Cancel

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if(SelectedSupply == null)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Tool));
                        return;
                    }
                    
                    // An empty quantity, zero, a negative value or text that is not a number is
                    // rejected.
                    if(string.IsNullOrEmpty(Necessary) || !double.TryParse(Necessary, out double necessaryValue) || necessaryValue <= 0)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldLesserEqual0Error, AppResources.Quantity));
                        return;
                    }

                    _supply.Supply = SelectedSupply;

                    // TryParse above already accepted this text, so this parse gives the same
                    // positive value.
                    _supply.Necessary = double.Parse(Necessary);

                    // The filled entry is this view model's result, while Close returns without
                    // one.
                    await _navigationService.Close(this, _supply);
                });
            }
        }

        #endregion
    }
}
