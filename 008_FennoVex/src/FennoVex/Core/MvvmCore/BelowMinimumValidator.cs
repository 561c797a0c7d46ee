/*
 * Works like the maximum check in reverse. It rejects a parsed amount lower than the view model's
 * minimum purchase amount, read through IMinValueProvider, and reports unparseable input with the
 * "ParsingError" text.
 */
using System;
using FennoVex.Core.MvvmCore.Services;
using System.Globalization;

namespace FennoVex.Core.MvvmCore
{
    public class BelowMinimumValidator : CurrencyValidator
    {
        public BelowMinimumValidator(object arg) : base(arg)
        {
        }
        public BelowMinimumValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }

        public BelowMinimumValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm)
            : base(arg, textSource, vm)
        {
        }

        public override ValidationResult Validate(string obj)
        {
            // Throws instead of passing when the view model lacks the interface, so attaching this
            // validator to the wrong view model shows up as an exception during validation.
            var minimum = _viewModel as IMinValueProvider;
            if (minimum == null)
            {
                throw new ArgumentException("ViewModel does not implement provider.");
            }

            var minValue = minimum.GetMinPurchaseAmount();
            var res = 0M;
            if (!Decimal.TryParse(GetValidateString(obj), NumberStyles.Any, CultureInfo.InvariantCulture, out res))
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("ParsingError")
                };
            }

            // Strictly less fails, so an amount equal to the minimum passes: with a minimum of 10,
            // "10" passes and "9.99" fails.
            if (res < minValue)
            {
                return new ValidationResult
                {
                    Success = false,
                    Message = _textSource.GetText(_messagekey)
                };
            }

            return new ValidationResult
            {
                Success = true,
                Message = ""
            };
        }
    }
}
