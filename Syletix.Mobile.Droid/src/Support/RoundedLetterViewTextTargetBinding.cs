/*
 * Pushes a bound value into a RoundedLetterView's Text, one way from view model to view, and the
 * assignment redraws the letter. Targets of any other type are ignored, and the value is cast
 * directly to string.
 */
using System.Reflection;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace Syletix.Mobile.Droid.Support
{
    public class RoundedLetterViewTextTargetBinding : MvxPropertyInfoTargetBinding<RoundedLetterView>
    {
        public RoundedLetterViewTextTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target, targetPropertyInfo)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            if (!(target is RoundedLetterView view))
                return;

            view.Text = (string)value;
        }
    }
}
