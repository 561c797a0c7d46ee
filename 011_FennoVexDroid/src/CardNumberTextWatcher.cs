/*
 * Rewrites the EditText on every change: it keeps only the digits, regroups them into fours and
 * puts the cursor back. The watcher removes itself before rewriting and adds itself back
 * afterwards, so its own Replace does not call OnTextChanged again.
 */
using System;
using System.Linq;
using System.Text;

using Android.Text;
using Android.Widget;

namespace FennoVex.Droid
{
    /// <summary>
    /// Groups a card number by four digits, e.g. "1234567890123456" becomes
    /// "1234 5678 9012 3456". Spaces typed by the user are dropped and put back where they belong;
    /// the cursor stays after the same digit.
    /// </summary>
    public class CardNumberTextWatcher : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private const int GroupLength = 4;

        private EditText _editText;

        public CardNumberTextWatcher(EditText editText)
        {
            _editText = editText;
        }

        public void AfterTextChanged(IEditable s)
        {}

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {}

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            _editText.RemoveTextChangedListener(this);

            var text = _editText.Text ?? string.Empty;
            // SelectionStart is clamped to the text range, because it can be -1 when there is no
            // selection.
            var cursor = Math.Max(0, Math.Min(_editText.SelectionStart, text.Length));
            // Digits are counted instead of characters so that the cursor can be placed after the
            // same digit once the spaces have moved.
            var digitsBeforeCursor = text.Take(cursor).Count(char.IsDigit);
            var grouped = Group(new string(text.Where(char.IsDigit).ToArray()));

            // When the text is already in grouped form nothing is replaced, and the cursor stays
            // where the user put it.
            if (grouped != text)
            {
                _editText.EditableText.Replace(0, text.Length, grouped);

                // Each full group of four before the cursor adds one space. With 5 digits before
                // the cursor, (5-1)/4 = 1, giving position 6, right after the fifth digit in "1234
                // 5678". With 4 digits, (4-1)/4 = 0, giving position 4, before the space.
                var position = digitsBeforeCursor + (digitsBeforeCursor > 0 ? (digitsBeforeCursor - 1) / GroupLength : 0);
                _editText.SetSelection(Math.Min(position, grouped.Length));
            }

            _editText.AddTextChangedListener(this);
        }

        private static string Group(string digits)
        {
            var result = new StringBuilder();
            for (int i = 0; i < digits.Length; i++)
            {
                // A space goes before index 4, 8, 12 and so on, so the result never starts or ends
                // with a space.
                if (i > 0 && i % GroupLength == 0)
                {
                    result.Append(' ');
                }
                result.Append(digits[i]);
            }

            return result.ToString();
        }
    }
}
