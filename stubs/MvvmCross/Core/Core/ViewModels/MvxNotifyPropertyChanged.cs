// Stands in for MvvmCross 5's MvxNotifyPropertyChanged (MvvmCross.Core.ViewModels), with the
// main-thread dispatching of MvxMainThreadDispatchingObject folded in.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>
    /// INotifyPropertyChanged base. Events are raised through the registered
    /// <see cref="IMvxMainThreadDispatcher"/>, or directly when none is registered.
    /// </summary>
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>Raised after a property changed.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanged for the property named by <paramref name="property"/> (<c>() => Name</c>).</summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (!(body is MemberExpression member))
            {
                throw new ArgumentException("The expression must name a property, as in () => Name", nameof(property));
            }

            RaisePropertyChanged(member.Member.Name);
        }

        /// <summary>Raises PropertyChanged for <paramref name="whichProperty"/>.</summary>
        public void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            var args = new PropertyChangedEventArgs(whichProperty);
            InvokeOnMainThread(() => PropertyChanged?.Invoke(this, args));
        }

        /// <summary>Stores <paramref name="value"/> and raises PropertyChanged when it differs from <paramref name="storage"/>.</summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>Runs <paramref name="action"/> through the registered main-thread dispatcher, or directly.</summary>
        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            if (Mvx.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher))
            {
                dispatcher.RequestMainThreadAction(action, maskExceptions);
                return;
            }

            if (!maskExceptions)
            {
                action();
                return;
            }

            try
            {
                action();
            }
            catch (Exception exception)
            {
                MvxTrace.Warning("Exception masked {0}", exception);
            }
        }
    }
}
