/*
 * Accepts any text that parses as a decimal under the invariant culture once commas become dots,
 * and otherwise fails with the "EmptySum" text.
 */
using System.Globalization;
using MvvmCore.Helpers;

namespace FennoVex.Core.MvvmCore
{
	public class BelowSumValidator : Validator<string>
	{
		public BelowSumValidator(object arg) : base(arg)
		{
		}

		public BelowSumValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
		}

		public BelowSumValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
		}

		public override ValidationResult Validate(string obj)
		{
			var result = new ValidationResult();

			// Commas are replaced first, so "1,5" passes as 1.5, but "1,000.50" becomes "1.000.50"
			// and fails.
			if (!decimal.TryParse(obj.Replace(',', '.'), NumberStyles.Currency, CultureInfo.InvariantCulture, out var sum))
			{
				result.Success = false;
				result.Message = _textSource.GetText("EmptySum");

				return result;
			}

			result.Success = true;

			return result;
		}
	}
}
