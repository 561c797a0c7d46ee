/*
 * Testrelease build: inherits the base server host, so its URLs match the base defaults, and it
 * sets its own troubleshooting app ids and one SSL whitelist host.
 */
namespace FennoVex.Core.AL.Implementation.BuildConfiguration
{
	/// <summary>
	/// Testrelease (release configuration, staging) build configuration.
	/// </summary>
	public class TestreleaseBuildConfiguration : BaseBuildConfiguration
	{
		public override string TroubleshootingAppId_Android => "YOUR_TESTRELEASE_ANDROID_APP_ID";
        public override string TroubleshootingAppId_iOS => "YOUR_TESTRELEASE_IOS_APP_ID";

        public override string[] SSLWhiteListServerUrls => new string[]
        {
            "baas_staging.partner-bank.example"
        };
    }
}
