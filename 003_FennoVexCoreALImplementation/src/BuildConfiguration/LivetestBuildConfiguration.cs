namespace FennoVex.Core.AL.Implementation.BuildConfiguration
{
	/// <summary>
	/// Livetest (release configuration, livetest) build configuration.
	/// </summary>
	public class LivetestBuildConfiguration : BaseBuildConfiguration
    {
	    /// <summary>
	    /// Repeats the base host value, so the URLs match those of the current-release build.
	    /// </summary>
	    public override string ServerHost => "sec.wallet-app.example";
	    public override string TroubleshootingAppId_Android => "YOUR_LIVETEST_ANDROID_APP_ID";
        public override string TroubleshootingAppId_iOS => "YOUR_LIVETEST_IOS_APP_ID";

        public override string[] SSLWhiteListServerUrls => new string[]
        {
            "baas_staging.partner-bank.example"
        };
    }
}
