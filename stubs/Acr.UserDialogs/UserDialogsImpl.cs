// Stand-in for Acr.UserDialogs (the platform's UserDialogsImpl): toasts and alerts are kept, answers come from the host's delegates.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>
    /// A dialog that nobody answers (its delegate is not set) is dismissed: confirm gives false,
    /// the action sheet picks Cancel, the date and time prompts end with Ok = false.
    /// </summary>
    public class UserDialogsImpl : IUserDialogs
    {
        public List<ToastConfig> Toasts { get; } = new List<ToastConfig>();

        public List<AlertConfig> Alerts { get; } = new List<AlertConfig>();

        /// <summary>Called with each toast, after it is added to Toasts.</summary>
        public Action<ToastConfig> OnToast { get; set; }

        /// <summary>Called with each alert, after it is added to Alerts; the alert ends when it returns.</summary>
        public Action<AlertConfig> OnAlert { get; set; }

        /// <summary>The user's answer: true for OK.</summary>
        public Func<ConfirmConfig, bool> OnConfirm { get; set; }

        /// <summary>The option the user picks from config.Options (null for Cancel); its action runs.</summary>
        public Func<ActionSheetConfig, ActionSheetOption> OnActionSheet { get; set; }

        /// <summary>The date the user picks (null to cancel).</summary>
        public Func<DatePromptConfig, DateTime?> OnDatePrompt { get; set; }

        /// <summary>The time the user picks (null to cancel).</summary>
        public Func<TimePromptConfig, TimeSpan?> OnTimePrompt { get; set; }

        /// <summary>Called with the title when a loading indicator shows, and with null when it hides.</summary>
        public Action<string> OnLoading { get; set; }

        public virtual IDisposable Toast(ToastConfig config)
        {
            lock (Toasts)
                Toasts.Add(config);
            OnToast?.Invoke(config);
            return new Disposable(null);
        }

        public virtual Task AlertAsync(string message, string title = null, string okText = null)
            => AlertAsync(new AlertConfig { Message = message, Title = title, OkText = okText });

        public virtual Task AlertAsync(AlertConfig config)
        {
            lock (Alerts)
                Alerts.Add(config);
            OnAlert?.Invoke(config);
            return Task.CompletedTask;
        }

        public virtual Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            var config = new ConfirmConfig { Message = message, Title = title, OkText = okText, CancelText = cancelText };
            return Task.FromResult(OnConfirm?.Invoke(config) ?? false);
        }

        public virtual IDisposable Confirm(ConfirmConfig config)
        {
            config.OnAction?.Invoke(OnConfirm?.Invoke(config) ?? false);
            return new Disposable(null);
        }

        public virtual IDisposable ActionSheet(ActionSheetConfig config)
        {
            var option = OnActionSheet?.Invoke(config) ?? config.Cancel;
            option?.Action?.Invoke();
            return new Disposable(null);
        }

        public virtual IDisposable DatePrompt(DatePromptConfig config)
        {
            var date = OnDatePrompt?.Invoke(config);
            config.OnAction?.Invoke(new DatePromptResult(date.HasValue, date ?? config.SelectedDate ?? DateTime.Now));
            return new Disposable(null);
        }

        public virtual IDisposable TimePrompt(TimePromptConfig config)
        {
            var time = OnTimePrompt?.Invoke(config);
            config.OnAction?.Invoke(new TimePromptResult(time.HasValue, time ?? config.SelectedTime ?? DateTime.Now.TimeOfDay));
            return new Disposable(null);
        }

        public virtual IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true)
        {
            if (show)
                OnLoading?.Invoke(title);
            return new Disposable(HideLoading);
        }

        public virtual void HideLoading() => OnLoading?.Invoke(null);

        private sealed class Disposable : IDisposable
        {
            private readonly Action _onDispose;

            public Disposable(Action onDispose)
            {
                _onDispose = onDispose;
            }

            public void Dispose() => _onDispose?.Invoke();
        }
    }
}
