/*
 * Base for the HTML setters: the ITextViewSetter operations are abstract, and the string helpers
 * live here. PreProcess renames list tags so that they reach HTMLTagHandler as Custom_ tags.
 */
using System;
using Android.Widget;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Droid.Services
{
    public abstract class BaseHTMLTextViewSetter : ITextViewSetter
    {
        public abstract void SetToTextView(ref TextView _textView, string inputString);

        public abstract void SetToLink(ref TextView _textView, string _linkText, string _linkHref);

        /// <summary>
        /// Renames li, then ul, then ol. Only exact lowercase tags without attributes match, so
        /// "&lt;li class='a'&gt;" or "&lt;LI&gt;" pass through unchanged.
        /// </summary>
        protected virtual string PreProcess(string inputString)
        {
            var resultString = inputString;
            SetCustomTagsName(ref resultString, "li");

            SetCustomTagsName(ref resultString, "ul");
            SetCustomTagsName(ref resultString, "ol");

            return resultString;
        }

        protected virtual string SetLineBreakes(string inputString)
        {
            return inputString.Replace(Environment.NewLine, "<br/>");
        }

        protected virtual string CreateLink(string _linkText, string _linkHref)
        {
            return "<a href='" + _linkHref + "'>" + _linkText + "</a>";
        }

        protected virtual void SetCustomTagsName(ref string inputString, string tagName)
        {
            // Opening and closing forms are replaced separately. For example,
            // "<ul><li>x</li></ul>" becomes "<Custom_ul><Custom_li>x</Custom_li></Custom_ul>"
            // after PreProcess.
            inputString = inputString.Replace("<" + tagName + ">", "<Custom_" + tagName + ">");
            inputString = inputString.Replace("</" + tagName + ">", "</Custom_" + tagName + ">");
        }
    }
}
