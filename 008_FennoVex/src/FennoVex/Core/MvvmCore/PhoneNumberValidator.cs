/*
 * Validates a phone number asynchronously: it strips spaces and dashes and passes the result to an
 * IPhoneNumberValidator from MvvmCross. A rejected number fails with the global "InvalidPhone"
 * text.
 */
using System.Threading;
using System.Threading.Tasks;

using MvvmCore.Helpers.PhoneNumber;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace FennoVex.Core.MvvmCore
{
	public class PhoneNumberValidator : AsyncValidator<string>
	{
		/// <summary>
		/// Holds the argument as a string; the cast throws InvalidCastException when the argument
		/// is not a string.
		/// </summary>
		readonly string _codeCountry;

		public PhoneNumberValidator(object arg) : base(arg)
		{
			_codeCountry = (string)arg;
		}

		public PhoneNumberValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
			_codeCountry = (string)arg;
		}

		public PhoneNumberValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
			_codeCountry = (string)arg;
		}

		public override async Task<ValidationResult> ValidateAsync(string phone, CancellationToken cancellationToken)
		{
			var phoneNumberValidator = Mvx.Resolve<IPhoneNumberValidator>();

			// Formatting is stripped first, so "12 34-56" is checked as "123456".
			phone = phone.Replace(" ", string.Empty).Replace("-", string.Empty);

			if (!await phoneNumberValidator.IsPhoneValidAsync(phone))
			{
				return new ValidationResult { Success = false, Message = _textSource.Global.GetText("InvalidPhone") };
			}

			return new ValidationResult { Success = true };
		}
	}
}
