/*
 * Checks that a typed amount plus the fee fits within the available balance, and fails with the
 * text found under the message key passed as the argument. The fee and the balance come from the
 * bound view model. That view model must implement both IFeeValueProvider and IMaxValueProvider,
 * or Validate throws ArgumentException before any parsing.
 */
using System;
using System.Globalization;

namespace FennoVex.Core.MvvmCore
{
	public class BalanceBelowSumFeeValidator : Validator<string>
	{
		private string _messageKey;

		public BalanceBelowSumFeeValidator(object arg)
			: base(arg)
		{
			_messageKey = (string)arg;
		}

		public BalanceBelowSumFeeValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
			_messageKey = (string)arg;
		}

		public BalanceBelowSumFeeValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel viewModel)
			: base(arg, textSource, viewModel)
		{
			_messageKey = (string)arg;

		}

		public override ValidationResult Validate(string obj)
		{
			var feeValue = _viewModel is IFeeValueProvider ? (_viewModel as IFeeValueProvider).GetFeeValue() : throw new ArgumentException($"ViewModel does not implement {typeof(IFeeValueProvider)}.");

			var balance = _viewModel is IMaxValueProvider ? (_viewModel as IMaxValueProvider).GetMaxValue() : throw new ArgumentException($"ViewModel does not implement {typeof(IMaxValueProvider)}.");

			// Commas become dots so "1,5" parses as 1.5; an unparsable or null sum fails
			// validation.
			if (!decimal.TryParse(obj?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal sum))
				return new ValidationResult { Success = false, Message = _textSource.GetText(_messageKey) };

			// Equal values pass: with a balance of 10 and a fee of 1, a sum of 9 gives 10 < 10,
			// which is false, so it succeeds, while a sum of 9.5 fails.
			if (balance < feeValue + sum)
				return new ValidationResult { Success = false, Message = _textSource.GetText(_messageKey) };

			return new ValidationResult { Success = true };
		}
	}
}
