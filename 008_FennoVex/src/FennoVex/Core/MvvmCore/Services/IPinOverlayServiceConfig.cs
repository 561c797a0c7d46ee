/*
 * Exposes a read-only timeout in minutes as a double.
 */
namespace FennoVex.Core.MvvmCore.Services
{
    public interface IPinOverlayServiceConfig
    {
        double TimeoutMinutes { get; }
    }
}
