/*
 * Renders HTML into a TextView through the Html.FromHtml overload that takes
 * FromHtmlOptions.ModeLegacy. Full text goes through PreProcess and HTMLTagHandler, and single
 * links go through CreateLink. Both paths install LinkMovementMethod so links can be clicked.
 */
using Android.Widget;
using Android.Text;
using Java.Lang;
using Android.Text.Method;
using Java.Interop;

namespace FennoVex.Droid.Services
{
    public class HTMLTextViewSetter : BaseHTMLTextViewSetter
    {
        public override void SetToTextView(ref TextView _textView, string inputString)
        {
            var preprocessResult = PreProcess(inputString);
            // A new HTMLTagHandler per call gives each render empty list state; no image getter is
            // passed.
            _textView.SetText(Html.FromHtml(preprocessResult, FromHtmlOptions.ModeLegacy, null, new FennoVex.Droid.Services.HTMLTagHandler()), TextView.BufferType.Spannable);
            _textView.MovementMethod = new LinkMovementMethod();
        }

        public override void SetToLink(ref TextView _textView, string _linkText, string _linkHref)
        {
            var link = CreateLink(_linkText, _linkHref);
            // No tag handler is needed here, since CreateLink output holds only an anchor.
            _textView.SetText(Html.FromHtml(link, FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
            _textView.MovementMethod = new LinkMovementMethod();
        }
    }
}
