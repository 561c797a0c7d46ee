/*
 * Defaults shared by the build configurations. RootUrl and ExchangeServerHost are derived from
 * ServerHost, so overriding the host alone changes them too.
 */
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.AL.Implementation.BuildConfiguration
{
	public abstract class BaseBuildConfiguration : IBuildConfiguration
	{
		public virtual string ServerHost => "sec.wallet-app.example";
        public virtual string RootUrl => "https://" + ServerHost + ":443";
        public virtual string ExchangeServerHost => RootUrl;
		public abstract string TroubleshootingAppId_Android { get; }
		public abstract string TroubleshootingAppId_iOS { get; }

        /// <summary>
        /// Null unless a subclass overrides it.
        /// </summary>
        public virtual string[] SSLWhiteListServerUrls { get; }
        public virtual bool WebContentDebuggingIsEnabled { get; } = false;
    }
}
