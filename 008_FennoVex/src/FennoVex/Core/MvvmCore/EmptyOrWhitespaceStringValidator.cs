/*
 * Treats a field as mandatory: null, empty or whitespace-only text fails with the global
 * "MandatoryField" message, and any other text passes.
 */
using System;

namespace FennoVex.Core.MvvmCore
{
	public class EmptyOrWhitespaceStringValidator : Validator<string>
	{

		public EmptyOrWhitespaceStringValidator(object arg) : base(arg)
		{
		}

		public EmptyOrWhitespaceStringValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
		}

		public EmptyOrWhitespaceStringValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
		}

		public override ValidationResult Validate(string obj)
		{
			// Unlike EmptyStringValidator, "   " fails here, while " a " passes, because only text
			// made entirely of whitespace is rejected.
			if (String.IsNullOrWhiteSpace(obj))
			{
				return new ValidationResult { Success = false, Message = _textSource.Global.GetText("MandatoryField") };
			}

			return new ValidationResult { Success = true };
		}
	}
}
