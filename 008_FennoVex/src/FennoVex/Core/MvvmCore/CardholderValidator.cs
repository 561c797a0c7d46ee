/*
 * Validates a cardholder name. The base empty-string check runs first, then the text is rejected
 * if it holds any character outside an allowed set. The base result's Data is carried into
 * whichever result is returned.
 */
using FennoVex.Core.MvvmCore.Services;
using System.Text.RegularExpressions;

namespace FennoVex.Core.MvvmCore
{
    public class CardholderValidator : EmptyStringValidator
    {
        private static Regex NotCorrectSymbols
        {
            get
            {
                const string pattern = @"[^\!#%&'\(\)*\+\,/:;<>=\?A-Z\d\-‒–—‘’“”\. \[\]\{\}\^\\_@\u0022]";
                return new Regex(pattern);
            }
        }
        
        public CardholderValidator(object arg) : base(arg)
        {
        }
        public CardholderValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }
        public CardholderValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm) : base(arg, textSource, vm)
        {
        }

        /// <summary>
        /// A null or empty errorText means success; otherwise it is used as a key into the text
        /// source.
        /// </summary>
        private ValidationResult Result(object data, string errorText = null)
        {
            ValidationResult result;
            if (!string.IsNullOrEmpty(errorText))
            {
                result = new ValidationResult
                {
                    Success = false,
                    Message = base._textSource.GetText(errorText),
                    Data = data
                };
            }
            else
            {
                result = new ValidationResult
                {
                    Success = true,
                    Data = data
                };
            }

            return result;
        }

        public override ValidationResult Validate(string obj)
        {
            ValidationResult res = base.Validate(obj);
            if (!res.Success)
            {
                return res;
            }
            
            // One disallowed character is enough, so "CARD HOLDER" passes while "Card Holder"
            // fails on its lowercase letters.
            if (NotCorrectSymbols.IsMatch(obj))
            {
                return Result(res.Data, "IncorrectSymbols");
            }
            
            return Result(res.Data);
        }
    }
}
