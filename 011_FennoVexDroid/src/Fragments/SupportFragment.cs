/*
 * Builds the support-request screen: it binds the message text, email and attachment list to the
 * view model, shows email validation, and animates a floating label over the message box. When the
 * message input gains focus, the container border and label color change, and if the message is
 * empty the label shrinks and moves up; when focus is lost with an empty message, it grows back.
 * The _messageFocused field holds the focus state shared between the focus handler and the label's
 * click handler. Setting Attachments through its binding resizes the attachment list so every row
 * shows without scrolling. Closing or moving away from the screen waits for the view model's
 * CanBeClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Shared.Attributes;
using Color = Android.Graphics.Color;

namespace FennoVex.Droid.Fragments
{
    [MvxFragment(typeof(RootViewModel), Resource.Id.RootNavigation, true)]
    [Register("fennovex.droid.fragments.SupportFragment")]
    public class SupportFragment : BaseFragment<SupportViewModel>
    {
        /// <summary>
        /// The min and max sizes are label text sizes, used as the end points of the text-size
        /// animation, 20 shrinking to 14.
        /// </summary>
        private readonly int minHeightDp = 14;
        private readonly int maxHeightDp = 20;
        /// <summary>
        /// Padding end points in dp; minPaddingDp has no initializer, so it is 0 and the label's
        /// top padding animates between 0 and 10 dp.
        /// </summary>
        private readonly int maxPaddingDp = 10;
        private readonly int minPaddingDp;
        /// <summary>
        /// Set by the message input's focus handler so that a tap on the label can tell whether the
        /// input already has focus.
        /// </summary>
        private bool _messageFocused = false;
        /// <summary>
        /// Length in milliseconds of both the text-size and the padding animation.
        /// </summary>
        private const int animationDuration = 100;

        #region Overrides of BaseFragment<SupportViewModel>

        public override string UniqueImmutableCacheTag => nameof(SupportFragment);

        private List<AttachmentCell> _attachments;

        /// <summary>
        /// The binding set writes the view model's attachment list here. The setter then recomputes
        /// the list view's height, which needs the fragment's View to be inflated already.
        /// </summary>
        public List<AttachmentCell> Attachments
        {
            get => _attachments;
            set
            {
                _attachments = value;
                JustifyListViewHeightBasedOnChildren();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_support, null);
        }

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

        /// <summary>
        /// Sets up the action bar, then the data bindings, then the email validation display, then
        /// the floating-label behaviour for the message box.
        /// </summary>
        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();


            var toolbar = this.View.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            var rootActivity = this.Activity as RootView;


            Drawable upArrow = Android.Support.V4.Content.ContextCompat.GetDrawable(rootActivity, Resource.Drawable.left_arrow);


            InitializeActionBar(rootActivity, toolbar, upArrow);


            var messageInput = this.View.FindViewById<EditText>(Resource.Id.message_input);
            var emailInput = this.View.FindViewById<EditText>(2131230775);
            var messageLabel = this.View.FindViewById<TextView>(Resource.Id.message_label);
            var validatableTextInputEmail = this.View.FindViewById<ValidatableTextInputLayout>(2131230959);



            // Bindings in this set take effect only after Apply; the fragment binds its own
            // Attachments property so that list changes reach the setter.
            var set = this.CreateBindingSet<SupportFragment, SupportViewModel>();

            set.Bind(messageInput)
               .For(v => v.Text)
               .To(vm => vm.Text);

            set.Bind(emailInput)
               .For(v => v.Text)
               .To(vm => vm.Email);

            set.Bind<SupportFragment>(this)
               .For(v => v.Attachments)
               .To(vm => vm.Attachments);


            set.Apply();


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
            // Connects the email EditText to its validatable layout; the two flags are passed
            // through to SetUpInput as given.
            validatableTextInputEmail.SetUpInput(emailInput, false, false);


            //Move à placeholder
            var msgContainer = this.View.FindViewById<RelativeLayout>(Resource.Id.messageContainer);
            var whiteBorder = Android.Support.V4.Content.ContextCompat.GetDrawable(this.Context, Resource.Drawable.bg_straight_border_white_rounded);
            var grayBorder = Android.Support.V4.Content.ContextCompat.GetDrawable(this.Context, Resource.Drawable.bg_straight_border_gray_rounded_2dp);
            var whitecolor = Android.Support.V4.Content.ContextCompat.GetColor(this.Context, Resource.Color.fxWhite);
            var graycolor = Android.Support.V4.Content.ContextCompat.GetColor(this.Context, Resource.Color.smallTextColor);

            var metrics = this.Context.Resources.DisplayMetrics;
            var minHeightPixel = TypedValue.ApplyDimension(ComplexUnitType.Dip, minHeightDp, metrics);
            var maxHeightPixel = TypedValue.ApplyDimension(ComplexUnitType.Dip, maxHeightDp, metrics);
            // SetPadding takes pixels, so the dp paddings are converted with the screen density;
            // at density 2.0, maxPadding is 20 px and minPadding is 0 px.
            var minPadding = TypedValue.ApplyDimension(ComplexUnitType.Dip, minPaddingDp, metrics);
            var maxPadding = TypedValue.ApplyDimension(ComplexUnitType.Dip, maxPaddingDp, metrics);

            // A focus change always swaps the border and label color. The label animates only when
            // the message is empty, shrinking and rising on focus and growing back on blur. If the
            // user has typed text, the label stays small.
            messageInput.FocusChange += (sender, e) =>
                                        {
                                            msgContainer.Background = e.HasFocus ? whiteBorder : grayBorder;
                                            messageLabel.SetTextColor(new Color(e.HasFocus ? whitecolor : graycolor));
                                            _messageFocused = e.HasFocus;

                                            if (e.HasFocus && string.IsNullOrEmpty(messageInput.Text))
                                            {
                                                AnimateSize(messageLabel, maxHeightDp, minHeightDp);
                                                AnimatePadding(messageLabel, maxPadding, minPadding);
                                            }
                                            else if (string.IsNullOrEmpty(messageInput.Text))
                                            {
                                                AnimateSize(messageLabel, minHeightDp, maxHeightDp);
                                                AnimatePadding(messageLabel, minPadding, maxPadding);
                                            }
                                        };

            // Tapping the label focuses the message input, which in turn runs the focus handler
            // above; an already focused input is left alone.
            messageLabel.Click += (s, e) =>
                                  {
                                      if (!_messageFocused)
                                      {
                                          messageInput.RequestFocus();
                                      }
                                  };
        }

        /// <summary>
        /// Posts the animator to the main looper so it starts on the UI thread. Each frame it sets
        /// TextSize, which Android reads as scaled pixels, going from 'from' to 'to' over 100 ms
        /// with an accelerating curve. Exceptions caught here are reported to the view model's
        /// report service.
        /// </summary>
        private  void AnimateSize(TextView tv, float from, float to)
        {
            try
            {
                using (var handler = new Handler(Looper.MainLooper))
                {
                    handler.Post(() =>
                                 {

                                     var animator = ValueAnimator.OfFloat(from, to);
                                     animator.AddUpdateListener(new TextSizeAnimatorListener(tv));
                                     animator.SetInterpolator(new AccelerateInterpolator());
                                     animator.SetDuration(animationDuration);
                                     animator.Start();

                                 });

                }
            }
            catch (Exception e)
            {
                ViewModel.ReportService.RegisterException(e);
            }
           
        }

        /// <summary>
        /// Works like AnimateSize but changes only the label's top padding, in pixels, and keeps
        /// its other three paddings.
        /// </summary>
        private  void AnimatePadding(TextView tv, float from, float to)
        {
            try
            {
                using (var handler = new Handler(Looper.MainLooper))
                {
                    handler.Post(() =>
                                 {
                                     var animator = ValueAnimator.OfFloat(from, to);
                                     animator.AddUpdateListener(new PaddingTopAnimatorListener(tv));
                                     animator.SetInterpolator(new AccelerateInterpolator());
                                     animator.SetDuration(animationDuration);
                                     animator.Start();

                                 });
                }
               
            }
            catch (Exception e)
            {
                ViewModel.ReportService.RegisterException(e);
            }
           
        }

        /// <summary>
        /// Derives from Java.Lang.Object because a Java interface can only be implemented by a
        /// Java-bridged object; it applies each animated value as the text size.
        /// </summary>
        private class TextSizeAnimatorListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
        {
            private TextView _textView;

            public TextSizeAnimatorListener(TextView textView)
            {
                this._textView = textView;
            }

            public void OnAnimationUpdate(ValueAnimator animation)
            {
                // ValueAnimator.OfFloat yields boxed floats, so the cast is exact.
                var newHeight = (float)animation.AnimatedValue;
                _textView.TextSize =  newHeight;
            }
        }

        private class PaddingTopAnimatorListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
        {
            private TextView _textView;

            public PaddingTopAnimatorListener(TextView textView)
            {
                this._textView = textView;
            }

            public void OnAnimationUpdate(ValueAnimator animation)
            {
                var newPadding = (float)animation.AnimatedValue;
                // The animated padding is truncated to a whole pixel; for example, 7.8 becomes 7.
                _textView.SetPadding(_textView.PaddingLeft, (int)newPadding, _textView.PaddingRight, _textView.PaddingBottom);
            }
        }


        /// <summary>
        /// Sizes the attachments list view to the height of all its rows so that the list needs no
        /// scrolling of its own. It returns without change while no adapter is set yet, such as
        /// before binding has attached one.
        /// </summary>
        private void JustifyListViewHeightBasedOnChildren()
        {
            var listView = this.View.FindViewById<MvxListView>(Resource.Id.attachments); 

            var adapter = listView.Adapter;

            if (adapter == null)
            {
                return;
            }

            var vg = listView;
            var totalHeight = 0;
            for (var i = 0; i < adapter.Count; i++)
            {
                // A null convertView makes the adapter build a fresh row each time. Measure(0, 0)
                // passes unspecified specs, so each row reports its natural height.
                var listItem = adapter.GetView(i, null, vg);
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
                
            }
            var par = listView.LayoutParameters;
            // Rows plus the dividers between them plus 20 px; for example, three 40 px rows with 2
            // px dividers give 120 + 4 + 20 = 144 px. With no rows, the result is 20 px minus one
            // divider height.
            par.Height = totalHeight + (listView.DividerHeight * (adapter.Count - 1))+20;
            listView.LayoutParameters = par;
            listView.RequestLayout();
        }

        #endregion

        /// <summary>
        /// Closing and moving away both ask the same view model check, CanBeClosed.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> IsInRightStateToCloseAsync()
        {
            return await ViewModel.CanBeClosed();
        }

        public override async System.Threading.Tasks.Task<bool> IsInRightStateToMoveAsync()
        {
            return await ViewModel.CanBeClosed();
        }


        public override void OnStart()
        {
            base.OnStart();
            // Runs after base.OnStart, so the view model is told the screen appeared only once the
            // fragment has started.
            ViewModel.OnAppeared();
        }
    }
}
