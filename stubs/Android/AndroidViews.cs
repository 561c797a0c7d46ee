// Stands in for Mono.Android's views and drawing: Android.Views(.Animations, .InputMethods),
// Android.Animation and Android.Graphics(.Drawables, .Drawables.Shapes). Plain: nothing is drawn.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { }
        public View(Context context, IAttributeSet attrs) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) { }

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public Context Context => default;
        public float Alpha { get; set; }
        public Drawable Background { get; set; }
        public bool Enabled { get; set; }
        public bool HasFocus => default;
        public bool IsFocused => default;
        public bool IsInTouchMode => default;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int MeasuredHeight => default;
        public int NextFocusDownId { get; set; }
        public int NextFocusForwardId { get; set; }
        public int NextFocusUpId { get; set; }
        public int PaddingBottom => default;
        public int PaddingLeft => default;
        public int PaddingRight => default;
        public int PaddingTop => default;
        public TextAlignment TextAlignment { get; set; }
        public float TranslationX { get; set; }
        public bool Selected { get; set; }
        public ViewTreeObserver ViewTreeObserver => default;
        public ViewStates Visibility { get; set; }
        /// <summary>
        /// Width and all four paddings are 0 in this stub. TextSizeFixer therefore gets a target
        /// width of 0 and returns without changing the view. Android gives the laid-out width.
        /// </summary>
        public int Width => default;
        public Android.OS.IBinder WindowToken => default;
        public void ClearFocus() { }
        public View FindViewById(int id) => default;
        public T FindViewById<T>(int id) where T : View => default;
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        /// <summary>
        /// This stub returns false and never raises Click. Android calls the click handler and
        /// returns true when one is attached.
        /// </summary>
        public bool PerformClick() => default;
        /// <summary>
        /// The action never runs in this stub. Android queues it on the UI thread.
        /// </summary>
        public bool Post(Action action) => default;
        public void RefreshDrawableState() { }
        public bool RequestFocus() => default;
        public void RequestLayout() { }
        public virtual void SetBackgroundColor(Color color) { }
        public void SetOnClickListener(IOnClickListener l) { }
        public void SetOnTouchListener(IOnTouchListener l) { }
        public virtual void SetPadding(int left, int top, int right, int bottom) { }
        public void SetWillNotDraw(bool willNotDraw) { }
        protected static int[] MergeDrawableStates(int[] baseState, int[] additionalState) => default;
        protected virtual int[] OnCreateDrawableState(int extraSpace) => default;
        protected virtual void OnDraw(Canvas canvas) { }

        public class FocusChangeEventArgs : EventArgs
        {
            public bool HasFocus => default;
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnFocusChangeListener : IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public class LayoutParams : Java.Lang.Object
        {
            public int Height { get; set; }
            public int Width { get; set; }
        }
    }

    public abstract class LayoutInflater : Java.Lang.Object { }

    public class ViewTreeObserver : Java.Lang.Object
    {
        /// <summary>
        /// Listeners added here are never called in this stub. Android calls them after each layout
        /// pass.
        /// </summary>
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener victim) { }
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) { }

        public interface IOnGlobalLayoutListener : IJavaObject
        {
            void OnGlobalLayout();
        }
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation => default;
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action => default;
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
    }

    public abstract class Window : Java.Lang.Object
    {
        public void AddFlags(WindowManagerFlags flags) { }
        public void ClearFlags(WindowManagerFlags flags) { }
        public virtual void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
        public virtual void SetStatusBarColor(Color color) { }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Secure = 8192,
        DrawsSystemBarBackgrounds = int.MinValue,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustPan = 32,
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public enum TextAlignment
    {
        Center = 4,
    }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }
}

namespace Android.Views.Animations
{
    public class AccelerateInterpolator : Java.Lang.Object, Android.Animation.ITimeInterpolator
    {
        public AccelerateInterpolator() { }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
    }

    [Flags]
    public enum ImeAction
    {
        Next = 5,
        Done = 6,
    }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => default;
        public bool ShowSoftInput(Android.Views.View view, ShowFlags flags) => default;
    }
}

namespace Android.Animation
{
    public interface ITimeInterpolator : IJavaObject { }

    public class ValueAnimator : Java.Lang.Object
    {
        public Java.Lang.Object AnimatedValue => default;
        /// <summary>
        /// This stub returns null, so a chained call such as SetDuration throws a
        /// NullReferenceException. Android returns an animator over the given values.
        /// </summary>
        public static ValueAnimator OfFloat(params float[] values) => default;
        public void AddUpdateListener(IAnimatorUpdateListener listener) { }
        public virtual ValueAnimator SetDuration(long duration) => this;
        public virtual void SetInterpolator(ITimeInterpolator value) { }
        public virtual void Start() { }

        public interface IAnimatorUpdateListener : IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        /// <summary>
        /// Both constructors ignore their arguments, so every color here, including the named ones,
        /// is the same default value. ParseColor also returns that value for any text, where
        /// Android throws on a string it can't parse.
        /// </summary>
        public Color(int argb) { }
        public Color(int r, int g, int b) { }

        public static Color DarkGray => default;
        public static Color Gray => default;
        public static Color Green => default;
        public static Color ParseColor(string colorString) => default;
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        public int Height => default;
        public int Width => default;
    }

    public class BitmapFactory : Java.Lang.Object
    {
        /// <summary>
        /// This stub always returns null. Android decodes the bytes into a bitmap.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => default;
    }

    public class Canvas : Java.Lang.Object { }
    public class ColorFilter : Java.Lang.Object { }

    public class Paint : Java.Lang.Object
    {
        public Paint() { }

        public float TextSize { get; set; }
        /// <summary>
        /// This stub returns 0 for any text. Android returns the text's width at the current
        /// TextSize.
        /// </summary>
        public float MeasureText(string text) => default;
        public void Set(Paint src) { }
        public void SetARGB(int a, int r, int g, int b) { }
        public void SetStyle(Style style) { }

        public sealed class Style : Java.Lang.Object
        {
            public static Style Fill => default;
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static Mode SrcIn => default;
        }
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { }
    }

    public class Typeface : Java.Lang.Object { }

    public enum TypefaceStyle
    {
        Normal = 0,
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public virtual void Draw(Canvas canvas) { }
        public virtual Drawable Mutate() => this;
        public void SetBounds(int left, int top, int right, int bottom) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Android.Graphics.Drawables.Shapes.Shape s) { }

        public Paint Paint => default;
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object { }

    public class RectShape : Shape
    {
        public RectShape() { }
    }
}
