/*
 * Exercises sending bitcoins through the app's view models. The tests type text commands into a
 * Harness and check the results against its screen transcript and its server state.
 * StartWithBitcoinsAsync signs a user up and credits BTC straight into the state. OpenSend then
 * reaches SendFundsViewModel through the exchange screen and waits until the fee has loaded, which
 * every test needs before typing amounts. Expected balances follow a fee of 0.0001 BTC: the sender
 * loses the amount plus the fee, and an internal recipient gains only the amount. Texts come from
 * the app's localization resources, so the assertions follow those resources.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using MvvmCross.Localization;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// Sending funds (to an address, an e-mail or a phone number), from the start of the phone
    /// against the backend stand-in, and the rules the send rests on.
    /// </summary>
    [Collection("App")]
    public class SendFundsTests
    {
        /// <summary>
        /// Destination used for the address option, typed directly or inside a QR string.
        /// </summary>
        private const string OutsideAddress = "1BoatSLRHtKNngkdXEeobR76b53LETtpyT";

        /// <summary>
        /// Reads a key from the "FennoVex" localization of the given file, for example
        /// Text("SendFundsViewModel", "BalanceExceeded").
        /// </summary>
        private static string Text(string file, string key) => new MvxLanguageBinder("FennoVex", file).GetText(key);

        /// <summary>
        /// The whole transcript shown so far, as one string; checks look for alert and confirm
        /// lines in it.
        /// </summary>
        private static string Transcript(Harness harness) => harness.Screen.Transcript.ToString();

        /// <summary>
        /// Signs a user up and gives the user bitcoins from outside.
        /// </summary>
        private static async Task<(Harness Harness, int Id)> StartWithBitcoinsAsync(string email, decimal amount)
        {
            var harness = await Harness.StartAsync();
            harness.SignUp(email);
            var id = harness.State.FindUserByEmail(email).Id;
            // The balance is written straight into the state, without a blockchain payment.
            harness.State.Deposit(id, CurrencyCode.BTC, amount);
            return (harness, id);
        }

        /// <summary>
        /// Opens the send screen from the exchange screen with an option of the send sheet (1 an
        /// address, 2 an e-mail, 3 a phone number), as a user does; waits until it has its fee.
        /// </summary>
        private static SendFundsViewModel OpenSend(Harness harness, string option)
        {
            // After sign-up the harness is on the root screen, whose home part opens the exchange
            // screen; when called from the exchange screen this step is skipped.
            if (harness.Current is RootViewModel)
            {
                harness.Type("do Home.ShowExchangeCommand");
            }
            // The option string answers the sheet that the command opens.
            harness.Type("do OpenSendFundsScreenCommand", option);
            // Waits on the new send view model until its fee has arrived and loading has ended.
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is SendFundsViewModel send && send.FeeValue > 0 && !send.IsLoading));
            return (SendFundsViewModel)harness.Current;
        }

        private static bool HasOutbound(Harness harness, int id)
        {
            // Transactions is read under the state's Sync lock, as the other state reads in these
            // tests are.
            lock (harness.State.Sync)
            {
                return harness.State.Transactions.Any(t => t.UserId == id && t.Type == TransactionType.Outbound);
            }
        }

        [Fact]
        public async Task Sending_by_email_moves_the_amount_and_fee_and_the_recipient_joins_the_recent_addresses()
        {
            var (harness, id) = await StartWithBitcoinsAsync("alice@example.com", 0.5m);
            await using var _ = harness;
            var bob = harness.State.SeedUser("bob@example.com", "secret123");
            var send = OpenSend(harness, "2");
            // The e-mail option's fee, on which the balances below rest.
            Assert.Equal(0.0001m, send.FeeValue);

            harness.Type("set EmailAddress bob@example.com", "set SumInput 0.1");
            Assert.True(harness.Screen.WaitUntil(() => send.FormIsValid));
            harness.Type("do SendCommand");
            // The confirm text is filled with amount, currency and recipient; "ok" accepts it.
            Assert.Contains(string.Format(Text("SendFundsViewModel", "SendEmailQuestion"), "0.1", "BTC", "bob@example.com"), Transcript(harness));
            harness.Type("ok");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is ExchangeViewModel));
            Assert.Contains(Text("SendFundsViewModel", "InternalTransferSuccess"), Transcript(harness));
            // 0.5 minus 0.1 sent minus the 0.0001 fee gives 0.3999, while bob receives exactly
            // 0.1.
            Assert.Equal(0.3999m, harness.State.Balance(id, (int)CurrencyCode.BTC));
            Assert.Equal(0.1m, harness.State.Balance(bob.Id, (int)CurrencyCode.BTC));
            // Opening the send screen again from the exchange screen lists bob's e-mail among the
            // recent addresses.
            Assert.Contains(OpenSend(harness, "2").AddressHistory, a => a.Address == "bob@example.com");

            // Two backs return to the root screen; the home model is taken from the screen's
            // binding for Home.Balance, which is the instance actually shown.
            harness.Type("back", "back");
            var home = "Home.Balance";
            var shownHome = (MainViewModel)harness.Screen.Target(ref home);
            Assert.True(harness.Screen.WaitUntil(() => shownHome.Balance == 0.3999m));
        }

        [Fact]
        public async Task The_app_refuses_an_amount_below_the_minimum_or_above_the_balance_before_any_call()
        {
            var (harness, id) = await StartWithBitcoinsAsync("min@example.com", 0.5m);
            await using var _ = harness;
            var send = OpenSend(harness, "1");
            harness.Type($"set CryptoAddress {OutsideAddress}");

            // 0.0001 is under the minimum and 0.6 is over the 0.5 balance. 0.49995 is under 0.5
            // yet counts as too much once the 0.0001 fee is added: 0.49995 + 0.0001 = 0.50005.
            foreach (var (sum, key) in new[] { ("0.0001", "BelowMinimalAmount"), ("0.6", "BalanceExceeded"), ("0.49995", "BalanceExceeded") })
            {
                harness.Type($"set SumInput {sum}");
                Assert.True(harness.Screen.WaitUntil(() => send.ErrorMessages.TryGetValue("SumInput", out var m) && m == Text("SendFundsViewModel", key)));
                Assert.False(send.FormIsValid);
            }

            // Sending with a rejected amount shows the minimum alert instead of a confirm, and
            // records no outbound transaction.
            harness.Type("set SumInput 0.0001", "do SendCommand");
            Assert.Contains("[alert] " + Text("SendFundsViewModel", "BelowMinimalAmount"), Transcript(harness));
            Assert.DoesNotContain("[confirm]", Transcript(harness));
            Assert.False(HasOutbound(harness, id));
        }

        [Fact]
        public async Task An_unknown_email_recipient_gets_the_app_s_texts()
        {
            var (harness, id) = await StartWithBitcoinsAsync("carl@example.com", 0.5m);
            await using var _ = harness;
            var send = OpenSend(harness, "2");

            harness.Type("set EmailAddress nobody@example.com", "set SumInput 0.1");
            Assert.True(harness.Screen.WaitUntil(() => send.FormIsValid));
            // An e-mail with no account still leaves the form valid; the field shows the new-user
            // note for BTC.
            Assert.Equal(string.Format(Text("Global", "SendNewUser"), "BTC"), send.ErrorMessages["EmailAddress"]);
            harness.Type("do SendCommand");
            Assert.Contains(string.Format(Text("SendFundsViewModel", "SendToNonexistentEmailUserQuestion"), "0.1", "BTC", "nobody@example.com"), Transcript(harness));
            // Cancelling the confirm stays on the same screen and sends nothing.
            harness.Type("cancel");

            Assert.Same(send, harness.Current);
            Assert.False(HasOutbound(harness, id));

            // Once the address belongs to a seeded user, the note switches to the registered text;
            // the plus sign in the address is accepted.
            harness.State.SeedUser("dan+pay@example.com", "secret123");
            harness.Type("set EmailAddress dan+pay@example.com");
            Assert.True(harness.Screen.WaitUntil(() => send.ErrorMessages["EmailAddress"] == Text("Global", "UserRegistredInApp")));
        }

        [Fact]
        public async Task Using_all_funds_of_a_thousand_or_more_fills_an_amount_that_is_sent()
        {
            var (harness, id) = await StartWithBitcoinsAsync("all@example.com", 1500m);
            await using var _ = harness;
            var bob = harness.State.SeedUser("bob@example.com", "secret123");
            var send = OpenSend(harness, "2");

            // UseAllFundsAlertCommand asks first and "ok" fills the amount. From 1500, bob
            // receives 1500 - 0.0001 fee = 1499.9999 and the sender keeps 0.
            harness.Type("set EmailAddress bob@example.com", "do UseAllFundsAlertCommand", "ok");
            Assert.True(harness.Screen.WaitUntil(() => send.FormIsValid));
            harness.Type("do SendCommand", "ok");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is ExchangeViewModel));
            Assert.Equal(0m, harness.State.Balance(id, (int)CurrencyCode.BTC));
            Assert.Equal(1499.9999m, harness.State.Balance(bob.Id, (int)CurrencyCode.BTC));
        }

        [Fact]
        public async Task A_qr_string_fills_an_outside_address_whose_send_the_reserve_limits_and_whose_success_names_the_waiting_time()
        {
            var (harness, id) = await StartWithBitcoinsAsync("qr@example.com", 0.5m);
            await using var _ = harness;
            // A BTC reserve of 0.01 is below the 0.02 sent, so the send is expected to fail with
            // BtcReserveNotMet and leave the balance at 0.5.
            harness.State.Reserves[(int)CurrencyCode.BTC] = 0.01m;
            var send = OpenSend(harness, "1");

            // The QR string's address fills CryptoAddress, and its amount parameter fills SumInput
            // as the text "0.02".
            harness.Type($"do SetAddressFromQrCode bitcoin:{OutsideAddress}?amount=0.02");
            Assert.Equal(OutsideAddress, send.CryptoAddress);
            Assert.Equal("0.02", send.SumInput);
            Assert.True(harness.Screen.WaitUntil(() => send.FormIsValid));
            harness.Type("do SendCommand", "ok");
            Assert.True(harness.Screen.WaitUntil(() => Transcript(harness).Contains("[alert] " + Text("Global", "BtcReserveNotMet"))));
            Assert.Equal(0.5m, harness.State.Balance(id, (int)CurrencyCode.BTC));

            // With a reserve of 25 the same screen sends again. The success text names Bitcoin and
            // "60", and the balance becomes 0.5 - 0.02 - 0.0001 = 0.4799.
            harness.State.Reserves[(int)CurrencyCode.BTC] = 25m;
            harness.Type("do SendCommand", "ok");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is ExchangeViewModel));
            Assert.Contains(string.Format(Text("SendFundsViewModel", "BlockchainTransferSuccess"), "Bitcoin", "60"), Transcript(harness));
            Assert.Equal(0.4799m, harness.State.Balance(id, (int)CurrencyCode.BTC));
        }

        [Fact]
        public async Task An_expired_fee_token_closes_the_screen_with_the_fee_text_and_moves_nothing()
        {
            var (harness, id) = await StartWithBitcoinsAsync("fee@example.com", 0.5m);
            await using var _ = harness;
            // A zero lifetime makes the fee token expired by the time the send is made.
            harness.State.FeeTokenLifetime = TimeSpan.Zero;
            var send = OpenSend(harness, "1");

            harness.Type($"set CryptoAddress {OutsideAddress}", "set SumInput 0.02");
            Assert.True(harness.Screen.WaitUntil(() => send.FormIsValid));
            harness.Type("do SendCommand", "ok");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is ExchangeViewModel));
            var feeText = Text("SendFundsViewModel", "CouldNotFetchFeeError");
            // Only the text before the first placeholder is compared, since the rest is filled in
            // at run time.
            Assert.Contains(feeText.Substring(0, feeText.IndexOf('{')), Transcript(harness));
            Assert.False(HasOutbound(harness, id));
        }
    }
}
