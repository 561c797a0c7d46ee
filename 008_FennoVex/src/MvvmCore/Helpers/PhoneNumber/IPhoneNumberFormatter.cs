/*
 * Phone formatter with a settable validity flag, an Init call and async conversion to
 * international and E.164 forms.
 */
using System.Threading.Tasks;

namespace MvvmCore.Helpers.PhoneNumber
{
    public interface IPhoneNumberFormatter
    {
        bool IsPhoneValid { get; set; }

        void Init();

        Task<string> FormatToInternationalAsync(string phoneNumber);

        Task<string> FormatToE164Async(string phoneNumber);
    }
}
