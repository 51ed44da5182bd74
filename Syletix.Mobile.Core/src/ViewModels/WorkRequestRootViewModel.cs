/*
 * Builds the tabbed screen for one work request passed in by navigation: Prepare stores the
 * request and sets the title, and the command later opens a main tab plus up to three optional
 * tabs. The command loads the current user and three field configurations, each looked up by the
 * request's category when it has one or by the work request menu otherwise. It then sets the
 * request's edit flags and navigates to each tab the configurations allow. Prepare must run before
 * the command, which reads WorkRequest. A RootTabMessage closes the screen.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Localization;
using Microsoft.Extensions.Logging;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using MvvmCross.Plugin.Messenger;
using Syletix.Mobile.Core.Messaging;
using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;

namespace Syletix.Mobile.Core.ViewModels
{
    public class WorkRequestRootViewModel : MvxNavigationViewModel<WorkRequestDto>
    {
        public string Title { get; set; }

        private readonly MvvmCross.Navigation.IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        private readonly IUserService _userService;
        private readonly IFieldConfigurationService _fieldConfigurationService;
        private readonly ICategoryService _categoryService;
        /// <summary>
        /// Held in a field so the messenger subscription lives as long as this view model.
        /// </summary>
        private readonly MvxSubscriptionToken _messageToken;

        private UserDto User { get; set; }

        public WorkRequestDto WorkRequest { get; set; }

        public WorkRequestRootViewModel(ILoggerFactory loggerFactory, IMvxNavigationService navigationService, IMvxMessenger messenger, IUserService userService, IFieldConfigurationService fieldConfigurationService, ICategoryService categoryService)
            : base(loggerFactory, navigationService)
        {
            _navigationService = navigationService;
            _messenger = messenger;
            _userService = userService;
            _fieldConfigurationService = fieldConfigurationService;
            _categoryService = categoryService;

            // Any RootTabMessage closes this screen; the message content is not inspected.
            _messageToken = _messenger.Subscribe<RootTabMessage>(OnRequestClose);
        }

        public override void Prepare(WorkRequestDto workRequest)
        {
            WorkRequest = workRequest;

            // A saved request with Id 5 and Number 120 gets the acronym followed by " #120"; a
            // null request or Id 0 gets the generic work request text.
            Title = (workRequest is object && workRequest.Id > 0) ? $"{AppResources.WRAcronym} #{workRequest.Number}" : AppResources.WorkRequest;
            // Title's setter raises no change notification, so the binding is told here.
            RaisePropertyChanged(() => Title);
        }

        private void OnRequestClose(RootTabMessage message)
        {
            _navigationService.Close(this);
        }

        /// <summary>
        /// The getter builds a new command on every read.
        /// </summary>
        public IMvxAsyncCommand<Action<bool, bool, bool>> ShowInitialViewModelsCommand => new MvxAsyncCommand<Action<bool, bool, bool>>(async viewCallback =>
        {
            // The rest of the command may resume off the calling context because of
            // ConfigureAwait(false).
            User = await _userService.Get().ConfigureAwait(false);

            // A category, when present, supplies field rules that replace the menu-wide defaults.
            var attachmentFieldConfiguration = this.WorkRequest.Category != null
                ? await _fieldConfigurationService.GetFieldByCategoryId(this.WorkRequest.Category.Id, Option.WRAttachments)
                : await _fieldConfigurationService.GetFieldByOptionMenu(OptionMenu.WorkRequest, Option.WRAttachments);

            var detailsFieldConfiguration = this.WorkRequest.Category != null
                ? await _fieldConfigurationService.GetFieldByCategoryId(this.WorkRequest.Category.Id, Option.WRDetails)
                : await _fieldConfigurationService.GetFieldByOptionMenu(OptionMenu.WorkRequest, Option.WRDetails);

            var commentsSolutionFieldConfiguration = this.WorkRequest.Category != null
                ? await _fieldConfigurationService.GetFieldByCategoryId(this.WorkRequest.Category.Id, Option.WRCommentsSolution)
                : await _fieldConfigurationService.GetFieldByOptionMenu(OptionMenu.WorkRequest, Option.WRCommentsSolution);

            // A request linked to a work order, such as WorkOrderId 42, is read-only whatever the
            // user's rights.
            WorkRequest.CanEdit = !WorkRequest.WorkOrderId.HasValue && User.CanEdit(OptionMenu.WorkRequest);
            // Details are editable only when the whole request is and the details field allows
            // editing.
            WorkRequest.CanEditDetails = WorkRequest.CanEdit && detailsFieldConfiguration.CanEdit;

            // The main tab is always opened first, so the optional tabs follow it in this order.
            await _navigationService.Navigate<WorkRequestViewModel, WorkRequestDto>(WorkRequest);

            if (detailsFieldConfiguration.CanView)
            {
                await _navigationService.Navigate<WorkRequestDetailsViewModel, WorkRequestDto>(WorkRequest);
            }

            if (attachmentFieldConfiguration.CanView)
            {
                await _navigationService.Navigate<WorkRequestAttachmentsViewModel, IAttachableEntityDto>(WorkRequest);
            }

            // Comments and solution are shown only for requests that already exist.
            if (!WorkRequest.IsNew && commentsSolutionFieldConfiguration.CanView)
            {
                await _navigationService.Navigate<WorkRequestCommentsSolutionViewModel, WorkRequestDto>(WorkRequest);
            }

            // Flags go in the order attachments, details, comments; the third repeats the
            // condition above, and a null callback is skipped.
            viewCallback?.Invoke(attachmentFieldConfiguration.CanView, detailsFieldConfiguration.CanView, (!WorkRequest.IsNew && commentsSolutionFieldConfiguration.CanView));
        });
    }
}
