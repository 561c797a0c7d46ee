// Stands in for Mono.Android's widgets, text and web views: Android.Widget, Android.Text
// (.Method, .Style) and Android.Webkit. Plain: nothing is shown.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    public interface IListAdapter : IJavaObject
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        /// <summary>
        /// Always 0 in this stub, unlike Android, where the count comes from the attached adapter's
        /// items.
        /// </summary>
        public int Count => default;
        /// <summary>
        /// Always 0 here, unlike Android, which reports the position of the last item currently on
        /// screen.
        /// </summary>
        public int LastVisiblePosition => default;
        /// <summary>
        /// Selection is ignored here, and ItemSelected is never raised by this stub, whereas
        /// Android moves the selection and notifies listeners.
        /// </summary>
        public virtual void SetSelection(int position) { }

        public class ItemSelectedEventArgs : EventArgs { }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void SetOnScrollListener(IOnScrollListener l) { }

        public interface IOnScrollListener : IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }
    }

    public enum ScrollState
    {
        Idle = 0,
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual IListAdapter Adapter { get; set; }
        public int DividerHeight { get; set; }
        public void SetSelectionAfterHeaderView() { }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<EditorActionEventArgs> EditorAction;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>
        /// Always null in this stub; on Android it returns the view's text as an editable buffer
        /// when the view holds one, as an EditText does.
        /// </summary>
        public IEditable EditableText => default;
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public GravityFlags Gravity { get; set; }
        public string Hint { get; set; }
        public ImeAction ImeOptions { get; set; }
        public InputTypes InputType { get; set; }
        public IKeyListener KeyListener { get; set; }
        public IMovementMethod MovementMethod { get; set; }
        public TextPaint Paint => default;
        /// <summary>
        /// Both selection offsets are always 0 here, whatever Text holds, unlike Android, which
        /// reports the cursor or selection position in the text.
        /// </summary>
        public int SelectionEnd => default;
        public int SelectionStart => default;
        /// <summary>
        /// A plain stored value: setting it raises no TextChanged event and calls no watcher added
        /// by AddTextChangedListener, while Android notifies both.
        /// </summary>
        public string Text { get; set; }
        public ICharSequence TextFormatted { get; set; }
        public float TextSize { get; set; }
        public ITransformationMethod TransformationMethod { get; set; }
        public Typeface Typeface { get; set; }
        public void AddTextChangedListener(ITextWatcher watcher) { }
        /// <summary>
        /// Always 0, even after Text has been set, unlike Android, which returns the length of the
        /// displayed text.
        /// </summary>
        public int Length() => default;
        public void RemoveTextChangedListener(ITextWatcher watcher) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public void SetCursorVisible(bool visible) { }
        public void SetLinkTextColor(Color color) { }
        public virtual void SetRawInputType(InputTypes type) { }
        public void SetSingleLine(bool singleLine) { }
        public void SetText(ICharSequence text, BufferType type) { }
        public void SetText(string text, BufferType type) { }
        public void SetTextColor(Color color) { }
        public void SetTextColor(ColorStateList colors) { }
        public virtual void SetTextSize(ComplexUnitType unit, float size) { }
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) { }
        protected virtual void OnSelectionChanged(int selStart, int selEnd) { }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public class EditorActionEventArgs : EventArgs { }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        /// <summary>
        /// Returns null here, unlike Android, which returns a ready toast, so calling Show on the
        /// result throws a NullReferenceException in this stub.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => default;
        public void Show() { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void SetSelection(int index) { }
        public void SetSelection(int start, int stop) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void SetColorFilter(ColorFilter cf) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public virtual void SetImageBitmap(Bitmap bm) { }
        public void SetImageLevel(int level) { }
        public virtual void SetImageResource(int resId) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable IndeterminateDrawable { get; set; }
        public virtual int Progress { get; set; }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public class ProgressChangedEventArgs : EventArgs
        {
            /// <summary>
            /// All three values are fixed defaults (false, 0, null), and the stub never raises
            /// ProgressChanged, unlike Android, which fills them in from the moved seek bar.
            /// </summary>
            public bool FromUser => default;
            public int Progress => default;
            public SeekBar SeekBar => default;
        }
    }
}

namespace Android.Text
{
    public interface IEditable : ICharSequence
    {
        IEditable Append(string text);
        IEditable Insert(int where, string text);
        IEditable Replace(int st, int en, string text);
    }

    public interface INoCopySpan : IJavaObject { }

