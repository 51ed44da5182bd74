// Stand-in for MvvmCross 8 data binding and presentation attributes (MvvmCross.Binding, MvvmCross.Presenters.Attributes).
using System;
using System.Linq.Expressions;
using System.Reflection;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default = 0,
        OneWay = 2,
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContextOwner
    {
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget target) where TTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TTarget, TSource>();
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource>
    {
        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
            => new MvxFluentBindingDescription<TChildTarget, TSource>();

        public void Apply()
        {
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource>
    {
        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName) => this;

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath) => this;

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty) => this;

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null) => this;

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null) => this;

        public MvxFluentBindingDescription<TTarget, TSource> CommandParameter(object parameter) => this;
    }

    public class MvxInlineBindingTarget<TViewModel>
    {
    }

    public static class MvxBindExtensions
    {
        public static MvxInlineBindingTarget<TViewModel> CreateInlineBindingTarget<TViewModel>(this IMvxBindingContextOwner bindingContextOwner)
            => new MvxInlineBindingTarget<TViewModel>();

        public static T Bind<T, TViewModel>(this T element, MvxInlineBindingTarget<TViewModel> target, string targetPath, string sourcePath,
            IMvxValueConverter converter = null, object converterParameter = null, object fallbackValue = null, MvxBindingMode mode = MvxBindingMode.Default)
            => element;
    }
}

namespace MvvmCross.Binding.Bindings
{
    public abstract class MvxBinding : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : IDisposable
    {
    }

    public abstract class MvxTargetBinding : MvvmCross.Binding.Bindings.MvxBinding, IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        protected object Target { get; }

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public abstract void SetValue(object value);
    }

    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        protected MvxConvertingTargetBinding(object target) : base(target)
        {
        }

        public override void SetValue(object value)
        {
            SetValueImpl(Target, value);
        }

        protected abstract void SetValueImpl(object target, object value);
    }

    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        private readonly PropertyInfo _targetPropertyInfo;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target)
        {
            _targetPropertyInfo = targetPropertyInfo;
        }

        public override Type TargetType => _targetPropertyInfo.PropertyType;

        protected override void SetValueImpl(object target, object value)
        {
            _targetPropertyInfo.SetValue(target, value);
        }
    }

    public class MvxPropertyInfoTargetBinding<T> : MvxPropertyInfoTargetBinding where T : class
    {
        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target, targetPropertyInfo)
        {
        }
    }
}

namespace MvvmCross.Presenters.Attributes
{
    public abstract class MvxBasePresentationAttribute : Attribute
    {
    }
}
