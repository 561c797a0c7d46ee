/*
 * Requires a decimal amount above zero and fails with the global "MandatoryField" text otherwise.
 */
namespace FennoVex.Core.MvvmCore
{
	public class MoneyValidator : Validator<decimal>
	{
		public MoneyValidator(object arg) : base(arg)
		{
		}

		public MoneyValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
		}

		public MoneyValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
		}

		public override ValidationResult Validate(decimal obj)
		{
			// Zero counts as missing, so 0 fails and 0.01 passes; negative amounts fail the same
			// way.
			if (obj <= decimal.Zero)
			{
				return new ValidationResult { Success = false, Message = _textSource.Global.GetText("MandatoryField") };
			}

			return new ValidationResult { Success = true };
		}
	}
}
