/*
 * Checks PasswordValidator.Validate: "abcdefg1", with eight characters including letters and a
 * digit, passes; short, letters-only, digits-only and null inputs fail.
 */
using FennoVex.ApiShared.Services;
using Xunit;

namespace FennoVex.Tests
{
    public class ApiSharedTests
    {
        [Theory]
        [InlineData("abcdefg1", true)]
        [InlineData("abc1", false)]
        [InlineData("abcdefgh", false)]
        [InlineData("12345678", false)]
        [InlineData(null, false)]
        public void PasswordValidator_needs_eight_characters_with_a_letter_and_a_digit(string password, bool valid)
        {
            Assert.Equal(valid, PasswordValidator.Validate(password));
        }
    }
}
