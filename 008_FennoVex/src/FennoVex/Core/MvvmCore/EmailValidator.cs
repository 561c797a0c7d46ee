/*
 * Checks an optional email address: null or empty passes, any other text goes to an
 * IEmailValidator from the MvvmCross container, and a rejected address fails with the global
 * "InvalidEmail" text.
 */
using MvvmCore.Helpers;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace FennoVex.Core.MvvmCore
{
	public class EmailValidator : Validator<string>
	{
		public EmailValidator(object arg) : base(arg)
		{
		}

		public EmailValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
		}

		public EmailValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
		}

		public override ValidationResult Validate(string email)
		{
			if (string.IsNullOrEmpty(email))
			{
				return new ValidationResult { Success = true };
			}

			// Resolved on each call rather than in a constructor, so the registration only has to
			// exist when validation runs.
			var emailValidator = Mvx.Resolve<IEmailValidator>();

			if (emailValidator.ValidateEmail(email))
			{
				return new ValidationResult { Success = true };
			}

			return new ValidationResult { Success = false, Message = _textSource.Global.GetText("InvalidEmail") };
		}
	}
}
