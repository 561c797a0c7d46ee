/*
 * Main activity with a navigation drawer. On first creation it adds a menu fragment and a home
 * fragment bound to RootViewModel's Menu and Home, and it replaces MvvmCross's fragment
 * presentation with its own. ShowFragment and OnBackPressed ask the current BaseFragment whether
 * it may move or close before touching the back stack. Requests that arrive while the app is not
 * in the foreground are stored as unstarted Tasks and replayed in order when the application
 * reports a return from background. BaseShowFragment then builds a fresh fragment from the cached
 * fragment info and commits the replace.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using FennoVex.Droid.Fragments;
using Java.Interop;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Shared.Caching;
using MvvmCross.Droid.Shared.Fragments;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views;
using MvvmCross.Plugins.Messenger;
using FennoVex.Core.MvvmCore;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;

namespace FennoVex.Droid.Views
{
    [Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar",
        ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class RootView : BaseActivity<RootViewModel>, ISecureActivity
    {
        #region private properties

        /// <summary>
        /// Guards _isGoingBack so that only one back navigation runs at a time.
        /// </summary>
        private object _locker = new object();
        private DrawerLayout _drawerlayout;
        private FrameLayout _menuLayout;
        private FrameLayout _homeLayout;
        private MenuFragment _menuFragment;
        private MainFragment _mainFragment;
        /// <summary>
        /// True while OnBackPressedAsync runs; further back presses are ignored until it is reset.
        /// </summary>
        private bool _isGoingBack;
        /// <summary>
        /// Deferred fragment shows, created unstarted and run first-in first-out by
        /// DequeueDelayedDialogs.
        /// </summary>
        private Queue<Task> _delayedTasksQueue = new Queue<Task>();

        #endregion [private properties]

        #region protected properties
        /// <summary>
        /// Navigation serializer, resolved from the Mvx container on first use in OnShowFragment.
        /// </summary>
        protected Lazy<IMvxNavigationSerializer> _lazyNavigationSerializerFactory;
        protected IMvxNavigationSerializer Serializer => _lazyNavigationSerializerFactory.Value;

        #endregion protected properties

        #region Base Events Methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The application's return-from-background event drains the deferred fragment queue.
            CustomApplication.Instance.WasInBackgroundListener.OnReturnFromBackground += OnReturnFromBackground;

            _lazyNavigationSerializerFactory = new Lazy<IMvxNavigationSerializer>(Mvx.Resolve<IMvxNavigationSerializer>);

            SetContentView(Resource.Layout.frm_activity_frame);

            _drawerlayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            _menuLayout = FindViewById<FrameLayout>(Resource.Id.menu_panel_container);
            _homeLayout = FindViewById<FrameLayout>(Resource.Id.home_panel_container);

            // A null bundle means first creation. After recreation the fragment manager restores
            // both fragments, and these two fields stay null.
            if (bundle == null)
            {
                _menuFragment = new MenuFragment();
                _menuFragment.ViewModel = ViewModel.Menu;

                _mainFragment = new MainFragment();
                _mainFragment.ViewModel = ViewModel.Home;

                SupportFragmentManager
                       .BeginTransaction()
                       .Add(Resource.Id.menu_panel_container, _menuFragment, _menuFragment.UniqueImmutableCacheTag)
                       .Commit();

                SupportFragmentManager
                       .BeginTransaction()
                       .Add(Resource.Id.home_panel_container, _mainFragment, _mainFragment.UniqueImmutableCacheTag)
                       .Commit();
            }
        }

        protected override void OnResume()
        {
            // Both ViewModel hooks run before base.OnResume on every resume.
            ViewModel.OnViewInitialized();
            ViewModel.OnReturnedFromBackground();
            base.OnResume();
        }

        protected override void OnPause()
        {
            ViewModel.OnMovedToBackground();
            base.OnPause();
        }

        protected override void OnStop()
        {
            // The drawer is closed whenever the activity stops.
            CloseMenu();
            base.OnStop();
        }

        private async void OnReturnFromBackground(long obj)
        {
            await DequeueDelayedDialogs();
        }

        private async Task DequeueDelayedDialogs()
        {
            // Each queued Task is started here and awaited before the next one starts. A task's
            // body only hands OnShowFragment to RunOnUiThread, and that call may queue itself
            // again if showing is still not allowed.
            while (_delayedTasksQueue.Count > 0)
            {
                var action = _delayedTasksQueue.Dequeue();
                action.Start();
                await action;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnBeforeFragmentChanging(IMvxCachedFragmentInfo fragmentInfo, Android.Support.V4.App.FragmentTransaction transaction)
        {
            var currentFragment = SupportFragmentManager.FindFragmentById(Resource.Id.home_panel_container) as MvxFragment;
            // Needs to add current fragment to backStack when moving to others to allow for back navigation
            if (currentFragment != null && fragmentInfo.ViewModelType != GetType())
            {
                fragmentInfo.AddToBackStack = true;
            }

            base.OnBeforeFragmentChanging(fragmentInfo, transaction);
        }

        public override void OnBackPressed()
        {
            // Fire-and-forget: base.OnBackPressed is never called, so back is handled entirely by
            // OnBackPressedAsync.
            OnBackPressedAsync();
        }

        private async Task OnBackPressedAsync()
        {
            // The check-and-set under the lock makes a second press return at once while a
            // readiness check is still being awaited.
            lock (_locker)
            {
                if (!_isGoingBack)
                    _isGoingBack = true;
                else
                    return;
            }

            var activeBackStackCount = SupportFragmentManager.BackStackEntryCount;
            // With an empty back stack the activity calls GoToBackground instead of the default
            // back behavior.
            if (activeBackStackCount == 0)
            {
                GoToBackground();
            }
            else
            {
                var backStackEntry = GetLastBackStackEntry();

                // Entries added by BaseShowFragment are named with their fragment tag, and this
                // lookup relies on that to find the top fragment.
                string tag = backStackEntry.Name;
                var currentFragment = SupportFragmentManager.FindFragmentByTag(tag) as MvxFragment;

                bool isReady = true;
                if (currentFragment is BaseFragment)
                {
                    isReady = await (currentFragment as BaseFragment).IsInRightStateToCloseAsync();
                }

                // A fragment that is not ready leaves the back stack unchanged. PopBackStack
                // itself is executed asynchronously by the fragment manager.
                if (isReady)
                {
                    SupportFragmentManager.PopBackStack();
                }
            }

            HideSoftKeyboard();

            lock (_locker)
            {
                _isGoingBack = false;
            }
        }

        protected override void ShowFragment(string tag, int contentId, Bundle bundle, bool forceAddToBackStack = false, bool forceReplaceFragment = false)
        {
            // Fire-and-forget, so the readiness check can be awaited without the presenter waiting
            // on it.
            ShowFragmentAsync(tag, contentId, bundle, forceAddToBackStack, forceReplaceFragment);
        }

        private async Task ShowFragmentAsync(string tag, int contentId, Bundle bundle, bool forceAddToBackStack = false, bool forceReplaceFragment = false)
        {
            var currentFragment = SupportFragmentManager.FindFragmentById(contentId) as MvxFragment;

            bool isReady = true;
            if (currentFragment is BaseFragment)
            {
                // The target is shown only when the fragment now in contentId agrees to move; the
                // keyboard is hidden and the drawer closed either way.
                isReady = await (currentFragment as BaseFragment).IsInRightStateToMoveAsync();
            }

            if (isReady)
            {
                OnShowFragment(tag, contentId, bundle, forceAddToBackStack, forceReplaceFragment: false);
            }

            HideSoftKeyboard();
            CloseMenu();
        }

        private void OnShowFragment(string tag, int contentId, Bundle bundle, bool forceAddToBackStack, bool forceReplaceFragment)
        {
            // A fragment is shown now only while the app is in the foreground and the background
            // listener allows it; otherwise the request is queued.
            if (Utility.IsAppInForeground() && CustomApplication.Instance.WasInBackgroundListener.IsInRightStateToShowFragment)
            {
                var fragment = SupportFragmentManager.FindFragmentByTag(tag);

                if (fragment != null)
                {
                    // If a fragment with this tag exists, back stack entries above the entry named
                    // by the tag are popped at once. Flag 0 keeps that entry itself.
                    SupportFragmentManager.PopBackStackImmediate(tag, 0);
                }

                // The serialized MvxViewModelRequest in the bundle carries presentation values. A
                // "NavigationMode" of "ClearFragmentStack" empties the back stack before showing.
                string viewModelRequestString = bundle.GetString("__mvxViewModelRequest");

                if (viewModelRequestString != null)
                {
                    var viewModelRequest = Serializer.Serializer.DeserializeObject<MvxViewModelRequest>(viewModelRequestString);

                    if (viewModelRequest.PresentationValues.ContainsKey("NavigationMode") &&
                        viewModelRequest.PresentationValues["NavigationMode"] == "ClearFragmentStack")
                    {
                        ClearBackStack();
                    }
                }

                BaseShowFragment(tag, contentId, bundle, forceAddToBackStack, forceReplaceFragment);
            }
            else
            {
                // The Task is created unstarted, so it runs only when DequeueDelayedDialogs starts
                // it. It then re-enters OnShowFragment on the UI thread with the same arguments.
                Task myTask = new Task(() =>
                {
                    RunOnUiThread(() =>
                    {
                        OnShowFragment(tag, contentId, bundle, forceAddToBackStack, forceReplaceFragment);
                    });
                });

                _delayedTasksQueue.Enqueue(myTask);
            }
        }

        private void ClearBackStack()
        {
            // Immediate pops make BackStackEntryCount drop on each pass; an asynchronous
            // PopBackStack would leave the count unchanged inside this loop.
            while (SupportFragmentManager.BackStackEntryCount != 0)
                SupportFragmentManager.PopBackStackImmediate();
        }

        private void BaseShowFragment(string tag, int contentId, Bundle bundle, bool forceAddToBackStack = false, bool forceReplaceFragment = false)
        {
            IMvxCachedFragmentInfo cacheInfo = null;
            // Every tag must be registered in FragmentCacheConfiguration beforehand; an unknown
            // tag throws MvxException.
            FragmentCacheConfiguration.TryGetValue(tag, out cacheInfo);
            if (cacheInfo == null)
            {
                throw new MvxException("Could not find tag: {0} in cache, you need to register it first.", tag);
            }

            IMvxCachedFragmentInfo activeFragment = null;
            // The fragment currently in the container, if any, is looked up in the cache by its
            // tag to decide the replace mode.
            var fragment = SupportFragmentManager.FindFragmentById(contentId);
            if (fragment != null)
            {
                FragmentCacheConfiguration.TryGetValue(fragment.Tag, out activeFragment);
            }

            // Forced replacement always swaps fragment and ViewModel; otherwise
            // ShouldReplaceCurrentFragment compares the requested and the active fragment info.
            var replaceMode = MvxCachingFragmentCompatActivity.FragmentReplaceMode.ReplaceFragmentAndViewModel;
            if (!forceReplaceFragment)
            {
                replaceMode = ShouldReplaceCurrentFragment(cacheInfo, activeFragment, bundle);
            }

            if (replaceMode == MvxCachingFragmentCompatActivity.FragmentReplaceMode.NoReplace)
            {
                // complete overlap, don't replace, but also don't double add to back stack
                return;
            }

            var transaction = SupportFragmentManager.BeginTransaction();
            // Runs before the back stack check below, so the override above can set AddToBackStack
            // on the cache info first.
            OnBeforeFragmentChanging(cacheInfo, transaction);
            cacheInfo.ContentId = contentId;

            // A new fragment instance is created every time, with the bundle as its arguments, and
            // stored back into the cache info.
            cacheInfo.CachedFragment = Android.Support.V4.App.Fragment.Instantiate(this, FragmentJavaName(cacheInfo.FragmentType), bundle) as IMvxFragmentView;

            OnFragmentCreated(cacheInfo, transaction);

            fragment = cacheInfo.CachedFragment as Android.Support.V4.App.Fragment;

            transaction.Replace(cacheInfo.ContentId, fragment, cacheInfo.Tag);

            var multipleCache = Mvx.GetSingleton<IMvxMultipleViewModelCache>();
            // GetAndClear removes the cached entry for this ViewModel type and fragment tag; the
            // returned value is not used.
            multipleCache.GetAndClear(cacheInfo.ViewModelType, GetTagFromFragment(fragment));

            if ((fragment != null && cacheInfo.AddToBackStack) || forceAddToBackStack)
            {
                // When a fragment with this tag already exists in the manager, no back stack entry
                // is added.
                if (SupportFragmentManager.FindFragmentByTag(tag) == null)
                {
                    transaction.AddToBackStack(cacheInfo.Tag);
                }
            }


            OnFragmentChanging(cacheInfo, transaction);

            // Commit only schedules the transaction, so OnFragmentChanged runs before it has
            // executed.
            transaction.Commit();

            OnFragmentChanged(cacheInfo);
        }

        public override bool Close(IMvxViewModel viewModel)
        {
            return base.Close(viewModel);
        }

        protected override void CloseFragment(string tag, int contentId)
        {
            // Pops the top back stack entry, if there is one, whatever tag and contentId were
            // passed.
            var backStackEntryCount = SupportFragmentManager.BackStackEntryCount;
            if (backStackEntryCount != 0)
            {
                SupportFragmentManager.PopBackStack();
            }

            HideSoftKeyboard();
        }

        #endregion [base events methods]

        #region Methods

        public void OpenMenu()
        {
            // Each drawer method does nothing until OnCreate has looked up the menu container.
            if (_menuLayout != null)
            {
                _drawerlayout.OpenDrawer(_menuLayout);
            }
        }

        public void CloseMenu()
        {
            if (_menuLayout != null)
            {
                _drawerlayout.CloseDrawer(_menuLayout);
            }
        }

        public void LockTheDrawerClosed()
        {
            if (_menuLayout != null)
            {
                // Without a gravity argument the lock mode applies to every drawer in the layout.
                _drawerlayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
            }
        }

        public void UnlockTheDrawer()
        {
            if (_menuLayout != null)
            {
                _drawerlayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
            }
        }

        private Android.Support.V4.App.FragmentManager.IBackStackEntry GetLastBackStackEntry()
        {
            var fragmentCount = SupportFragmentManager.BackStackEntryCount;
            // Callers must make sure the back stack is not empty; with zero entries the index
            // would be -1.
            return SupportFragmentManager.GetBackStackEntryAt(fragmentCount - 1);
        }

        #endregion [Methods]
    }
}
