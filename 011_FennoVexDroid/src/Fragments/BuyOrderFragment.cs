/*
 * Shows the buy-order screen in the RootViewModel layout container. After the view is inflated,
 * OnInitializeControls turns the screen's toolbar into the activity's action bar with a back
 * arrow. It then binds the view model's RuleTwoText to this fragment's RuleTwoText property. The
 * property setter turns that text into HTML with two clickable anchors and puts it into
 * ruleTwoTextView. The binding is applied only after View exists, which SetTextWithLinks needs.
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
using FennoVex.Core.MvvmCore.ViewModels.Exchange.Order;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using Android.Text;
using Android.Text.Method;
using Android.Graphics;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace FennoVex.Droid.Fragments
{
    [MvxFragment(typeof(RootViewModel), Resource.Id.layout, true)]
    public class BuyOrderFragment : BaseFragment<BuyOrderViewModel>
    {
        /// <summary>
        /// Target of the website anchor that SetTextWithLinks inserts as placeholder {0}.
        /// </summary>
        private string _qiwiWebsite = "https://qiwi.com/payment/form/99999";
        /// <summary>
        /// Target of the mobile anchor inserted as placeholder {1}.
        /// </summary>
        private string _mobileUrl = "https://play.google.com/store/apps/details?id=ru.mw";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The returned view is the layout inflated through the MvvmCross binding inflater, so
            // bindings declared in buy_order_screen attach to this fragment's BindingContext.
            return this.BindingInflate(Resource.Layout.buy_order_screen, null);
        }

        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();

            // Host must be a RootView; the as cast yields null for any other activity.
            var toolbar = View.FindViewById<Toolbar>(Resource.Id.WarningToolbar);
            var parentActivity = Activity as RootView;
            Drawable arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.back);
            InitializeActionBar(parentActivity, toolbar, arrow);

            var bindingSet = this.CreateBindingSet<BuyOrderFragment, BuyOrderViewModel>();
            bindingSet.Bind(this).For(v => v.RuleTwoText)
                .To(vm => vm.RuleTwoText);
            bindingSet.Apply();
        }

        private string _ruleTwoText;

        public string RuleTwoText
        {
            get { return _ruleTwoText; }
            set
            {
                _ruleTwoText = value;
                // Every binding update reformats the whole TextView; storing the raw value first
                // keeps the getter returning the unformatted text.
                SetTextWithLinks(_ruleTwoText);
            }
        }

        private void SetTextWithLinks(string ruleText)
        {
            // Null or whitespace text leaves the TextView unchanged.
            if (!string.IsNullOrWhiteSpace(ruleText))
            {
                TextView ruleTwoTextView = View.FindViewById<TextView>(Resource.Id.ruleTwoTextView);
                ruleTwoTextView.SetLinkTextColor(Color.ParseColor("#B71C1C"));
                var websiteLink = CreateLink(ViewModel.WebsiteLinkWord, _qiwiWebsite);
                var mobileLink = CreateLink(ViewModel.MobileLinkWord, _mobileUrl);
                // ruleText is a format string: {0} gets the website anchor and {1} the mobile
                // anchor. For example, "Pay on {0} or in {1}" becomes "Pay on <a href='…'>site</a>
                // or in <a href='…'>app</a>". A placeholder above {1} makes string.Format throw.
                string ruleWithLinks = string.Format(ruleText, websiteLink, mobileLink);
                ruleTwoTextView.SetText(Html.FromHtml(ruleWithLinks, FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
                // Without LinkMovementMethod the anchors render but do not respond to taps.
                ruleTwoTextView.MovementMethod = new LinkMovementMethod();
            }
        }

        private string CreateLink(string linkText, string linkHref)
        {
            // Builds an anchor with a single-quoted href around the given text.
            return @"<a href='" + linkHref + "'>" + linkText + "</a>";
        }

        private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Toolbar toolbar, Drawable arrow)
        {
            parentActivity.SetSupportActionBar(toolbar);
            var actionBar = parentActivity.SupportActionBar;
            actionBar.SetDisplayShowHomeEnabled(true);
            actionBar.SetDisplayHomeAsUpEnabled(true);
            actionBar.SetHomeAsUpIndicator(arrow);
            if (!string.IsNullOrEmpty(Title))
            {
                actionBar.Title = Title;
            }
        }
    }
}
