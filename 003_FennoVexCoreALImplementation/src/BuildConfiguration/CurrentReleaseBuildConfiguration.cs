namespace FennoVex.Core.AL.Implementation.BuildConfiguration
{
	/// <summary>
	/// Current release (release configuration, staging) build configuration.
	/// If some build configuration is not specified yet, current release is used.
	/// </summary>
	public class CurrentReleaseBuildConfiguration : BaseBuildConfiguration
    {
	    /// <summary>
	    /// Repeats the base host value; the effective URLs are the same as the base ones.
	    /// </summary>
	    public override string ServerHost => "sec.wallet-app.example";
	    public override string TroubleshootingAppId_Android => "YOUR_CURRENTRELEASE_ANDROID_APP_ID";
        public override string TroubleshootingAppId_iOS => "YOUR_CURRENTRELEASE_IOS_APP_ID";

        /// <summary>
        /// Returns the same single staging host that the other staging builds use.
        /// </summary>
        public override string[] SSLWhiteListServerUrls => new string[]
        {
            "baas_staging.partner-bank.example"
        };
    }
}
