namespace FennoVex.Core.AL.Abstraction.Dto
{
    /// <summary>
    /// Currencies as stored on the device; the values are the Currencies numeric codes.
    /// </summary>
    public enum Currency
    {
        BTC = 1001,
        LTC = 1002,
        RUB = 643,
        USD = 840
    }
}
