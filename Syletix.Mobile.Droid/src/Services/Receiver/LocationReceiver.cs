using System;
using System.Linq;
using Android.Content;
using AndroidX.Core.Content;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using MvvmCross;
using MvvmCross.Platforms.Android.Services;
using MvvmCross.ViewModels;

namespace Syletix.Mobile.Droid.Services.Receiver
{
    /// <summary>
    /// Fires every UPDATE_INTERVAL once ScheduleAlarm runs; sends the location only while fine
    /// location permission is granted and the user's option is true, otherwise it stops its own
    /// alarm.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [Obsolete("Use LocationWorker")]
    public class LocationReceiver 
        : MvxBroadcastReceiver
    {
        private static Android.App.AlarmManager _alarmManager;

        private static Android.App.PendingIntent _alarmIntent;

        /// <summary>
        /// Milliseconds: 600 * 1000 = 600000, ten minutes between reports.
        /// </summary>
        public const int UPDATE_INTERVAL = 600 * 1000;

        public override void OnReceive(
            Context context,
            Intent intent)
        {
            base.OnReceive(
                context,
                intent);

            MvxNotifyTask.Create(
                async () =>
                {
                    var permissionCheck = PermissionChecker.CheckSelfPermission(
                        context,
                        Android.Manifest.Permission.AccessFineLocation);

                    if (permissionCheck == Android.Content.PM.Permission.Granted)
                    {
                        var userService = Mvx.IoCProvider.Resolve<IUserService>();

                        var user = await userService
                            .Get()
                            .ConfigureAwait(false);

                        // A missing user or option is read as "False", so the report is skipped
                        // and the alarm cancelled.
                        var mobileOption = user?
                            .MobileOptions
                            .FirstOrDefault(o => o.OptionId == OptionMobile.LocationUpdateTime);

                        // bool.Parse throws on any value other than "True" or "False" in any
                        // casing.
                        if (bool.Parse(mobileOption?.Value ?? "False")) 
                        {
                            var staffService = Mvx.IoCProvider.Resolve<IStaffService>();

                            await staffService.SendLocation(true);
                        }
                        else 
                        {
                            // Turning the option off stops further alarms from this process;
                            // ScheduleAlarm must be called again to resume.
                            Cancel();
                        }
                    }
                    else 
                    {
                        Cancel();
                    }
                });
        }

        public static void Cancel() 
        {
            if (_alarmManager != null &&
                _alarmIntent != null)
            {
                try
                {
                    _alarmManager.Cancel(_alarmIntent);
                    // Only the manager is cleared, so a later Cancel call does nothing until
                    // ScheduleAlarm sets it again.
                    _alarmManager = null;
                }
                catch (Exception) 
                {

                }
            }
        }

        /// <summary>
        /// Must be set before ScheduleAlarm is called, since both the system service and the intent
        /// are built from it.
        /// </summary>
        public static Context ApplicationContext 
        { 
            get; 
            set; 
        }

        public static void ScheduleAlarm()
        {
            // Cancels the previous alarm first so repeated calls do not leave an older repeating
            // alarm running.
            if (_alarmManager != null)
            {
                Cancel();
            }

            _alarmManager = (Android.App.AlarmManager)ApplicationContext.GetSystemService(
                Context.AlarmService);
            var intent = new Intent(
                ApplicationContext,
                typeof(LocationReceiver)
            );

            intent.SetAction("SEND_LOCATION");

            _alarmIntent = Android.App.PendingIntent.GetBroadcast(
                ApplicationContext,
                0,
                intent,
                Android.App.PendingIntentFlags.Immutable
            );

            // A trigger time of 0 on the elapsed clock is already past, so the first broadcast
            // comes at the next opportunity and then about every ten minutes, batched by the
            // system.
            _alarmManager.SetInexactRepeating(
                Android.App.AlarmType.ElapsedRealtimeWakeup, 
                0,
                UPDATE_INTERVAL, 
                _alarmIntent
            );
        }
    }
}
