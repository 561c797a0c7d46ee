/*
 * Validates a referral code string. The three constructors forward their arguments to the base
 * validator.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.MvvmCore;

namespace MvvmCore.ViewModels.Validation.Validators
{
    public class ReferralCodeValidator : Validator<string>
    {
        public ReferralCodeValidator(object arg) : base(arg)
        {
        }

        public ReferralCodeValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }

        public ReferralCodeValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm) : base(arg, textSource, vm)
        {
        }

        /// <summary>
        /// Succeeds for null or for codes longer than seven characters, and fails otherwise with a
        /// localized message. For example, "ABCDEFGH" passes, while "ABC1234" and an empty string
        /// fail.
        /// </summary>
        public override ValidationResult Validate(string code)
        {
            if (code == null || code.Length > 7)
            {
                return new ValidationResult { Success = true };
            }
            else
            {
                return new ValidationResult { Success = false, Message = _textSource.GetText("ReferralActivateWrongCodeText") };
            }
        }
    }
}
