// Stands in for the phone's build configuration: the host's own environment, whose server is the
// one the setting FENNOVEX_ROOT_URL names (by default the local backend stand-in).
using System;
using FennoVex.Core.AL.Implementation.BuildConfiguration;

namespace AndroidHost
{
    /// <summary>
    /// A build configuration whose root URL and exchange host come from FENNOVEX_ROOT_URL.
    /// </summary>
    public class HostBuildConfiguration : BaseBuildConfiguration
    {
        public const string DefaultRootUrl = "http://127.0.0.1:5080";

        private readonly string _rootUrl;

        public HostBuildConfiguration(string rootUrl)
        {
            _rootUrl = (rootUrl ?? Environment.GetEnvironmentVariable("FENNOVEX_ROOT_URL") ?? DefaultRootUrl).TrimEnd('/');
        }

        public override string ServerHost => new Uri(_rootUrl).Host;

        public override string RootUrl => _rootUrl;

        public override string ExchangeServerHost => _rootUrl;

        public override string TroubleshootingAppId_Android => "host";

        public override string TroubleshootingAppId_iOS => "host";
    }
}
