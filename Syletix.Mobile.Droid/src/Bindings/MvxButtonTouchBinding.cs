using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Syletix.Mobile.Droid.Bindings
{
    /// <summary>
    /// Binds a command to a view's touch events; the command runs once per touch, when the
    /// touch goes down.
    /// </summary>
    public class MvxButtonTouchBinding : MvxAndroidTargetBinding
    {
        private readonly View _view;
        private IMvxCommand _command;

        public MvxButtonTouchBinding(View view) : base(view)
        {
            _view = view;

            _view.Touch += ViewOnTouch;
        }

        /// <summary>
        /// Every motion event reaches this handler, including down, move and up.
        /// </summary>
        private void ViewOnTouch(object sender, View.TouchEventArgs eventArgs)
        {
            // We are not handling this event so we MUST return false to allow other
            // view touch listeners to process the event.
            eventArgs.Handled = false;

            if (_command != null && eventArgs.Event.Action == MotionEventActions.Down)
            {
                _command.Execute();
            }
        }

        /// <summary>
        /// Not attached to any event here; only ViewOnTouch is subscribed.
        /// </summary>
        private void OnButtonTouch(object sender, View.TouchEventArgs args)
        {
            var handled = false;
            if (args.Event.Action == MotionEventActions.Down)
            {
                System.Console.WriteLine("PRESSED");
                handled = true;
            }
            else if (args.Event.Action == MotionEventActions.Cancel ||
                     args.Event.Action == MotionEventActions.Up)
            {
                System.Console.WriteLine("RELEASED");
                handled = true;
            }

            args.Handled = handled;
        }

        /// <summary>
        /// Throws InvalidCastException when the bound value is not an IMvxCommand; null clears the
        /// command.
        /// </summary>
        public override void SetValue(object value)
        {
            _command = (IMvxCommand)value;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Unsubscribing on dispose stops the view's event from keeping this binding alive.
                _view.Touch -= ViewOnTouch;
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Left empty because SetValue is overridden and stores the command directly.
        /// </summary>
        protected override void SetValueImpl(object target, object value)
        {
        }

        public override Type TargetType
        {
            get { return typeof(IMvxCommand); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }
    }
}
