/*
 * Converts between the AL currency enum and the BLL Currency model in both directions, using the
 * numeric codes held in Currencies.
 */
using System;
using FennoVex.Core.Common;
using FennoVex.Core.BLL.Abstraction.Models;
using AlCurrency = FennoVex.Core.AL.Abstraction.Dto.Currency;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    /// <summary>
    /// Maps Currency objects to AL Currency objects.
    /// </summary>
    public class AlCurrencyMapper: Mapper<AlCurrency, Currency>
    {
        #region Overriden methods
        protected override Currency MapToModel(AlCurrency entity)
        {
            try
            {
                // The enum's integer value is used as the numeric code, and the CurrencyType from
                // the matching info entry is returned.
                return Currencies.GetCurrencyInfo((int)entity).CurrencyType;
            }
            catch
            {
                // Every failure in the lookup, whatever its type, comes out as this one exception,
                // and the original exception is not kept as an inner exception.
                throw new ArgumentOutOfRangeException(nameof(entity), "Unknown currency code value");
            }
        }

        protected override AlCurrency MapToEntity(Currency model)
        {
            try
            {
                // NumericCode is held as a string, so it is parsed back to int before the cast. A
                // missing dictionary key and an unparseable code both end up in the catch below.
                return (AlCurrency)int.Parse(Currencies.CurrenciesDictionary[model].NumericCode);
            }
            catch
            {
                throw new ArgumentOutOfRangeException(nameof(model), "Unknown currency code value");
            }
        }
        #endregion
    }
}
