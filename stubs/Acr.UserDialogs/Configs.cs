// Stand-in for Acr.UserDialogs (the dialog configurations and results).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Acr.UserDialogs
{
    public enum ToastPosition
    {
        Bottom,
        Top
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
        public Color? BackgroundColor { get; set; }
        public ToastPosition Position { get; set; } = ToastPosition.Bottom;

        public ToastConfig SetDuration(int millis)
        {
            Duration = TimeSpan.FromMilliseconds(millis);
            return this;
        }

        public ToastConfig SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            return this;
        }

        public ToastConfig SetPosition(ToastPosition position)
        {
            Position = position;
            return this;
        }
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public Action<bool> OnAction { get; set; }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null, string icon = null)
        {
            Text = text;
            Action = action;
            ItemIcon = icon;
        }

        public string Text { get; set; }
        public Action Action { get; set; }
        public string ItemIcon { get; set; }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public ActionSheetOption Cancel { get; set; }
        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();

        public ActionSheetConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public ActionSheetConfig SetCancel(string text = null, Action action = null, string icon = null)
        {
            Cancel = new ActionSheetOption(text, action, icon);
            return this;
        }

        public ActionSheetConfig Add(string text, Action action = null, string icon = null)
        {
            Options.Add(new ActionSheetOption(text, action, icon));
            return this;
        }
    }

    public class DatePromptConfig
    {
        public string CancelText { get; set; }
        public DateTime? SelectedDate { get; set; }
        public DateTime? MinimumDate { get; set; }
        public DateTime? MaximumDate { get; set; }
        public bool IsCancellable { get; set; } = true;
        public Action<DatePromptResult> OnAction { get; set; }
    }

    public class DatePromptResult
    {
        public DatePromptResult(bool ok, DateTime selectedDate)
        {
            Ok = ok;
            SelectedDate = selectedDate;
        }

        public bool Ok { get; }
        public DateTime SelectedDate { get; }
    }

    public class TimePromptConfig
    {
        public string CancelText { get; set; }
        public TimeSpan? SelectedTime { get; set; }
        public bool? Use24HourClock { get; set; }
        public bool IsCancellable { get; set; } = true;
        public Action<TimePromptResult> OnAction { get; set; }
    }

    public class TimePromptResult
    {
        public TimePromptResult(bool ok, TimeSpan selectedTime)
        {
            Ok = ok;
            SelectedTime = selectedTime;
        }

        public bool Ok { get; }
        public TimeSpan SelectedTime { get; }
    }
}
