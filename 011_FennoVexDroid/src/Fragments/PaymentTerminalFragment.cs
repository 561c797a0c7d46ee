/*
 * Shows a payment terminal form with two money inputs bound to PaymentTerminalViewModel, a link to
 * terminal locations, and help shown as a dialog. OnViewCreated sets up the toolbar and registers
 * this fragment with the custom presenter as the shower for HelpViewModel, so those requests
 * arrive in Show. OnInitializeControls then binds the inputs, their validation state and the link
 * URL, and wires input filtering, formatting and focus handling. The TerminalsLocationLink
 * property is the binding target that puts the link on screen. OnResume and OnPause tell the view
 * model when the screen comes to or leaves the foreground.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using Android.Views;
using MvvmCross.Platform;
using MvvmCross.Binding.BindingContext;
using FennoVex.Core.AL.Abstraction;
using Uri = Android.Net.Uri;
using FennoVex.Core;
using FennoVex.Core.MvvmCore;
using Android.Text.Method;
using Android.Graphics.Drawables;
using Android.Content.Res;
using FennoVex.Droid.Views;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Text;
using System.Globalization;
using Android.Views.InputMethods;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Droid.Views;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Binding.Droid.BindingContext;
using FennoVex.Droid.Services;

namespace FennoVex.Droid.Fragments
{
    [MvxFragment(typeof(RootViewModel), Resource.Id.content_frame, true)]
    [Register("fennovex.droid.fragments.PaymentTerminalFragment")]
    public class PaymentTerminalFragment : BaseFragment<PaymentTerminalViewModel>, IFragmentShower
    {
        /// <summary>
        /// Backing field for the bound link URL; it is written through the property setter.
        /// </summary>
        string _terminalsLocationLink;

        public override string UniqueImmutableCacheTag => "PaymentTerminalFragment";

        void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Android.Support.V7.Widget.Toolbar toolbar, Drawable arrow)
        {
            parentActivity.SetSupportActionBar(toolbar);
            var actionbar = parentActivity.SupportActionBar;
            actionbar.SetDisplayShowHomeEnabled(true);
            actionbar.SetDisplayHomeAsUpEnabled(true);
            actionbar.SetHomeAsUpIndicator(arrow);
            if (!String.IsNullOrEmpty(Title))
                actionbar.Title = Title;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ignored = base.OnCreateView(inflater, container, savedInstanceState);

            return this.BindingInflate(Resource.Layout.fragment_payment_terminal, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var toolbar = View.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            var parentActivity = (Activity as RootView);
            var arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.arrow);
            InitializeActionBar(parentActivity, toolbar, arrow);

            // The cast assumes the resolved presenter is a CustomPresenter. After registration,
            // HelpViewModel navigation is routed to Show below.
            var customPresenter = (CustomPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
            customPresenter.RegisterAsFragmentShower(typeof(HelpViewModel), this);
        }

        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();

            var parentActivity = (Activity as BaseActivity<RootViewModel>);

            var sum = View.FindViewById<EditText>(Resource.Id.amountPaidInput);
            var received = View.FindViewById<EditText>(Resource.Id.amountReceivedInput);

            var colors = ContextCompat.GetColorStateList(parentActivity, Resource.Color.etCursor);

            var set = this.CreateBindingSet<PaymentTerminalFragment, PaymentTerminalViewModel>();
            // Binding the fragment itself means each change of PaymentTerminalLocationUrl runs the
            // TerminalsLocationLink setter.
            set.Bind(this).For(v => v.TerminalsLocationLink).To(vm => vm.PaymentTerminalLocationUrl);
            
            #region MoneySumChange

            View copyButton = View.FindViewById<LinearLayout>(Resource.Id.add_funds_copy_account);
            // A click only recolors the copy button; nothing here resets the color.
            copyButton.Click += (sender, e) => { copyButton.SetBackgroundColor(new Color(ContextCompat.GetColor(parentActivity, Resource.Color.primaryGreen))); };
            set.Bind(sum).For(v => v.Text).To(vm => vm.MoneySumString);
            set.Bind(received).For(v => v.Text).To(vm => vm.FundsSumString);
            // Apply activates every binding collected in set, including the link binding above.
            set.Apply();

            // Only the first character of the culture's decimal separator is passed to the
            // watchers, for example ',' for many European cultures or '.' for en-US.
            var numberDecimalSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

            // Both '.' and ',' can be typed whatever the culture; the watcher gets the culture's
            // separator.
            sum.KeyListener = DigitsKeyListener.GetInstance("0123456789.,");
            sum.AddTextChangedListener(new MoneyTextWatcher(numberDecimalSeparator[0], sum));

            received.KeyListener = DigitsKeyListener.GetInstance("0123456789.,");
            // Unlike sum, this field's watcher is built with two extra arguments, 8 and false.
            received.AddTextChangedListener(new MoneyTextWatcher(numberDecimalSeparator[0], received, 8, false));

            sum.ImeOptions = Android.Views.InputMethods.ImeAction.Next;
            received.ImeOptions = Android.Views.InputMethods.ImeAction.Next;

            // SetRawInputType brings up the numeric decimal keyboard without replacing the
            // KeyListener set above.
            sum.SetRawInputType(Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal);
            received.SetRawInputType(Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal);

            var sumInputLayout = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.amountPaidInputLayout);
            var receivedInputLayout = View.FindViewById<ValidatableTextInputLayout>(Resource.Id.amountReceivedInputLayout);

            // Each layout's IsValid and Message follow the view model's Errors and ErrorMessages
            // entries. The entries are keyed by the bound property name, so the keys must match
            // MoneySumString and FundsSumString.
            this.AddBindings(new Dictionary<object, string>
            {
                { sumInputLayout, "IsValid Errors[\"MoneySumString\"]" },
                { receivedInputLayout, "IsValid Errors[\"FundsSumString\"]" }
            });
            this.AddBindings(new Dictionary<object, string>
            {
                { sumInputLayout, "Message ErrorMessages[\"MoneySumString\"]" },
                { receivedInputLayout, "Message ErrorMessages[\"FundsSumString\"]" }
            });

            // The enumeration order of this dictionary serves as the form's field order: sum, then
            // received.
            var inputFields = new Dictionary<EditText, ValidatableTextInputLayout>
            {
                { sum, sumInputLayout },
                { received, receivedInputLayout }
            };

            foreach (KeyValuePair<EditText, ValidatableTextInputLayout> pair in inputFields)
            {
                pair.Value.SetUpInput(pair.Key);

                // The handler is declared as null first so the lambda can refer to itself when
                // unsubscribing.
                EventHandler<View.FocusChangeEventArgs> dirtyPreviousFields = null;
                // On a field's first focus change, every field before it in inputFields is marked
                // dirty and its message refreshed, so a skipped field shows its error. For
                // example, focusing received marks sum, while focusing sum marks nothing.
                dirtyPreviousFields = (s, args) =>
                {
                    // The handler removes itself, so later focus changes on this field do not mark
                    // the earlier fields again.
                    pair.Key.FocusChange -= dirtyPreviousFields;

                    foreach (EditText previous in inputFields.Keys)
                    {
                        // The loop stops at the current field, so only fields before it are
                        // marked.
                        if (previous == pair.Key)
                            break;

                        var input = inputFields[previous];
                        input.IsDirtyField = true;
                        input.UpdateMessage();
                    }
                };

                pair.Key.FocusChange += dirtyPreviousFields;
            }

            receivedInputLayout.ShowErrorOnTextChanged = true;
            sumInputLayout.ShowErrorOnTextChanged = true;

            // Gives the view model a way to run the same formatting with an explicit focus flag.
            ViewModel.FormatMoneySumStringAction = hasFocus => { ViewModel.FormatMoneySumString(hasFocus); };

            sum.FocusChange += (sender, e) =>
            {
                // The value is read from sum.HasFocus, not from the event args. The view model's
                // focus flag is set before formatting runs.
                var hasFocus = sum.HasFocus;
                ViewModel.MoneySumHasFocus = hasFocus;
                ViewModel.FormatMoneySumString(hasFocus);
            };
            #endregion

        }


        public string TerminalsLocationLink
        {
            get
            {
                return this._terminalsLocationLink;
            }
            set
            {
                this._terminalsLocationLink = value;
                SetTerminalsLocationLink(this._terminalsLocationLink);
            }
        }

        void SetTerminalsLocationLink(string _link)
        {
            // A null or empty link leaves the icon and the text untouched.
            if (!string.IsNullOrEmpty(_link))
            {
                ImageView imageView = View.FindViewById<ImageView>(Resource.Id.link_image_icon);
                imageView.Visibility = ViewStates.Visible;
                TextView textView = View.FindViewById<TextView>(Resource.Id.link_text);

                var textViewSetter = Mvx.Resolve<ITextViewSetter>();
                // The TextView, the localized PaymentTerminalList text and the URL are handed to
                // the ITextViewSetter.
                textViewSetter.SetToLink(ref textView, ViewModel.TextSource.GetText("PaymentTerminalList"), _link);
            }
        }

        public void Show(MvxViewModelRequest request)
        {
            // Any request other than HelpViewModel is ignored, matching the registration in
            // OnViewCreated.
            if (request.ViewModelType != typeof(HelpViewModel))
                return;

            var helpDialog = new HelpDialog();
            // The view model is loaded from the request with no saved state and shown as a dialog
            // tagged "HelpDialog".
            var helpViewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null) as HelpViewModel;
            helpDialog.ViewModel = helpViewModel;
            helpDialog.Show(FragmentManager, "HelpDialog");
        }

        public override void OnDestroy()
        {
            // The keyboard is hidden before base teardown runs.
            HideSoftKeyboard();
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Called after base.OnResume, so the view model learns about the return only once the
            // fragment has resumed.
            ViewModel.OnReturnedFromBackground();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Called after base.OnPause, telling the view model that the screen has left the
            // foreground.
            ViewModel.OnMovedToBackground();
        }
    }
}
