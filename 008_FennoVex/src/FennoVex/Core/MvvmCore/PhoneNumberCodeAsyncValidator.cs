/*
 * Asks an IPhoneNumberCodeValidator from MvvmCross whether the phone text carries a valid country
 * code. Its answer becomes Success, and the global "InvalidCountryCode" text is attached only when
 * the code is invalid.
 */
using System.Threading;
using System.Threading.Tasks;

using FennoVex.Core.BLL.Abstraction.Models;
using MvvmCore.Helpers.PhoneNumber;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace FennoVex.Core.MvvmCore
{
	public class PhoneNumberCodeAsyncValidator : AsyncValidator<string>
	{
		public PhoneNumberCodeAsyncValidator(object arg) : base(arg)
		{
		}

		public PhoneNumberCodeAsyncValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
		}

		public override async Task<ValidationResult> ValidateAsync(string phone, CancellationToken cancellationToken)
		{
			var phoneNumberCodeValidator = Mvx.Resolve<IPhoneNumberCodeValidator>();

			// The check receives only the phone text; the cancellation token is not passed on to
			// it.
			var isValid = await phoneNumberCodeValidator.IsCountryCodeValidAsync(phone);

			// Message stays null when the code is valid.
			string text = null;
			if (!isValid)
			{
				text = _textSource.Global.GetText("InvalidCountryCode");
			}

			return new ValidationResult
			{
				Success = isValid,
				Message = text,
			};
		}

		public class Data
		{
			public Country CurrentCountry { get; set; }
		}
	}
}
