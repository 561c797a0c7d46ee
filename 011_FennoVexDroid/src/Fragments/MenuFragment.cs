/*
 * Builds the side menu in two parts: it gives the view model a Share action, and it sizes the
 * user's email text to fit its row. The Share action opens the platform share sheet and closes the
 * menu. Once the first global layout pass gives the email view a width, OnGlobalLayout unregisters
 * itself and searches for a pixel text size between 12 and 22 dp. It applies that size with
 * single-line end ellipsis and makes the email row copy the address to the clipboard when tapped.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Services;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Platform;
using Utils = FennoVex.Droid.Services.Utils;

namespace FennoVex.Droid.Fragments {
    [MvxFragmentAttribute (typeof (RootViewModel), Resource.Id.menuFrame, false)]
    [Register ("fennovex.droid.fragments.MenuFragment")]
    public class MenuFragment : BaseFragment<MenuViewModel>, ViewTreeObserver.IOnGlobalLayoutListener {
        /// <summary>
        /// These size bounds are in dp and are converted to pixels in OnGlobalLayout. deltaDp is
        /// the largest leftover gap still accepted as a fit.
        /// </summary>
        private readonly int minHeightDp = 12;
        private readonly int maxHeightDp = 22;
        private readonly int deltaDp = 5;

        public override string UniqueImmutableCacheTag => "MenuFragment";

        private void InitializeUrlSharing () {
            // The action is assigned during OnCreateView, so it exists from the time the layout is
            // inflated.
            ViewModel.Share = new Action (() => {
                string shareTitle = ViewModel.TextSource.GetText ("Share");
                string shareText = ViewModel.ShareText;
                Utils.Share (Context, shareText, shareTitle);
                (Activity as RootView).CloseMenu ();
            });
        }

        void OnTapUsername (object sender, EventArgs e) {
            LinearLayout layout = sender as LinearLayout;
            TextView userEmail = layout.FindViewById<TextView> (Resource.Id.UserEmail);

            Android.Content.ClipboardManager clipboard = (Android.Content.ClipboardManager) Activity.GetSystemService (Context.ClipboardService);
            // The row's visible email text is copied as a plain-text clip, and the view model then
            // shows a localized confirmation.
            ClipData data = ClipData.NewPlainText ("tuserEmail", userEmail.Text);
            clipboard.PrimaryClip = data;
            var message = ViewModel.TextSource.GetText ("EmailIsCopied");
            ViewModel.ShowInfo(message);
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            View view = base.OnCreateView (inflater, container, savedInstanceState);

            View pageView = this.BindingInflate (Resource.Layout.MenuLayout, null);

            InitializeUrlSharing ();

            return pageView;
        }

        protected override void OnInitializeControls () {
            base.OnInitializeControls ();

            // A layout listener is needed because the email view has no measured width until
            // layout has run.
            View.ViewTreeObserver.AddOnGlobalLayoutListener (this);
        }

        public void OnGlobalLayout () {
            // The listener is removed first so the sizing runs once, and later layouts, including
            // the one caused by the new text size, do not re-enter.
            View.ViewTreeObserver.RemoveOnGlobalLayoutListener (this);

            var metrics = Context.Resources.DisplayMetrics;
            float minSize = TypedValue.ApplyDimension (ComplexUnitType.Dip, minHeightDp, metrics);
            float maxSize = TypedValue.ApplyDimension (ComplexUnitType.Dip, maxHeightDp, metrics);
            float delta = TypedValue.ApplyDimension (ComplexUnitType.Dip, deltaDp, metrics);
            var email = View.FindViewById<TextView> (Resource.Id.UserEmail);
            // The usable text width excludes the view's left and right padding.
            int targetWidth = email.Width - email.PaddingLeft - email.PaddingRight;

            var paint = email.Paint;
            // The pixel bounds and delta are truncated to int before the search.
            int calculatedTextSize = FindAppropriateSize (email.Text, (int) minSize, (int) maxSize, targetWidth, (int) delta, paint);

            email.SetTextSize(ComplexUnitType.Px, calculatedTextSize);

            // Single-line text with end ellipsis covers text that is still too wide at the chosen
            // size.
            email.SetSingleLine (true);
            email.Ellipsize = TextUtils.TruncateAt.End;

            LinearLayout emailLayout = View.FindViewById<LinearLayout> (Resource.Id.userEmailLayout);

            // The handler is attached here, inside the one-shot callback, so it is added only
            // once.
            emailLayout.Click += OnTapUsername;
        }

        /// <summary>
        /// Runs a binary search over integer sizes. Overflow or an exact fit lowers maxSize, a gap
        /// of delta or more raises minSize, and a gap between 0 and delta ends the search. For
        /// example, with bounds 24 and 44, delta 10 and a width of 280: size 34 measures 300,
        /// giving a diff of -20, so maxSize becomes 34. Size 29 measures 255, giving a diff of 25,
        /// so minSize becomes 29. Size 31 measures 272, giving a diff of 8, and 31 is returned.
        /// When the bounds converge, the result is minSize, which stays below maxSize.
        /// </summary>
        int FindAppropriateSize (string text, int minSize, int maxSize, int widthToFitIn, int delta, Android.Graphics.Paint paint) {
            int calculatedSize = minSize + ((maxSize - minSize) / 2);

            while (calculatedSize > minSize) {
                paint.TextSize = calculatedSize;
                float width = paint.MeasureText (text);
                float diff = widthToFitIn - width;

                if (diff < delta) {
                    if (diff > 0) {
                        break;
                    }
                    maxSize = calculatedSize;
                } else {
                    minSize = calculatedSize;
                }
                calculatedSize = minSize + ((maxSize - minSize) / 2);
            }

            return calculatedSize;
        }
    }
}
