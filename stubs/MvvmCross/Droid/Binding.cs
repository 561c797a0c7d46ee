// Stands in for MvvmCross 5's Android bindings: MvvmCross.Binding.Droid.BindingContext (layout
// inflation with bindings), .Droid.Target (target bindings, with the core's MvxTargetBinding
// base), .Droid.Views (adapters, list and layout views) and the recycler view of
// MvvmCross.Droid.Support.V7.RecyclerView. Plain: nothing is inflated or bound.
using System;
using System.Collections;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Platform.Core;

namespace MvvmCross.Binding.Droid.BindingContext
{
    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>
        /// Returns null in this stub without inflating anything, whereas MvvmCross inflates the
        /// layout resource against the owner's binding context and returns the view.
        /// </summary>
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup) => default;
    }
}

namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default = 0,
        TwoWay = 1,
        OneWay = 2,
        OneTime = 3,
        OneWayToSource = 4,
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target) { }

        /// <summary>
        /// Always null here because the constructor argument is dropped, whereas MvvmCross hands
        /// back the target passed to the constructor.
        /// </summary>
        protected object Target => default;
        public abstract Type TargetType { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public abstract void SetValue(object value);
        public virtual void SubscribeToEvents() { }
        protected void FireValueChanged(object newValue) { }
        protected virtual void Dispose(bool isDisposing) { }
    }
}

namespace MvvmCross.Binding.Droid.Target
{
    public abstract class MvxAndroidTargetBinding : MvvmCross.Binding.Bindings.Target.MvxTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target) { }

        /// <summary>
        /// Does nothing in this stub, so SetValueImpl is never called, whereas MvvmCross passes the
        /// value on to SetValueImpl together with the target.
        /// </summary>
        public override void SetValue(object value) { }
        protected abstract void SetValueImpl(object target, object value);
    }
}

namespace MvvmCross.Binding.Droid.Views
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAdapter : IListAdapter { }
    public interface IMvxListItemView { }

    public class MvxAdapter : Java.Lang.Object, IMvxAdapter
    {
        public MvxAdapter(Context context) { }

        /// <summary>
        /// Always 0 in this stub, whereas MvvmCross counts the items of the adapter's items source.
        /// </summary>
        public virtual int Count => default;
        protected MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext BindingContext => default;
        protected Context Context => default;
        public virtual object GetRawItem(int position) => default;
        public virtual View GetView(int position, View convertView, ViewGroup parent) => default;
        protected virtual View GetView(int position, View convertView, ViewGroup parent, int templateId) => default;
        protected virtual IMvxListItemView CreateBindableView(object dataContext, int templateId) => default;
    }

    public class MvxAdapterWithChangedEvent : MvxAdapter
    {
        public MvxAdapterWithChangedEvent(Context context) : base(context) { }
    }

    public class MvxImageView : ImageView
    {
        public MvxImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class MvxLinearLayout : LinearLayout
    {
        public MvxLinearLayout(Context context, IAttributeSet attrs, MvxAdapterWithChangedEvent adapter) : base(context, attrs) { }

        /// <summary>
        /// Always null here, whereas MvvmCross returns the adapter the layout was built with.
        /// </summary>
        public MvxAdapterWithChangedEvent Adapter => default;
    }

    public class MvxListItemView : FrameLayout, IMvxListItemView, IMvxBindingContextOwner, IMvxDataConsumer
    {
        public MvxListItemView(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object dataContext, int templateId) : base(context) { }

        public IMvxBindingContext BindingContext { get; set; }
        public object DataContext { get; set; }
    }

    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MvxListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs) { }
        protected MvxListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IEnumerable ItemsSource { get; set; }
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public interface IMvxRecyclerAdapter { }

    public class MvxRecyclerAdapter : Java.Lang.Object, IMvxRecyclerAdapter
    {
        public MvxRecyclerAdapter(MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext bindingContext) { }

        public void NotifyDataSetChanged() { }
    }

    public class MvxRecyclerView : ViewGroup
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IMvxRecyclerAdapter Adapter { get; set; }
        public void ScrollToPosition(int position) { }
    }
}
