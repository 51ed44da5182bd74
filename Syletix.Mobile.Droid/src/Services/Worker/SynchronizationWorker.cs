using Android.Content;
using AndroidX.Work;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Droid.Services.Worker
{
    public class SynchronizationWorker : AndroidX.Work.Worker
    {
        private const string UniqueId = "SynchronizationWorker";

        public SynchronizationWorker(Context context, WorkerParameters parameters) : base(context, parameters)
        {
            
        }

        public override ListenableWorker.Result DoWork()
        {
            // Workers can run without any activity being started, so MvvmCross must be set up
            // before IoC resolves the service.
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            Task<bool> task = Task.Run(async () => {
                return await Mvx.IoCProvider.Resolve<ISynchronizationService>().Synchronize(true);
            });
            // The result of Synchronize is not checked; the work is always reported as done.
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
            // The first sync waits 30 minutes after scheduling and then repeats every 30 minutes,
            // with 5 minutes of flex.
            var periodicWorkRequest = new PeriodicWorkRequest.Builder(typeof(SynchronizationWorker), TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(5))
                .SetInitialDelay(30, Java.Util.Concurrent.TimeUnit.Minutes)
                .SetConstraints(constraints)
                .SetBackoffCriteria(BackoffPolicy.Exponential, 1, Java.Util.Concurrent.TimeUnit.Minutes)
                .Build();
            WorkManager.GetInstance(Platform.AppContext)
                .EnqueueUniquePeriodicWork(UniqueId, ExistingPeriodicWorkPolicy.Replace, periodicWorkRequest as PeriodicWorkRequest);
        }
    }

}
