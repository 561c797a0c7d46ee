/*
 * A phone-number entry screen for AddPhoneViewModel, placed in fragment_content under either
 * RootViewModel or AddRegistrationPhoneViewModel. OnInitializeControls finds the views, sets up
 * the toolbar, attaches validation and the binding set, and wires the button, focus, text and
 * spinner events. CurrentCountry, IsCodeWaiting and IsPhoneNumberVerified are binding targets. The
 * view model pushes values into them, and their setters move the spinner selection, lock the
 * inputs, hide the keyboard or show the verified notice. Resume and pause are forwarded to the
 * view model so it knows when the screen leaves or returns from the background.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using MvvmCore.ViewModels.VerificationPhoneNumber;
using FennoVex.Droid.Services;
using FennoVex.Droid.Services.AutoSmsParser;
using FennoVex.Droid.Views;
using FennoVex.Droid.Views.Phone;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Platform;
using MvvmCross.Binding.Droid.BindingContext;

using Toolbar = Android.Support.V7.Widget.Toolbar;
using Utils = FennoVex.Droid.Services.Utils;

namespace FennoVex.Droid.Fragments {
    [MvxFragment(typeof(RootViewModel), Resource.Id.fragment_content, true)]
    [MvxFragment(typeof(AddRegistrationPhoneViewModel), Resource.Id.fragment_content, true)]
    public class AddPhoneNumberFragment : BaseFragment<AddPhoneViewModel> {
        private Spinner _spinnerCountries;
        private EditText _tvPhone;
        private Country _currentCountry;
        private bool _isCodeWaiting;
        private bool _isPhoneNumberVerified;

        /// <summary>
        /// The view model's country is mapped to a spinner index. For Countries [A, B, C], setting
        /// B selects position 1. A value not in the list, null included, gives -1 and leaves the
        /// spinner where it was.
        /// </summary>
        public Country CurrentCountry {
            get => _currentCountry;
            set {
                _currentCountry = value;
                var currentItemPosition = ViewModel.Countries.IndexOf(value);
                if (currentItemPosition > -1) {
                    _spinnerCountries.SetSelection(currentItemPosition);
                }
            }
        }

        public override string UniqueImmutableCacheTag => "AddPhoneNumberFragment";

        /// <summary>
        /// True disables both the number field and the country spinner while a code is awaited, and
        /// false enables them again. The keyboard is hidden in both cases. The spinner's Enabled is
        /// also bound to IsPhoneNumberVerified, so whichever of the two writes last decides its
        /// state.
        /// </summary>
        public bool IsCodeWaiting {
            get => _isCodeWaiting;
            set {
                _isCodeWaiting = value;
                _tvPhone.Enabled = !value;
                _spinnerCountries.Enabled = !value;
                HideSoftKeyboard();
            }
        }

        /// <summary>
        /// The view returned is the one from BindingInflate, not the base result, so the bindings
        /// declared in fragment_add_phone attach to this fragment's binding context.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_add_phone, null);
        }

        public override void OnResume() {
            base.OnResume();
            ViewModel.OnReturnedFromBackground();
        }

        public override void OnPause() {
            base.OnPause();
            ViewModel.OnMovedToBackground();
        }

        /// <summary>
        /// The toolbar's own title is kept unless Title is non-empty. The up arrow is shown only
        /// when the host is RootView, so under AddRegistrationPhoneView there is no home button.
        /// </summary>
        protected override void InitializeActionBar(AppCompatActivity parentActivity, Toolbar toolbar, Drawable arrow) {
            parentActivity.SetSupportActionBar(toolbar);
            ActionBar supportActionBar = parentActivity.SupportActionBar;
            if (!string.IsNullOrEmpty(Title)) {
                supportActionBar.Title = Title;
            }
            if (Activity is RootView) {
                supportActionBar.SetDisplayShowHomeEnabled(true);
                supportActionBar.SetDisplayHomeAsUpEnabled(true);
                supportActionBar.SetHomeAsUpIndicator(arrow);
            }
        }

        protected override void OnInitializeControls() {
            base.OnInitializeControls();
            var next = View.FindViewById<Button>(Resource.Id.bt_next);
            _tvPhone = View.FindViewById<EditText>(Resource.Id.et_phone_number);
            _spinnerCountries = View.FindViewById<Spinner>(Resource.Id.spinner_counties);
            var pvPhoneValidatableInputLayout = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.vTexInL_phone_validator);
            var tvPhoneNumberLabel = View.FindViewById<TextView>(Resource.Id.tv_number_label);
            var toolbar = View.FindViewById<Toolbar>(Resource.Id.toolbar);
            // This is null for any host other than the two handled activities, and
            // InitializeActionBar dereferences it. The fragment therefore relies on being hosted
            // by one of them.
            AppCompatActivity parentActivity = CastParentActivity();
            var arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.arrow_home);
            InitializeActionBar(parentActivity, toolbar, arrow);

            // Links the validator layout to the "PhoneNumber" entries of the view model's Errors,
            // ErrorDatas and ErrorMessages, so validity, data and message all come from the same
            // key.
            this.AddBindings(new System.Collections.Generic.Dictionary<object, string>() {
                { pvPhoneValidatableInputLayout, "IsValid Errors[\"PhoneNumber\"]; ValidationData ErrorDatas[\"PhoneNumber\"]; Message ErrorMessages[\"PhoneNumber\"]"}
            });
            // The setters of CurrentCountry, IsCodeWaiting and IsPhoneNumberVerified dereference
            // _spinnerCountries, _tvPhone and View. The fields must therefore be assigned, as they
            // are above, before Apply makes these bindings live.
            var set = this.CreateBindingSet<AddPhoneNumberFragment, AddPhoneViewModel>();
            set.Bind(_spinnerCountries).For(v => v.Enabled).To(vm => vm.IsPhoneNumberVerified).WithConversion("BooleanInverse");
            // OneWay: a new SelectedCountry moves the spinner, but this binding writes nothing
            // back to the view model.
            set.Bind(this).For(v => v.CurrentCountry).To(vm => vm.SelectedCountry).OneWay();
            set.Bind(_tvPhone).For(v => v.Enabled).To(vm => vm.IsPhoneNumberVerified).WithConversion("BooleanInverse");
            set.Bind(this).For(v => v.IsPhoneNumberVerified).To(vm => vm.IsPhoneNumberVerified);
            set.Bind(this).For(v => v.IsCodeWaiting).To(vm => vm.IsCodeWaiting);
            set.Apply();
            pvPhoneValidatableInputLayout.SetUpInput(_tvPhone);
            pvPhoneValidatableInputLayout.ShowErrorOnTextChanged = true;
            // Each click resolves the verification message retriever from the Mvx container and
            // calls Init on it. Clearing focus then raises the field's FocusChange handler, which
            // reformats the number for the unfocused state.
            next.Click += (sender, e) => {
                IVerificationMessageRetriever verificationMessageRetriever = Mvx.Resolve<IVerificationMessageRetriever>();
                verificationMessageRetriever.Init();
                _tvPhone.ClearFocus();
                HideSoftKeyboard();
            };
            // Shared by the two handlers below. The focus handler sets it so that the next
            // TextChanged, such as one raised while the number is reformatted, skips the cursor
            // adjustment. That TextChanged then clears it.
            bool isJustFocused = false;
            _tvPhone.FocusChange += async (sender, e) => {
                _tvPhone.SetCursorVisible(false);
                isJustFocused = true;
                // The caret position is captured before formatting and restored with Item2 once
                // the awaited FormatPhoneNumber finishes. HasFocus tells the view model whether
                // the field gained or lost focus.
                var cursorPosition = Utils.GetCorrectCursorPosition((EditText) sender);
                Utils.ChangeColorHint(Activity, tvPhoneNumberLabel, _tvPhone.HasFocus);
                await ViewModel.FormatPhoneNumber(_tvPhone.HasFocus);
                Utils.SetCursorToCorrectPosition(_tvPhone, cursorPosition.Item2, e.HasFocus);
            };
            _tvPhone.TextChanged += (sender, e) => {
                if (!isJustFocused) {
                    Utils.UpdateCursorPositionOnTextChanged((EditText) sender, e);
                }
                isJustFocused = false;
            };
            // While unverified, choosing a country puts the caret at the end of the number. A
            // 10-character PhoneNumber puts it at index 10.
            _spinnerCountries.ItemSelected += (sender, e) => {
                if (!ViewModel.IsPhoneNumberVerified) {
                    _tvPhone.SetSelection(ViewModel.PhoneNumber.Length);
                }
            };
        }
        private AppCompatActivity CastParentActivity() {
            AppCompatActivity parentActivity = null;
            switch (Activity) {
                case RootView _:
                    parentActivity = (AppCompatActivity) Activity;
                    break;
                case AddRegistrationPhoneView _:
                    parentActivity = (AppCompatActivity) Activity;
                    break;
            }
            return parentActivity;
        }
        /// <summary>
        /// Acts only when verified, and nothing here reverses it when the flag returns to false. It
        /// shows the localized "PhoneNumberVerified" text centered, green and at 20sp, and hides
        /// the number label.
        /// </summary>
        private void SetVerifiedNotification() {
            if (IsPhoneNumberVerified) {
                var tvPhoneAsserted = View.FindViewById<TextView>(Resource.Id.tvPhoneAsserted);
                var tvPhoneNumberLabel = View.FindViewById<TextView>(Resource.Id.tv_number_label);

                this.BindLanguage(tvPhoneAsserted, nameof(tvPhoneAsserted.Text), "PhoneNumberVerified");
                tvPhoneAsserted.TextAlignment = TextAlignment.Center;
                tvPhoneAsserted.Gravity = GravityFlags.CenterHorizontal;
                tvPhoneAsserted.SetTextColor(Android.Graphics.Color.Green);
                tvPhoneAsserted.SetTextSize(Android.Util.ComplexUnitType.Sp, 20);

                tvPhoneNumberLabel.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The backing field is stored before SetVerifiedNotification runs, because that method
        /// reads the property getter.
        /// </summary>
        public bool IsPhoneNumberVerified {
            get { return _isPhoneNumberVerified; }
            set {
                _isPhoneNumberVerified = value;
                SetVerifiedNotification();
            }
        }
    }
}
