/*
 * Checks the wallet screens through a Harness: home balances and currency switching, receiving to
 * a server-assigned address, the server's exchange switch, and the paged transaction history. Each
 * test signs a user up and seeds balances in the harness state, or pays an address through the
 * server's explorer endpoint. It then types commands and waits for the view models to catch up.
 * Home reads the home model the screen is bound to, not RootViewModel.Home.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Funds;
using FennoVexServer;
using MvvmCore.ViewModels;
using MvvmCross.Localization;
using MvvmCross.Platform;
using Plugin.Clipboard;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// The wallet jobs (home, receive crypto, transaction history), from the start of the phone
    /// against the backend stand-in.
    /// </summary>
    [Collection("App")]
    public class WalletTests
    {
        /// <summary>
        /// Looks up a localized text by resource file and key.
        /// </summary>
        private static string Text(string file, string key) => new MvxLanguageBinder("FennoVex", file).GetText(key);

        /// <summary>
        /// The home part the screen shows (each read of RootViewModel.Home makes a new one).
        /// </summary>
        private static MainViewModel Home(Harness harness)
        {
            var name = "Home.Balance";
            return (MainViewModel)harness.Screen.Target(ref name);
        }

        /// <summary>
        /// Coins from outside paid to a deposit address, as the blockchain stand-in takes them.
        /// </summary>
        private static async Task PayFromOutsideAsync(Harness harness, string address, string amount)
        {
            // A plain HttpClient, outside the app's client chain, calls the server's explorer
            // endpoint directly.
            using var client = new HttpClient();
            var reply = await client.PostAsync($"{Program.BaseUrl(harness.Server)}/explorer/send?address={address}&amount={amount}", null);
            // A rejected payment throws here and ends the test.
            reply.EnsureSuccessStatusCode();
        }

        [Fact]
        public async Task Home_shows_the_balances_and_rate_and_switching_the_currency_is_kept_for_the_other_screens()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("home@example.com");
            var id = harness.State.FindUserByEmail("home@example.com").Id;
            harness.State.Deposit(id, CurrencyCode.BTC, 0.5m);
            harness.State.Deposit(id, CurrencyCode.LTC, 3m);

            // The LTC argument switches the shown currency; Balance then shows the 3 LTC while
            // Balances still lists the 0.5 BTC.
            harness.Type("do Home.ChangeCurrencyCommand LTC");

            var home = Home(harness);
            Assert.True(harness.Screen.WaitUntil(() => home.Balance == 3m));
            Assert.Contains(home.Balances, m => m.Code == CurrencyCode.BTC && m.Sum == 0.5m);
            Assert.Equal(7000m, home.Rate);
            // The choice is stored in the settings service and seen by the menu, so it carries
            // over to the other screens.
            Assert.Equal(Currency.LTC, Mvx.Resolve<ISettingsService>().CurrentCryptoCurrency);
            Assert.Equal(Currency.LTC, ((RootViewModel)harness.Current).Menu.CurrentAppCryptoCurrency);
        }

        [Fact]
        public async Task Receive_shows_the_address_the_server_assigned_and_copies_it()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("receive@example.com");
            var id = harness.State.FindUserByEmail("receive@example.com").Id;

            // Option "1" on the receive sheet; the wait ends once the reception model has an
            // address.
            harness.Type("do Home.ShowExchangeCommand", "do OpenAddCryptoFundsScreenCommand", "1");
            Assert.True(harness.Screen.WaitUntil(() => (harness.Current as CryptoCurrencyReceptionViewModel)?.CryptoAddress != null));
            var reception = (CryptoCurrencyReceptionViewModel)harness.Current;
            harness.Type("do CopyAddressCommand");

            lock (harness.State.Sync)
            {
                Assert.Equal(harness.State.CryptoAddress(id, (int)CurrencyCode.BTC), reception.CryptoAddress);
            }
            // The QR code text contains the address, and the clipboard holds exactly that address.
            Assert.Contains(reception.CryptoAddress, reception.QrCode);
            Assert.Equal(reception.CryptoAddress, await CrossClipboard.Current.GetTextAsync());
        }

        [Fact]
        public async Task The_exchange_entry_of_the_home_screen_follows_the_server_s_feature_switch()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("nofx@example.com");
            Assert.True(harness.Screen.WaitUntil(() => Home(harness).IsExchangeEnabled));

            // The phone is restarted and the PIN entered, so the app reads the switched value
            // again before the check.
            harness.State.ExchangeAvailable = false;
            harness.StartPhone();
            harness.EnterPin("1234");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is RootViewModel && !Home(harness).IsExchangeEnabled));
            // With the exchange disabled, the command leaves the root screen in place.
            harness.Type("do Home.ShowExchangeCommand");

            Assert.IsType<RootViewModel>(harness.Current);
        }

        [Fact]
        public async Task History_pages_the_current_currency_newest_first_and_opens_the_page_of_a_blockchain_transfer()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("history@example.com");
            var id = harness.State.FindUserByEmail("history@example.com").Id;
            // Thirty BTC deposits of 0.001 to 0.030 follow; with the 0.25 outside payment there
            // are 31 BTC entries, and the single LTC entry must not show up.
            for (int i = 1; i <= 30; i++)
            {
                harness.State.Deposit(id, CurrencyCode.BTC, i / 1000m);
            }
            harness.State.Deposit(id, CurrencyCode.LTC, 1m);
            string address;
            lock (harness.State.Sync)
            {
                address = harness.State.CryptoAddress(id, (int)CurrencyCode.BTC);
            }
            await PayFromOutsideAsync(harness, address, "0.25");

            harness.Type("do Menu.MenuItemSelectedCommand Transactions");
            var history = (TransactionsViewModel)harness.Current;
            // The first page holds 30 entries, newest first, so the 0.25 payment heads it;
            // RefreshTail then loads the 31st, the oldest at 0.001.
            Assert.True(harness.Screen.WaitUntil(() => history.Transactions.Count == 30));
            Assert.Equal(0.25m, history.Transactions.First().Transaction.Amount);
            harness.Type("do RefreshTailCommand");
            Assert.True(harness.Screen.WaitUntil(() => history.Transactions.Count == 31));
            Assert.Equal(0.001m, history.Transactions.Last().Transaction.Amount);
            Assert.DoesNotContain(history.Transactions, t => t.Transaction.Currency == CurrencyCode.LTC);

            // The argument 1 is expected to select the first entry, the 0.25 blockchain payment,
            // whose page opens after the confirm.
            harness.Type("do SelectTransactionCommand 1");
            Assert.Contains(Text("TransactionsViewModel", "ShowBlockchainInfoQuestion"), harness.Screen.Transcript.ToString());
            harness.Type("ok");
            var page = Assert.IsType<WebTransactionInfoViewModel>(harness.Current);
            Assert.Equal(history.Transactions.First().Transaction.TransactionPageUrl, page.Url);
            // The page URL ends with the explorer's tx path and the transaction id.
            Assert.EndsWith("/explorer/tx/" + history.Transactions.First().Transaction.TxId, page.Url);
        }
    }
}
