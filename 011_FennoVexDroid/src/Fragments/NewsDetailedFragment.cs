/*
 * Shows one news item: a toolbar with an up arrow, a body text placed through a resolved
 * ITextViewSetter, and an image scaled to the screen width. OnInitializeControls sets up the
 * action bar, then binds BodyString and ImageString to the view model's Body and NewsImage. Each
 * setter stores the value and immediately renders it into the inflated view. Null or empty strings
 * are stored but leave the view unchanged.
 */
using Android.OS;
using Android.Views;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Services;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Platform;

namespace FennoVex.Droid.Fragments {
    [MvxFragmentAttribute (typeof (RootViewModel), Resource.Id.contentFrame, true)]
    [Android.Runtime.Register ("fennovex.droid.fragments.NewsDetailedFragment")]
    public class NewsDetailedFragment : BaseFragment<NewsDetailedViewModel> {
        /// <summary>
        /// These backing fields are written through the property setters, which also update the
        /// view.
        /// </summary>
        string _bodyString;
        string _imageString;

        public override string UniqueImmutableCacheTag => "NewsDetailedFragment";

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            View view = base.OnCreateView (inflater, container, savedInstanceState);

            return this.BindingInflate (Resource.Layout.NewsDetailedLayout, null);
        }

        void InitializeActionBar (BaseActivity<RootViewModel> parentActivity, Android.Support.V7.Widget.Toolbar toolbar, Android.Graphics.Drawables.Drawable arrow) {
            parentActivity.SetSupportActionBar (toolbar);
            var actionBar = parentActivity.SupportActionBar;
            actionBar.SetDisplayShowHomeEnabled (true);
            actionBar.SetDisplayHomeAsUpEnabled (true);
            actionBar.SetHomeAsUpIndicator (arrow);

            if (!string.IsNullOrEmpty (Title)) {
                actionBar.Title = Title;
            }
        }

        protected override void OnInitializeControls () {
            base.OnInitializeControls ();
            var toolbar = View.FindViewById<Android.Support.V7.Widget.Toolbar> (Resource.Id.toolbar);
            RootView root = Activity as RootView;
            var arrow = Android.Support.V4.Content.ContextCompat.GetDrawable (root, Resource.Drawable.left_drawer_icon);
            InitializeActionBar (root, toolbar, arrow);

            // Apply pushes the current view model values into the setters, so they run while View
            // is already inflated and the toolbar is set.
            var set = this.CreateBindingSet<NewsDetailedFragment, NewsDetailedViewModel> ();
            set.Bind (this).For (v => v.BodyString).To (vm => vm.Body);
            set.Bind (this).For (v => v.ImageString).To (vm => vm.NewsImage);
            set.Apply ();
        }

        public string BodyString {
            get => _bodyString;
            set {
                _bodyString = value;
                SetHTMLBody (_bodyString);
            }
        }

        public string ImageString {
            get => _imageString;
            set {
                _imageString = value;
                SetImageSize (_imageString);
            }
        }

        void SetHTMLBody (string inputString) {
            // A null or empty body is ignored, and the text view keeps whatever it showed before.
            if (inputString != null && inputString != "") {
                var tv = View.FindViewById<Android.Widget.TextView> (Resource.Id.newsBody);
                var helper = Mvx.Resolve<ITextViewSetter> ();
                // tv is passed by ref, so the helper may replace the local reference, but nothing
                // reads that local afterwards.
                helper.SetToTextView (ref tv, inputString);
            }
        }

        void SetImageSize (string inputString) {
            if (inputString != null && inputString != "") {
                // The image is sized to the full screen width in pixels.
                int width = (Resources.DisplayMetrics.WidthPixels);

                var converter = Mvx.Resolve<FennoVex.Core.AL.Abstraction.IBase64ToImageConverter> ();
                // The resolved converter's result is cast to an Android Bitmap before it is
                // measured and shown.
                var bitmap = (Android.Graphics.Bitmap) converter.Format (inputString);

                var imageView = View.FindViewById<MvvmCross.Binding.Droid.Views.MvxImageView> (Resource.Id.newsImage);
                imageView.LayoutParameters.Width = width;
                // The height keeps the bitmap's aspect ratio using integer math that multiplies
                // before dividing. For example, an 800 by 600 bitmap on a screen 1080 pixels wide
                // gets a height of 600 * 1080 / 800 = 810 pixels.
                imageView.LayoutParameters.Height = bitmap.Height * width / bitmap.Width;
                imageView.SetImageBitmap (bitmap);
            }
        }
    }
}
