/*
 * Passes text that decimal.TryParse accepts under the current culture and fails otherwise with an
 * empty message.
 */
namespace FennoVex.Core.MvvmCore
{
	public class IncorrectSumValidator : Validator<string>
	{
		public IncorrectSumValidator(object arg) : base(arg)
		{
		}

		public IncorrectSumValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
		}

		public IncorrectSumValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
		}

		public override ValidationResult Validate(string obj)
		{
			// Commas are not rewritten here, so whether "1,5" passes depends on the separators of
			// the thread culture.
			if (decimal.TryParse(obj, out var res))
				return new ValidationResult { Success = true };

			return new ValidationResult { Success = false, Message = "" };
		}
	}
}
