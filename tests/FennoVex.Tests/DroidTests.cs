/*
 * Checks that LocalStorage keeps the chosen crypto currency, the minimum out amount and a saved
 * view-model state: one instance writes them, and a second instance on the same context reads them
 * back. FENNOVEX_DEVICE_DIR points at a fresh temporary folder during the test and is restored
 * afterwards.
 */
using System;
using System.IO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;
using FennoVex.Droid.Providers;
using Xunit;

namespace FennoVex.Tests
{
    [Collection("App")]
    public class DroidTests
    {
        [Fact]
        public void LocalStorage_keeps_settings_and_view_model_state_on_the_device_between_starts()
        {
            var previous = Environment.GetEnvironmentVariable("FENNOVEX_DEVICE_DIR");
            Environment.SetEnvironmentVariable("FENNOVEX_DEVICE_DIR", Directory.CreateTempSubdirectory("fennovex-prefs").FullName);
            try
            {
                var first = new LocalStorage(Android.App.Application.Context);
                first.CurrentCryptoCurrency = Currency.LTC;
                first.MinOutAmount = 0.0005m;
                first.SaveState(new NewsDetailedViewModelState { NewsId = 7 });

                // A new instance, not the first one, shows the values outlived the object that
                // wrote them.
                var second = new LocalStorage(Android.App.Application.Context);
                Assert.Equal(Currency.LTC, second.CurrentCryptoCurrency);
                Assert.Equal(0.0005m, second.MinOutAmount);
                Assert.Equal(7, second.RestoreState<NewsDetailedViewModelState>().NewsId);
            }
            finally
            {
                Environment.SetEnvironmentVariable("FENNOVEX_DEVICE_DIR", previous);
            }
        }
    }
}
