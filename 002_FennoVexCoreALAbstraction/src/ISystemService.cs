using FennoVex.ApiShared;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Facts about the device and its platform.
    /// </summary>
    public interface ISystemService
    {
        ClientPlatform Platform { get; }

        string GetTwoLetterLocale();

        string GetCountryCode();

        string GetDeviceId();
    }
}
