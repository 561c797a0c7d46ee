/*
 * Rejects an amount above the view model's maximum purchase amount and builds a message naming the
 * limit and its currency letter code. The view model must implement IMaxPurchaseAmountProvider,
 * and the currency code comes from the view model's CurrencyInfoService for the provider's
 * currency.
 */
using System;
using FennoVex.Core.MvvmCore.Services;
using System.Globalization;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.MvvmCore
{
    public class MaxPurchaseAmountValidator : CurrencyValidator
    {
        public MaxPurchaseAmountValidator(object arg) : base(arg)
        {
            
        }
        public MaxPurchaseAmountValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
            
        }
        public MaxPurchaseAmountValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm) 
            : base (arg, textSource, vm)
        {
            
        }

        public override ValidationResult Validate(string obj)
        {
            // Null or empty input passes before the provider check, so an empty field never
            // throws, even on a view model without the interface.
            if (string.IsNullOrEmpty(obj)) return new ValidationResult { Success = true };

            var provider = _viewModel as IMaxPurchaseAmountProvider;
            if (provider == null)
            {
                throw new ArgumentException("ViewModel does not implement IMaxPurchaseAmountProvider.");
            }

            var maxValue = provider.GetMaxPurchaseAmount();
            var res = default(decimal);
            if (!Decimal.TryParse(GetValidateString(obj), NumberStyles.Any, CultureInfo.InvariantCulture, out res))
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("ParsingError")
                };
            }

            // An amount equal to the limit passes.
            if (res > maxValue)
            {
                // The localized template for _messagekey receives {0}, the limit as produced by
                // Utils.SplitMoneySumIntoGroups from maxValue.ToString(), and {1}, the currency
                // letter code.
                var maxValueString = Utils.SplitMoneySumIntoGroups(maxValue.ToString());
                var maxValueCurrencyCode = _viewModel.CurrencyInfoService.GetCurrencyInfo(provider.GetCurrency()).LetterCode;

                return new ValidationResult
                {
                    Success = false,
                    Message = string.Format(_textSource.GetText(_messagekey), maxValueString, maxValueCurrencyCode)
                };
            }

            return new ValidationResult
            {
                Success = true
            };
        }
    }
}
