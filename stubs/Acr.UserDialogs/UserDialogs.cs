// Stand-in for Acr.UserDialogs (Acr.UserDialogs.UserDialogs / IUserDialogs).
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        /// <summary>
        /// Settable by the host or a test; the default answers through the delegates of UserDialogsImpl.
        /// </summary>
        public static IUserDialogs Instance { get; set; } = new UserDialogsImpl();
    }

    public interface IUserDialogs
    {
        IDisposable Toast(ToastConfig config);
        Task AlertAsync(string message, string title = null, string okText = null);
        Task AlertAsync(AlertConfig config);
        IDisposable Confirm(ConfirmConfig config);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        IDisposable ActionSheet(ActionSheetConfig config);
        IDisposable DatePrompt(DatePromptConfig config);
        IDisposable TimePrompt(TimePromptConfig config);
        IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true);
        void HideLoading();
    }
}
