/*
 * Static Android helpers: a plain-text share intent, a label color that depends on focus, and
 * cursor bookkeeping for a formatted phone EditText. GetCorrectCursorPosition maps a raw cursor
 * index to one that ignores separators. SetCursorToCorrectPosition and
 * UpdateCursorPositionOnTextChanged place the cursor after edits.
 */
using System;
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Text;
using Android.Widget;

namespace FennoVex.Droid.Services
{
    public static class Utils
    {
        /// <summary>
        /// The subject is always FennoVex; title is only the chooser caption.
        /// </summary>
        public static void Share(Context context, string text, string title)
        {
            var sharingIntent = new Intent(Intent.ActionSend);
            sharingIntent.SetType("text/plain");
            sharingIntent.PutExtra(Intent.ExtraSubject, "FennoVex");
            sharingIntent.PutExtra(Intent.ExtraText, text);
            // Wrapping the intent in a chooser shows the app picker each time instead of a
            // remembered default.
            context.StartActivity(Intent.CreateChooser(sharingIntent, title));
        }

        /// <summary>
        /// Returns the raw SelectionStart and SelectionStart minus the separator count before it.
        /// Example: for the text "+7 (912" with the cursor at 5, the prefix is "+7 (9". It has 3
        /// non-digits, CountNumberSeparators gives 2, and the result is (5, 3).
        /// </summary>
        internal static Tuple<int,int> GetCorrectCursorPosition(EditText tvPhone)
        {
            var startPositionFromZero = tvPhone.SelectionStart;
            var correctSelectionStart = startPositionFromZero - CountNumberSeparators(tvPhone.Text.Substring(0,startPositionFromZero));
            return new Tuple<int, int>(startPositionFromZero, correctSelectionStart);
        }

        internal static void SetCursorToCorrectPosition(EditText tvPhone, int position, bool hasFocus)
        {
            // Posting runs the selection later through the view's message queue on the UI thread;
            // an unfocused field is left untouched.
            if (hasFocus)
                tvPhone.Post(() =>
                {
                    tvPhone.SetSelection(position);
                    tvPhone.SetCursorVisible(true);
                });
        }

        private static int CountNumberSeparators(string phoneNumber)
        {
            // Counts every non-digit character, then subtracts one.
            return phoneNumber.Count(s => !Char.IsDigit(s)) - 1;
        }

        internal static void ChangeColorHint(FragmentActivity activity, TextView label, bool hasFocus)
        {
            // Focused labels take the txt_color_error color state list, unfocused ones take
            // btn_color_default.
            if (hasFocus)
                label.SetTextColor(ContextCompat.GetColorStateList(activity, Resource.Color.txt_color_error));
            else
                label.SetTextColor(ContextCompat.GetColorStateList(activity, Resource.Color.btn_color_default));
        }

        internal static void UpdateCursorPositionOnTextChanged(EditText tvPhone, TextChangedEventArgs textChangedEventAgrs)
        {
            var selectionStart = 0;
            // Worked cases: inserting 5 characters at 0, such as a paste, puts the cursor at 2.
            // Typing 1 character at 4 puts it at 5. A deletion at 4 (AfterCount 0) leaves it at 4.
            if (textChangedEventAgrs.Start == 0 && textChangedEventAgrs.AfterCount - textChangedEventAgrs.Start > 2)
            {
                // handled paste event
                selectionStart = 2;
            }
            else if (textChangedEventAgrs.AfterCount > 0)
            {
                selectionStart = textChangedEventAgrs.Start + textChangedEventAgrs.AfterCount;
            }
            else if (textChangedEventAgrs.AfterCount == 0)
            {
                selectionStart = textChangedEventAgrs.Start;
            }

            tvPhone.SetSelection(selectionStart);
        }
    }

}
