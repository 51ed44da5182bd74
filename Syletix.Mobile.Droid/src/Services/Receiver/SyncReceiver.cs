using System;
using Android.App;
using Android.Content;
using AndroidX.Core.Content;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using MvvmCross;
using MvvmCross.Platforms.Android.Services;

namespace Syletix.Mobile.Droid.Services.Receiver
{
    /// <summary>
    /// Starts a synchronization on every alarm broadcast, with no permission or settings check.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [Obsolete("Use SynchronizationWorker")]
    public class SyncReceiver 
        : MvxBroadcastReceiver
    {
        private static Android.App.AlarmManager alarmMgr;

        private static PendingIntent alarmIntent;

        public const int NOTIFICATION_ID = 1;
        
        /// <summary>
        /// 1000 * 60 * 30 = 1800000 ms, thirty minutes between repeats.
        /// </summary>
        public const int IDLE_TIME_MS = 1000 * 60 * 30;

        public override void OnReceive(
            Context context,
            Intent intent)
        {
            base.OnReceive(context, intent);

            var syncService = Mvx.IoCProvider.Resolve<ISynchronizationService>();
            syncService.Synchronize(true, null);
        }
        
        public static Context ApplicationContext
        {
            get;
            set;
        }

        /// <summary>
        /// The milliseconds value only delays the first sync; later ones repeat every IDLE_TIME_MS.
        /// Zero means no alarm is scheduled.
        /// </summary>
        public static void ScheduleAlarm(int milliseconds)
        {
            if (milliseconds == 0)
            {
                return;
            }   

            alarmMgr = (Android.App.AlarmManager)ApplicationContext.GetSystemService(
                Context.AlarmService);
            var intent = new Intent(
                ApplicationContext, 
                typeof(SyncReceiver)
            );

            intent.SetAction("SYNC");

            // The same request code and intent are reused, so a repeated call replaces the earlier
            // alarm instead of adding another one.
            alarmIntent = Android.App.PendingIntent.GetBroadcast(
                ApplicationContext,
                0,
                intent,
                PendingIntentFlags.Immutable
            );

            alarmMgr.SetInexactRepeating(
                Android.App.AlarmType.ElapsedRealtimeWakeup, 
                Android.OS.SystemClock.ElapsedRealtime() + milliseconds, 
                IDLE_TIME_MS, alarmIntent
            );
        }
    }
}
