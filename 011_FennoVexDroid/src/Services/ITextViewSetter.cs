/*
 * Contract for putting plain text, or a link with given text and href, into a TextView passed by
 * reference.
 */
namespace FennoVex.Droid.Services
{
    using Android.Graphics;
    using Android.Text;
    using Android.Views;
    using Android.Widget;
    using Android.Text.Method;

    public interface ITextViewSetter
    {
        void SetToTextView(ref TextView _textView, string inputString);
        void SetToLink(ref TextView _textView, string _linkText, string _linkHref);
    }
}
