using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet;
using FennoVexServer;
using global::MvvmCore.ViewModels.Funds;
using MvvmCross.Core.ViewModels;
using MvvmCross.Localization;
using MvvmCross.Platform;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// Card, terminal and QIWI jobs, from the start of the phone against the backend stand-in.
    /// </summary>
    [Collection("App")]
    public class CardTests
    {
        /// <summary>
        /// Reads a localized text by resource file and key, so the assertions compare against the
        /// same strings the view models put on screen.
        /// </summary>
        private static string Text(string file, string key) => new MvxLanguageBinder("FennoVex", file).GetText(key);

        private static decimal Rubles(Harness harness, string email)
        {
            // The balance is read under State.Sync, as the tests' other reads of the server's
            // shared state are.
            lock (harness.State.Sync)
            {
                return harness.State.Balance(harness.State.FindUserByEmail(email).Id, Currencies.Rub);
            }
        }

        /// <summary>
        /// Credits add up: seeding 10000 and then 90000 leaves 100000, which the limits test waits
        /// for.
        /// </summary>
        private static void Seed(Harness harness, string email, decimal rubles)
        {
            harness.State.Deposit(harness.State.FindUserByEmail(email).Id, Currencies.Rub, rubles);
        }

        /// <summary>
        /// Signs up and opens the card screen from the exchange, to add funds or to withdraw.
        /// </summary>
        private static BankCardViewModel OpenCardScreen(Harness harness, string email, bool add)
        {
            harness.SignUp(email);
            // The "Home." prefix addresses the Home part of the top screen, so the exchange
            // command runs on that part and not on the root screen.
            harness.Type("do Home.ShowExchangeCommand", add ? "do OpenAddFiatFundsScreenCommand" : "do OpenWithdrawFiatFundsScreenCommand");
            // WaitUntil gives up after its default of 20 seconds and returns false, which fails
            // the assertion.
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is BankCardViewModel));
            return (BankCardViewModel)harness.Current;
        }

        private static void FillCard(Harness harness, string sum)
        {
            // A set line keeps everything after the property name as one value, so the spaced card
            // number and holder name arrive whole.
            harness.Type($"set MoneySumString {sum}", "set CardNumber 4111 1111 1111 1111", "set CardHolder JOHN SMITH", "set ValidTill 12/30", "set Cvv 123");
        }

        /// <summary>
        /// What the user taps in the 3-D Secure page the web view shows: its link of the given result.
        /// </summary>
        private static void Answer3DSecure(Harness harness, string result)
        {
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is Web3DSecureViewModel));
            // Opening the web view's address prints the page's text and one "[link]" line for each
            // href, resolved against the page address.
            harness.Type($"open {((Web3DSecureViewModel)harness.Current).Url}");
            // The transcript keeps the links of every page opened so far, so Last picks the newest
            // page's link; after a failed attempt this matters, because the earlier page printed
            // the same kind of link.
            var link = harness.Screen.Transcript.ToString().Split('\n').Last(l => l.StartsWith("[link]") && l.Contains("result=" + result));
            // Substring(7) drops the "[link] " prefix: six characters of tag plus one space.
            harness.Type($"open {link.Substring(7).Trim()}");
        }

        [Fact]
        public async Task Adding_funds_by_card_passes_3d_secure_and_the_server_credits_the_balance()
        {
            // await using disposes the harness when the test ends, even when an assertion fails.
            await using var harness = await Harness.StartAsync();
            var card = OpenCardScreen(harness, "buyer@example.com", true);
            FillCard(harness, "1000");
            Assert.True(harness.Screen.WaitUntil(() => card.IsSubmitEnabled));
            // A closed hint lets the next one open and the form submit.
            harness.Type("do ShowHelp Cvv", "do GoBackCommand", "do ShowHelp ValidTill");
            Assert.True(harness.Current is HelpViewModel help && help.Type == HelpViewModel.HelpPage.ValidTill);
            harness.Type("do GoBackCommand");

            // The "ok" line answers the confirmation that the transfer command asks.
            harness.Type("do PerformTransferFundsCommand", "ok");
            Answer3DSecure(harness, "ok");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is SuccessTransferViewModel));
            // 1000 roubles were sent and 965 are credited, 35 fewer.
            Assert.Equal(965m, Rubles(harness, "buyer@example.com"));
            // No PreferredGateway is set here, and the single purchase is recorded under
            // PaynetEasy.
            Assert.Equal(PaynetEasy.Name, harness.State.Purchases.Single().Gateway);
        }

        [Fact]
        public async Task A_ralnotec_invoice_goes_through_its_gate_and_a_failed_3d_secure_offers_another_attempt()
        {
            await using var harness = await Harness.StartAsync();
            // Sends the purchase through RalnoTec, the gateway this test is about.
            harness.State.PreferredGateway = RalnoTec.Name;
            var card = OpenCardScreen(harness, "ralno@example.com", true);
            FillCard(harness, "1000");
            harness.Screen.WaitUntil(() => card.IsSubmitEnabled);

            harness.Type("do PerformTransferFundsCommand", "ok");
            Answer3DSecure(harness, "fail");

            // The retry question appears only as text in the transcript, so the test waits for its
            // localized wording.
            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("BankCardViewModel", "NextAttemptQuestion"))));
            Assert.Equal(GatewayState.Declined, harness.State.Purchases.Single().State);
            Assert.Equal(0m, Rubles(harness, "ralno@example.com"));
            // Answers the retry question, so a second submit can start a new purchase.
            harness.Type("ok");

            harness.Type("do PerformTransferFundsCommand", "ok");
            Answer3DSecure(harness, "ok");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is SuccessTransferViewModel));
            Assert.Equal(965m, Rubles(harness, "ralno@example.com"));
        }

        [Fact]
        public async Task The_card_form_refuses_a_bad_card_number_holder_expiry_or_cvv_and_a_zero_sum()
        {
            await using var harness = await Harness.StartAsync();
            var card = OpenCardScreen(harness, "rules@example.com", true);
            FillCard(harness, "1000");
            Assert.True(harness.Screen.WaitUntil(() => card.IsSubmitEnabled));

            // Types one line, then waits until submit is off and the property's entry in Errors is
            // false. The line is passed as the assertion message, so a failure names it. A null
            // message checks only these flags.
            void Refused(string line, string property, string message)
            {
                harness.Type(line);
                Assert.True(harness.Screen.WaitUntil(() => !card.IsSubmitEnabled && !card.Errors[property]), line);
                if (message != null)
                {
                    Assert.Equal(message, card.ErrorMessages[property]);
                }
            }

            // Differs from the accepted number only in its last digit; the next line is four
            // digits short.
            Refused("set CardNumber 4111 1111 1111 1112", "CardNumber", Text("BankCardViewModel", "InvalidCardnumber"));
            Refused("set CardNumber 4111 1111 1111", "CardNumber", Text("BankCardViewModel", "InvalidCardnumber"));
            harness.Type("set CardNumber 4111 1111 1111 1111");
            Refused("set CardHolder john smith", "CardHolder", Text("BankCardViewModel", "IncorrectSymbols"));
            harness.Type("set CardHolder JOHN SMITH");
            Refused("set ValidTill 13/30", "ValidTill", Text("BankCardViewModel", "InvalidValidTill"));
            // A past month and year, refused as expired rather than malformed.
            Refused("set ValidTill 01/20", "ValidTill", Text("BankCardViewModel", "ExpiredValidTill"));
            // Last month in MM/yy is refused, while the current month on the next line is
            // accepted: a card stays valid through its final month.
            Refused($"set ValidTill {System.DateTime.Now.AddMonths(-1):MM/yy}", "ValidTill", Text("BankCardViewModel", "ExpiredValidTill"));
            harness.Type($"set ValidTill {System.DateTime.Now:MM/yy}");
            Refused("set Cvv 12", "Cvv", null);
            harness.Type("set Cvv 123");
            // A zero sum is refused with the minimum-amount message, like the 499 in the limits
            // test.
            Refused("set MoneySumString 0", "MoneySumString", Text("BankCardViewModel", "BelowMinimalAmount"));

            harness.Type("set MoneySumString 1000");
            Assert.True(harness.Screen.WaitUntil(() => card.IsSubmitEnabled));
            // None of the refused forms reached the server.
            Assert.Empty(harness.State.Purchases);
        }

        [Fact]
        public async Task Card_sums_must_stay_within_the_purchase_limits_and_a_withdrawal_within_the_lesser_of_maximum_and_balance()
        {
            await using var harness = await Harness.StartAsync();
            // A currency's first limit lookup reads the limit that its fetch brings.
            Assert.Equal(75000m, Mvx.Resolve<IPaymentCurrencySettingsProxy>().GetMaxPaymentCurrencySum(Currency.RUB, Currency.RUB));
            var card = OpenCardScreen(harness, "limits@example.com", true);
            FillCard(harness, "499");
            // 499 is below the purchase minimum.
            Assert.True(harness.Screen.WaitUntil(() => card.ErrorMessages["MoneySumString"] == Text("BankCardViewModel", "BelowMinimalAmount")));
            harness.Type("set MoneySumString 75001");
            // 75001 is above the 75000 maximum. The message shows the limit with a grouping space
            // ("75 000") and the currency code.
            Assert.True(harness.Screen.WaitUntil(() => card.ErrorMessages["MoneySumString"] == string.Format(Text("BankCardViewModel", "MaxPurchaseAmount"), "75 000", "RUB")));
            Assert.False(card.IsSubmitEnabled);

            // With a balance of 10000, the withdrawal cap is the lesser of 10000 and 75000, so
            // 10001 is refused with "10 000".
            Seed(harness, "limits@example.com", 10000m);
            harness.Type("back", "do OpenWithdrawFiatFundsScreenCommand");
            harness.Screen.WaitUntil(() => harness.Current is BankCardViewModel withdraw && !withdraw.IsAddFunds && withdraw.Balance == 10000m);
            var withdrawal = (BankCardViewModel)harness.Current;
            FillCard(harness, "10001");
            Assert.True(harness.Screen.WaitUntil(() => withdrawal.ErrorMessages["MoneySumString"] == string.Format(Text("BankCardViewModel", "MaxPurchaseAmount"), "10 000", "RUB")));

            // The balance becomes 100000, above the maximum, so the cap falls back to 75000.
            Seed(harness, "limits@example.com", 90000m);
            harness.Type("back", "do OpenWithdrawFiatFundsScreenCommand");
            // Waits for a new card screen instance, so the previous withdrawal form is not
            // mistaken for the fresh one.
            harness.Screen.WaitUntil(() => harness.Current is BankCardViewModel withdraw && withdraw != withdrawal && withdraw.Balance == 100000m);
            withdrawal = (BankCardViewModel)harness.Current;
            FillCard(harness, "75001");
            Assert.True(harness.Screen.WaitUntil(() => withdrawal.ErrorMessages["MoneySumString"] == string.Format(Text("BankCardViewModel", "MaxPurchaseAmount"), "75 000", "RUB")));
            harness.Type("set MoneySumString 75000");
            Assert.True(harness.Screen.WaitUntil(() => withdrawal.IsSubmitEnabled));
        }

        [Fact]
        public async Task Withdrawing_to_a_card_debits_the_balance_at_the_server()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("seller@example.com");
            Seed(harness, "seller@example.com", 10000m);
            harness.Type("do Home.ShowExchangeCommand", "do OpenWithdrawFiatFundsScreenCommand");
            var card = (BankCardViewModel)harness.Current;
            // Only the sum and the card number are set, and that is enough to enable submit on the
            // withdrawal form.
            harness.Type("set MoneySumString 1000", "set CardNumber 5555 5555 5555 4444");
            Assert.True(harness.Screen.WaitUntil(() => card.IsSubmitEnabled));

            harness.Type("do PerformTransferFundsCommand", "ok");

            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("BankCardViewModel", "TransferSuccess"))));
            // 10000 seeded minus 1000 withdrawn leaves exactly 9000.
            Assert.Equal(9000m, Rubles(harness, "seller@example.com"));
            // After the success message, the card screen leaves the stack.
            Assert.True(harness.Screen.WaitUntil(() => !harness.Screen.Stack.Contains(card)));
        }

        private static void OpenTerminal(Harness harness)
        {
            harness.Type("do Home.ShowPaymentTerminalCommand");
            // Waits for the line the Screen prints when it puts this view model on top. The result
            // is not asserted, because a disabled terminal closes its screen soon after.
            harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains("[screen] PaymentTerminalViewModel"));
        }

        [Fact]
        public async Task The_payment_terminal_screen_shows_the_personal_code_from_the_server_and_copies_it()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("cash@example.com");
            OpenTerminal(harness);
            var terminal = (PaymentTerminalViewModel)harness.Current;
            // The personal code arrives from the server after the screen opens.
            Assert.True(harness.Screen.WaitUntil(() => terminal.PersonalCode != null));

            harness.Type("do CopyCodeCommand");

            string code;
            lock (harness.State.Sync)
            {
                // The server keeps one code per user and currency; this one is keyed by BTC.
                code = harness.State.AccountCodes[(harness.State.FindUserByEmail("cash@example.com").Id, Currencies.Btc)];
            }
            Assert.Equal(code, terminal.PersonalCode);
            // The clipboard service is resolved as its Droid type, so the test can paste back what
            // the copy command stored.
            Assert.Equal(code, await ((FennoVex.Droid.ClipboardService)Mvx.Resolve<FennoVex.Core.AL.Abstraction.IClipboardService>()).PasteFromClipboard());
            Assert.Contains(Text("PaymentTerminalViewModel", "PersonalCodeIsCopied"), harness.Screen.Transcript.ToString());
        }

        [Fact]
        public async Task Cash_paid_at_a_terminal_with_the_personal_code_moves_the_home_balance_at_the_terminal_rate()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("paid@example.com");
            OpenTerminal(harness);
            var terminal = (PaymentTerminalViewModel)harness.Current;
            Assert.True(harness.Screen.WaitUntil(() => terminal.PersonalCode != null && terminal.RateModels != null));
            var rate = terminal.RateModels.Single(r => r.From == FennoVex.Core.BLL.Abstraction.Models.Currency.BTC && r.To == FennoVex.Core.BLL.Abstraction.Models.Currency.RUB).Rate;

            using (var client = new HttpClient())
            {
                // Pays 6180 roubles at the server with the screen's personal code, as a cash
                // terminal would.
                var reply = await client.PostAsync($"{Program.BaseUrl(harness.Server)}/terminal/pay?code={terminal.PersonalCode}&amount=6180", null);
                reply.EnsureSuccessStatusCode();
            }
            harness.Type("back");

            var name = "Home.Balance";
            // Target splits "Home.Balance" at the dot, returns the Home part of the top screen and
            // leaves "Balance" in name.
            var home = (MainViewModel)harness.Screen.Target(ref name);
            // The expected BTC balance is 6180 divided by the BTC→RUB rate, truncated to 8
            // decimals. For example, at a rate of 7000: 0.882857142… becomes 0.88285714.
            Assert.True(harness.Screen.WaitUntil(() => home.Balance == Math.Round(6180m / rate, 8, MidpointRounding.ToZero)));
        }

        [Fact]
        public async Task A_terminal_disabled_at_the_server_is_announced_and_its_screen_closes()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("nocash@example.com");
            // The terminal is disabled before its screen opens.
            harness.State.TerminalsEnabled = false;

            OpenTerminal(harness);

            // The terminal screen closes back to the root screen.
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is RootViewModel));
            Assert.Contains(Text("PaymentTerminalViewModel", "NotIsEnabled"), harness.Screen.Transcript.ToString());
            // No personal code was issued for a disabled terminal.
            Assert.Empty(harness.State.AccountCodes);
        }

        [Fact]
        public async Task The_qiwi_wallet_is_bound_replaced_and_deleted_at_the_server()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("qiwi@example.com");
            // The menu item is picked by a text it shows, "QIWI wallet", from the lists on the
            // screen.
            harness.Type("do Menu.MenuItemSelectedCommand QIWI wallet", "set QiwiWallet +79123456789", "set QiwiToken abcdef123", "do SaveWalletCommand");
            var wallet = (QiwiWalletViewModel)harness.Current;
            // After saving, the screen shows the token masked, while the server keeps the real one
            // (checked next).
            Assert.True(harness.Screen.WaitUntil(() => wallet.IsWalletExists && wallet.QiwiToken == "******"));
            Assert.Equal("abcdef123", harness.State.ExternalWallets.Single().Token);

            // Saving again with new values replaces the single stored wallet instead of adding a
            // second one.
            harness.Type("set QiwiWallet +79990001122", "set QiwiToken newtoken9", "do SaveWalletCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.State.ExternalWallets.SingleOrDefault()?.Token == "newtoken9"));
            Assert.Equal("+79990001122", harness.State.ExternalWallets.Single().PublicAddress);

            // The delete command removes the wallet from the server and clears IsWalletExists on
            // the screen.
            harness.Type("do CancelOrDeleteWalletCommand");
            Assert.True(harness.Screen.WaitUntil(() => !wallet.IsWalletExists));
            Assert.Empty(harness.State.ExternalWallets);
        }

        [Fact]
        public async Task An_empty_qiwi_token_is_refused_and_the_masked_one_keeps_save_off()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("token@example.com");
            // The typed line is trimmed, so "set QiwiToken" has no value part and the token is set
            // to an empty string.
            harness.Type("do Menu.MenuItemSelectedCommand QIWI wallet", "set QiwiWallet +79123456789", "set QiwiToken   ");
            var wallet = (QiwiWalletViewModel)harness.Current;

            Assert.True(harness.Screen.WaitUntil(() => wallet.ErrorMessages["QiwiToken"] == Text("Global", "MandatoryField")));

            harness.Type("set QiwiToken abcdef123", "do SaveWalletCommand");
            Assert.True(harness.Screen.WaitUntil(() => wallet.IsWalletExists));
            // Once saved, the masked token keeps the save button off until something is changed.
            Assert.False(wallet.IsSaveButtonEnabled);
        }
    }
}
