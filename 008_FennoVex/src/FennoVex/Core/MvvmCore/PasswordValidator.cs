/*
 * Validates a password in three stages, each with its own message: the base empty-string check, a
 * minimum length of eight characters, then the rule check in the shared ApiShared
 * PasswordValidator.
 */
using FennoVex.ApiShared.Services;
using System.Security.Cryptography;
using FennoVex.Core.MvvmCore.Services;

namespace FennoVex.Core.MvvmCore
{
    public class PasswordValidator : EmptyStringValidator
    {

        public PasswordValidator(object arg) : base(arg)
        {
        }
        public PasswordValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }
        public PasswordValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm) : base(arg, textSource, vm)
        {
        }

        public override ValidationResult Validate(string obj)
        {
            ValidationResult res = base.Validate(obj);
            if (!res.Success)
                return res;

            if (obj.Length < 8)
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("SmallPassword")
                };

            // The global:: qualified name is required because inside this class the simple name
            // PasswordValidator binds to this class, whose Validate returns a ValidationResult,
            // not a bool.
            if (!global::FennoVex.ApiShared.Services.PasswordValidator.Validate(obj))
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("InvalidPassword")
                };

            return new ValidationResult()
            {
                Success = true
            };
        }
    }
}
