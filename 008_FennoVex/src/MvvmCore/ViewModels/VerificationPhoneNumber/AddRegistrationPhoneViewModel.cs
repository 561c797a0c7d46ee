/*
 * Registration variant of the phone screen. The constructor passes every dependency to
 * AddPhoneViewModel and sets IsRegistration, so skipping or a successful verification clears the
 * navigation stack and shows RootViewModel. Close lets callers close this screen without passing
 * the instance.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Countries;
using FennoVex.Core.MvvmCore;
using MvvmCore.Helpers.PhoneNumber;
using MvvmCross.Core.ViewModels;

namespace MvvmCore.ViewModels.VerificationPhoneNumber
{
    public class AddRegistrationPhoneViewModel : AddPhoneViewModel
    {
        public AddRegistrationPhoneViewModel(BaseViewModel.ConstructorParameters baseParameters, 
                                             INativeTimer resendingTimer, 
                                             ICountryService countryService,
                                             IUserService userService,
                                             ISystemService systemService,
                                             IPhoneNumberFormatter phoneNumberFormatter, 
                                             IPhoneNumberCodeValidator phoneNumberCodeValidator,
                                             IVerificationService phoneVerificationService) 
                                             : base(baseParameters, resendingTimer, countryService, userService, systemService, phoneNumberFormatter, phoneNumberCodeValidator, phoneVerificationService)
        {
            IsRegistration = true;
        }

        public void Close()
        {
            // Calls base.Close with this instance as the view model to close.
            base.Close(this);
        }
    }
}
