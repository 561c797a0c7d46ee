/*
 * Checks a card number. After the base empty-string check, spaces are removed, exactly 16
 * characters are required, and the digits must pass the Luhn checksum.
 */
using System;
using System.Linq;
using FennoVex.Core.MvvmCore.Services;

namespace FennoVex.Core.MvvmCore
{
    public class CardnumberValidator : EmptyStringValidator
    {
        public CardnumberValidator(object arg) : base(arg)
        {
        }
        public CardnumberValidator(object arg, ISupportGlobalSource textSource) : base(arg, textSource)
        {
        }
        public CardnumberValidator(object arg, ISupportGlobalSource textSource, BaseViewModel vm) : base(arg, textSource, vm)
        {
        }

        public override ValidationResult Validate(string obj)
        {
            var res = base.Validate(obj);
            if (!res.Success)
                return res;

            // Only spaces are stripped; dashes or other separators stay and then fail the length
            // or digit test.
            var card = obj.Replace(" ", "");
            if (card.Length != 16)
            {
                return new ValidationResult()
                {
                    Success = false,
                    Message = _textSource.GetText("InvalidCardnumber")
                };
            }

            // Reversing puts the rightmost digit at index 0, and each odd index is doubled and
            // reduced by 9 when above 9. For 4111111111111111, eight plain 1s give 8, seven
            // doubled 1s give 14 and the leading 4 doubles to 8, so the total is 30 and the number
            // is valid.
            var digits = card.ToCharArray().Reverse();

            bool isValid =
             (digits.All(char.IsDigit) &&
             (digits.Select((c) => (c - '0'))
                    .Select((thisNum, i) => i % 2 == 0
                                    ? thisNum
                                    : ((thisNum *= 2) > 9 ? thisNum - 9 : thisNum)
                                    ).Sum() % 10 == 0
             ));

            res.Success = isValid;
            if (!isValid)
            {
                res.Message = _textSource.GetText("InvalidCardnumber");
            }

            return res;
        }
    }
}
