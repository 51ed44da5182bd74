using Acr.UserDialogs;
using Syletix.Mobile.Core;
using Syletix.Mobile.Core.Infraestructure.Support;
using Syletix.Mobile.Core.Localization;
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace SyleBex.ViewModel
{
    /// <summary>
    /// Runs a view model's call to the services and shows its failure to the user as a toast
    /// instead of letting it escape; with showSuccess, a finished call that did not return false is
    /// confirmed too.
    /// </summary>
    public static class ResponseBuilder
    {
        public static async Task ExecuteAsync(Func<Task> action, bool showSuccess = false)
        {
            await ExecuteAsync(async () =>
            {
                await action();
                return true;
            }, showSuccess);
        }

        /// <summary>
        /// The action's result, or default(T) when it failed.
        /// </summary>
        public static async Task<T> ExecuteAsync<T>(Func<Task<T>> action, bool showSuccess = false)
        {
            try
            {
                var result = await action();
                if (showSuccess && !(result is false))
                {
                    UserDialogs.Instance.Toast(new ToastConfig(AppResources.Done).SetDuration(3000).SetBackgroundColor(Color.Black));
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex, "Request failed");
                UserDialogs.Instance.Toast(new ToastConfig(Utils.GetErrorMessage(ex)).SetDuration(3000).SetBackgroundColor(Color.Black));
                return default(T);
            }
        }
    }
}
