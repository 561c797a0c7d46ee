/*
 * Dev build: keeps the base server host, lists one host for the SSL whitelist and turns web
 * content debugging on, which the base leaves off.
 */
namespace FennoVex.Core.AL.Implementation.BuildConfiguration
{
	/// <summary>
	/// Dev (dev configuration, dev) build configuration.
	/// </summary>
	public class DevBuildConfiguration : BaseBuildConfiguration
    {
        public override string TroubleshootingAppId_Android => "YOUR_DEV_ANDROID_APP_ID";
        public override string TroubleshootingAppId_iOS => "YOUR_DEV_IOS_APP_ID";

        public override string[] SSLWhiteListServerUrls => new string[]
        {
            "baas_staging.partner-bank.example"
        };
        public override bool WebContentDebuggingIsEnabled { get; } = true;
    }
}
