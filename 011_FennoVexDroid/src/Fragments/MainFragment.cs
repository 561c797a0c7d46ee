/*
 * Shows the main screen with a menu button and four currency buttons, of which only BTC gets a
 * click handler. The LTC, FX rubles and USDT buttons are disabled and greyed during setup.
 * OnInitializeControls looks up the buttons, loads active and inactive round drawables, and binds
 * CurrentCurrency and IsExchangeEnabled to the view model. Tapping BTC runs ChangeCurrencyCommand,
 * and the bound CurrentCurrency setter then restyles the buttons for the chosen currency. OnResume
 * and OnPause tell the view model when the screen returns to or leaves the foreground.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Shared.Attributes;

namespace FennoVex.Droid.Fragments {
    [MvxFragmentAttribute (typeof (RootViewModel), Resource.Id.contentFrame, false)]
    [Android.Runtime.Register ("fennovex.droid.fragments.MainFragment")]
    public class MainFragment : BaseFragment<MainViewModel> {
        /// <summary>
        /// The buttons and drawables are assigned in OnInitializeControls and read by the
        /// CurrentCurrency setter, so they must be in place before the binding first writes that
        /// property.
        /// </summary>
        private Button btcBtn;
        private Button ltcBtn;
        private Button fxRublesBtn;
        private Button usdtBtn;
        Drawable bitcoinActive;
        Drawable bitcoinInactive;
        Drawable litecoinActive;
        Drawable litecoinInactive;
        Drawable fxRublesInactive;
        Drawable fxRublesActive;

        bool _isExchangeEnabled;
        FennoVex.Core.BLL.Abstraction.Models.Currency _currentCurrency;

        public override string UniqueImmutableCacheTag => "MainFragment";

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            View view = base.OnCreateView (inflater, container, savedInstanceState);

            return this.BindingInflate (Resource.Layout.MainLayout, null);
        }

        protected override void OnInitializeControls () {
            base.OnInitializeControls ();

            // Set menu icon click handler
            ImageButton menuButton = View.FindViewById<ImageButton> (Resource.Id.buttonOpenMenu);
            // The host activity is cast to RootView at tap time, and its side menu is opened.
            menuButton.Click += (sender, e) => {
                RootView root = Activity as RootView;
                root.OpenMenu ();
            };
            btcBtn = View.FindViewById<Button> (Resource.Id.btcBtn);
            ltcBtn = View.FindViewById<Button> (Resource.Id.ltcBtn);
            fxRublesBtn = View.FindViewById<Button> (Resource.Id.fxRublesBtn);
            usdtBtn = View.FindViewById<Button> (Resource.Id.usdtBtn);
            // Drawables are loaded against the host activity, and only BTC, LTC and FX rubles have
            // active and inactive pairs.
            bitcoinActive = Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.mainActiveBTCRoundColor);
            bitcoinInactive = Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.mainNonActiveBTCRoundColor);
            litecoinActive = Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.mainActiveLTCRoundColor);
            litecoinInactive = Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.mainNonActiveLTCRoundColor);
            fxRublesInactive = Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.mainNonActiveFXRUBRoundColor);
            fxRublesActive = Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.mainActiveFXRUBRoundColor);

            // The binding is applied only after the buttons and drawables are set, because Apply
            // pushes the view model's current values into CurrentCurrency, and its setter uses
            // them.
            var set = this.CreateBindingSet<MainFragment, MainViewModel> ();
            set.Bind (this).For (v => v.CurrentCurrency).To (vm => vm.CurrentAppCryptoCurrency);
            set.Bind (this).For (v => v.IsExchangeEnabled).To (vm => vm.IsExchangeEnabled);
            set.Apply ();

            btcBtn.Click += (sender, e) => {
                // The visual change does not happen here: it comes back through the
                // CurrentCurrency binding once the command updates the view model.
                ViewModel.ChangeCurrencyCommand.Execute (FennoVex.Core.BLL.Abstraction.Models.Currency.BTC);
            };

            // These three buttons are disabled and darkened on every setup, whatever the current
            // currency is.
            usdtBtn.Enabled = false;
            usdtBtn.SetTextColor (Android.Graphics.Color.DarkGray);
            fxRublesBtn.Enabled = false;
            fxRublesBtn.SetTextColor (Android.Graphics.Color.DarkGray);
            ltcBtn.Enabled = false;
            ltcBtn.SetTextColor (Android.Graphics.Color.DarkGray);
        }

        public bool IsExchangeEnabled {
            get => _isExchangeEnabled;
            set {
                _isExchangeEnabled = value;
            }
        }

        public FennoVex.Core.BLL.Abstraction.Models.Currency CurrentCurrency {
            get => _currentCurrency;
            set {
                _currentCurrency = value;
                // Each case changes only the buttons it names, and any button a case skips keeps
                // its previous look. For example, BTC restyles btcBtn alone, and a value with no
                // case changes nothing.
                switch (_currentCurrency) {
                    case FennoVex.Core.BLL.Abstraction.Models.Currency.BTC:
                        // #E0E0E0 text with the active drawable above the label marks the selected
                        // currency, while unselected ones get Gray text and the inactive drawable.
                        btcBtn.SetTextColor (Android.Graphics.Color.ParseColor("#E0E0E0"));
                        btcBtn.SetCompoundDrawablesWithIntrinsicBounds (null, bitcoinActive, null, null);
                        break;
                    // Tether is shown on ltcBtn with the litecoin drawables, and usdtBtn is not
                    // touched.
                    case FennoVex.Core.BLL.Abstraction.Models.Currency.Tether:
                        btcBtn.SetTextColor (Android.Graphics.Color.Gray);
                        btcBtn.SetCompoundDrawablesWithIntrinsicBounds (null, bitcoinInactive, null, null);
                        ltcBtn.SetTextColor (Android.Graphics.Color.ParseColor("#E0E0E0"));
                        ltcBtn.SetCompoundDrawablesWithIntrinsicBounds (null, litecoinActive, null, null);
                        fxRublesBtn.SetTextColor (Android.Graphics.Color.Gray);
                        fxRublesBtn.SetCompoundDrawablesWithIntrinsicBounds (null, fxRublesInactive, null, null);
                        break;
                    case FennoVex.Core.BLL.Abstraction.Models.Currency.FennoVex:
                        btcBtn.SetTextColor (Android.Graphics.Color.Gray);
                        btcBtn.SetCompoundDrawablesWithIntrinsicBounds (null, bitcoinInactive, null, null);
                        ltcBtn.SetTextColor (Android.Graphics.Color.Gray);
                        ltcBtn.SetCompoundDrawablesWithIntrinsicBounds (null, litecoinInactive, null, null);
                        fxRublesBtn.SetTextColor (Android.Graphics.Color.ParseColor("#E0E0E0"));
                        fxRublesBtn.SetCompoundDrawablesWithIntrinsicBounds (null, fxRublesActive, null, null);
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Base is called first, then the view model is told the screen is back. OnPause mirrors
        /// this, so every resume is paired with a move to the background.
        /// </summary>
        public override void OnResume () {
            base.OnResume ();
            ViewModel.OnReturnedFromBackground ();
        }

        public override void OnPause () {
            base.OnPause ();
            ViewModel.OnMovedToBackground ();
        }
    }
}
