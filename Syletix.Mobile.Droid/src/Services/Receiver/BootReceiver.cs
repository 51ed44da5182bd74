using Android.App;
using Android.Content;

namespace Syletix.Mobile.Droid.Services.Receiver
{
    /// <summary>
    /// Exported so the system can deliver BOOT_COMPLETED to it; scheduled alarms are lost on reboot
    /// and are set again here.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true)]
    [IntentFilter(new[] { global::Android.Content.Intent.ActionBootCompleted })]
    public class BootReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // The context must be stored before ScheduleAlarm runs, because scheduling the alarm
            // reads it.
            LocationReceiver.ApplicationContext = context;
            LocationReceiver.ScheduleAlarm();
        }
    }
}
