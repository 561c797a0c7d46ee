/*
 * Checks that a typed amount does not exceed the maximum supplied by the view model, which must
 * implement IMaxValueProvider. The input goes through GetValidateString and is parsed as an
 * invariant-culture decimal, and either a parse-error message or the limit message is returned.
 */
using System;
using FennoVex.Core.MvvmCore.Services;
using System.Globalization;

namespace FennoVex.Core.MvvmCore
{
    public class AboveMaximumValidator : CurrencyValidator
    {
        public AboveMaximumValidator(object arg) : base(arg)
        {
        }
        public AboveMaximumValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }

        public AboveMaximumValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm)
            : base(arg, textSource, vm)
        {
        }

        public override ValidationResult Validate(string obj)
        {
            // The view model is cast on every call, not at construction, so a view model lacking
            // the interface only fails once validation runs.
            var maximum = _viewModel as IMaxValueProvider;
            if (maximum == null)
            {
                throw new ArgumentException("ViewModel does not implement provider.");
            }

            var maxValue = maximum.GetMaxValue();
            var res = default(decimal);
            if (!Decimal.TryParse(GetValidateString(obj), NumberStyles.Any, CultureInfo.InvariantCulture, out res))
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("ParsingError")
                };
            }

            // Strictly greater fails, so with a maximum of 500, "500" passes and "500.01" fails.
            if (res > maxValue)
            {
                return new ValidationResult
                {
                    Success = false,
                    Message = _textSource.GetText(_messagekey)
                };
            }

            return new ValidationResult
            {
                Success = true
            };
        }
    }
}
