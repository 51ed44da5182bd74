/*
 * Edits the start, end and details of one work order passed in on navigation, and returns the
 * updated order as the close result. Prepare splits each nullable DateTime into a date string
 * ("dd/MM/yyyy") and a time string ("HH:mm"). The picker and clear commands edit those strings.
 * SaveCommand joins each pair back into a DateTime, validates the pairs, writes them onto the
 * stored order and sends it to the work order service. All four strings use the invariant culture,
 * and an empty string means the value is unset.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.WorkOrder
{
    /// <summary>
    /// Receives a WorkOrderDto as its navigation parameter and returns a WorkOrderDto as its
    /// result.
    /// </summary>
    public class WorkOrderEditViewModel : BaseViewModel<WorkOrderDto, WorkOrderDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IWorkOrderService _workOrderService;
        private readonly ILabelService _labelService;

        /// <summary>
        /// The order received in Prepare; SaveCommand overwrites its StartDate, EndDate and Details
        /// and passes this same reference to the service and as the close result.
        /// </summary>
        private WorkOrderDto _workOrder;

        /// <summary>
        /// Plain auto-properties raise no change notification themselves, so every writer below
        /// calls RaisePropertyChanged or RaiseAllPropertiesChanged after assigning.
        /// </summary>
        public string StartDate { get; set; }

        public string StartTime { get; set; }

        public string EndDate { get; set; }

        public string EndTime { get; set; }

        public string Details { get; set; }

        /// <summary>
        /// Starts as an empty instance so that the Labels.StartDate and Labels.EndDate lookups in
        /// SaveCommand's alerts have an object to read before the label service has answered.
        /// </summary>
        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();

        public WorkOrderEditViewModel(IMvxNavigationService navigationService, IWorkOrderService workOrderService, ILabelService labelService)
        {
            _navigationService = navigationService;
            _workOrderService = workOrderService;
            _labelService = labelService;
        }

        public override void Prepare(WorkOrderDto workOrder)
        {
            // Loading runs as a notify task that is not awaited, so Prepare can return before the
            // labels arrive; _workOrder is assigned before the first await.
            MvxNotifyTask.Create(async () =>
            {
                _workOrder = workOrder;

                var labels = await _labelService.Get().ConfigureAwait(false);
                Labels = labels;

                // A missing StartDate or EndDate becomes empty strings for both its date and its
                // time, which is the same state the clear commands produce.
                StartDate = workOrder.StartDate.HasValue ? workOrder.StartDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : "";
                StartTime = workOrder.StartDate.HasValue ? workOrder.StartDate.Value.ToString("HH:mm", CultureInfo.InvariantCulture) : "";
                EndDate = workOrder.EndDate.HasValue ? workOrder.EndDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : "";
                EndTime = workOrder.EndDate.HasValue ? workOrder.EndDate.Value.ToString("HH:mm", CultureInfo.InvariantCulture) : "";
                Details = workOrder.Details;
                // One notification covers every property, since none of the assignments above
                // raised any.
                await RaiseAllPropertiesChanged();
            });
        }

        /// <summary>
        /// Seeds the date picker from the current text, or leaves it unset when the text is empty;
        /// ParseExact needs dd/MM/yyyy text, which is the form written by Prepare and by this
        /// callback.
        /// </summary>
        public System.Windows.Input.ICommand OnStartDatePickerCommand => new MvxCommand(() =>
        {
            var config = new DatePromptConfig
            {
                SelectedDate = string.IsNullOrEmpty(StartDate) ? (DateTime?)null : DateTime.ParseExact(StartDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    // Cancel leaves StartDate untouched.
                    if (result.Ok)
                    {
                        StartDate = result.SelectedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                        RaisePropertyChanged(() => StartDate);
                    }
                },
                IsCancellable = true
            };

            UserDialogs.Instance.DatePrompt(config);
        });

        public System.Windows.Input.ICommand OnStartTimePickerCommand => new MvxCommand(() =>
        {
            // TimeSpan.Parse reads the "HH:mm" text as hours and minutes, so "14:30" seeds the
            // picker with 14 hours 30 minutes.
            var config = new TimePromptConfig
            {
                SelectedTime = string.IsNullOrEmpty(StartTime) ? (TimeSpan?)null : TimeSpan.Parse(StartTime),
                Use24HourClock = true,
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        // For a TimeSpan, hh is the hours component rather than a 12-hour clock,
                        // so 14 hours 30 minutes is written back as "14:30", matching the HH:mm
                        // pattern that SaveCommand parses.
                        StartTime = string.Format("{0:hh\\:mm}", result.SelectedTime);
                        RaisePropertyChanged(() => StartTime);
                    }
                },
                IsCancellable = true
            };

            UserDialogs.Instance.TimePrompt(config);
        });

        /// <summary>
        /// Same flow as the start date picker, applied to EndDate.
        /// </summary>
        public System.Windows.Input.ICommand OnEndDatePickerCommand => new MvxCommand(() =>
        {
            var config = new DatePromptConfig
            {
                SelectedDate = string.IsNullOrEmpty(EndDate) ? (DateTime?)null : DateTime.ParseExact(EndDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        EndDate = result.SelectedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                        RaisePropertyChanged(() => EndDate);
                    }
                },
                IsCancellable = true
            };

            UserDialogs.Instance.DatePrompt(config);
        });

        /// <summary>
        /// Same flow as the start time picker, applied to EndTime.
        /// </summary>
        public System.Windows.Input.ICommand OnEndTimePickerCommand => new MvxCommand(() =>
        {
            var config = new TimePromptConfig
            {
                SelectedTime = string.IsNullOrEmpty(EndTime) ? (TimeSpan?)null : TimeSpan.Parse(EndTime),
                Use24HourClock = true,
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        EndTime = string.Format("{0:hh\\:mm}", result.SelectedTime);
                        RaisePropertyChanged(() => EndTime);
                    }
                },
                IsCancellable = true
            };

            UserDialogs.Instance.TimePrompt(config);
        });

        public IMvxAsyncCommand DeleteStartDateCommand => new MvxAsyncCommand(async () =>
        {
            // A 50 ms vibration gives feedback, then the field is set to the empty string that
            // SaveCommand reads as unset.
            Vibration.Vibrate(50);
            StartDate = "";
            await RaisePropertyChanged(() => StartDate);
        });

        public IMvxAsyncCommand DeleteStartDateTimeCommand => new MvxAsyncCommand(async () =>
        {
            Vibration.Vibrate(50);
            StartTime = "";
            await RaisePropertyChanged(() => StartTime);
        });

        public IMvxAsyncCommand DeleteEndDateCommand => new MvxAsyncCommand(async () =>
        {
            Vibration.Vibrate(50);
            EndDate = "";
            await RaisePropertyChanged(() => EndDate);
        });

        public IMvxAsyncCommand DeleteEndDateTimeCommand => new MvxAsyncCommand(async () =>
        {
            Vibration.Vibrate(50);
            EndTime = "";
            await RaisePropertyChanged(() => EndTime);
        });

        /// <summary>
        /// Closes with no result, so edits held only in the strings are dropped.
        /// </summary>
        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            DateTime? startDate = null;
            DateTime? endDate = null;

            // Rejects a save in which every field, including Details, is empty.
            if (string.IsNullOrEmpty(StartDate) && string.IsNullOrEmpty(StartTime) && string.IsNullOrEmpty(EndDate) && string.IsNullOrEmpty(EndTime) && string.IsNullOrEmpty(Details))
            {
                await UserDialogs.Instance.AlertAsync(AppResources.MustCompleteAField);
                return;
            }

            // Each date needs both halves. A date without a time, or a time without a date, aborts
            // with that field's label in the alert; the value stays null only when both halves are
            // empty.
            if (!string.IsNullOrEmpty(StartDate))
            {
                if (string.IsNullOrEmpty(StartTime))
                {
                    await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, Labels.StartDate));
                    return;
                }
                else
                {
                    // The two strings joined with a space must match "dd/MM/yyyy HH:mm" exactly; a
                    // time half of "14:30" becomes hour 14, minute 30 of the chosen day.
                    startDate = DateTime.ParseExact(StartDate + " " + StartTime, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
                }
            }
            else if (string.IsNullOrEmpty(StartDate) && !string.IsNullOrEmpty(StartTime))
            {
                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, Labels.StartDate));
                return;
            }
            else if (string.IsNullOrEmpty(StartDate) && string.IsNullOrEmpty(StartTime))
            {
                startDate = null;
            }

            // The end pair follows the same rules as the start pair.
            if (!string.IsNullOrEmpty(EndDate))
            {
                if (string.IsNullOrEmpty(EndTime))
                {
                    await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, Labels.EndDate));
                    return;
                }
                else
                {
                    endDate = DateTime.ParseExact(EndDate + " " + EndTime, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
                }
            }
            else if (string.IsNullOrEmpty(EndDate) && !string.IsNullOrEmpty(EndTime))
            {
                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, Labels.EndDate));
                return;
            }
            else if (string.IsNullOrEmpty(EndDate) && string.IsNullOrEmpty(EndTime))
            {
                endDate = null;
            }

            // Order is checked only when both ends are set; equal start and end values pass.
            if (startDate.HasValue && endDate.HasValue && startDate.Value > endDate.Value)
            {
                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.StartDateGreaterThanEndDateError, Labels.StartDate, Labels.EndDate));
                return;
            }

            // Fields are written only after every check has passed, so an aborted save leaves the
            // order as it was.
            _workOrder.StartDate = startDate;
            _workOrder.EndDate = endDate;
            _workOrder.Details = Details;

            await global::SyleBex.ViewModel.ResponseBuilder.ExecuteAsync(async () =>
            {
                await _workOrderService.Update(_workOrder);
                return true;
            }, true);

            // The edited order goes back as the close result to whoever navigated here.
            await _navigationService.Close(this, _workOrder);
        });
    }
}
