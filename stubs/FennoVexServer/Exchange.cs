// Stands in for the app's backend: the exchange. Sellers lock coins in sell orders priced in fiat and
// paid to their QIWI wallet; buyers test and buy a part of an order, pay outside with a code phrase,
// confirm, and receive the coins. Order-book changes are pushed over /exchangehub (Hub.cs).
using System.Globalization;
using System.Text.Json;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

namespace FennoVexServer;

/// <summary>A sell order: coins locked at a rate in fiat.</summary>
public sealed class ExchangeOrder
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public int Crypto { get; set; }
    public int Fiat { get; set; }
    public decimal Rate { get; set; }
    /// <summary>Coins still for sale.</summary>
    public decimal Remainder { get; set; }
    /// <summary>Coins held by trades in progress.</summary>
    public decimal Reserved { get; set; }
    public int WalletId { get; set; }
    /// <summary>The seller's fee (fraction of the fiat value), from the fee token.</summary>
    public decimal Fee { get; set; }
    public bool Open { get; set; } = true;
    public DateTime Created { get; set; }
}

/// <summary>State of a trade.</summary>
public enum TradeStatus
{
    Waiting, Paid, Completed, Cancelled, Expired
}

/// <summary>A buyer's purchase of part of an order (Trading on the wire).</summary>
public sealed class Trade
{
    public int Id { get; set; }
    public int OrderId { get; set; }
    public int BuyerId { get; set; }
    public int SellerId { get; set; }
    public int Crypto { get; set; }
    public int Fiat { get; set; }
    public decimal Rate { get; set; }
    /// <summary>Fiat the buyer pays, fee included.</summary>
    public decimal FiatAmount { get; set; }
    public decimal CryptoAmount { get; set; }
    /// <summary>Fiat the seller receives after the seller's fee.</summary>
    public decimal SellerAmount { get; set; }
    public string Password { get; set; }
    public string ExternalAddress { get; set; }
    public TradeStatus Status { get; set; }
    public DateTime Created { get; set; }
}

public sealed partial class ServerState
{
    private static readonly string[] _words = { "amber", "birch", "cedar", "delta", "ember", "falcon", "granite", "harbor", "iris", "juniper", "kestrel", "lagoon", "maple", "nimbus", "orchid", "pepper", "quartz", "raven", "saffron", "tundra" };

    public List<ExchangeOrder> Orders { get; } = new();
    public List<Trade> Trades { get; } = new();

    /// <summary>Whether the exchange is offered (features.exchangeAvailable).</summary>
    public bool ExchangeAvailable { get; set; } = true;

    /// <summary>When set, "Paid" completes the trade at once (the payment is taken as received).</summary>
    public bool ExchangeAutoConfirm { get; set; } = true;

    /// <summary>An unpaid trade is cancelled after this time.</summary>
    public TimeSpan TradeTimeout { get; set; } = TimeSpan.FromMinutes(10);

    /// <summary>An order changed: (order, book entry or null when it left the book). Hub.cs pushes "update".</summary>
    public event Action<ExchangeOrder, object> OrderChanged;

    /// <summary>A trade ended: (buyer id, order id, 0 success / 1 error). Hub.cs pushes "orderUpdate".</summary>
    public event Action<int, int, int> TradeFinished;

    /// <summary>Open orders of a pair that still have coins for sale, cheapest first.</summary>
    public List<ExchangeOrder> Book(int crypto, int fiat) =>
        Orders.Where(o => o.Open && o.Remainder > 0 && o.Crypto == crypto && o.Fiat == fiat).OrderBy(o => o.Rate).ThenBy(o => o.Id).ToList();

    /// <summary>An order-book entry (ExchangeOrderDto): "rt"/"rm" for Newtonsoft, "rate"/"remainder" for System.Text.Json readers.</summary>
    public static object BookEntry(ExchangeOrder o) => new { id = o.Id, uid = o.UserId, rt = o.Rate, rm = o.Remainder, rate = o.Rate, remainder = o.Remainder };

