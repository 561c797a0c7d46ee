/*
 * Translates between numeric CurrencyCode values and the nullable business Currency using the
 * Currencies tables. Unknown codes become null and are reported to the error tracker, while
 * unknown currencies throw instead.
 */
using System;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.Common;
using SalModels = FennoVex.Core.SAL.Abstraction.Dto;
using BllModels = FennoVex.Core.BLL.Abstraction.Models;
using ApiDto = FennoVex.ApiShared.DTO;
using FennoVex.ApiShared;
using MvvmCross.Platform;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    public class SalCurrencyMapper : Mapper<CurrencyCode, BllModels.Currency?>
    {
        protected override BllModels.Currency? MapToModel(CurrencyCode entity)
        {
            try
            {
                // The enum's integer value is looked up in Currencies, and any exception from that
                // lookup is treated as an unknown code.
                return BllModels.Currencies.GetCurrencyInfo((int)entity).CurrencyType;
            }
            catch (Exception)
            {
                var errorTracker = Mvx.Resolve<IErrorTracker>();
                var e = new Exception($"Unknown currency code - {entity}");
                errorTracker.RegisterException(e);
                return null;
            }
        }

        protected override CurrencyCode MapToEntity(BllModels.Currency? model)
        {
            try
            {
                // The currency's NumericCode string is parsed to int and cast to CurrencyCode. A
                // null model, a missing dictionary entry or an unparsable code all end in the
                // catch.
                return (CurrencyCode)int.Parse(BllModels.Currencies.CurrenciesDictionary[model.Value].NumericCode);
            }
            catch (Exception)
            {
                throw new ArgumentOutOfRangeException(nameof(model), "Unknown currency code value");
            }
        }
    }
}
