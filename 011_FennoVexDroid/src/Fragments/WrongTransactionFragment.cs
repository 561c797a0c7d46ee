/*
 * Wrong-transaction screen: it inflates a bound layout and sets the toolbar as the host's action
 * bar with a back arrow.
 */
using FennoVex.Core.MvvmCore;
using MvvmCross.Droid.Shared.Attributes;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using FennoVex.Core.MvvmCore.ViewModels.Exchange.Order;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace FennoVex.Droid.Fragments
{
    [MvxFragment(typeof(RootViewModel), Resource.Id.layout, true)]
    public class WrongTransactionFragment : BaseFragment<WrongTransactionViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.wrong_transaction_screen, null);
        }

        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();

            var toolbar = View.FindViewById<Toolbar>(Resource.Id.WarningToolbar);
            // The as cast gives null unless the host is a RootView.
            var parentActivity = Activity as RootView;
            Drawable arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.back);
            InitializeActionBar(parentActivity, toolbar, arrow);
        }

        private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Toolbar toolbar, Drawable arrow)
        {
            // The toolbar becomes the support action bar before SupportActionBar is read, so the
            // settings below target this toolbar.
            parentActivity.SetSupportActionBar(toolbar);
            var actionBar = parentActivity.SupportActionBar;
            actionBar.SetDisplayShowHomeEnabled(true);
            actionBar.SetDisplayHomeAsUpEnabled(true);
            // The given drawable replaces the default up indicator.
            actionBar.SetHomeAsUpIndicator(arrow);
            // A null or empty Title keeps whatever title the toolbar already has.
            if (!string.IsNullOrEmpty(Title))
            {
                actionBar.Title = Title;
            }
        }
    }
}
