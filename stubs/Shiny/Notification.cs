// Stand-in for Shiny.Notifications (Notification, AndroidOptions, Channel and their enums).
using System;
using System.Collections.Generic;

namespace Shiny.Notifications
{
    public class Notification
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Channel { get; set; }
        public IDictionary<string, string> Payload { get; set; } = new Dictionary<string, string>();
        public AndroidOptions Android { get; set; } = new AndroidOptions();
    }

    public class AndroidOptions
    {
        public bool AutoCancel { get; set; } = true;
        public bool OnGoing { get; set; }
        // Set by the Android layer's NotificationService.
        public AndroidActivityFlags LaunchActivityFlags { get; set; } = AndroidActivityFlags.NewTask | AndroidActivityFlags.ClearTask;
        public Type LaunchActivityType { get; set; }
        public bool UseBigTextStyle { get; set; }
    }

    /// <summary>
    /// The values of Android's Intent activity flags.
    /// </summary>
    [Flags]
    public enum AndroidActivityFlags
    {
        ClearTask = 32768,
        ClearTop = 67108864,
        NewTask = 268435456,
        SingleTop = 536870912
    }

    public class Channel
    {
        public string Identifier { get; set; }
        public string Description { get; set; }
        public ChannelImportance Importance { get; set; } = ChannelImportance.Normal;
        public ChannelSound Sound { get; set; } = ChannelSound.Default;
    }

    public enum ChannelImportance
    {
        Low,
        Normal,
        High,
        Critical
    }

    public enum ChannelSound
    {
        None,
        Default,
        High,
        Custom
    }
}
