/*
 * Same contract as HTMLTextViewSetter, but built on the Html.FromHtml overloads that take no
 * option flags. Full text is set with BufferType.Normal, while links use BufferType.Spannable.
 */
using Android.Widget;
using Android.Text;
using Java.Lang;
using Android.Text.Method;
using Java.Interop;

namespace FennoVex.Droid.Services
{
    public class HTMLTextViewSetterOld : BaseHTMLTextViewSetter
    {
        public override void SetToTextView(ref TextView _textView, string inputString)
        {
            var preprocessResult = PreProcess(inputString);
            // A fresh HTMLTagHandler per call keeps list numbering from carrying over between
            // renders.
            _textView.SetText(Html.FromHtml(preprocessResult, null, new FennoVex.Droid.Services.HTMLTagHandler()), TextView.BufferType.Normal);
            _textView.MovementMethod = new LinkMovementMethod();
        }

        public override void SetToLink(ref TextView _textView, string _linkText, string _linkHref)
        {
            var link = CreateLink(_linkText, _linkHref);
            _textView.SetText(Html.FromHtml(link), TextView.BufferType.Spannable);
            _textView.MovementMethod = new LinkMovementMethod();
        }
    }
}
