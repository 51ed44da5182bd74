/*
 * Hosts the tabbed feedback screen for work order tasks. Prepare stores the incoming data and
 * swaps its task list for clones. ShowInitialViewModelsCommand later opens one child view model
 * per tab, and all of them share the same WorkOrderTaskFeedback object. Tabs for instructions and
 * attachments open only in certain cases, and a callback tells the view which ones did. A
 * RootTabMessage subscription lets other code close the whole screen or set a MessageType the view
 * can bind to. Prepare must run before the command, because the command reads WorkOrderTaskData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Messaging;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackRootViewModel : MvxNavigationViewModel<WorkOrderTaskDataDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        private readonly IUserService _userService;
        /// <summary>
        /// MvvmCross messenger subscriptions last only while their token is referenced, so the
        /// token is kept in a field for the view model's lifetime.
        /// </summary>
        private readonly MvxSubscriptionToken _messageToken;
        private WorkOrderTaskDataDto _workOrderTaskFeedback;

        public WorkOrderTaskDataDto WorkOrderTaskData { get; set; }
        public MessageType MessageType { get; set; }

        public WorkOrderTaskFeedbackRootViewModel(ILoggerFactory loggerFactory,
            IMvxNavigationService navigationService,
            IMvxMessenger messenger,
            IUserService userService) : base(loggerFactory, navigationService)
        {
            ShowInitialViewModelsCommand = new MvxAsyncCommand<Action<bool, bool, bool>>(ShowInitialViewModels);
            _navigationService = navigationService;
            _messenger = messenger;
            _userService = userService;
            _messageToken = _messenger.Subscribe<RootTabMessage>(OnRequestMessage);
        }

        public override void Prepare(WorkOrderTaskDataDto workOrderTaskData)
        {
            WorkOrderTaskData = workOrderTaskData;

            // Replaces the task list with a new list built from each task's Clone() result; a
            // result that isn't a WorkOrderTaskDto becomes null through the 'as' cast.
            WorkOrderTaskData.WorkOrderTaskFeedback.Tasks = WorkOrderTaskData.WorkOrderTaskFeedback.Tasks
                .Select(x => x.Clone() as WorkOrderTaskDto).ToList();
        }

        private void OnRequestMessage(RootTabMessage message)
        {
            MessageType = message.Type;

            // Close navigates away from this view model, and the property change below is still
            // raised afterwards for every message type.
            if (message.Type == MessageType.Close)
            {
                _navigationService.Close(this);
            }

            RaisePropertyChanged(() => MessageType);
        }

        public IMvxAsyncCommand<Action<bool, bool, bool>> ShowInitialViewModelsCommand { get; }

        private Task ShowInitialViewModels(Action<bool, bool, bool> viewCallback)
        {
            var tasks = new List<Task>();

            var hiddenOption = WorkOrderTaskData.User.HiddenOptions.FirstOrDefault(x => x.Option == Option.WOLocalization);

            // Editing needs both the user's permission for OptionMenu.WorkOrderTask and exactly
            // one task. With three tasks and permission granted, the second line sets CanEdit to
            // false. Tasks[0] requires the list to hold at least one task.
            WorkOrderTaskData.WorkOrderTaskFeedback.Tasks[0].CanEdit = WorkOrderTaskData.User.CanEdit(OptionMenu.WorkOrderTask);
            WorkOrderTaskData.WorkOrderTaskFeedback.Tasks[0].CanEdit = WorkOrderTaskData.WorkOrderTaskFeedback.Tasks.Count == 1 && WorkOrderTaskData.WorkOrderTaskFeedback.Tasks[0].CanEdit;

            tasks.Add(_navigationService
                .Navigate<WorkOrderTaskFeedbackDetailsViewModel, WorkOrderTaskFeedbackDto>(
                    WorkOrderTaskData.WorkOrderTaskFeedback));

            // The instructive tab opens only when the first task has non-empty Details; the same
            // test supplies the callback's second argument.
            if (!string.IsNullOrEmpty(WorkOrderTaskData.WorkOrderTaskFeedback.Tasks[0].Task.Details))
            {
                tasks.Add(_navigationService
                    .Navigate<WorkOrderTaskInstructiveViewModel, WorkOrderTaskFeedbackDto>(WorkOrderTaskData
                        .WorkOrderTaskFeedback));
            }

            tasks.Add(_navigationService
                .Navigate<WorkOrderTaskFeedbackMaterialViewModel, WorkOrderTaskFeedbackDto>(WorkOrderTaskData
                    .WorkOrderTaskFeedback));

            tasks.Add(_navigationService
                .Navigate<WorkOrderTaskFeedbackToolViewModel, WorkOrderTaskFeedbackDto>(WorkOrderTaskData
                    .WorkOrderTaskFeedback));

            tasks.Add(_navigationService
                .Navigate<WorkOrderTaskFeedbackStaffViewModel, WorkOrderTaskFeedbackDto>(WorkOrderTaskData
                    .WorkOrderTaskFeedback));

            tasks.Add(_navigationService
                .Navigate<WorkOrderTaskFeedbackSpecialtyViewModel, WorkOrderTaskFeedbackDto>(WorkOrderTaskData
                    .WorkOrderTaskFeedback));

            // This tab opens only when there is exactly one task, and it receives that task as
            // IAttachableEntityDto instead of the whole feedback object.
            if (WorkOrderTaskData.WorkOrderTaskFeedback.Tasks.Count == 1)
            {
                tasks.Add(_navigationService
                    .Navigate<WorkOrderTaskFeedbackAttachmentsViewModel, IAttachableEntityDto>(
                        WorkOrderTaskData.WorkOrderTaskFeedback.Tasks[0]));
            }                            

            tasks.Add(_navigationService
                .Navigate<WorkOrderTaskFeedbackMapViewModel, WorkOrderTaskFeedbackDto>(WorkOrderTaskData.WorkOrderTaskFeedback));


            // The callback's first two flags match the optional tabs opened above: one task means
            // the attachments tab, and non-empty Details means the instructive tab.
            viewCallback?.Invoke(WorkOrderTaskData.WorkOrderTaskFeedback.Tasks.Count == 1,
                !string.IsNullOrEmpty(WorkOrderTaskData.WorkOrderTaskFeedback.Tasks[0].Task.Details), true);

            // All navigations were started above in order; the command completes only when every
            // one of them has finished.
            return Task.WhenAll(tasks);
        }
    }
}
