using FennoVex.Core.AL.Abstraction.Dto;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Application-layer services of one currency.
    /// </summary>
    public interface IALFactory
    {
        IFeeProvider FeeProvider { get; }
    }

    public interface IALFactoryProvider
    {
        IALFactory Provide(Currency currentCurrency);
    }
}
