/*
 * Waits, then asks an IUserExistenceChecker whether the entered email or phone belongs to a
 * registered user. It raises IsEmailOrPhoneValidating on the SendFundsViewModel while it runs.
 * Every completed run returns Success; the message and Data tell whether the recipient exists. The
 * view model must be a SendFundsViewModel, because its TransferType decides how the phone is
 * normalized.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction.Services;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace FennoVex.Core.MvvmCore
{
	public class UserEmailOrPhoneExistAsyncValidator : AsyncValidator<string>
	{
		public UserEmailOrPhoneExistAsyncValidator(object arg) : base(arg)
		{
		}

		public UserEmailOrPhoneExistAsyncValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
		}

		public UserEmailOrPhoneExistAsyncValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
		}

		public override async Task<ValidationResult> ValidateAsync(string email, CancellationToken cancellationToken)
		{
			var viewModel = _viewModel as SendFundsViewModel;
			// Flag is cleared even if the lookup throws; a cancelled run leaves it to the run that
			// replaced it.
			viewModel.IsEmailOrPhoneValidating = true;
			try
			{
				// Argument must be a boxed int, here a delay in milliseconds; with 500 the lookup
				// starts half a second later, and cancellation during the wait throws
				// TaskCanceledException.
				await Task.Delay((int)Argument, cancellationToken);

				var service = Mvx.Resolve<IUserExistenceChecker>();


				if (viewModel.TransferType == TransferTypes.Phone)
				{
					// Phone input is compacted the same way as in PhoneNumberValidator, so "12
					// 34-56" is looked up as "123456".
					email = email.Replace(" ", string.Empty).Replace("-", string.Empty);
				}

				var isExists = await service.CheckByEmailOrPhoneAsync(email, viewModel.TransferType, cancellationToken);

				var data = new Data
				{
					IsUserExists = isExists
				};

				String message;

				if (isExists)
				{
					message = _textSource.Global.GetText("UserRegistredInApp");
				}
				else
				{
					var currency = _viewModel.CurrentAppCryptoCurrency;

					// The CurrentAppCryptoCurrency of the view model fills the placeholder in the
					// "SendNewUser" text.
					message = string.Format(_textSource.Global.GetText("SendNewUser"), currency);
				}

				viewModel.IsEmailOrPhoneValidating = false;
				return new ValidationResult
				{
					Success = true,
					Message = message,
					Data = data,
				};
			}
			finally
			{
				if (!cancellationToken.IsCancellationRequested)
					viewModel.IsEmailOrPhoneValidating = false;
			}
		}

		/// <summary>
		/// Returned as ValidationResult.Data so the caller can read whether the recipient was
		/// found.
		/// </summary>
		public class Data
		{
			public bool IsUserExists { get; set; }
		}
	}
}
