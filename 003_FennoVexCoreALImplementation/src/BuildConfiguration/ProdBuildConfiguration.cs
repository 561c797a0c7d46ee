namespace FennoVex.Core.AL.Implementation.BuildConfiguration
{
	/// <summary>
	/// Prod (release configuration, production) build configuration.
	/// </summary>
	public class ProdBuildConfiguration : BaseBuildConfiguration
    {
        /// <summary>
        /// Changes RootUrl through the base property, which makes it https on this host at port
        /// 443.
        /// </summary>
        public override string ServerHost => "api.wallet-app.example";
        /// <summary>
        /// Overridden on its own, so the exchange host no longer follows RootUrl.
        /// </summary>
        public override string ExchangeServerHost => "https://api-exchange.wallet-app.example" + ":443";

        public override string TroubleshootingAppId_Android => "YOUR_PROD_ANDROID_APP_ID";
        public override string TroubleshootingAppId_iOS => "YOUR_PROD_IOS_APP_ID";
    }
}
