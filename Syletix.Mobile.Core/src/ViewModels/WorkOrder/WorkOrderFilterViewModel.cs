/*
 * Lets the user pick one of three work order filters, ALL, TODAY or DELAYED, and keeps the choice
 * in the "workOrderFilter" preference. Prepare builds the options and preselects the stored value,
 * falling back to ALL. SaveCommand stores the selected value and returns it as the close result,
 * while Close stores nothing and returns no result.
 */
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.WorkOrder
{
    public class WorkOrderFilterViewModel : BaseViewModel<object, string>
    {
        private readonly IMvxNavigationService _navigationService;

        public RadioButtonItem Filter { get; set; }

        public List<RadioButtonItem> FilterOptions { get; set; } = new List<RadioButtonItem>();

        public bool Initialized { get; set; }

        public WorkOrderFilterViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(object parameter)
        {
            base.Prepare();
            FilterOptions.Add(new RadioButtonItem { Caption = AppResources.All, Value = "ALL" });
            FilterOptions.Add(new RadioButtonItem { Caption = AppResources.WorkOrderFromToday, Value = "TODAY" });
            FilterOptions.Add(new RadioButtonItem { Caption = AppResources.WorkOrderDelayed, Value = "DELAYED" });

            // A stored value that matches no option selects the first option, ALL, instead of
            // leaving Filter null.
            Filter = FilterOptions.FirstOrDefault(f => f.Value == Preferences.Get("workOrderFilter", "ALL")) ?? FilterOptions[0];
            Initialized = true;
            RaiseAllPropertiesChanged();
        }

        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            // Written before closing, so the next Prepare preselects this value.
            Preferences.Set("workOrderFilter", Filter.Value);
            await _navigationService.Close(this, Filter.Value);
        });

        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });
    }
}
