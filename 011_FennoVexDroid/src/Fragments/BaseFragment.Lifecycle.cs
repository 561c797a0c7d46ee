/*
 * Provides the untyped base for MvvmCross support fragments. It exposes the view model as a
 * BaseViewModel, finds child views in the inflated layout, and runs the OnInitializeControls hook
 * once the view exists. It also tells the view model to release its resources when the fragment is
 * destroyed.
 */
using System.Linq.Expressions;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics.Drawables;
using FennoVex.Core.MvvmCore;
using MvvmCross.Binding.BindingContext;

using MvvmCross.Platform;
using MvvmCross.Binding;

namespace FennoVex.Droid.Fragments
{
    public abstract partial class BaseFragment : MvvmCross.Droid.Support.V4.MvxFragment
    {
        public BaseViewModel ViewModel
        {
            // The cast throws InvalidCastException if the bound view model is not a BaseViewModel.
            get { return (BaseViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        public string Title { get; set; }

        public TView FindControl<TView>(int id)
            where TView : View
        {
            // This searches the fragment's root View, which is null until OnCreateView has
            // returned, so only call it after the view is created.
            return View.FindViewById<TView>(id);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Runs after the base setup, so subclasses can find and bind controls in the view that
            // was just created.
            OnInitializeControls();
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            ViewModel.ReleaseResources();
        }

        protected virtual void OnInitializeControls()
        {

        }
    }
}
