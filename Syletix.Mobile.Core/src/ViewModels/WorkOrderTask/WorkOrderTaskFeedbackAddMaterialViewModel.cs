/*
 * A modal editor for one material (supply) line of a work order task. Prepare copies an existing
 * supply's values into the text fields, or starts a new supply marked IsNew. FindSupplyCommand
 * lets the user pick a supply for the task's asset through the entity finder. SaveCommand checks
 * the text fields, writes them back into the same supply object, turns a total cost into a unit
 * cost when consumption is known, and closes the view returning that object, while Close returns
 * no result.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SyleBex.ViewModel;
using MvvmCross.ViewModels;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackAddMaterialViewModel : BaseViewModel<WorkOrderTaskAddSupplyDto, WorkOrderTaskSupplyDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly ISupplyService _supplyService;
        private List<WorkOrderTaskSupplyDto> _supplies;
        private WorkOrderTaskSupplyDto _supply;
        private AssetDto _asset;
        /// <summary>
        /// When true, SaveCommand requires Consumed to be filled in and non-zero; when false,
        /// Consumed is optional.
        /// </summary>
        private bool _hasRealizationDate;

        public SupplyDto SelectedSupply { get; set; }
        public string Necessary { get; set; }
        public string Consumed { get; set; }
        public string Cost { get; set; }
        /// <summary>
        /// When true, the Cost field holds the total cost of the line rather than the unit cost,
        /// and SaveCommand splits it back into a unit cost.
        /// </summary>
        public bool Total { get; set; }
        public bool CanEdit { get; set; }

        public WorkOrderTaskFeedbackAddMaterialViewModel(IMvxNavigationService navigationService, ISupplyService supplyService)
        {
            _navigationService = navigationService;
            _supplyService = supplyService;
        }

        public override void Prepare(WorkOrderTaskAddSupplyDto parameter)
        {
            _supply = parameter.Supply;
            _supplies = parameter.Supplies;
            _asset = parameter.Asset;
            _hasRealizationDate = parameter.HasRealizationDate;
            // Editing is allowed only if the first task is editable and either needs no
            // authorization or has an authorization that is set and true; a null authorization
            // blocks editing. Only Tasks[0] is read, so Tasks needs at least one element.
            CanEdit = parameter.Tasks[0].CanEdit && (!parameter.Tasks[0].WithAuthorization || (parameter.Tasks[0].WithAuthorization && parameter.Tasks[0].Authorization.HasValue && parameter.Tasks[0].Authorization.Value));

            if (_supply != null)
            {
                SelectedSupply = _supply.Supply;
                Necessary = _supply.Necessary.ToString();
                Consumed = _supply.Consumed.ToString();
                // Example: with TotalCost 50 and Cost 5 the field shows 50 and Total is true; with
                // TotalCost 0 it shows Cost and Total is false.
                Cost = _supply.TotalCost > 0 ? _supply.TotalCost.ToString() : _supply.Cost.ToString();
                Total = _supply.TotalCost > 0;
            }
            else
            {
                // The IsNew flag makes SaveCommand skip the check against NecessaryOriginal.
                _supply = new WorkOrderTaskSupplyDto
                {
                    IsNew = true
                };
            }

            // The properties are plain auto-properties without change notification, so the view is
            // refreshed once after they are all set.
            RaiseAllPropertiesChanged();
        }

        public ICommand FindSupplyCommand => new MvxAsyncCommand(async () =>
        {
            // When editing is not allowed, the command does nothing.
            if (CanEdit)
            {
                var supplies = await ResponseBuilder.ExecuteAsync(() => _supplyService.GetSupplies(_asset.Id));
                // The finder gets every supply of the asset, plus the non-tool supplies already on
                // the task as its second list.
                var newSupplies = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
               new EntityFinderOptions(supplies.Select(x => x as EntityDto).ToList(), _supplies.Where(x => !x.Supply.IsTool).Select(y => y.Supply as EntityDto).ToList()));
                // The last entry returned wins. A null or empty result, or an entry that is not a
                // SupplyDto, sets SelectedSupply to null.
                SelectedSupply = newSupplies?.LastOrDefault() as SupplyDto;
                await RaisePropertyChanged(() => SelectedSupply);
            }
        });

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (SelectedSupply == null)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Material));
                        return;
                    }

                    try
                    {
                        // Double.Parse uses the current culture. Text that is not a number throws,
                        // and the catch below reports it as an empty-field error.
                        if (string.IsNullOrEmpty(Necessary) || Double.Parse(Necessary) == 0)
                        {
                            await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldLesserEqual0Error, AppResources.Necessary));
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Necessary));
                        return;
                    }
                    
                    // An existing line cannot lower Necessary below its original value. For
                    // example, with an original of 4, entering 3 shows the error. The parse here
                    // cannot fail because the text was already checked above.
                    if (!_supply.IsNew && Double.Parse(Necessary) < _supply.NecessaryOriginal)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.NecessaryFieldError, _supply.NecessaryOriginal));
                        return;
                    }

                    try
                    {
                        if (_hasRealizationDate)
                        {
                            if (string.IsNullOrEmpty(Consumed) || Double.Parse(Consumed) == 0)
                            {
                                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldLesserEqual0Error, AppResources.Consumed));
                                return;
                            }
                        }
                        else if (!string.IsNullOrEmpty(Consumed))
                        {
                            // The result is thrown away; this parse only checks that the optional
                            // text is a valid number.
                            Double.Parse(Consumed);
                        }
                    }
                    catch (Exception)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Consumed));
                        return;
                    }

                    try
                    {
                        // The cost may be blank; a failed parse is shown as an empty-field error.
                        if (!string.IsNullOrEmpty(Cost))
                        {
                            Double.Parse(Cost);
                        }
                    }
                    catch (Exception)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Cost));
                        return;
                    }

                    _supply.Supply = SelectedSupply;
                    _supply.Necessary = !string.IsNullOrEmpty(Necessary) ? Double.Parse(Necessary) : 0;
                    // A blank Consumed keeps the previous value, which can be null on a new line,
                    // while blank Necessary and Cost fall back to 0.
                    _supply.Consumed = !string.IsNullOrEmpty(Consumed) ? Double.Parse(Consumed) : _supply.Consumed;
                    _supply.Cost = !string.IsNullOrEmpty(Cost) ? Double.Parse(Cost) : 0;
                    // Example: a Cost field of 50 in total mode with Consumed 10 gives TotalCost
                    // 50 and Cost 5. If Consumed is null or 0, Cost stays 50.
                    if (Total)
                    {
                        _supply.TotalCost = _supply.Cost;
                        if (_supply.Consumed != null && _supply.Consumed > 0)
                        {
                            _supply.Cost = _supply.TotalCost / _supply.Consumed.Value;
                        }
                    }
                    else
                    {
                        // In unit-cost mode TotalCost is cleared, so a later Prepare shows Cost
                        // and leaves Total false.
                        _supply.TotalCost = 0;
                    }

                    await _navigationService.Close(this, _supply);
                });
            }
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Closes the view without returning a supply.
                    await _navigationService.Close(this);
                });
            }
        }
    }
}
