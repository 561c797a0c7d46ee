/*
 * Handles the HTML tags that the Android Html parser passes to a tag handler. Strike-through tags
 * become StrikethroughSpan ranges, and the renamed Custom_ul, Custom_ol and Custom_li tags become
 * tab-indented text with bullets or numbers. List state lives in instance fields that persist
 * between calls, and the setters create a fresh handler for each FromHtml call. Nesting is tracked
 * by a stack of open list names, the current item counter and a single saved counter from the
 * enclosing list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Java.Lang;
using Org.Xml.Sax;

namespace FennoVex.Droid.Services
{
    public class HTMLTagHandler : Java.Lang.Object, Android.Text.Html.ITagHandler
    {
        public void HandleTag(bool opening, string tag, IEditable output, IXMLReader xmlReader)
        {
            switch (tag)
            {
                case "s":
                case "del":
                case "strike":
                    // Start and End need the output to be the SpannableStringBuilder that the
                    // parser writes into.
                    var spanText = output as SpannableStringBuilder;
                    if (opening)
                    {
                        // An empty Strike marker records where the struck text begins; the closing
                        // tag turns it into a real span.
                        Start(spanText, new Strike());
                    }
                    else
                    {
                        End(spanText, Java.Lang.Class.FromType(typeof(Strike)), new StrikethroughSpan());
                    }

                    break;
                case "Custom_ul":
                case "Custom_ol":

                    if (opening)
                    {
                        // Opening a list pushes its name. For a nested list the outer counter is
                        // saved before the item count restarts at 0; only one saved counter
                        // exists, so just one enclosing level is remembered.
                        mListParents.Add(tag);

                        if (mListParents.Count > 1)
                        {
                            mPreviosListItemCount = mListItemCount;
                        }

                        mListItemCount = 0;
                    }
                    else
                    {
                        // At the outermost close the counter is left as it is; the next list's
                        // opening resets it.
                        mListParents.Remove(tag);

                        if (mListParents.Count > 0)
                        {
                            // The saved counter is restored on close, so an outer list at item
                            // 2 continues from 3.
                            mListItemCount = mPreviosListItemCount;
                        }
                    }

                    break;

                case "Custom_li":
                    if (opening)
                    {
                        // Depth sets the indentation: an item in a top-level list gets one tab, an
                        // item in a nested list gets two.
                        var count = mListParents.Count;
                        if (mListParents.LastOrDefault() == "Custom_ol")
                        {
                            // Worked example: the outer ordered list is at item 2 and the inner
                            // ordered list writes its first item. Count is 2 and
                            // mPreviosListItemCount is 2, so the text is two tabs plus "2.1. ". A
                            // top-level item gets no prefix, e.g. "\t3. ".
                            var listOrder = count > 1 ? $"{mPreviosListItemCount}." : "";
                            output.Append($"{Tabs(count)}{listOrder}{++mListItemCount}. ");
                        }

                        if (mListParents.LastOrDefault() == "Custom_ul")
                        {
                            output.Append(Tabs(count) + "• ");
                        }
                    }
                    else
                    {
                        // Closing an item ends its line with a single newline.
                        output.Append(NewLine(1) ?? "");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stack of open Custom_ul/Custom_ol names; its last entry decides between numbers and
        /// bullets.
        /// </summary>
        private List<string> mListParents = new List<string>();
        /// <summary>
        /// Number of the last item written in the innermost list; it is incremented before use, so
        /// numbering starts at 1.
        /// </summary>
        private int mListItemCount;
        /// <summary>
        /// Counter of the enclosing list, saved when a nested list opens and restored when it
        /// closes.
        /// </summary>
        private int mPreviosListItemCount;

        string Tabs(int len)
        {
            return new string('\t', len);
        }

        string NewLine(int len)
        {
            return new string('\n', len);
        }

        static void Start(SpannableStringBuilder text, Java.Lang.Object mark)
        {
            // The marker covers zero characters at the current end, and MarkMark keeps it as a
            // point mark.
            int len = text.Length();
            text.SetSpan(mark, len, len, SpanTypes.MarkMark);
        }

        static void End(SpannableStringBuilder text, Java.Lang.Class kind, Java.Lang.Object newSpan)
        {
            int len = text.Length();
            Java.Lang.Object obj = GetLast(text, kind);
            int where = text.GetSpanStart(obj);

            text.RemoveSpan(obj);

            // Empty struck ranges get no span, but the marker is removed either way.
            // ExclusiveExclusive keeps text appended later out of the strike.
            if (where != len)
            {
                text.SetSpan(newSpan, where, len, SpanTypes.ExclusiveExclusive);
            }
        }

        private static Java.Lang.Object GetLast(ISpanned text, Java.Lang.Class kind)
        {
            var len = text.Length();
            // Returns the last element that GetSpans gives for the class, or null when there is
            // none.
            var objs = text.GetSpans(0, len, kind);


            if (objs.Length == 0)
            {
                return null;
            }

            return objs.Last();
        }

        /// <summary>
        /// Marker type only; its class identifies pending strike-through starts to GetLast.
        /// </summary>
        private class Strike : Java.Lang.Object
        {
        }
    }
}
