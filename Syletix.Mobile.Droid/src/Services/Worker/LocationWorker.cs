using Android.Content;
using AndroidX.Core.Content;
using AndroidX.Work;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Droid.Services.Worker
{
    public class LocationWorker : AndroidX.Work.Worker
    {
        private const string UniqueId = "LocationWorker";

        public LocationWorker(Context context, WorkerParameters parameters): base(context, parameters)
        {
        }

        /// <summary>
        /// Runs on a WorkManager background thread, so blocking on the async work here does not
        /// freeze the UI.
        /// </summary>
        public override ListenableWorker.Result DoWork()
        {
            // WorkManager can start the process without any activity, so MvvmCross must be set
            // up before IoC resolves the services.
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            Task task = Task.Run(async () => {
                if (PermissionChecker.CheckSelfPermission(ApplicationContext, global::Android.Manifest.Permission.AccessFineLocation) == (int)global::Android.Content.PM.Permission.Granted)
                {
                    var user = await Mvx.IoCProvider.Resolve<IUserService>().Get().ConfigureAwait(false);
                    // A missing LocationUpdateTime option counts as "False". Once sharing is
                    // off or permission is gone, the periodic job cancels itself.
                    if (user is not null && bool.Parse(user.MobileOptions.FirstOrDefault(o => o.OptionId == Core.Infraestructure.Services.Models.User.OptionMobile.LocationUpdateTime)?.Value ?? "False"))
                        await Mvx.IoCProvider.Resolve<IStaffService>().SendLocation(true);
                    else
                        WorkManager.GetInstance(Platform.AppContext).CancelUniqueWork(UniqueId);
                }
                else
                {
                    WorkManager.GetInstance(Platform.AppContext).CancelUniqueWork(UniqueId);
                }
            });
            // The worker returns success even when the task failed, so the backoff policy is never
            // used.
            Task.WaitAll(task);
            return Result.InvokeSuccess();
        }

        public static void Schedule()
        {
            var constraints = new Constraints.Builder()
                .SetRequiredNetworkType(NetworkType.Connected)
                .SetRequiresBatteryNotLow(false)
                .SetRequiresCharging(false)
                .SetRequiresDeviceIdle(false)
                .Build();
            // Runs every 10 minutes, at some point within the last 5 minutes of each period;
            // WorkManager does not allow periods shorter than 15 minutes and will lengthen this
            // one.
            var periodicWorkRequest = new PeriodicWorkRequest.Builder(typeof(LocationWorker), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(5))
                .SetConstraints(constraints)
                .SetBackoffCriteria(BackoffPolicy.Exponential, 1, Java.Util.Concurrent.TimeUnit.Minutes)
                .Build();
            // Replace swaps any existing job with this name for the new request, so calling
            // Schedule again never leaves two jobs running.
            WorkManager.GetInstance(Platform.AppContext)
                .EnqueueUniquePeriodicWork(UniqueId, ExistingPeriodicWorkPolicy.Replace, periodicWorkRequest);
        }
    }
}
