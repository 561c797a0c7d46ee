/*
 * Drives the exchange screens by typing commands on the phone and checks each step both in the
 * view models and in the server's own state. SeedSeller and SeedOrder act on the server directly,
 * giving a user bitcoin, a bound Qiwi wallet and a sell order. OpenExchange signs the phone's user
 * up, lets a seed callback work on that new server user and then navigates to the exchange screen.
 * Each test starts its own Harness and disposes it with await using, and direct changes to server
 * lists are made under State.Sync.
 */
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using FennoVex.Core.MvvmCore.ViewModels.Exchange.Order;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet;
using FennoVexServer;
using MvvmCross.Localization;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// The exchange job, from the start of the phone against the backend stand-in: the order book,
    /// a sell order placed, edited and closed, and another user's order bought.
    /// </summary>
    [Collection("App")]
    public class ExchangeTests
    {
        /// <summary>
        /// Looks up a localized string from the app's text files, so assertions match what the app
        /// prints instead of a fixed English text.
        /// </summary>
        private static string Text(string file, string key) => new MvxLanguageBinder("FennoVex", file).GetText(key);

        private static User SeedSeller(Harness harness, string email, decimal coins)
        {
            // An existing user is reused, so a user who has just signed up on the phone is funded
            // rather than duplicated; otherwise a new one is created with the default password.
            var user = harness.State.FindUserByEmail(email) ?? harness.State.SeedUser(email, "secret123");
            harness.State.Deposit(user.Id, CurrencyCode.XBT, coins);
            // Binding runs under State.Sync, the same lock the tests hold for other direct changes
            // to the server's lists.
            lock (harness.State.Sync)
            {
                // The wallet phone number ends in the user's Id; for Id 1 it is +79120000001, the
                // number the buy test expects to see.
                harness.State.BindWallet(user, "Qiwi", "token-" + user.Id, "+7912000000" + user.Id);
            }
            return user;
        }

        /// <summary>
        /// The server's own user places a sell order of coins at a rate in roubles, as its client would.
        /// </summary>
        private static ExchangeOrder SeedOrder(Harness harness, string email, decimal coins, decimal rate)
        {
            var seller = SeedSeller(harness, email, coins);
            // The request body the server reads for a new order, e.g. {"Code":"XBT","Sum":0.01}
            // for 0.01 coins.
            var body = JsonDocument.Parse($"{{\"Code\":\"XBT\",\"Sum\":{coins}}}").RootElement;
            lock (harness.State.Sync)
            {
                var wallet = harness.State.ExternalWallets.Single(w => w.UserId == seller.Id);
                // The arguments are the rate, 643 (the ISO 4217 number of the Russian rouble) and
                // the seller's wallet Id.
                return harness.State.PlaceOrder(seller, new[] { rate.ToString(), "643", wallet.Id.ToString() }, body, null);
            }
        }

        /// <summary>
        /// Signs the user up, lets the server seed what the test needs and opens the exchange from
        /// the home screen.
        /// </summary>
        private static ExchangeViewModel OpenExchange(Harness harness, string email, System.Action<User> seed = null)
        {
            harness.SignUp(email);
            // The seed runs after sign-up, because the phone's user exists at the server only from
            // then on.
            seed?.Invoke(harness.State.FindUserByEmail(email));
            harness.Type("do Home.ShowExchangeCommand");
            // WaitUntil returns whether the condition came true, so asserting it stops the test
            // before the cast below can fail on the wrong screen.
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is ExchangeViewModel));
            return (ExchangeViewModel)harness.Current;
        }

        [Fact]
        public async Task A_sell_order_heads_the_list_and_is_edited_and_closed_at_the_server()
        {
            await using var harness = await Harness.StartAsync();
            SeedOrder(harness, "other@example.com", 0.01m, 4000000m);
            var exchange = OpenExchange(harness, "seller@example.com", u => SeedSeller(harness, u.Email, 0.01m));
            var seller = harness.State.FindUserByEmail("seller@example.com");

            // The user sells 0.004 of the 0.01 coins just given, at 5,000,000 against the other
            // user's 4,000,000.
            harness.Type("do OpenPlaceSellOrderCommand", "set Rate 5000000", "set AmountCryptoCurrency 0.004", "do CreateEditOrderCommand");
            Assert.True(harness.Screen.WaitUntil(() => exchange.Orders.Count == 2 && exchange.Orders[0].IsUserOrder));
            var order = harness.State.Orders.Single(o => o.UserId == seller.Id);
            // Placing the order takes its amount out of the balance: 0.01 − 0.004 leaves 0.006.
            Assert.Equal((5000000m, 0.004m, 0.006m), (order.Rate, order.Remainder, harness.State.Balance(seller.Id, Currencies.Btc)));

            harness.Type("do SelectOrderCommand 1", "1", "set Rate 5500000", "set AmountCryptoCurrency 0.005", "do CreateEditOrderCommand");
            Assert.True(harness.Screen.WaitUntil(() => exchange.Orders[0].Order.Rate == 5500000m && exchange.Orders[0].Order.Remainder == 0.005m));
            // The order object is the server's own, so it shows the edit; raising the amount from
            // 0.004 to 0.005 takes another 0.001, leaving 0.005.
            Assert.Equal((5500000m, 0.005m, 0.005m), (order.Rate, order.Remainder, harness.State.Balance(seller.Id, Currencies.Btc)));

            harness.Type("do SelectOrderCommand 1", "2", "ok");
            Assert.True(harness.Screen.WaitUntil(() => exchange.Orders.Count == 1 && !exchange.Orders[0].IsUserOrder));
            Assert.False(order.Open);
            // Closing gives back the 0.005 left in the order: 0.005 + 0.005 restores the full
            // 0.01.
            Assert.Equal(0.01m, harness.State.Balance(seller.Id, Currencies.Btc));
        }

        [Fact]
        public async Task Buying_another_user_s_order_shows_the_payment_and_brings_the_coins_when_paid()
        {
            await using var harness = await Harness.StartAsync();
            var order = SeedOrder(harness, "other@example.com", 0.01m, 5000000m);
            var exchange = OpenExchange(harness, "buyer@example.com");
            var buyer = harness.State.FindUserByEmail("buyer@example.com");
            Assert.True(harness.Screen.WaitUntil(() => exchange.Orders.Count == 1));

            harness.Type("do SelectOrderCommand 1");
            ((OrderBuyingViewModel)harness.Current).AmountFiatCurrency = null;
            harness.Type("do BuyCurrencyCommand");
            Assert.IsType<OrderBuyingViewModel>(harness.Current);
            Assert.DoesNotContain("[host error]", harness.Screen.Transcript.ToString());

            // 10,000 roubles at 5,000,000 per coin would be 0.002; the details screen shows
            // 0.00197, 0.00003 less than that quotient.
            harness.Type("set AmountFiatCurrency 10000", "do BuyCurrencyCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is OrderDetailsViewModel));
            Assert.Equal(0.00197m, ((OrderDetailsViewModel)harness.Current).CryptoBalance);

            harness.Type("do ContinueCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is BuyOrderViewModel buy && buy.CodePhrase != null));
            var trade = harness.State.Trades.Single();
            // The code phrase is the trade's password, the wallet is the seller's bound number and
            // the sum is shown with a thousands separator and two decimals.
            Assert.Equal((trade.Password, "+79120000001", "10,000.00"), (((BuyOrderViewModel)harness.Current).CodePhrase, ((BuyOrderViewModel)harness.Current).QiwiWallet, ((BuyOrderViewModel)harness.Current).Summ));

            harness.Type("do PaidCommand");
            // After payment the order keeps 0.01 − 0.00197 = 0.00803, and nothing stays reserved
            // for the trade.
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is ExchangeViewModel back && back.Orders.Count == 1 && back.Orders[0].Order.Remainder == 0.00803m));
            Assert.Equal(TradeStatus.Completed, trade.Status);
            Assert.Equal(0.00197m, harness.State.Balance(buyer.Id, Currencies.Btc));
            Assert.Equal((0.00803m, 0m), (order.Remainder, order.Reserved));
        }

        [Fact]
        public async Task Placing_is_refused_at_rate_0_above_the_maximum_rate_and_without_a_QIWI_wallet()
        {
            await using var harness = await Harness.StartAsync();
            var exchange = OpenExchange(harness, "seller@example.com", u => SeedSeller(harness, u.Email, 0.01m));

            harness.Type("do OpenPlaceSellOrderCommand", "set Rate 0");
            var dialog = (CreateEditExchangeOrderViewModel)harness.Current;
            // A rate of 0 keeps the OK button disabled, while 20,000,000 enables it: the screen
            // does not check the upper limit itself.
            Assert.False(dialog.IsOkButtonEnabled);
            harness.Type("set Rate 20000000");
            Assert.True(dialog.IsOkButtonEnabled);

            harness.Type("do CreateEditOrderCommand");
            // The server refuses it, and the printed text carries the maximum rate, 10000000.
            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("ExchangeViewModel", "ExchangeRateExceeded") + " 10000000")));
            Assert.Empty(harness.State.Orders);

            lock (harness.State.Sync)
            {
                harness.State.ExternalWallets.Clear();
            }
            // With no wallet left, placing opens the Qiwi binding screen on top of the exchange
            // instead of sending an order.
            harness.Type("do OpenPlaceSellOrderCommand", "do CreateEditOrderCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is QIWIWalletBindingViewModel));
            Assert.Empty(harness.State.Orders);
            Assert.Same(exchange, harness.Screen.Stack[harness.Screen.Stack.Count - 2]);

            harness.Type("do QIWIWalletBindingCommand", "set QiwiWallet +79123456789", "set QiwiToken abcdef123", "do SaveWalletCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.State.ExternalWallets.Count == 1));
            // After binding, back returns to the exchange, and the same placement now reaches the
            // server.
            harness.Type("back", "do OpenPlaceSellOrderCommand", "set Rate 5000000", "set AmountCryptoCurrency 0.004", "do CreateEditOrderCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.State.Orders.Count == 1));
        }

        [Fact]
        public async Task An_order_below_the_minimum_buy_sum_is_hidden_from_the_book_and_refused_when_picked()
        {
            await using var harness = await Harness.StartAsync();
            // 0.00005 coins at 5,000,000 are worth 250 roubles; this order is expected to be left
            // out of the book while the 0.01 one shows.
            SeedOrder(harness, "big@example.com", 0.01m, 5000000m);
            SeedOrder(harness, "small@example.com", 0.00005m, 5000000m);
            var exchange = OpenExchange(harness, "buyer@example.com");
            Assert.True(harness.Screen.WaitUntil(() => exchange.Orders.Count == 1 && exchange.Orders[0].Order.Remainder == 0.01m));

            // An order of the same size seeded after the book loaded does appear, bringing the
            // count to two; picking the second entry prints EmptyOrder and opens no trade.
            SeedOrder(harness, "late@example.com", 0.00005m, 6000000m);
            Assert.True(harness.Screen.WaitUntil(() => exchange.Orders.Count == 2));
            harness.Type("do SelectOrderCommand 2");

            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("ExchangeViewModel", "EmptyOrder"))));
            Assert.Same(exchange, harness.Current);
            Assert.Empty(harness.State.Trades);
        }

        [Fact]
        public async Task A_purchase_the_seller_rejects_ends_on_the_wrong_transaction_screen_and_the_coins_go_back_to_the_order()
        {
            await using var harness = await Harness.StartAsync();
            var order = SeedOrder(harness, "other@example.com", 0.01m, 5000000m);
            var exchange = OpenExchange(harness, "buyer@example.com");
            Assert.True(harness.Screen.WaitUntil(() => exchange.Orders.Count == 1));
            harness.Type("do SelectOrderCommand 1", "set AmountFiatCurrency 10000", "do BuyCurrencyCommand");
            // These waits only pace the steps; their results are not asserted.
            harness.Screen.WaitUntil(() => harness.Current is OrderDetailsViewModel);
            harness.Type("do ContinueCommand");
            harness.Screen.WaitUntil(() => harness.Current is BuyOrderViewModel);

            // The seller's rejection is made at the server directly, not typed on the phone.
            harness.State.CompleteTrade(harness.State.Trades.Single().Id, false);

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is WrongTransactionViewModel));
            Assert.Equal(0m, harness.State.Balance(harness.State.FindUserByEmail("buyer@example.com").Id, Currencies.Btc));
            // The reserved coins return to the order, so its remainder is the full 0.01 again and
            // the buyer gets nothing.
            Assert.Equal((0.01m, 0m), (order.Remainder, order.Reserved));
        }
    }
}
