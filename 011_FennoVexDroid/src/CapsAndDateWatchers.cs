/*
 * Two EditText watchers rewrite text as it is typed: CapsTextWatcher upper-cases each newly
 * entered run, and DateTextWatcher keeps a single "/" at index 2 once more than two characters are
 * present. Each detaches itself before editing and reattaches afterwards, so its own edits do not
 * call OnTextChanged again.
 */
using Android.Text;
using Android.Widget;

namespace FennoVex.Droid
{
    public class CapsTextWatcher : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private EditText _editText;
        public CapsTextWatcher(EditText editText)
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

            // start and count give the freshly entered range; typing "a" at index 3 gives start 3
            // and count 1, and that one character is replaced by "A".
            var changedString = _editText.Text.Substring(start, count);
            var upperCaseString = changedString.ToUpper();

            var ed = _editText.EditableText;
            ed.Replace(start, start + count, upperCaseString);

            _editText.AddTextChangedListener(this);
        }
    }

    public class DateTextWatcher : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private EditText _editText;

        public DateTextWatcher(EditText editText)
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

            var changedString = _editText.Text;
            var ed = _editText.EditableText;

            // With four or more characters, a "/" is moved to or inserted at index 2, so "1203"
            // becomes "12/03".
            if (changedString.Length > 3)
            {
                var indexOfSeparator = changedString.IndexOf('/');

                if (indexOfSeparator != 2 && indexOfSeparator != -1)
                {
                    ed.Replace(indexOfSeparator, indexOfSeparator + 1, "");
                    ed.Insert(2, "/");
                }
                else if (indexOfSeparator == -1)
                {
                    ed.Insert(2, "/");
                }
            }
            else
            {
                // With three or fewer characters, any "/" is stripped first and put back only if
                // three characters remain. So "123" becomes "12/3", while deleting down to "12/"
                // removes the "/" and leaves "12".
                var indexOfSeparator = changedString.IndexOf('/');
                if (indexOfSeparator != -1)
                {
                    ed.Replace(indexOfSeparator, indexOfSeparator + 1, "");
                }
                if (ed.Length() == 3)
                {
                    ed.Insert(2, "/");
                }
            }

            _editText.AddTextChangedListener(this);
        }
    }
}
