/*
 * Passes null or empty input and any input that parses to a non-zero number. Everything else gets
 * the _messagekey text.
 */
using System.Linq;
using FennoVex.Core.MvvmCore.Services;
using System;
using System.Globalization;

namespace FennoVex.Core.MvvmCore
{
    public class NonZeroNumberValidator : CurrencyValidator
    {
        public NonZeroNumberValidator(object arg) : base(arg)
        {
        }
        public NonZeroNumberValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }
        public NonZeroNumberValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm) 
            : base(arg, textSource, vm)
        {
        }

        public override ValidationResult Validate(string obj)
        {
            if (string.IsNullOrEmpty(obj))
            {
                return new ValidationResult { Success = true };
            }

            var numberValue = 0.0;
            // The value is parsed as a double with NumberStyles.Any under the invariant culture,
            // so "0.00" and "-0" parse to zero and fail, while "-5" passes. Unparseable input
            // fails with the same message as zero, not with "ParsingError".
            if(Double.TryParse(GetValidateString(obj), NumberStyles.Any, CultureInfo.InvariantCulture,out numberValue) 
               && numberValue != 0)
            {
                return new ValidationResult
                {
                     Success = true
                };
            }
            return new ValidationResult
            {
                Success = false,
                Message = _textSource.GetText(_messagekey)
            };
        }
    }
}