    internal object ViewOrder(ExchangeOrder o) => new { id = o.Id, rate = o.Rate, remainder = o.Remainder, crypto = o.Crypto, fiat = o.Fiat, walletId = o.WalletId };

    internal object ViewTrade(Trade t) => new Trading
    {
        TransactionId = t.Id, OrderId = t.OrderId, BuyerId = t.BuyerId, SellerId = t.SellerId, Rate = t.Rate,
        TransactionAmount = t.FiatAmount, BuyerAmount = t.CryptoAmount, SellerAmount = t.SellerAmount,
        CurrencyCode = (CurrencyCode)t.Crypto, Password = t.Password, Created = t.Created, ExternalAddress = t.ExternalAddress
    };

    private void Changed(ExchangeOrder o) => OrderChanged?.Invoke(o, o.Open && o.Remainder > 0 ? BookEntry(o) : null);

    /// <summary>
    /// Places (editId null) or edits a sell order from the path parts {rate}_{fiat}_{walletId} and
    /// the body (Code: coin, Sum: coins, FeeToken). A rate above MaxFXPeopleRate gives 404
    /// TransferInvalidRecipient, which the client shows as "rate exceeded".
    /// </summary>
    public ExchangeOrder PlaceOrder(User user, string[] parts, JsonElement body, int? editId)
    {
        if (!ExchangeAvailable)
        {
            throw new ApiError(400, Errors.AccessDenied, "The exchange is closed.");
        }
        if (parts.Length != 3 || !decimal.TryParse(parts[0], NumberStyles.Float, Wire.Inv, out var rate) || rate <= 0
            || !int.TryParse(parts[1], out var fiat) || !int.TryParse(parts[2], out var walletId))
        {
            throw new ApiError(404, Errors.TransferInvalidRecipient, "Not an order address.");
        }
        var crypto = Currencies.Require(body.Get("Code").Str());
        var amount = body.Get("Sum").Dec() ?? 0m;
        if (!Currencies.IsCrypto(crypto) || amount <= 0 || Currencies.Floor(crypto, amount) != amount)
        {
            throw new ApiError(400, Errors.TransferInvalidAmount, "The amount is not valid.");
        }
        var max = Limits.GetValueOrDefault(fiat)?.MaxFXPeopleRate ?? 0m;
        if (max > 0 && rate > max)
        {
            throw new ApiError(404, Errors.TransferInvalidRecipient, $"The rate is above {max.ToString(Wire.Inv)}.");
        }
        if (!ExternalWallets.Any(w => w.Id == walletId && w.UserId == user.Id))
        {
            throw new ApiError(400, Errors.AccountNotFound, "Bind your QIWI wallet first.");
        }
        var fee = RedeemFee(user, FeeClass.Order, crypto, body.Get("FeeToken"));
        ExchangeOrder order;
        decimal delta;
        if (editId == null)
        {
            if (Orders.Any(o => o.Open && o.UserId == user.Id && o.Crypto == crypto && o.Fiat == fiat))
            {
                throw new ApiError(400, Errors.InvalidOrderState, "You already have an order; edit it instead.");
            }
            delta = amount;
            order = new ExchangeOrder { Id = NextId("order"), UserId = user.Id, Crypto = crypto, Fiat = fiat, Created = Now };
        }
        else
        {
            order = Orders.FirstOrDefault(o => o.Id == editId && o.UserId == user.Id && o.Open)
                ?? throw new ApiError(400, Errors.InvalidOrderState, "No such open order.");
            delta = amount - order.Remainder;
        }
        if (delta > Balance(user.Id, crypto))
        {
            throw new ApiError(400, Errors.TransferInvalidAmount, "The balance is too low for this order.");
        }
        Move(user.Id, crypto, -delta);
        order.Rate = rate;
        order.Remainder = amount;
        order.WalletId = walletId;
        order.Fee = fee;
        if (editId == null)
        {
            Orders.Add(order);
        }
        if (delta != 0)
        {
            Record(new Transaction
            {
                UserId = user.Id, Type = delta > 0 ? TransactionType.Outbound : TransactionType.Inbound, Currency = crypto, Amount = Math.Abs(delta),
                Debited = Math.Max(delta, 0), TransferType = "ToExchange", PaymentType = delta > 0 ? null : PaymentTypeCollection.Exchange,
                SubPaymentType = delta > 0 ? null : ExchangeSubPaymentTypeCollection.Cancel, Recipient = string.Join("_", parts), TxKey = "order-" + order.Id
            });
        }
        Changed(order);
        return order;
    }

