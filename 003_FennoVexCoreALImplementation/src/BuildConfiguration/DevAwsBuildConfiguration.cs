namespace FennoVex.Core.AL.Implementation.BuildConfiguration
{
	/// <summary>
	/// Dev aws (dev configuration, dev) build configuration.
	/// </summary>
	public class DevAwsBuildConfiguration : BaseBuildConfiguration
	{
        /// <summary>
        /// RootUrl is overridden below with the same formula the base uses, so the result is the
        /// same either way.
        /// </summary>
        public override string ServerHost => "aws.wallet-app.example";
        public override string RootUrl => "https://" + ServerHost + ":443";
        public override string TroubleshootingAppId_Android => "YOUR_DEVAWS_ANDROID_APP_ID";
        public override string TroubleshootingAppId_iOS => "YOUR_DEVAWS_IOS_APP_ID";

        public override string[] SSLWhiteListServerUrls => new string[]
        {
            "baas_staging.partner-bank.example"
        };
    }
}
