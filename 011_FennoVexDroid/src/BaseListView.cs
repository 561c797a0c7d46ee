/*
 * Subclasses the MvvmCross bound list view without adding behaviour, passing each of its three
 * constructors straight through to the base.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using MvvmCross.Binding.Droid.Views;

namespace FennoVex.Droid
{
    public class BaseListView : MvxListView
    {
        public BaseListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public BaseListView(Context context, IAttributeSet attrs, IMvxAdapter adapter)
            : base(context, attrs, adapter)
        {
        }

        /// <summary>
        /// Runtime constructor for wrapping an existing Java object; the handle and its ownership
        /// are forwarded unchanged.
        /// </summary>
        protected BaseListView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
