// Stands in for MvvmCross 5's binding core (MvvmCross.Binding.BindingContext and
// .Bindings.Target[.Construction]); compiled against only: nothing here binds.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Platform.Core;

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>A view's binding context.</summary>
    public interface IMvxBindingContext : IMvxDataConsumer
    {
    }

    /// <summary>A view that owns a binding context.</summary>
    public interface IMvxBindingContextOwner
    {
        /// <summary>The binding context.</summary>
        IMvxBindingContext BindingContext { get; set; }
    }

    /// <summary>Binding helpers on views; they record nothing.</summary>
    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>Starts a fluent binding set.</summary>
        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget target)
            where TOwningTarget : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>();
        }

        /// <summary>Adds textual bindings (view → binding text).</summary>
        public static void AddBindings(this IMvxBindingContextOwner owner, IDictionary<object, string> bindingMap)
        {
        }

        /// <summary>Binds a view property to a text of the view model's TextSource.</summary>
        public static void BindLanguage(this IMvxBindingContextOwner owner, object target, string targetPropertyName, string sourceKey)
        {
        }
    }

    /// <summary>A fluent set of bindings of one owner to a view model type.</summary>
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource>
        where TOwningTarget : class, IMvxBindingContextOwner
    {
        /// <summary>Starts a binding of <paramref name="childTarget"/>.</summary>
        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget)
            where TChildTarget : class
        {
            return new MvxFluentBindingDescription<TChildTarget, TSource>();
        }

        /// <summary>Applies the set.</summary>
        public void Apply()
        {
        }
    }

    /// <summary>One fluent binding.</summary>
    public class MvxFluentBindingDescription<TTarget, TSource>
        where TTarget : class
    {
        /// <summary>The target property.</summary>
        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            return this;
        }

        /// <summary>The source property.</summary>
        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            return this;
        }

        /// <summary>The value converter by name.</summary>
        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName)
        {
            return this;
        }

        /// <summary>Binds one way.</summary>
        public MvxFluentBindingDescription<TTarget, TSource> OneWay()
        {
            return this;
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    /// <summary>Writes bound values to a view.</summary>
    public interface IMvxTargetBinding
    {
        /// <summary>The type of value the target takes.</summary>
        Type TargetType { get; }

        /// <summary>Writes a value to the target.</summary>
        void SetValue(object value);
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    /// <summary>Creates target bindings.</summary>
    public interface IMvxTargetBindingFactory
    {
    }

    /// <summary>Where the platform setup registers custom binding factories.</summary>
    public interface IMvxTargetBindingFactoryRegistry
    {
        /// <summary>Registers a factory.</summary>
        void RegisterFactory(IMvxTargetBindingFactory factory);
    }

    /// <summary>A factory for a custom binding name on views of <typeparamref name="TTarget"/>.</summary>
    public class MvxCustomBindingFactory<TTarget> : IMvxTargetBindingFactory
        where TTarget : class
    {
        /// <summary>A factory binding <paramref name="targetFakePropertyName"/> through <paramref name="targetBindingCreator"/>.</summary>
        public MvxCustomBindingFactory(string targetFakePropertyName, Func<TTarget, IMvxTargetBinding> targetBindingCreator)
        {
        }
    }
}
