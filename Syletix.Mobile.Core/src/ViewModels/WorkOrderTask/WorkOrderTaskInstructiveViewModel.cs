/*
 * Shows the instructions of a work-order task on a read-only screen. Prepare stores the tasks,
 * Initialize copies the first task's details into Instructive and refreshes the bindings, and
 * Close leaves the screen.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskInstructiveViewModel : BaseViewModel<WorkOrderTaskFeedbackDto>
    {
        #region Variables

        readonly IMvxNavigationService _navigationService;

        private IList<WorkOrderTaskDto> _workOrderTasks;

        #endregion

        #region Properties

        public String Instructive { get; set; }

        #endregion

        #region Constructor

        public WorkOrderTaskInstructiveViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(WorkOrderTaskFeedbackDto parameter)
        {
            _workOrderTasks = parameter.Tasks;
        }

        public override async Task Initialize()
        {
            // Relies on Prepare having stored a list with at least one task. Only the first task's
            // details are shown, however many tasks were passed.
            Instructive = _workOrderTasks[0].Task.Details;
            // Instructive raises no change event of its own, so every binding is refreshed after
            // it is set.
            await this.RaiseAllPropertiesChanged();
        }
        #endregion

        #region Commands

        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

        #endregion
    }
}
