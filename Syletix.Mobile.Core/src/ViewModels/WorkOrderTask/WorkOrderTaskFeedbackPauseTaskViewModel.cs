/*
 * Lets the user choose between pausing and stopping a task and returns that choice to the caller.
 * Prepare builds two radio options, PAUSE at index 0 and STOP at index 1. The click commands and
 * the StateChanged index switch between them, clearing Reason and showing the reason field only
 * for pause. SaveCommand closes with the chosen state and reason, while Close returns nothing.
 */
using System;
using System.Collections.Generic;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackPauseTaskViewModel : BaseViewModel<Object, WorkOrderTaskFeedbackPauseTaskDto>
    {
        #region "Fields"
        private readonly IMvxNavigationService _navigationService;
        private readonly ILabelService _labelService;
        #endregion
        #region "Properties"
        public string Reason { get; set; }
        public bool ShowReason { get; set; }
        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();
        /// <summary>
        /// The order is fixed because StateChanged and the click commands rely on PAUSE at 0 and
        /// STOP at 1.
        /// </summary>
        private List<RadioButtonItem> _states { get; set; } = new List<RadioButtonItem>();
        private RadioButtonItem _selectedState { get; set; }
        #endregion

        #region "Constructors"
        public WorkOrderTaskFeedbackPauseTaskViewModel(IMvxNavigationService navigationService, ILabelService labelService)
        {
            _navigationService = navigationService;
            _labelService = labelService;
        }
        #endregion
        #region "Mvx"
        /// <summary>
        /// The parameter is ignored, and pause is the default selection.
        /// </summary>
        public override void Prepare(object parameter)
        {
            base.Prepare();
            _states.Add(new RadioButtonItem { Caption = AppResources.Pause, Value = "PAUSE" });
            _states.Add(new RadioButtonItem { Caption = AppResources.Stop, Value = "STOP" });
            _selectedState = _states[0];
            ShowReason = true;
            RaiseAllPropertiesChanged();
        }
        #endregion
        #region "Commands"
        public IMvxAsyncCommand PauseItemClickCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    _selectedState = _states[0];
                    ShowReason = true;
                    Reason = null;
                    await RaiseAllPropertiesChanged();
                });
            }
        }
        public IMvxAsyncCommand StopItemClickCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    _selectedState = _states[1];
                    ShowReason = false;
                    Reason = null;
                    await RaiseAllPropertiesChanged();
                });
            }
        }

        /// <summary>
        /// Gives the view the selection as an index. The getter maps PAUSE to 0 and anything else
        /// to 1. The setter indexes _states directly, so any value other than 0 or 1 throws.
        /// </summary>
        public int StateChanged
        {
            get
            {
                return _selectedState.Value == "PAUSE" ? 0 : 1;
            }
            set
            {
                // Switching state drops any typed reason. For example, setting 1 after typing a
                // pause reason leaves Reason null and hides the field.
                Reason = null;
                _selectedState = _states[value];
                ShowReason = value == 0;
                RaiseAllPropertiesChanged();
            }
        }

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Paused is true only for PAUSE, and Reason holds only what was typed since
                    // the last switch.
                    await _navigationService.Close(this, new WorkOrderTaskFeedbackPauseTaskDto
                    {
                        Paused = _selectedState.Value == "PAUSE",
                        Reason = Reason
                    });
                });
            }
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Closes without returning a result object, unlike SaveCommand.
                    await _navigationService.Close(this);
                });
            }
        }
        #endregion

    }
}
