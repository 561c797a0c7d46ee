// Stands in for MvvmCross 5's Android views and presenters: MvvmCross.Droid.Views, the support
// fragments (MvvmCross.Droid.Support.V4), the caching app-compat activity
// (MvvmCross.Droid.Support.V7.AppCompat) and MvvmCross.Droid.Shared.*. Plain.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Shared.Caching;
using MvvmCross.Droid.Shared.Fragments;
using MvvmCross.Droid.Views;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewPresenter { }

    public interface IMvxMultipleViewModelCache
    {
        IMvxViewModel GetAndClear(Type viewModelType, string viewModelTag);
    }

    public abstract class MvxSplashScreenActivity : Activity
    {
        /// <summary>
        /// The layout id is ignored in this stub, whereas MvvmCross shows that layout as the splash
        /// screen's content.
        /// </summary>
        protected MvxSplashScreenActivity(int resourceId = 0) { }
    }
}

namespace MvvmCross.Droid.Shared.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentAttribute : Attribute
    {
        /// <summary>
        /// The arguments are dropped in this stub and no properties expose them, whereas MvvmCross
        /// keeps the parent view model type, content id and back-stack flag for the presenter.
        /// </summary>
        public MvxFragmentAttribute(Type parentActivityViewModelType, int fragmentContentId, bool addToBackStack = false) { }
    }
}

namespace MvvmCross.Droid.Shared.Fragments
{
    public interface IMvxFragmentView : IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
        string UniqueImmutableCacheTag { get; }
    }
}

namespace MvvmCross.Droid.Shared.Caching
{
    public interface IMvxCachedFragmentInfo
    {
        bool AddToBackStack { get; set; }
        IMvxFragmentView CachedFragment { get; set; }
        int ContentId { get; set; }
        Type FragmentType { get; }
        string Tag { get; }
        Type ViewModelType { get; }
    }

    public interface IFragmentCacheConfiguration
    {
        bool TryGetValue(string tag, out IMvxCachedFragmentInfo fragmentInfo);
    }
}

namespace MvvmCross.Droid.Shared.Presenter
{
    public class MvxFragmentsPresenter : IMvxAndroidViewPresenter
    {
        /// <summary>
        /// The assemblies are ignored in this stub, whereas MvvmCross scans them for fragment
        /// attributes.
        /// </summary>
        public MvxFragmentsPresenter(IEnumerable<Assembly> androidViewAssemblies) { }

        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request) => default;
        protected virtual void Show(Intent intent) { }
        protected virtual void ShowActivity(MvxViewModelRequest request, MvxViewModelRequest fragmentRequest = null) { }
        protected virtual void ShowFragment(MvxViewModelRequest request) { }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    public class MvxFragment : Fragment, IMvxFragmentView
    {
        public MvxFragment() { }
        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxBindingContext BindingContext { get; set; }
        public virtual string UniqueImmutableCacheTag => Tag;
        public IMvxViewModel ViewModel { get; set; }
    }

    public class MvxDialogFragment<TViewModel> : DialogFragment, IMvxFragmentView
        where TViewModel : class, IMvxViewModel
    {
        public MvxDialogFragment() { }
        protected MvxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxBindingContext BindingContext { get; set; }
        public virtual string UniqueImmutableCacheTag => Tag;
        public TViewModel ViewModel { get; set; }

        IMvxViewModel IMvxFragmentView.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public class MvxCachingFragmentCompatActivity : AppCompatActivity, IMvxBindingContextOwner
    {
        public MvxCachingFragmentCompatActivity() { }
        protected MvxCachingFragmentCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxBindingContext BindingContext { get; set; }
        /// <summary>
        /// Always null in this stub, whereas MvvmCross returns the activity's fragment cache
        /// configuration.
        /// </summary>
        public IFragmentCacheConfiguration FragmentCacheConfiguration => default;
        public IMvxViewModel ViewModel { get; set; }
        /// <summary>
        /// Returns false without closing anything in this stub, whereas MvvmCross closes the
        /// fragment shown for the view model.
        /// </summary>
        public virtual bool Close(IMvxViewModel viewModel) => default;
        public virtual void OnBeforeFragmentChanging(IMvxCachedFragmentInfo fragmentInfo, FragmentTransaction transaction) { }
        public virtual void OnFragmentChanged(IMvxCachedFragmentInfo fragmentInfo) { }
        public virtual void OnFragmentChanging(IMvxCachedFragmentInfo fragmentInfo, FragmentTransaction transaction) { }
        public virtual void OnFragmentCreated(IMvxCachedFragmentInfo fragmentInfo, FragmentTransaction transaction) { }
        protected virtual void CloseFragment(string tag, int contentId) { }
        protected virtual string FragmentJavaName(Type fragmentType) => default;
        protected virtual string GetTagFromFragment(Fragment fragment) => default;
        protected virtual FragmentReplaceMode ShouldReplaceCurrentFragment(IMvxCachedFragmentInfo newFragment, IMvxCachedFragmentInfo currentFragment, Bundle replacementBundle) => default;
        protected virtual void ShowFragment(string tag, int contentId, Bundle bundle, bool forceAddToBackStack = false, bool forceReplaceFragment = false) { }

        public enum FragmentReplaceMode
        {
            NoReplace,
            ReplaceFragment,
            ReplaceFragmentAndViewModel,
        }
    }

    public class MvxCachingFragmentCompatActivity<TViewModel> : MvxCachingFragmentCompatActivity
        where TViewModel : class, IMvxViewModel
    {
        public MvxCachingFragmentCompatActivity() { }
        protected MvxCachingFragmentCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
