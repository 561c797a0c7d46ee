/*
 * Reformats an EditText as a money amount after every edit. BeforeTextChanged snapshots the old
 * text, and OnTextChanged records the new text, the edit start and the inserted run.
 * AfterTextChanged normalises the result, writes it back with the culture's decimal separator and
 * moves the cursor. The _updating flag ties the three callbacks to one user edit: it is set at the
 * end of OnTextChanged and cleared at the end of AfterTextChanged. A second separator typed into a
 * value that already has one is undone by restoring the old text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using Android.Text;
using Android.Widget;

using Java.Text;
using Java.Util;

namespace FennoVex.Droid
{
    public class MoneyTextWatcher : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private const string pointString = ".";
        private const string commaString = ",";
        protected EditText _editText;

        /// <summary>
        /// Maximum number of digits kept after the decimal point; 2 by default.
        /// </summary>
        private int _digitsAfterDecimalPoint;
        /// <summary>
        /// Start index of the latest edit, taken from OnTextChanged.
        /// </summary>
        private int _currentCursorPostion;
        private int _countOfDigitsBeforCursorPostion;
        /// <summary>
        /// True when a newly typed point should win over an existing one, false when the later
        /// point wins, and null when the edit inserted no point.
        /// </summary>
        private bool? _isFirstSeparator;
        private bool _isSeparated;
        private string _oldString;
        private string _newString;
        private string _updateString;
        private DecimalFormat formatter;
        private DecimalFormatSymbols sym;
        /// <summary>
        /// Guards the snapshots, so only the first callbacks of an edit overwrite _oldString and
        /// _newString.
        /// </summary>
        private bool _updating;

        private char _localSeparator;

        public MoneyTextWatcher(char localSeparator, EditText editText, int digitsAfterDecimalPoint = 2, bool isSeparated = false)
        {
            formatter = (DecimalFormat)DecimalFormat.GetInstance(Locale.Default);
            sym = formatter.DecimalFormatSymbols;
            sym.DecimalSeparator = localSeparator;

            this._editText = editText;
            this._digitsAfterDecimalPoint = digitsAfterDecimalPoint;
            this._isSeparated = isSeparated;
            _localSeparator = localSeparator;
            _updating = false;
        }

        /// <summary>
        /// Drops digits beyond the allowed count after the separator: "3.14159" with separator
        /// index 1 has 5 decimals, so 3 characters are removed from index 4, leaving "3.14".
        /// </summary>
        private string TrimExcessiveDecimals(string _inputString, int firstSeparatorIndex)
        {
            string Result = _inputString;
            int stringLength = Result.Count();
            int DigitsAfterDecimalPoint = stringLength - (firstSeparatorIndex + 1);

            if (DigitsAfterDecimalPoint > _digitsAfterDecimalPoint)
            {
                Result = Result.Remove(firstSeparatorIndex + _digitsAfterDecimalPoint + 1,
                    DigitsAfterDecimalPoint - this._digitsAfterDecimalPoint);
            }

            return Result;
        }

        /// <summary>
        /// After a new leading separator, the cursor goes just after the point. Otherwise the
        /// method counts the digits before the cursor in the old text, walks the new text past that
        /// many digits and steps over a separator found there. It moves one further when the text
        /// grew or the cursor was at the end. Typing "3" after "12" counts 2 digits, stops at index
        /// 2 and adds one, giving 3.
        /// </summary>
        private int GetNewCursorPosition(string _inputString)
        {
            if (_inputString.Length == 0)
            {
                return 0;
            }

            string Result = _inputString;
            if (this._isFirstSeparator.HasValue && this._isFirstSeparator.Value)
            {
                return Result.IndexOf(MoneyTextWatcher.pointString) + 1;
            }

            this._countOfDigitsBeforCursorPostion =
                this.GetCountOfDigitsBeforeCursorPostion(this._oldString, this._currentCursorPostion);

            int CurrentPos = 0;
            int CounterDigitsBeforeCursorPostion = 0;
            char[] chars = _inputString.ToCharArray();
            while ((CounterDigitsBeforeCursorPostion < this._countOfDigitsBeforCursorPostion) && (CurrentPos < Result.Length - 1))
            {
                if (Char.IsDigit(chars[CurrentPos]))
                {
                    CounterDigitsBeforeCursorPostion ++;
                }

                CurrentPos++;
            }

            char currentChar = chars[CurrentPos];

            if (CurrentPos < Result.Length - 1)
            {
                if (currentChar == '.' || currentChar == ',')
                {
                    CurrentPos++;
                }
            }

            if ((this._oldString.Length <= this._newString.Length) || (this._currentCursorPostion == this._newString.Length))
            {
                CurrentPos++;
            }

            return CurrentPos;
        }

        /// <summary>
        /// Turns the internal "." into the first character of the current culture's currency
        /// decimal separator for display, one character for one, so the length is unchanged.
        /// </summary>
        private string GetLocalFormatString(string sourceString)
        {
            char CurrentDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat
                .CurrencyDecimalSeparator[0];
            
            string Result = sourceString;
            if (CurrentDecimalSeparator != '.')
            {
                Result = Result.Replace('.', CurrentDecimalSeparator);
            }

            return Result;
        }

        /// <summary>
        /// Commas become points, so every later step only deals with ".".
        /// </summary>
        private string GetNormalizedLocalString(string inputString)
        {
            return inputString.Replace(MoneyTextWatcher.commaString, MoneyTextWatcher.pointString);
        }

        private int GetCountOfDigitsBeforeCursorPostion(string inputString, int position)
        {
            string res = this.RemoveZeroFromTheBegin(inputString);
            res = res.Substring(0, position);
            return res.Count(Char.IsDigit);
        }

        /// <summary>
        /// Strips leading zeros but keeps one zero before a point or when the text is just "0":
        /// "007" gives "7", "00.5" gives "0.5", and "0" stays "0".
        /// </summary>
        private string RemoveZeroFromTheBegin(string text)
        {
            string Result = text.TrimStart('0');
            if (text.Length > 0 && text[0] == '0')
            {
                if (text.Length == 1 || Result.Replace(" ", String.Empty).Replace(MoneyTextWatcher.commaString, MoneyTextWatcher.pointString)[0] == MoneyTextWatcher.pointString[0])
                {
                    return '0' + Result;
                }
            }

            return Result;
        }

        /// <summary>
        /// A point in the inserted text counts as first when the old text had no point or its point
        /// was at or after the edit start, meaning the new point lies to the left.
        /// </summary>
        private void SetIsFirstSeparator()
        {
            string _normalizedUpdateString = this.GetNormalizedLocalString(this._updateString);
            string _normalizedOldString = this.GetNormalizedLocalString(this._oldString);
            if (_normalizedUpdateString.IndexOf(MoneyTextWatcher.pointString) > -1)
            {
                int index = _normalizedOldString.IndexOf(MoneyTextWatcher.pointString);
                this._isFirstSeparator = index < 0 || index >= this._currentCursorPostion;
            }
            else
            {
                this._isFirstSeparator = null;
            }
        }

        /// <summary>
        /// Keeps one point and removes the rest, taking the first point when _isFirstSeparator is
        /// true and the last otherwise: "1.2.3" gives "1.23" or "12.3".
        /// </summary>
        private string RemoveExcessivePoints(string inputString)
        {
            int index = inputString.IndexOf(MoneyTextWatcher.pointString);
            int lastIndex = inputString.LastIndexOf(MoneyTextWatcher.pointString);
            if (index != lastIndex)
            {
                int pos = this._isFirstSeparator.GetValueOrDefault() ? index : lastIndex;
                string first = inputString.Substring(0, pos).Replace(pointString, String.Empty);
                string last = inputString.Substring(pos, inputString.Length - pos).Replace(pointString, String.Empty);

                return first + MoneyTextWatcher.pointString + last;
            }

            return inputString;
        }

        private string RemoveExcessivePointsInUpdateString(string inputString)
        {
            string result = inputString;
            result.Replace(commaString, pointString);
            int _IndexPoint = result.IndexOf(MoneyTextWatcher.pointString);
            if (_IndexPoint > -1 && result.Length > 1)
            {
                result = inputString.Replace(MoneyTextWatcher.pointString, String.Empty);

                result.Insert(_IndexPoint, pointString);
            }

            return result;
        }

        private string SplitDipositSum(string sum)
        {
            string res = sum.Replace(commaString, pointString);
            int LastIndexDot = res.LastIndexOf(pointString[0]);
            if (LastIndexDot >= 0)
            {
                res = res.Substring(0, LastIndexDot).Replace(pointString, String.Empty) + res.Substring(LastIndexDot);
            }

            int IndexPoint = res.IndexOf(pointString[0]);

            int Pos = (IndexPoint > 0 ? IndexPoint : res.Length) - 3;
            for (int i = Pos; i > 0; i -= 3)
            {
                res = res.Insert(i, " ");
            }
            return res;
        }

        public void AfterTextChanged(IEditable s)
        {
            // Detaching stops the SetText below from calling back into this watcher.
            this._editText.RemoveTextChangedListener(this);
            this.SetIsFirstSeparator();
            string text = this._newString;
            if (!String.IsNullOrEmpty(text))
            {
                try
                {
                    text = this.GetNormalizedLocalString(text);
                    text = this.RemoveExcessivePoints(text);

                    int firstSeparatorIndex = text.IndexOf(MoneyTextWatcher.pointString);

                    // A leading point gets a zero in front, so ".5" becomes "0.5" and the
                    // separator index moves to 1.
                    if (firstSeparatorIndex == 0)
                    {
                        text = text.Insert(0, "0");
                        firstSeparatorIndex = 1;
                    }

                    if (firstSeparatorIndex > -1)
                    {
                        text = this.TrimExcessiveDecimals(text, firstSeparatorIndex);
                    }

                    text = this.RemoveZeroFromTheBegin(text);

                    // Text longer than 29 characters is cut to 28.
                    if (text.Length > 29)
                    {
                        text = text.Substring(0, 28);
                    }
                }
                catch (Exception)
                {
                    // Any failure in the pipeline blanks the field rather than leaving
                    // half-formatted text.
                    text = String.Empty;
                }

                this._editText.SetText(GetLocalFormatString(text), EditText.BufferType.Editable);
                // Clamped so SetSelection never receives an index past the end of the displayed
                // text.
                int NewCursorPostion = Math.Min(_editText.Text.Length, GetNewCursorPosition(text));

                // When the edit was undone and the new text equals the old, the cursor goes to the
                // end instead.
                if (this._newString != this._oldString)
                {
                    _editText.SetSelection(NewCursorPostion);
                }
                else
                {
                    _editText.SetSelection(_editText.Text.Length);
                }
            }

            this._editText.AddTextChangedListener(this);
            // Cleared last, so the next user edit captures fresh snapshots.
            _updating = false;
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
            if (_updating == false)
            {
                _oldString = s.ToString();
            }
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            try
            {
                if (!_updating)
                {
                    _newString = s.ToString();

                    // The edit is undone if the old text has the local separator and the new one
                    // holds more than one comma or point in total. Because _newString then equals
                    // _oldString, AfterTextChanged writes back the old text; with "," as
                    // separator, "1,5" turning into "1,5." is rejected.
                    if (_oldString.Contains(_localSeparator) && IsNewStringHasExtraSeparator(_newString))
                    {
                        _newString = _updateString = _oldString;
                        return;
                    }

                    // The edit start and the inserted run feed SetIsFirstSeparator and
                    // GetNewCursorPosition in AfterTextChanged.
                    _currentCursorPostion = start;
                    _updateString = _newString.Substring(start, count);
                    _updateString = this.RemoveExcessivePointsInUpdateString(_updateString);
                }
            }
            finally
            {
                // Set even on the early return, so later callbacks of the same edit leave the
                // snapshots alone.
                _updating = true;
            }
        }

        /// <summary>
        /// Commas and points are counted together, so "1,5." has two matches.
        /// </summary>
        private bool IsNewStringHasExtraSeparator(string newString)
        {
            Regex regex = new Regex("[,.]");
            return regex.Matches(newString).Count > 1;
        }
    }
}
