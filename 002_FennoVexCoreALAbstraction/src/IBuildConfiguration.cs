/*
 * Utils.MakeUrl resolves this from the container and joins request paths onto RootUrl; BaseService
 * requires an instance.
 */
namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Per-environment server settings.
    /// </summary>
    public interface IBuildConfiguration
    {
        string ServerHost { get; }

        string RootUrl { get; }

        string ExchangeServerHost { get; }

        string TroubleshootingAppId_Android { get; }

        string[] SSLWhiteListServerUrls { get; }

        bool WebContentDebuggingIsEnabled { get; }
    }
}
