/*
 * Fails when the maximum from the view model is smaller than the fee alone, and ignores the
 * entered text; the failure message is looked up under the key passed as the argument.
 */
using System;

namespace FennoVex.Core.MvvmCore
{
	public class BalanceUnderFeeValidator : Validator<string>
	{
		private string _messageKey;

		public BalanceUnderFeeValidator(object arg)
			: base(arg)
		{
			_messageKey = (string)arg;
		}

		public BalanceUnderFeeValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
			_messageKey = (string)arg;
		}

		public BalanceUnderFeeValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel viewModel)
			: base(arg, textSource, viewModel)
		{
			_messageKey = (string)arg;

		}


		public override ValidationResult Validate(object obj)
		{
			var feeValue = _viewModel is IFeeValueProvider ? (_viewModel as IFeeValueProvider).GetFeeValue() : throw new ArgumentException($"ViewModel does not implement {typeof(IFeeValueProvider)}.");

			var maxValue = _viewModel is IMaxValueProvider ? (_viewModel as IMaxValueProvider).GetMaxValue() : throw new ArgumentException($"ViewModel does not implement {typeof(IMaxValueProvider)}.");

			// Equal values pass: a maximum of 5 with a fee of 5 succeeds, and a maximum of 4.99
			// fails.
			if (maxValue < feeValue)
				return new ValidationResult { Success = false, Message = _textSource.GetText(_messageKey) };

			return new ValidationResult { Success = true };
		}

		/// <summary>
		/// The string overload forwards to the object overload, so both paths read only the fee and
		/// the maximum.
		/// </summary>
		public override ValidationResult Validate(string obj)
		{
			return Validate((object)obj);
		}
	}
}
