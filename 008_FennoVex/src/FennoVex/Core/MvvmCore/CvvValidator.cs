/*
 * Accepts a code after the base empty-string check only when it has at least three characters;
 * length is the only test applied here.
 */
using FennoVex.Core.MvvmCore.Services;

namespace FennoVex.Core.MvvmCore
{
    public class CvvValidator : EmptyStringValidator
    {
        private const int CvvMinimalLength = 3;

        public CvvValidator(object arg) : base(arg)
        {
        }
        public CvvValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }
        public CvvValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm) : base(arg, textSource, vm)
        {
        }

        public override ValidationResult Validate(string obj)
        {
            ValidationResult result = null;

            result = base.Validate(obj);
            if(result.Success)
            {
                // A fresh result replaces the base one, so any Data it carried is dropped.
                result = new ValidationResult();
                if (obj.Length < CvvMinimalLength)
                {
                    result.Success = false;
                }
                else
                {
                    result.Success = true;
                }
            }

            // Every path sets the message to a single space, overwriting a failing base message as
            // well.
            result.Message = " ";
            return result;
        }
    }
}
