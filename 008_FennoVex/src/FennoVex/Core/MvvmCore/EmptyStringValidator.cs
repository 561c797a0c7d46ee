/*
 * Rejects null or empty text with the global "MandatoryField" message and passes anything else,
 * whitespace included; the length validators run it first through base.Validate.
 */
namespace FennoVex.Core.MvvmCore
{
    public class EmptyStringValidator : Validator<string>
	{
		public EmptyStringValidator(object arg) : base(arg)
		{
		}

		public EmptyStringValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
		}

		public EmptyStringValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
		}

		public override ValidationResult Validate(string obj)
		{
			// A single space passes, because only zero length counts as empty.
			if (string.IsNullOrEmpty(obj))
			{
				return new ValidationResult { Success = false, Message = _textSource.Global.GetText("MandatoryField") };
			}

			return new ValidationResult { Success = true };
		}
	}
}
