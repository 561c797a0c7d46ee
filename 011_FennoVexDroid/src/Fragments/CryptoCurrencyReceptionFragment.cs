/*
 * A screen for receiving crypto-currency, shown in RootViewModel's fragment_content. It sets up
 * the toolbar, lets the copy button share the address text, and registers a one-shot global-layout
 * listener. After the first layout pass, that listener fits the address text size to the field.
 */
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Funds;
using FennoVex.Droid.Services;
using FennoVex.Droid.Stuff;
using FennoVex.Droid.Views;

using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Binding.Droid.BindingContext;

using Toolbar = Android.Support.V7.Widget.Toolbar;
using Utils = FennoVex.Droid.Services.Utils;

namespace FennoVex.Droid.Fragments {
    [MvxFragment(typeof(RootViewModel), Resource.Id.fragment_content, true)]
    public class CryptoCurrencyReceptionFragment : BaseFragment<CryptoCurrencyReceptionViewModel>, ViewTreeObserver.IOnGlobalLayoutListener {
        private EditText _edCryptoAddress;

        public override string UniqueImmutableCacheTag => "CryptoCurrencyReceptionFragment";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_crypto_reception, null);
        }

        protected override void OnInitializeControls() {
            base.OnInitializeControls();
            var toolbar = View.FindViewById<Toolbar>(Resource.Id.toolbar);
            // With `as`, any host other than RootView gives null, which both the drawable lookup
            // and InitializeActionBar then receive.
            var rootView = Activity as RootView;

            var arrow = ContextCompat.GetDrawable(rootView, Resource.Drawable.arrow_home);
            InitializeActionBar(rootView, toolbar, arrow);
            var tvCopyAddress = View.FindViewById<Button>(Resource.Id.tvCopyAddress);
            _edCryptoAddress = View.FindViewById<EditText>(Resource.Id.edCryptoAddress);

            // The share payload is the field's current text, with a title looked up under
            // "ShareTitle" in the view model's TextSource.
            tvCopyAddress.Click += (sender, e) => {
                string title = ViewModel.TextSource.GetText("ShareTitle");
                Utils.Share(Context, _edCryptoAddress.Text, title);
            };

            View.ViewTreeObserver.AddOnGlobalLayoutListener(this);
        }

        /// <summary>
        /// The listener removes itself first, so it runs once, and the layout pass caused by
        /// resizing the text does not call it again.
        /// </summary>
        public void OnGlobalLayout() {
            View.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
            TextSizeFixer.SetAppropriateTextSize(Context, _edCryptoAddress);
        }
    }
}
