/*
 * Builds the invite-a-friend screen: it inflates a bound layout, installs the toolbar as the
 * activity's action bar with a back arrow, and wires the email field's validation display to the
 * view model. Validation state flows one way: view model error dictionaries keyed "Email" drive
 * the validatable layout's valid flag and message through MvvmCross bindings. Several clicks, and
 * destroying the fragment, hide the soft keyboard. The action bar is set up in OnViewCreated,
 * after the view exists, while the input wiring happens in OnInitializeControls.
 */
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using Button = Android.Widget.Button;
using EditText = Android.Widget.EditText;
using View = Android.Views.View;

namespace FennoVex.Droid.Fragments
{
    /// <summary>
    /// MvvmCross shows this fragment inside the RootViewModel's activity, in the RootNavigation
    /// container, and adds it to the back stack.
    /// </summary>
    [MvxFragment(typeof(RootViewModel), Resource.Id.RootNavigation, true)]
    [Register("fennovex.droid.fragments.InviteFriendFragment")]
    public class InviteFriendFragment : BaseFragment<InviteFriendViewModel>
    {
        #region Overrides of BaseFragment<InviteFriendViewModel>

        /// <summary>
        /// MvvmCross uses this tag to find cached fragment instances, so it must stay distinct from
        /// every other fragment's tag.
        /// </summary>
        public override string UniqueImmutableCacheTag => nameof(InviteFriendFragment);

        /// <summary>
        /// Makes the toolbar the activity's support action bar and shows the given drawable as the
        /// up indicator. The title is overwritten only when Title is non-empty; otherwise the
        /// action bar keeps its existing title.
        /// </summary>
        private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Android.Support.V7.Widget.Toolbar toolbar, Drawable arrow)
        {
            parentActivity.SetSupportActionBar(toolbar);
            var actionBar = parentActivity.SupportActionBar;
            actionBar.SetDisplayShowHomeEnabled(true);
            actionBar.SetDisplayHomeAsUpEnabled(true);
            actionBar.SetHomeAsUpIndicator(arrow);
            if (!string.IsNullOrEmpty(this.Title))
            {
                actionBar.Title = this.Title;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Inflating through BindingInflate lets bind attributes in the layout attach to the
            // view model; a null root leaves attaching the view to the container to the fragment
            // host.
            return this.BindingInflate(Resource.Layout.fragment_invite_friend, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var toolbar = this.View.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            var rootActivity = this.Activity as RootView;

            // The arrow drawable is loaded with the activity as context, so the current theme's
            // resources apply.
            var upArrow = ContextCompat.GetDrawable(rootActivity, Resource.Drawable.left_arrow);

            InitializeActionBar(rootActivity, toolbar, upArrow);

        }

        /// <summary>
        /// Looks up the email input, send button and validatable layout, then connects keyboard
        /// hiding, colors and validation bindings. It needs the inflated View to exist.
        /// </summary>
        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();
            var parentActivity = this.Activity as BaseActivity<RootViewModel>;
            var emailInput = this.View.FindViewById<EditText>(2131230902);
            var sendButton = this.View.FindViewById<Button>(Resource.Id.send_invite_button);
            var validatableTextInputEmail = this.View.FindViewById<ValidatableTextInputLayout>(2131230966);

            sendButton.Click += (sender, e) =>
                          {
                              this.HideSoftKeyboard();
                          };

            validatableTextInputEmail.Click += (sender, e) =>
                                      {
                                          this.HideSoftKeyboard();
                                      };


            var copyButton = this.View.FindViewById<LinearLayout>(Resource.Id.copy_button_container);
            copyButton.Click += (sender, e) =>
                                {
                                    // The copy container turns dark blue on its first click and
                                    // stays that color, because nothing here sets it back.
                                    copyButton.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(parentActivity, Resource.Color.fxDarkBlue)));
                                };


            // A color state list, rather than a single color, lets the send button's text color
            // change with the button's state, such as pressed or disabled.
            var state = ContextCompat.GetColorStateList(parentActivity, 2131034153);

            sendButton.SetTextColor(state);


            // Each dictionary entry binds one layout property to a view model path: IsValid
            // follows Errors["Email"], and Message follows ErrorMessages["Email"].
            this.AddBindings(new Dictionary<object, string>
                                 {
                                     {
                                         validatableTextInputEmail,
                                         "IsValid Errors[\"Email\"]"
                                     },
                                 });

            this.AddBindings(new Dictionary<object, string>
                                 {
                                     {
                                         validatableTextInputEmail,
                                         "Message ErrorMessages[\"Email\"]"
                                     },
                                 });

            // Maps each input to the layout that shows its validation; there is one pair now, and
            // the loop below handles any number.
            var inputFields = new Dictionary<EditText, ValidatableTextInputLayout>
                                  {
                                      { emailInput, validatableTextInputEmail }
                                  };

            foreach (KeyValuePair<EditText, ValidatableTextInputLayout> pair in inputFields)
            {
                // Attaches the EditText to its layout so the layout can show validation for that
                // input.
                pair.Value.SetUpInput(pair.Key);

                EventHandler<View.FocusChangeEventArgs> dirtyPreviousFields = null;
                // When it fires, the handler first removes itself so it runs at most once per
                // field. It then marks every field before the current one in dictionary order as
                // dirty and refreshes its message, stopping at the current field. With only the
                // email entry, the loop reaches email first and marks nothing.
                dirtyPreviousFields = (s, args) =>
                                     {
                                         pair.Key.FocusChange -= dirtyPreviousFields;

                                         foreach(var key in inputFields.Keys)
                                         {
                                             if (key == pair.Key)
                                             {
                                                 break;
                                             }

                                             var validatableTxt = inputFields[key];
                                             validatableTxt.IsDirtyField = true;
                                             validatableTxt.UpdateMessage();
                                         }
                                     };
            }

        }

        #endregion

        public override void OnDestroy()
        {
            // The keyboard is hidden before base teardown, while the fragment still has its
            // activity.
            this.HideSoftKeyboard();

            base.OnDestroy();
        }
    }
}
