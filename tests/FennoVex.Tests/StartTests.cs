/*
 * Starts a Harness on a fresh device and checks that the splash screen opens, that
 * ISettingsProvider holds the server's BTC minimum out amount, and that its promo URL lies under
 * the server's base URL.
 */
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.MvvmCore;
using MvvmCross.Platform;
using Xunit;

namespace FennoVex.Tests
{
    [Collection("App")]
    public class StartTests
    {
        [Fact]
        public async Task A_new_device_opens_the_splash_screen_with_the_server_settings_stored()
        {
            await using var harness = await Harness.StartAsync();

            Assert.IsType<SplashScreenViewModel>(harness.Current);
            var settings = Mvx.Resolve<ISettingsProvider>();
            Assert.Equal(harness.State.Limits[FennoVexServer.Currencies.Btc].MinOutAmount, settings.MinOutAmount);
            Assert.StartsWith(FennoVexServer.Program.BaseUrl(harness.Server), settings.PromoSiteUrl);
        }
    }
}
