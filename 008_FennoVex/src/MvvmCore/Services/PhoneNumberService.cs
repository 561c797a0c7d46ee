using FennoVex.Core.BLL.Abstraction.Services.Countries;
using MvvmCore.Helpers.PhoneNumber;
using PhoneNumbers;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmCross.Platform;
using FennoVex.Core.BLL.Abstraction.Models;

namespace MvvmCore.Services
{
    public class PhoneNumberService : IPhoneNumberValidator, IPhoneNumberFormatter, IPhoneNumberCodeValidator
    {
        readonly ICountryService _countryService;

        PhoneNumberUtil _phoneUtils;

        public PhoneNumberService(ICountryService countryService)
        {
            _countryService = countryService ?? throw new ArgumentNullException(nameof(countryService));
        }

        public bool IsPhoneValid { get; set; }

        /// <summary>
        /// This function to determine isn't it valid phone number.
        /// </summary>
        /// <param name="phoneNumber">Phone number string format.</param>
        /// <returns>true - valid, false - invalid.</returns>
        public async Task<bool> IsPhoneValidAsync(string phoneNumber)
        {
            var isValidPhone = false;
            var number = await Parse(phoneNumber);

            if (number != null)
            {
                isValidPhone = _phoneUtils.IsValidNumber(number);
            }

            return isValidPhone;
        }

        /// <summary>
        /// This function to format phone number to international format.
        /// </summary>
        /// <param name="phoneNumber">Phone number string format.</param>
        /// <returns>Formatted phone number.</returns>
        public async Task<string> FormatToInternationalAsync(string phoneNumber)
        {
            var number = await Parse(phoneNumber);
            var formattInternationally = "";
            if (number != null)
            {
                formattInternationally = _phoneUtils.Format(number, PhoneNumberFormat.INTERNATIONAL);
            }

            // Falls back to the raw input when parsing failed or the formatted text contains "NA".
            return string.IsNullOrEmpty(formattInternationally) || formattInternationally.Contains("NA") ? phoneNumber : formattInternationally;
        }

        /// <summary>
        /// Returns the English region name for the number's region code, or an empty string when
        /// parsing fails, no region matches, or RegionInfo rejects the code.
        /// </summary>
        async Task<string> GetCountryNameFromPhoneNumberAsync(string phoneNumber)
        {
            var number = await Parse(phoneNumber);
            var countryName = "";
            if (number != null)
            {
                var countryNameMask = _phoneUtils.GetRegionCodeForNumber(number);
                if (!string.IsNullOrEmpty(countryNameMask))
                {
                    try
                    {
                        var regionInfo = new RegionInfo(countryNameMask);
                        countryName = regionInfo.EnglishName;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message + " " + e.StackTrace);
                    }
                }
            }

            return countryName;
        }

        /// <summary>
        /// This function to format phone number to e164 format.
        /// </summary>
        /// <param name="phoneNumber">Phone number string format.</param>
        /// <returns>Formatted phone number.</returns>
        public async Task<string> FormatToE164Async(string phoneNumber)
        {
            var number = await Parse(phoneNumber);

            return number != null ? _phoneUtils.Format(number, PhoneNumberFormat.E164) : phoneNumber;
        }

        /// <summary>
        /// Warms up the shared PhoneNumberUtil singleton ahead of the first parse; the result is
        /// discarded.
        /// </summary>
        public void Init()
        {
            PhoneNumberUtil.GetInstance();
        }

        /// <summary>
        /// Parses on a worker task with no default region, so input must carry a leading "+" and
        /// country code. A NumberParseException is traced and yields null rather than propagating.
        /// </summary>
        Task<PhoneNumber> Parse(string phoneNumber)
        {
            return Task.Factory.StartNew(() =>
            {
                PhoneNumber number = null;
                try
                {
                    // _phoneUtils is only assigned here, so every public member must call Parse
                    // before touching it.
                    _phoneUtils = PhoneNumberUtil.GetInstance();
                    number = _phoneUtils.Parse(phoneNumber, null);
                }
                catch (NumberParseException e)
                {
                    Mvx.Trace(e.Message);
                }

                return number;
            });
        }

        /// <summary>
        /// Check to validate the country code by phone code.
        /// </summary>
        /// <param name="phoneNumber">Phone number string format.</param>
        /// <returns>true - valid, false - invalid.</returns>
        public async Task<bool> IsCountryCodeValidAsync(string phoneNumber)
        {
            var isValidCode = false;

            // Spaces and dashes are stripped before parsing.
            phoneNumber = phoneNumber.Replace(" ", string.Empty).Replace("-", string.Empty);
            var countryName = await GetCountryNameFromPhoneNumberAsync(phoneNumber);

            if (!string.IsNullOrEmpty(countryName))
            {
                var countries = await _countryService.GetCountriesAsync();
                // IndexOf relies on Country equality matching on Name, since the probe carries
                // only the name.
                var index = countries.IndexOf(new Country { Name = countryName });
                isValidCode = index > -1;
            }

            return isValidCode;
        }

        /// <summary>
        /// To normalize a "+" char in the phone number.
        /// </summary>
        /// <param name="phoneNumber">Phone number string format.</param>
        /// <returns>Normalized phone number.</returns>
        public string NormalizePlusChars(string phoneNumber)
        {
            // The lookahead keeps a "+" only at position 0; every later "+" is removed. Example:
            // "++7+12" becomes "+712".
            phoneNumber = Regex.Replace(phoneNumber, @"(?!^\+)(\+)", string.Empty);

            // Guarantees a leading "+"; empty input becomes "+".
            if (phoneNumber.Length == 0 || phoneNumber[0] != '+')
            {
                phoneNumber = $"+{phoneNumber}";
            }

            // Never reached after the previous step, because the string always holds at least "+".
            if (string.IsNullOrEmpty(phoneNumber))
            {
                phoneNumber = "+";
            }
            return phoneNumber;
        }

        /// <summary>
        /// For getting country by code.
        /// </summary>
        /// <param name="phoneNumber">Phone number string format.</param>
        /// <returns>Country</returns>
        public async Task<Country> GetCountryFromPhoneAsync(string phoneNumber)
        {
            phoneNumber = phoneNumber.Replace(" ", string.Empty).Replace("-", string.Empty);
            Country selectedCountry = null;

            var countryName = await GetCountryNameFromPhoneNumberAsync(phoneNumber);

            if (!string.IsNullOrEmpty(countryName))
            {
                var countries = await _countryService.GetCountriesAsync();
                var index = countries.IndexOf(new Country { Name = countryName });
                // Count is always positive when index is above -1, so the Count check adds
                // nothing.
                if (countries.Count > 0 && index > -1)
                {
                    selectedCountry = countries[index];
                }
            }

            return selectedCountry;
        }

        /// <summary>
        /// This function to validate a phone number in string format.
        /// </summary>
        /// <param name="phoneNumber">Phone number string format.</param>
        /// <returns>true - valid, false - invalid.</returns>
        public async Task<bool> TryParsePhoneNumberAsync(string phoneNumber)
        {
            // True whenever parsing succeeds, even for numbers IsValidNumber would reject.
            return await Parse(phoneNumber) == null ? false : true;
        }
    }
}
