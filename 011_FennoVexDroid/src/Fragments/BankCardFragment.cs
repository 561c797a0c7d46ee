/*
 * Drives a bank-card payment screen: it inflates a bound layout, ties the card, expiry, CVV and
 * amount inputs to the view model, and sets up keyboard filters, text watchers and validation
 * wrappers for each input. OnInitializeControls does the wiring and ends by calling
 * ConfigureLayout, which hides fields and changes focus order based on view-model flags. Validity
 * flags and messages flow from the view model's Errors and ErrorMessages into the input wrappers.
 * Focus moves to CVV when the card is reported filled or the expiry becomes valid. The fragment
 * also shows help dialogs for help requests and forwards pause and resume to the view model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using static MvvmCross.Binding.BindingContext.MvxBindingContextOwnerExtensions;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;

namespace FennoVex.Droid.Fragments
{
    /// <summary>
    /// Registered with the custom presenter as the shower of help view models, so help requests
    /// from its view model open as a dialog over this fragment.
    /// </summary>
    [MvxFragment(typeof(RootViewModel), Resource.Id.content_frame, true)]
    [Register("fennovex.droid.fragments.BankCardFragment")]
    public class BankCardFragment : BaseFragment<BankCardViewModel>, IFragmentShower
    {
        /// <summary>
        /// Closures over views that are local to OnInitializeControls; the IsValidTillValid setter
        /// uses them to reach the CVV and expiry inputs, and they stay null until the controls are
        /// set up.
        /// </summary>
        private Func<bool> _requestCvvFocus;
        private Func<bool> _dateHasFocus;
        /// <summary>
        /// Both handlers are kept so a later OnInitializeControls can unsubscribe them from the
        /// view model before it adds new ones.
        /// </summary>
        private Action _afterCreditCardFilled;
        private Action _useAllFundsChange;
        private bool _isValidTillValid = false;
        private EditText _fundsSumInput;
        private EditText _sumInput;
        private EditText _cardInput;
        /// <summary>
        /// Holds the help dialog opened by Show, so OnPause can dismiss it; it is null when no
        /// dialog is open.
        /// </summary>
        private HelpDialog dialog;
        private TextView _rateTextView;
        private string _rateLabel;
        /// <summary>
        /// Resolved once when the fragment is constructed, then initialised on each OnStart and
        /// handed to the view model through a command.
        /// </summary>
        private IAnalyticsLogger _facebookAnalyticsLogger = Mvx.Resolve<IAnalyticsLogger>();
        public override string UniqueImmutableCacheTag => "BankCardFragment";

        /// <summary>
        /// Makes the toolbar the activity's action bar and gives it an up arrow; the title is only
        /// overwritten when Title is not null or empty.
        /// </summary>
        private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Android.Support.V7.Widget.Toolbar toolbar, Drawable arrow)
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

        /// <summary>
        /// Adjusts visibility and focus order from view-model flags, so it must run after the
        /// inputs are found. If the holder field is disabled, the card input skips to the expiry;
        /// with a percent fee, the funds fields are hidden and the amount input ends the form with
        /// Done. When IsAddFunds is false, the later settings override the card input's next-focus
        /// target, and the early return skips the currency check.
        /// </summary>
        private void ConfigureLayout()
        {
            var fundsWrapper = View.FindViewById<LinearLayout>(Resource.Id.card_funds_wrapper);
            var cardHolderWrapper = View.FindViewById<LinearLayout>(Resource.Id.card_holder_wrapper);
            var percentField = View.FindViewById<LinearLayout>(Resource.Id.percentFundsSum);
            var fundsType = View.FindViewById<Spinner>(Resource.Id.fundsTypes);

            if (!ViewModel.CardHolderFieldEnabled)
            {
                _cardInput.NextFocusForwardId = Resource.Id.validTillInput;
                _cardInput.NextFocusDownId = Resource.Id.validTillInput;
            }
            else
            {
                _cardInput.NextFocusForwardId = Resource.Id.cardHolderInput;
                _cardInput.NextFocusDownId = Resource.Id.cardHolderInput;
            }

            if (ViewModel.IsPercentFee)
            {
                fundsWrapper.Visibility = ViewStates.Gone;
                percentField.Visibility = ViewStates.Gone;
                _fundsSumInput.Enabled = false;
                _sumInput.ImeOptions = ImeAction.Done;
                _sumInput.NextFocusForwardId = Resource.Id.confirm_add_funds;
                _sumInput.NextFocusDownId = Resource.Id.confirm_add_funds;
            }

            if (!ViewModel.IsAddFunds)
            {
                var btcSumWrapper = View.FindViewById<RelativeLayout>(Resource.Id.funds_wrapper);
                var btcValueWrapper = View.FindViewById<RelativeLayout>(Resource.Id.btc_value_wrapper);
                var cardHolder = View.FindViewById<EditText>(Resource.Id.cardHolderInput);

                fundsType.Visibility = ViewStates.Gone;
                btcSumWrapper.Visibility = ViewStates.Gone;
                cardHolder.Visibility = ViewStates.Gone;
                btcValueWrapper.Visibility = ViewStates.Gone;
                _cardInput.NextFocusForwardId = Resource.Id.sumInput;
                _cardInput.NextFocusDownId = Resource.Id.sumInput;
                _sumInput.NextFocusUpId = Resource.Id.cardNumberInput;

                return;
            }

            // Only reached in add-funds mode; the funds type selector is hidden when the app
            // currency is BTC.
            if (ViewModel.CurrentAppCryptoCurrency == Currency.BTC)
            {
                fundsType.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The base result is discarded; the view returned is the one inflated with MvvmCross
        /// binding, so the bindings in the layout resolve against this fragment's view model.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ignored = base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.activity_bank_card, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var toolbar = View.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            var parentActivity = Activity as RootView;
            var arrow = Android.Support.V4.Content.ContextCompat.GetDrawable(parentActivity, Resource.Drawable.left_arrow);

            InitializeActionBar(parentActivity, toolbar, arrow);

            // Assumes the registered presenter is the custom one; the cast throws otherwise.
            var presenter = (CustomPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();

            presenter.RegisterAsFragmentShower(typeof(HelpViewModel), this);
        }

        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();

            var parentActivity = Activity as BaseActivity<RootViewModel>;
            _cardInput = View.FindViewById<EditText>(Resource.Id.cardNumberInput);
            var cardHolderInput = View.FindViewById<EditText>(Resource.Id.cardHolderInput);
            var validTillInput = View.FindViewById<EditText>(Resource.Id.validTillInput);
            var cvvInput = View.FindViewById<EditText>(Resource.Id.cvvInput);
            _sumInput = View.FindViewById<EditText>(Resource.Id.sumInput);
            _fundsSumInput = View.FindViewById<EditText>(Resource.Id.fundsSumInput);
            _rateTextView = View.FindViewById<TextView>(Resource.Id.rateTextView);
            var creditCardButton = View.FindViewById<Button>(Resource.Id.creditCardButton);
            var transferButton = View.FindViewById<Button>(Resource.Id.transferButton);
            var creditCardHelpButton = View.FindViewById<ImageButton>(Resource.Id.creditCardHelpButton);
            var transferHelpButton = View.FindViewById<ImageButton>(Resource.Id.transferHelpButton);
            var keyboardHideLayout = View.FindViewById<LinearLayout>(Resource.Id.bank_card_top_panel);

            // Tapping the buttons or the top panel closes the soft keyboard.
            creditCardButton.Click += delegate { HideSoftKeyboard(); };
            creditCardHelpButton.Click += delegate { HideSoftKeyboard(); };
            transferButton.Click += delegate { HideSoftKeyboard(); };
            creditCardHelpButton.Click += delegate { HideSoftKeyboard(); };
            transferHelpButton.Click += delegate { HideSoftKeyboard(); };
            keyboardHideLayout.Click += delegate { HideSoftKeyboard(); };

            var textStates = Android.Support.V4.Content.ContextCompat.GetColorStateList(parentActivity, Resource.Color.accent);
            creditCardButton.SetTextColor(textStates);
            transferButton.SetTextColor(textStates);

            // Two-way text bindings between each input and its view-model string, plus a binding
            // that pushes the view model's rate label into RateLabel.
            var bindingSet = this.CreateBindingSet<BankCardFragment, BankCardViewModel>();

            bindingSet.Bind(_cardInput).For(v => v.Text).To(vm => vm.CardNumber);
            bindingSet.Bind(cardHolderInput).For(v => v.Text).To(vm => vm.CardHolder);
            bindingSet.Bind(validTillInput).For(v => v.Text).To(vm => vm.ValidTill);
            bindingSet.Bind(cvvInput).For(v => v.Text).To(vm => vm.Cvv);
            bindingSet.Bind(_sumInput).For(v => v.Text).To(vm => vm.MoneySumString);
            bindingSet.Bind(_fundsSumInput).For(v => v.Text).To(vm => vm.FundsSumString);
            bindingSet.Bind(this).For(v => v.RateLabel).To(vm => vm.RateLabel);

            bindingSet.Apply();

            // Passes the analytics logger to the view model once the bindings are applied.
            ViewModel.SetFacebookAnalyticsLoggerCommand.Execute(_facebookAnalyticsLogger);

            // Only the first character of the current UI culture's decimal separator reaches the
            // money watchers, for example ',' where the separator is a comma.
            var localeNumberDecimalSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
            // Each key listener limits the characters the keyboard can enter, and the watchers
            // reformat the text as it changes.
            _cardInput.KeyListener = DigitsKeyListener.GetInstance("0123456789 ");
            _cardInput.AddTextChangedListener(new CardNumberTextWatcher(_cardInput));

            cardHolderInput.KeyListener = TextKeyListener.GetInstance(false, TextKeyListener.Capitalize.Characters);
            cardHolderInput.AddTextChangedListener(new CapsTextWatcher(cardHolderInput));

            validTillInput.KeyListener = DigitsKeyListener.GetInstance("0123456789/");
            validTillInput.AddTextChangedListener(new DateTextWatcher(validTillInput));

            cvvInput.KeyListener = DigitsKeyListener.GetInstance("0123456789");

            _sumInput.KeyListener = DigitsKeyListener.GetInstance("0123456789.,");
            _sumInput.AddTextChangedListener(new MoneyTextWatcher(localeNumberDecimalSeparator[0], _sumInput, 2, true));

            _fundsSumInput.KeyListener = DigitsKeyListener.GetInstance("0123456789.,");
            _fundsSumInput.AddTextChangedListener(new MoneyTextWatcher(localeNumberDecimalSeparator[0], _fundsSumInput, 8, false));

            _cardInput.ImeOptions = ImeAction.Next;
            cardHolderInput.ImeOptions = ImeAction.Next;
            validTillInput.ImeOptions = ImeAction.Next;
            cvvInput.ImeOptions = ImeAction.Next;
            _sumInput.ImeOptions = ImeAction.Next;
            _fundsSumInput.ImeOptions = ImeAction.Next;

            _requestCvvFocus = () => cvvInput.RequestFocus();
            _dateHasFocus = () => validTillInput.IsFocused;

            // Raw input type requests a numeric keyboard with a decimal point while leaving the
            // key listeners above in place.
            _sumInput.SetRawInputType(InputTypes.ClassNumber | InputTypes.NumberFlagDecimal);
            _fundsSumInput.SetRawInputType(InputTypes.ClassNumber | InputTypes.NumberFlagDecimal);

            var creditCardInfo = View.FindViewById<ImageButton>(Resource.Id.creditCardInfoButton);
            var transferInfo = View.FindViewById<ImageButton>(Resource.Id.transferInfoButton);
            creditCardInfo.Click += delegate
            {
                ViewModel.ShowHelp.Execute(HelpViewModel.HelpPage.AddFundsHelp1);
            };
            transferInfo.Click += delegate
            {
                ViewModel.ShowHelp.Execute(HelpViewModel.HelpPage.AddFundsHelp2);
            };

            // When the view model reports the card as filled, focus moves to CVV and the keyboard
            // is shown for it.
            // A recreated view replaces the handler the earlier view added.
            ViewModel.AfterCreditCardFilled -= _afterCreditCardFilled;
            // Shows the keyboard for the CVV input after moving focus to it.
            _afterCreditCardFilled = delegate
            {
                cvvInput.RequestFocus();
                InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                inputManager?.ShowSoftInput(cvvInput, ShowFlags.Implicit);
            };
            ViewModel.AfterCreditCardFilled += _afterCreditCardFilled;

            // Lets the view model trigger its own money formatting with a focus flag it is given.
            ViewModel.FormatMoneySumStringAction = hasFocus => { ViewModel.FormatMoneySumString(hasFocus); };

            // Reformats the amount on focus gain and on focus loss.
            _sumInput.FocusChange += (sender, e) => { FormatSumInput(); };

            var cardNumberWrapper = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.cardNumberWrapper);
            var cardHolderWrapper = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.cardHolderWrapper);
            var validTillWrapper = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.validTillWrapper);
            var cvvWrapper = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.cvvWrapper);
            var sumWrapper = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.sumWrapper);
            var btcSumWrapper = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.btcSumWrapper);

            // The first set binds each wrapper's validity flag, and the fragment's
            // IsValidTillValid, to the view model's Errors entry for that property; the second set
            // binds each wrapper's message to the matching ErrorMessages entry.
            this.AddBindings(new Dictionary<object, string>
            {
                {cardNumberWrapper, $"{nameof(cardNumberWrapper.IsValid)} {nameof(ViewModel.Errors)}[\"{nameof(ViewModel.CardNumber)}\"]"},
                {cardHolderWrapper, $"{nameof(cardHolderWrapper.IsValid)} {nameof(ViewModel.Errors)}[\"{nameof(ViewModel.CardHolder)}\"]"},
                {validTillWrapper, $"{nameof(validTillWrapper.IsValid)} {nameof(ViewModel.Errors)}[\"{nameof(ViewModel.ValidTill)}\"]"},
                {this, $"{nameof(IsValidTillValid)} {nameof(ViewModel.Errors)}[\"{nameof(ViewModel.ValidTill)}\"]"},
                {cvvWrapper, $"{nameof(cvvWrapper.IsValid)} {nameof(ViewModel.Errors)}[\"{nameof(ViewModel.Cvv)}\"]"},
                {sumWrapper, $"{nameof(sumWrapper.IsValid)} {nameof(ViewModel.Errors)}[\"{nameof(ViewModel.MoneySumString)}\"]"},
                {btcSumWrapper, $"{nameof(btcSumWrapper.IsValid)} {nameof(ViewModel.Errors)}[\"{nameof(ViewModel.FundsSumString)}\"]"}
            });

            this.AddBindings(new Dictionary<object, string>
            {
                {cardNumberWrapper, $"{nameof(cardNumberWrapper.Message)} {nameof(ViewModel.ErrorMessages)}[\"{nameof(ViewModel.CardNumber)}\"]"},
                {cardHolderWrapper, $"{nameof(cardHolderWrapper.Message)} {nameof(ViewModel.ErrorMessages)}[\"{nameof(ViewModel.CardHolder)}\"]"},
                {validTillWrapper, $"{nameof(validTillWrapper.Message)} {nameof(ViewModel.ErrorMessages)}[\"{nameof(ViewModel.ValidTill)}\"]"},
                {cvvWrapper, $"{nameof(cvvWrapper.Message)} {nameof(ViewModel.ErrorMessages)}[\"{nameof(ViewModel.Cvv)}\"]"},
                {sumWrapper, $"{nameof(sumWrapper.Message)} {nameof(ViewModel.ErrorMessages)}[\"{nameof(ViewModel.MoneySumString)}\"]"},
                {btcSumWrapper, $"{nameof(btcSumWrapper.Message)} {nameof(ViewModel.ErrorMessages)}[\"{nameof(ViewModel.FundsSumString)}\"]"}
            });

            // Pairs each input with its wrapper; the loop below treats the order in which this
            // dictionary is enumerated as the form order.
            var inputFields = new Dictionary<EditText, ValidatableTextInputLayout>
            {
                {_cardInput, cardNumberWrapper},
                {cardHolderInput, cardHolderWrapper},
                {validTillInput, validTillWrapper},
                {cvvInput, cvvWrapper},
                {_sumInput, sumWrapper},
                {_fundsSumInput, btcSumWrapper}
            };

            // SetUpInput attaches the input to its wrapper, and a one-shot focus handler is then
            // added to the input.
            foreach (var pair in inputFields)
            {
                pair.Value.SetUpInput(pair.Key);

                EventHandler<View.FocusChangeEventArgs> dirtyPreviousFields = null;
                // On the first focus change of a field, the handler removes itself and marks every
                // field enumerated before it as dirty, refreshing their messages. So focusing the
                // CVV input first makes the card number, holder and expiry wrappers show their
                // errors, while later fields stay untouched.
                dirtyPreviousFields = (s, args) =>
                {
                    pair.Key.FocusChange -= dirtyPreviousFields;
                    foreach (var field in inputFields.Keys)
                    {
                        if (field == pair.Key)
                        {
                            break;
                        }

                        var wrapper = inputFields[field];
                        wrapper.IsDirtyField = true;
                        wrapper.UpdateMessage();
                    }
                };
                pair.Key.FocusChange += dirtyPreviousFields;
            }

            // The funds amount wrapper shows errors while typing only when the input has text, so
            // clearing it turns error display off again.
            _fundsSumInput.TextChanged += (sender, args) =>
            {
                if (args.Text.ToString().Length > 0)
                {
                    btcSumWrapper.ShowErrorOnTextChanged = true;
                    return;
                }

                btcSumWrapper.ShowErrorOnTextChanged = false;
            };

            // At first error appear right away, and not on first lost focus.
            sumWrapper.ShowErrorOnTextChanged = true;

            // Once the card number reaches exactly 19 characters, the wrapper updates its message
            // while the input is still focused. Dropping below that length turns this off, and
            // each switch refreshes the message just once.
            _cardInput.TextChanged += (sender, e) =>
            {
                if (_cardInput.Text.Length == 19)
                {
                    if (!cardNumberWrapper.UpdateInFocus)
                    {
                        cardNumberWrapper.UpdateInFocus = true;
                        cardNumberWrapper.UpdateMessage();
                    }
                }
                else if (cardNumberWrapper.UpdateInFocus)
                {
                    cardNumberWrapper.UpdateInFocus = false;
                    cardNumberWrapper.UpdateMessage();
                }
            };

            // Same switch for the expiry input, triggered at exactly 5 characters.
            validTillInput.TextChanged += (sender, e) =>
            {
                if (validTillInput.Text.Length == 5)
                {
                    if (!validTillWrapper.UpdateInFocus)
                    {
                        validTillWrapper.UpdateInFocus = true;
                        validTillWrapper.UpdateMessage();
                    }
                }
                else if (validTillWrapper.UpdateInFocus)
                {
                    validTillWrapper.UpdateInFocus = false;
                    validTillWrapper.UpdateMessage();
                }
            };

            // When the view model changes the use-all-funds choice, the amount wrapper message is
            // refreshed and the amount is reformatted.
            ViewModel.UseAllFundsChange -= _useAllFundsChange;
            _useAllFundsChange = () =>
            {
                sumWrapper.UpdateMessage();
                FormatSumInput();
            };
            ViewModel.UseAllFundsChange += _useAllFundsChange;

            // Must run last: it relies on _cardInput, _sumInput and _fundsSumInput set above and
            // overrides the ImeOptions and focus targets assigned earlier.
            ConfigureLayout();
        }

        /// <summary>
        /// Stores the amount input's current focus on the view model before asking it to format, so
        /// formatting can depend on whether the user is editing.
        /// </summary>
        private void FormatSumInput()
        {
            var hasFocus = _sumInput.HasFocus;
            ViewModel.MoneySumHasFocus = hasFocus;
            ViewModel.FormatMoneySumString(hasFocus);
        }

        public override void OnDestroy()
        {
            HideSoftKeyboard();
            base.OnDestroy();
        }

        /// <summary>
        /// Bound to the expiry entry of Errors. When it is set to true while the expiry input is
        /// focused, focus moves to CVV; a null closure gives a null flag, which counts as not
        /// focused.
        /// </summary>
        public bool IsValidTillValid
        {
            get { return _isValidTillValid; }
            set
            {
                _isValidTillValid = value;

                if (value)
                {
                    var hasFocus = _dateHasFocus?.Invoke();
                    if (hasFocus.HasValue && hasFocus.Value)
                    {
                        _requestCvvFocus?.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Called by the presenter for registered requests; requests for any other view model type
        /// are ignored. The loaded view model becomes the dialog's view model, and the dialog is
        /// kept in the field so it can be dismissed on pause.
        /// </summary>
        public void Show(MvxViewModelRequest request)
        {
            if (request.ViewModelType != typeof(HelpViewModel))
            {
                return;
            }

            dialog = new HelpDialog();

            var viewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null) as HelpViewModel;

            dialog.ViewModel = viewModel;

            dialog.Show(FragmentManager, "HelpDialog");
        }

        /// <summary>
        /// Closing is refused while the view model reports that adding is in progress.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> IsInRightStateToCloseAsync()
        {
            return !ViewModel.IsAdding;
        }

        public override void OnStart()
        {
            base.OnStart();

            _facebookAnalyticsLogger.Init(Activity.ApplicationContext);
        }

        /// <summary>
        /// Each resume is reported to the view model, matching the background notice sent from
        /// OnPause.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            ViewModel.OnReturnedFromBackground();
        }

        /// <summary>
        /// An open help dialog is closed on the view model and dismissed before pausing, then the
        /// field is cleared so a second pause does not close it again.
        /// </summary>
        public override void OnPause()
        {
            if (dialog != null)
            {
                ViewModel.CloseHelp();
                dialog.Dismiss();
                dialog = null;
            }

            base.OnPause();

            ViewModel.OnMovedToBackground();
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Set through the binding to the view model's rate label; it uses one text color when the
        /// label equals the localized "RateNA" text and a different one otherwise.
        /// </summary>
        public string RateLabel
        {
            get { return _rateLabel; }
            set
            {
                _rateLabel = value;
                if (_rateLabel.Equals(ViewModel.TextSource.GetText("RateNA")))
                {
                    _rateTextView.SetTextColor(new Android.Graphics.Color(183, 28, 28));
                }
                else
                {
                    _rateTextView.SetTextColor(new Android.Graphics.Color(84, 84, 84));
                }
            }
        }
    }
}