    /// <summary>Closes the user's order and gives the unsold coins back.</summary>
    public void RemoveOrder(User user, int orderId)
    {
        var order = Orders.FirstOrDefault(o => o.Id == orderId && o.UserId == user.Id && o.Open)
            ?? throw new ApiError(400, Errors.InvalidOrderState, "No such open order.");
        order.Open = false;
        if (order.Remainder > 0)
        {
            Move(user.Id, order.Crypto, order.Remainder);
            Record(new Transaction
            {
                UserId = user.Id, Type = TransactionType.Inbound, Currency = order.Crypto, Amount = order.Remainder, TransferType = "ToExchange",
                PaymentType = PaymentTypeCollection.Exchange, SubPaymentType = ExchangeSubPaymentTypeCollection.Cancel, TxKey = "order-" + order.Id,
                Recipient = $"{order.Rate.ToString(Wire.Inv)}_{order.Fiat}_{order.WalletId}"
            });
            order.Remainder = 0;
        }
        Changed(order);
    }

    /// <summary>
    /// Quotes a purchase before buying: Sum is the fiat value (coins × rate) without the buyer's fee;
    /// the answer gives the coins, the rate and the fiat to pay with the fee.
    /// </summary>
    public AdvanceCalculationData TestOrder(User user, int orderId, JsonElement body)
    {
        var order = OrderForBuyer(user, orderId);
        var fee = RedeemFee(user, FeeClass.Borrow, order.Fiat, body.Get("FeeToken"));
        var net = body.Get("Sum").Dec() ?? 0m;
        var coins = Currencies.Floor(order.Crypto, net / order.Rate);
        if (coins <= 0 || fee >= 1)
        {
            throw new ApiError(400, Errors.TransferInvalidAmount, "The amount is not valid.");
        }
        if (coins > order.Remainder)
        {
            throw new ApiError(400, Errors.OrderRemainderIsLowerBuyerTotalIncome, "The order has fewer coins left.");
        }
        return new AdvanceCalculationData { BuyerTotalIncome = coins, Rate = order.Rate, Amount = Currencies.Ceiling(order.Fiat, net / (1 - fee)) };
    }

    /// <summary>
    /// Buys part of an order for Sum fiat (fee included): reserves the coins and opens a trade with
    /// a code phrase and the seller's wallet to pay to.
    /// </summary>
    public Trade BuyOrder(User user, int orderId, JsonElement body)
    {
        var order = OrderForBuyer(user, orderId);
        if (Trades.Any(t => t.BuyerId == user.Id && t.Status is TradeStatus.Waiting or TradeStatus.Paid))
        {
            throw new ApiError(400, Errors.InvalidOrderState, "Finish your current purchase first.");
        }
        var fee = RedeemFee(user, FeeClass.Borrow, order.Fiat, body.Get("FeeToken"));
        var paid = body.Get("Sum").Dec() ?? 0m;
        var coins = Currencies.Floor(order.Crypto, (paid - Currencies.Ceiling(order.Fiat, paid * fee)) / order.Rate);
        if (coins <= 0)
        {
            throw new ApiError(400, Errors.TransferInvalidAmount, "The amount is not valid.");
        }
        if (coins > order.Remainder)
        {
            throw new ApiError(400, Errors.OrderRemainderIsLowerBuyerTotalIncome, "The order has fewer coins left.");
        }
        order.Remainder -= coins;
        order.Reserved += coins;
        var trade = new Trade
        {
            Id = NextId("trade"), OrderId = order.Id, BuyerId = user.Id, SellerId = order.UserId, Crypto = order.Crypto, Fiat = order.Fiat,
            Rate = order.Rate, FiatAmount = paid, CryptoAmount = coins, Created = Now, Status = TradeStatus.Waiting,
            SellerAmount = Currencies.Floor(order.Fiat, coins * order.Rate * (1 - order.Fee)),
            Password = $"{_words[Random.Shared.Next(_words.Length)]}-{_words[Random.Shared.Next(_words.Length)]}-{Rand.Digits(2)}",
            ExternalAddress = ExternalWallets.FirstOrDefault(w => w.Id == order.WalletId)?.PublicAddress
        };
        Trades.Add(trade);
        Notify(order.UserId, "Order bought", $"A buyer is paying {paid.ToString(Wire.Inv)} {Currencies.Letter(order.Fiat)} to your wallet {trade.ExternalAddress} with the code phrase {trade.Password}.");
        Changed(order);
        return trade;
    }

