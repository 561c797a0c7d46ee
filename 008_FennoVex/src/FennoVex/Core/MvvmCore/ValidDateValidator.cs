/*
 * Validates a card expiry typed as MMYY or MM/YY. After the base empty-string check it needs four
 * characters, a month from 1 to 12 and a two-digit year read as 20YY. Malformed input gets
 * "InvalidValidTill", and a card whose month has fully passed gets "ExpiredValidTill".
 */
using System;
using FennoVex.Core.MvvmCore.Services;

namespace FennoVex.Core.MvvmCore
{
    public class ValidDateValidator : EmptyStringValidator
    {
        public ValidDateValidator(object arg) : base(arg)
        {
        }
        public ValidDateValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }
        public ValidDateValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm) : base(arg, textSource, vm)
        {
        }

        public override ValidationResult Validate(string obj)
        {
            var res = base.Validate(obj);
            if (!res.Success) return res;

            var tmp = obj;
            // The slash is removed only when it sits at index 2. Because Replace then drops every
            // slash, MM/YY becomes four characters, while a slash anywhere else stays and fails
            // the length check.
            if (tmp.IndexOf('/') == 2)
            {
                tmp = tmp.Replace("/", "");
            }

            if (tmp.Length != 4)
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("InvalidValidTill")
                };
            }

            var month = 0;
            if (!int.TryParse(tmp.Substring(0, 2), out month))
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("InvalidValidTill")
                };
            }

            if (month <= 0 || month > 12)
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("InvalidValidTill")
                };
            }

            var year = 0;
            // Prefixing "20" maps the two digits into the years 2000 to 2099.
            if (!int.TryParse("20" + tmp.Substring(2, 2), out year))
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("InvalidValidTill")
                };
            }

            // Past years are rejected here outright, and the month test below handles the current
            // year.
            if (year < DateTime.Now.Year)
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("ExpiredValidTill")
                };
            }
            // A card stays valid through its whole expiry month: month 12 gives the first day of
            // the following January, and the check fails only once the current time reaches that
            // instant.
            if (new DateTime(year, month, 1).AddMonths(1) <= DateTime.Now)
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("ExpiredValidTill")
                };
            }

            return new ValidationResult()
            {
                Success = true
            };
        }
    }
}
