/*
 * Order details screen: it inflates a bound layout and makes the screen's toolbar the host's
 * action bar with a back arrow.
 */
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using FennoVex.Droid.Fragments.DialogFragments;
using MvvmCross.Droid.Shared.Attributes;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace FennoVex.Droid.Fragments
{
    [MvxFragment(typeof(RootViewModel), Resource.Id.layout, true)]
    public class OrderDetailsFragment :BaseFragment<OrderDetailsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.order_details_screen, null);
        }

        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();

            var toolbar = View.FindViewById<Toolbar>(Resource.Id.WarningToolbar);
            // Host must be a RootView; the as cast gives null for any other activity.
            var parentActivity = Activity as RootView;
            Drawable arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.back);
            InitializeActionBar(parentActivity, toolbar, arrow);
        }

        private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Toolbar toolbar, Drawable arrow)
        {
            // After this call, SupportActionBar refers to a bar backed by this toolbar, so the
            // settings below apply to it.
            parentActivity.SetSupportActionBar(toolbar);
            var actionBar = parentActivity.SupportActionBar;
            actionBar.SetDisplayShowHomeEnabled(true);
            actionBar.SetDisplayHomeAsUpEnabled(true);
            // The drawable replaces the default up indicator shown by SetDisplayHomeAsUpEnabled.
            actionBar.SetHomeAsUpIndicator(arrow);
            // An empty or null Title leaves the toolbar's existing title.
            if (!string.IsNullOrEmpty(Title))
            {
                actionBar.Title = Title;
            }
        }
    }
}