    private ExchangeOrder OrderForBuyer(User user, int orderId)
    {
        var order = Orders.FirstOrDefault(o => o.Id == orderId && o.Open);
        if (order == null || order.UserId == user.Id || !ExchangeAvailable)
        {
            throw new ApiError(400, Errors.InvalidOrderState, "This order cannot be bought.");
        }
        return order;
    }

    /// <summary>The user's trade in progress (as buyer, else as seller).</summary>
    public Trade ActiveTrade(User user) =>
        Trades.LastOrDefault(t => t.BuyerId == user.Id && t.Status is TradeStatus.Waiting or TradeStatus.Paid)
        ?? Trades.LastOrDefault(t => t.SellerId == user.Id && t.Status is TradeStatus.Waiting or TradeStatus.Paid);

    /// <summary>The buyer says the payment is made; with ExchangeAutoConfirm the trade completes.</summary>
    public void ConfirmPaid(User user)
    {
        var trade = Trades.LastOrDefault(t => t.BuyerId == user.Id && t.Status == TradeStatus.Waiting)
            ?? throw new ApiError(400, Errors.WrongTransactionStatus, "No purchase waits for payment.");
        trade.Status = TradeStatus.Paid;
        if (ExchangeAutoConfirm)
        {
            FinishTrade(trade, TradeStatus.Completed);
        }
    }

    /// <summary>The buyer cancels the trade in progress; the coins go back to the order.</summary>
    public void CancelTrade(User user)
    {
        var trade = Trades.LastOrDefault(t => t.BuyerId == user.Id && t.Status is TradeStatus.Waiting or TradeStatus.Paid)
            ?? throw new ApiError(400, Errors.WrongTransactionStatus, "No purchase in progress.");
        FinishTrade(trade, TradeStatus.Cancelled);
    }

    /// <summary>Test/seller stand-in: the seller confirms (true) or rejects (false) the payment of a trade.</summary>
    public void CompleteTrade(int tradeId, bool received)
    {
        lock (Sync)
        {
            var trade = Trades.FirstOrDefault(t => t.Id == tradeId && t.Status is TradeStatus.Waiting or TradeStatus.Paid)
                ?? throw new ApiError(400, Errors.WrongTransactionStatus, "No such trade in progress.");
            FinishTrade(trade, received ? TradeStatus.Completed : TradeStatus.Cancelled);
        }
    }

    /// <summary>Cancels unpaid trades past TradeTimeout (called every second by the hub's sweeper).</summary>
    public void ExpireTrades()
    {
        foreach (var trade in Trades.Where(t => t.Status == TradeStatus.Waiting && Now - t.Created > TradeTimeout).ToList())
        {
            FinishTrade(trade, TradeStatus.Expired);
        }
    }