    public interface ISpanned : ICharSequence
    {
        Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);
    }

    public interface ITextWatcher : INoCopySpan
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    [Flags]
    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
    }

    public class Html : Java.Lang.Object
    {
        /// <summary>
        /// Every FromHtml overload returns null here instead of the parsed, styled text that
        /// Android returns.
        /// </summary>
        public static ISpanned FromHtml(string source) => default;
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => default;
        public static ISpanned FromHtml(string source, IImageGetter imageGetter, ITagHandler tagHandler) => default;
        public static ISpanned FromHtml(string source, FromHtmlOptions flags, IImageGetter imageGetter, ITagHandler tagHandler) => default;

        public interface IImageGetter : IJavaObject { }

        public interface ITagHandler : IJavaObject
        {
            void HandleTag(bool opening, string tag, IEditable output, Org.Xml.Sax.IXMLReader xmlReader);
        }
    }

    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        TextVariationPassword = 128,
        TextVariationVisiblePassword = 144,
        NumberFlagDecimal = 8192,
    }

    [Flags]
    public enum SpanTypes
    {
        MarkMark = 17,
        ExclusiveExclusive = 33,
    }

    public sealed class SpannableStringBuilder : Java.Lang.Object, IEditable, ISpanned
    {
        /// <summary>
        /// This builder stores nothing: Append, Insert and Replace drop the text and return the
        /// same object, Length stays 0, SetSpan is ignored and GetSpans gives null rather than
        /// Android's array.
        /// </summary>
        public IEditable Append(string text) => this;
        public int GetSpanStart(Java.Lang.Object what) => default;
        public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type) => default;
        public IEditable Insert(int where, string text) => this;
        public int Length() => default;
        public void RemoveSpan(Java.Lang.Object what) { }
        public IEditable Replace(int st, int en, string text) => this;
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public int AfterCount => default;
        public int BeforeCount => default;
        public int Start => default;
        /// <summary>
        /// Always null here, unlike Android, where the event carries the view's current text.
        /// </summary>
        public IEnumerable<char> Text => default;
    }

    public class TextPaint : Android.Graphics.Paint { }

    public class TextUtils : Java.Lang.Object
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            public static TruncateAt End => default;
        }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener : IJavaObject { }
    public interface IMovementMethod : IJavaObject { }
    public interface ITransformationMethod : IJavaObject { }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        /// <summary>
        /// This factory and the shared Instance and GetInstance members below all return null in
        /// this stub, while Android hands back a working listener, movement method or
        /// transformation.
        /// </summary>
        public static DigitsKeyListener GetInstance(string accepted) => default;
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public LinkMovementMethod() { }

        public static IMovementMethod Instance => default;
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance => default;
    }

    public class TextKeyListener : Java.Lang.Object, IKeyListener
    {
        public static TextKeyListener GetInstance(bool autoText, Capitalize cap) => default;

        public enum Capitalize
        {
            None = 0,
            Sentences = 1,
            Words = 2,
            Characters = 3,
        }
    }
}

namespace Android.Text.Style
{
    public class StrikethroughSpan : Java.Lang.Object
    {
        public StrikethroughSpan() { }
    }
}

namespace Android.Webkit
{
    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    public class WebResourceResponse : Java.Lang.Object { }

    public abstract class WebSettings : Java.Lang.Object
    {
        public bool AllowFileAccess { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool SaveFormData { get; set; }
        public bool SavePassword { get; set; }
    }

    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Null in this stub, unlike Android, which gives the view's settings object, so setting
        /// JavaScriptEnabled or any other property through it throws a NullReferenceException here.
        /// </summary>
        public WebSettings Settings => default;
        public static void SetWebContentsDebuggingEnabled(bool enabled) { }
        public virtual void LoadUrl(string url) { }
        public virtual void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders) { }
        public virtual void SetWebChromeClient(WebChromeClient client) { }
        public virtual void SetWebViewClient(WebViewClient client) { }
        public virtual void StopLoading() { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }

        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => default;

        [Obsolete]
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, string url) => default;
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => default;

        [Obsolete]
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => default;
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => default;

        public abstract class FileChooserParams : Java.Lang.Object
        {
            /// <summary>
            /// Always null here, whatever the result code and intent, while Android returns the
            /// chosen file URIs.
            /// </summary>
            public static Android.Net.Uri[] ParseResult(int resultCode, Intent data) => default;
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        /// <summary>
        /// Null in this stub, unlike Android's shared cookie manager, so calling
        /// SetAcceptThirdPartyCookies on it throws.
        /// </summary>
        public static CookieManager Instance => default;
        public virtual void SetAcceptThirdPartyCookies(WebView webview, bool accept) { }
    }
}
