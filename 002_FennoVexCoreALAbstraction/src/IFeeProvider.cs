using FennoVex.Core.AL.Abstraction.Dto;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Keeps the last fee token of a currency.
    /// </summary>
    public interface IFeeProvider
    {
        FeeDto Get();

        void Save(FeeDto model);
    }

    public interface IBitcoinFeeProvider : IFeeProvider
    {
    }

    public interface ILitecoinFeeProvder : IFeeProvider
    {
    }

    public interface IRubFeeProvider : IFeeProvider
    {
    }
}