    private void FinishTrade(Trade trade, TradeStatus status)
    {
        trade.Status = status;
        var order = Orders.First(o => o.Id == trade.OrderId);
        order.Reserved -= trade.CryptoAmount;
        if (status == TradeStatus.Completed)
        {
            Move(trade.BuyerId, trade.Crypto, trade.CryptoAmount);
            Record(new Transaction
            {
                UserId = trade.BuyerId, Type = TransactionType.Inbound, Currency = trade.Crypto, Amount = trade.CryptoAmount, TransferType = "Exchange",
                PaymentType = PaymentTypeCollection.Exchange, SubPaymentType = ExchangeSubPaymentTypeCollection.BuyerInbound, Recipient = "buy_" + trade.OrderId,
                SourceCode = trade.Fiat.ToString(Wire.Inv), SourceAmount = trade.FiatAmount, RelatedAmount = trade.FiatAmount, TxKey = "trade-" + trade.Id
            });
            Notify(trade.BuyerId, "Purchase complete", $"{trade.CryptoAmount.ToString(Wire.Inv)} {Currencies.Letter(trade.Crypto)} arrived on your account.");
            Notify(trade.SellerId, "Order sold", $"{trade.CryptoAmount.ToString(Wire.Inv)} {Currencies.Letter(trade.Crypto)} sold for {trade.SellerAmount.ToString(Wire.Inv)} {Currencies.Letter(trade.Fiat)}.");
            if (order.Remainder == 0 && order.Reserved == 0)
            {
                order.Open = false;
            }
        }
        else if (order.Open)
        {
            order.Remainder += trade.CryptoAmount;
        }
        else
        {
            Move(trade.SellerId, trade.Crypto, trade.CryptoAmount);
            Record(new Transaction
            {
                UserId = trade.SellerId, Type = TransactionType.Inbound, Currency = trade.Crypto, Amount = trade.CryptoAmount, TransferType = "ToExchange",
                PaymentType = PaymentTypeCollection.Exchange, SubPaymentType = ExchangeSubPaymentTypeCollection.Cancel, TxKey = "trade-" + trade.Id
            });
        }
        Changed(order);
        TradeFinished?.Invoke(trade.BuyerId, trade.OrderId, status == TradeStatus.Completed ? 0 : 1);
    }
}

/// <summary>Maps the exchange endpoints (orders are placed and bought on the transfer route, see Transfers.cs).</summary>
public static class ExchangeEndpoints
{
    public static void Map(WebApplication app)
    {
        app.MapPost("/v1/exchange/buy/test/{address}", async (HttpContext ctx, string address) =>
        {
            var user = ctx.RequireUser();
            var body = await ctx.BodyAsync();
            var state = ctx.State();
            var id = TransferEndpoints.ParseId(address.StartsWith("buy_", StringComparison.OrdinalIgnoreCase) ? address.Substring(4) : address);
            lock (state.Sync)
            {
                return Results.Json(state.TestOrder(user, id, body));
            }
        });

        app.MapDelete("/v1/exchange/{orderId:int}", (HttpContext ctx, int orderId) => WithUser(ctx, (s, u) => s.RemoveOrder(u, orderId)));

        app.MapPost("/v1/exchange/confirmManually", (HttpContext ctx) => WithUser(ctx, (s, u) => s.ConfirmPaid(u)));

        // The code phrase as plain text (the client keeps quotes, so no JSON string).
        app.MapGet("/v1/exchangeTransaction/password", (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            var state = ctx.State();
            lock (state.Sync)
            {
                return Wire.Text((state.ActiveTrade(user) ?? throw new ApiError(404, Errors.WrongTransactionStatus, "No purchase in progress.")).Password);
            }
        });

        app.MapGet("/v1/exchangeTransaction", (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            var state = ctx.State();
            lock (state.Sync)
            {
                return Results.Json(state.ViewTrade(state.ActiveTrade(user) ?? throw new ApiError(404, Errors.WrongTransactionStatus, "No purchase in progress.")));
            }
        });

        app.MapDelete("/v1/exchangeTransaction", (HttpContext ctx) => WithUser(ctx, (s, u) => s.CancelTrade(u)));
    }

    private static IResult WithUser(HttpContext ctx, Action<ServerState, User> action)
    {
        var user = ctx.RequireUser();
        var state = ctx.State();
        lock (state.Sync)
        {
            action(state, user);
        }
        return Results.Ok();
    }
}
