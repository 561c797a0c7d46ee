// Stands in for the app's backend: the server's whole state, kept in memory. Each area file adds its
// own operations to ServerState (a partial class); this file holds the records and the core ledger.
using System.Security.Cryptography;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

namespace FennoVexServer;

/// <summary>A registered user (e-mail + password and/or a Facebook identity).</summary>
public sealed class User
{
    public int Id { get; set; }
    public string Email { get; set; }
    public string PasswordHash { get; set; }
    /// <summary>Verified phone, digits only without "+" (as the JWT's PhoneNumber claim).</summary>
    public string Phone { get; set; }
    public string FacebookId { get; set; }
    public string ReferralCode { get; set; }
    public int? ReferrerId { get; set; }
    public bool KycVerified { get; set; }
    /// <summary>Set when a Facebook sign-up met an existing e-mail account; reported once on the next grant.</summary>
    public bool EmailConflictPending { get; set; }
    public DateTime Created { get; set; }
}

/// <summary>A device that registered a PIN; its key is the "dkey" of the PIN grant.</summary>
public sealed class Device
{
    public string Key { get; set; }
    public int UserId { get; set; }
    public string DeviceId { get; set; }
    public string PinHash { get; set; }
    public int FailedAttempts { get; set; }
    public bool Locked { get; set; }
    /// <summary>False once the user registered a PIN on another device.</summary>
    public bool Active { get; set; }
}

/// <summary>One row of a user's transaction history (TransactionInfo on the wire).</summary>
public sealed class Transaction
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public TransactionType Type { get; set; }
    public DateTime Created { get; set; }
    public int Currency { get; set; }
    public decimal Amount { get; set; }
    public string SourceCode { get; set; }
    public decimal SourceAmount { get; set; }
    public string PaymentType { get; set; }
    public string SubPaymentType { get; set; }
    public string Status { get; set; } = TransactionStatuses.Confirmed;
    public string Recipient { get; set; }
    public string RecipientDescription { get; set; }
    public decimal InstantBalance { get; set; }
    public decimal ClientFee { get; set; }
    /// <summary>A TransferTypes name (any alias); sent as its number.</summary>
    public string TransferType { get; set; }
    public string TxId { get; set; }
    public int TotalConfirmations { get; set; }
    public string Sender { get; set; }
    public string TxKey { get; set; }
    public string TransactionPageUrl { get; set; }
    public int? OriginId { get; set; }
    public decimal? RelatedAmount { get; set; }
    public decimal? RelatedBalance { get; set; }
    /// <summary>Amount taken from the balance (sum plus an absolute fee), refunded on rollback.</summary>
    public decimal Debited { get; set; }
    /// <summary>"email:…" or "phone:…" while an internal transfer waits for its recipient to register.</summary>
    public string PendingFor { get; set; }
    /// <summary>Sent to an outside blockchain address: confirmations grow with time.</summary>
    public bool External { get; set; }
}

/// <summary>An info message of the mailer service.</summary>
public sealed class InfoMessage
{
    public string Key { get; set; }
    public int UserId { get; set; }
    public string Title { get; set; }
    public string Body { get; set; }
    public bool IsRead { get; set; }
    public DateTime Date { get; set; }
}

/// <summary>A message to support: "helpme" (form with attachments) or "chat" (live chat page).</summary>
public sealed class SupportMessage
{
    public int Id { get; set; }
    public int? UserId { get; set; }
    public string Channel { get; set; }
    public string Text { get; set; }
    public string ReplyTo { get; set; }
    public List<byte[]> Attachments { get; set; } = new();
    public DateTime Created { get; set; }
}

/// <summary>What the server "sent" outside: SMS (gateway stand-in), e-mail or push.</summary>
public sealed class OutboxItem
{
    public string Channel { get; set; }
    public string To { get; set; }
    public string Text { get; set; }
    public DateTime Sent { get; set; }
}

/// <summary>A bound external wallet (QIWI).</summary>
public sealed class ExternalWallet
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public ExternalAddressType Type { get; set; }
    public string Token { get; set; }
    public string PublicAddress { get; set; }
}

/// <summary>An address the user sent to, with its alias.</summary>
public sealed class RecentAddress
{
    public int UserId { get; set; }
    public int Currency { get; set; }
    public TransferKind Kind { get; set; }
    public string TransferType { get; set; }
    public string Address { get; set; }
    public string Description { get; set; }
    public DateTime Used { get; set; }
}

/// <summary>A news article.</summary>
public sealed class NewsArticle
{
    public int Id { get; set; }
    public string Title { get; set; }
    public string Body { get; set; }
    public DateTime Date { get; set; }
    public string Image { get; set; }
}

/// <summary>Per-currency limits sent in RemoteSettings.</summary>
public sealed class Limits
{
    public decimal MinOutAmount { get; set; }
    public decimal MinInAmount { get; set; }
    public decimal MinTransferSum { get; set; }
    public decimal MaxDepositSum { get; set; }
    public int ConfirmationsRecommended { get; set; }
    public TimeSpan MaximumWaitTime { get; set; }
    public decimal MaxFiatPurchaseSum { get; set; }
    public decimal MinFiatPurchaseSum { get; set; }
    public decimal MaxWithdrawSum { get; set; }
    public decimal MinWithdrawSum { get; set; }
    public decimal MinOrderBuySum { get; set; }
    public decimal MaxFXPeopleRate { get; set; }
}

/// <summary>Fee classes: what a fee token pays for. The class is part of the token's signature.</summary>
public enum FeeClass
{
    /// <summary>Sending or withdrawing: absolute for coins, a fraction for money.</summary>
    Transfer,
    /// <summary>Placing a sell order: a fraction of its fiat value.</summary>
    Order,
    /// <summary>Buying by card: a fraction of the amount.</summary>
    Purchase,
    /// <summary>Buying an order on the exchange: a fraction of the fiat paid.</summary>
    Borrow
}

/// <summary>
/// The server stand-in's state: users, devices, balances, transactions, messages, orders and the
/// rest. All access goes through <see cref="Sync"/>; tests may read it directly (lock Sync) and use
/// the public seeding methods (SeedUser, Deposit, TerminalDeposit, CompleteTrade…).
/// </summary>
public sealed partial class ServerState
{
    private readonly Dictionary<string, int> _sequences = new();

    public ServerState()
    {
        SeedReferenceData();
    }

    /// <summary>Lock taken by every operation.</summary>
    public object Sync { get; } = new object();

    /// <summary>Per-process signing key of tokens, fee tokens and rate tokens.</summary>
    internal byte[] Key { get; } = RandomNumberGenerator.GetBytes(32);

    /// <summary>The server's clock; tests may replace it to move time on.</summary>
    public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

    public DateTime Now => Clock();

    /// <summary>Print every request to the console (env FENNOVEX_SERVER_TRACE=1).</summary>
    public bool Trace { get; set; }

    /// <summary>When set, every API call answers 410 ServerDisabled.</summary>
    public bool ServerDisabled { get; set; }

    /// <summary>When set, every API call answers 410 ApiDeprecated with this message.</summary>
    public string ApiDeprecatedMessage { get; set; }

    public List<User> Users { get; } = new();
    public List<Device> Devices { get; } = new();
    public Dictionary<(int UserId, int Currency), decimal> Balances { get; } = new();
    public List<Transaction> Transactions { get; } = new();
    public List<InfoMessage> Messages { get; } = new();
    public List<SupportMessage> SupportMessages { get; } = new();
    public List<OutboxItem> Outbox { get; } = new();
    public List<ExternalWallet> ExternalWallets { get; } = new();
    public List<RecentAddress> RecentAddresses { get; } = new();
    public List<NewsArticle> News { get; } = new();

    /// <summary>The currencies every balance reply lists.</summary>
    public List<int> AccountCurrencies { get; } = new() { Currencies.Btc, Currencies.Ltc, Currencies.Rub, Currencies.Usd };

    /// <summary>Limits per currency (coins and payment currencies).</summary>
    public Dictionary<int, Limits> Limits { get; } = new();

    /// <summary>Current fee per class and currency (see FeeClass for the unit).</summary>
    public Dictionary<(FeeClass Class, int Currency), decimal> Fees { get; } = new();

    /// <summary>SMS codes sent so far (phone, code), newest last.</summary>
    public IEnumerable<OutboxItem> SentSms => Outbox.Where(o => o.Channel == "sms");

    /// <summary>Next number of a named sequence.</summary>
    public int NextId(string sequence)
    {
        _sequences.TryGetValue(sequence, out var n);
        _sequences[sequence] = ++n;
        return n;
    }

    public User FindUser(int id) => Users.FirstOrDefault(u => u.Id == id);

    public User FindUserByEmail(string email) =>
        string.IsNullOrWhiteSpace(email) ? null : Users.FirstOrDefault(u => string.Equals(u.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

    public User FindUserByPhone(string phone)
    {
        var digits = Wire.Digits(phone);
        return digits.Length == 0 ? null : Users.FirstOrDefault(u => u.Phone == digits);
    }

    /// <summary>A user's balance in a currency (0 when never used).</summary>
    public decimal Balance(int userId, int currency) => Balances.TryGetValue((userId, currency), out var b) ? b : 0m;

    /// <summary>Changes a balance; a result below zero is refused with 400 TransferInvalidAmount.</summary>
    public decimal Move(int userId, int currency, decimal delta)
    {
        var result = Balance(userId, currency) + delta;
        if (result < 0)
        {
            throw new ApiError(400, Errors.TransferInvalidAmount, "Insufficient funds.");
        }
        Balances[(userId, currency)] = result;
        return result;
    }

    /// <summary>Records a history row: gives it an id, a key and time and notes the balance after it.</summary>
    public Transaction Record(Transaction t)
    {
        t.Id = NextId("transaction");
        t.Created = Now;
        t.InstantBalance = Balance(t.UserId, t.Currency);
        t.SourceCode ??= t.Currency.ToString(Wire.Inv);
        // The client tells history rows apart by their key.
        t.TxKey ??= "tx-" + t.Id;
        if (t.SourceAmount == 0)
        {
            t.SourceAmount = t.Amount;
        }
        Transactions.Add(t);
        return t;
    }

    /// <summary>Posts an info message to the user and pushes it to the user's registered devices.</summary>
    public InfoMessage Notify(int userId, string title, string body)
    {
        var message = new InfoMessage { Key = "msg-" + NextId("message"), UserId = userId, Title = title, Body = body, Date = Now };
        Messages.Add(message);
        foreach (var push in PushRegistrations.Where(p => p.UserId == userId && p.RegistrationId != null))
        {
            Send("push", push.RegistrationId, title + ": " + body);
        }
        return message;
    }

    /// <summary>"Sends" an SMS, e-mail or push: keeps it in the outbox and prints it to the console.</summary>
    public void Send(string channel, string to, string text)
    {
        Outbox.Add(new OutboxItem { Channel = channel, To = to, Text = text, Sent = Now });
        Console.WriteLine($"[{channel.ToUpperInvariant()} to {to}] {text}");
    }

    /// <summary>Test seeding: registers a user directly (as the registration endpoint would).</summary>
    public User SeedUser(string email, string password, string phone = null)
    {
        lock (Sync)
        {
            var user = RegisterUser(email, password, null, null);
            if (phone != null)
            {
                SetVerifiedPhone(user, phone);
            }
            return user;
        }
    }

    /// <summary>
    /// Test seeding: money arriving from outside (a blockchain deposit for coins, a payment terminal
    /// for money). Adds to the balance and records an inbound row.
    /// </summary>
    public Transaction Deposit(int userId, int currency, decimal amount)
    {
        lock (Sync)
        {
            if (FindUser(userId) == null || amount <= 0)
            {
                throw new ApiError(400, Errors.DepositInvalidAmount);
            }
            Move(userId, currency, amount);
            bool coin = Currencies.IsCrypto(currency);
            var t = Record(new Transaction
            {
                UserId = userId, Type = TransactionType.Inbound, Currency = currency, Amount = amount,
                PaymentType = coin ? PaymentTypeCollection.InboundExternal : PaymentTypeCollection.Terminal,
                TransferType = coin ? "BlockchainInbound" : nameof(TransferTypes.InboundExternal),
                TxId = coin ? Rand.Hex(32) : null, Sender = coin ? "blockchain" : "terminal",
                Recipient = coin ? CryptoAddress(userId, currency) : null
            });
            Notify(userId, "Funds received", $"{amount.ToString(Wire.Inv)} {Currencies.Letter(currency)} arrived on your account.");
            return t;
        }
    }

    /// <summary>Test seeding by enum.</summary>
    public Transaction Deposit(int userId, CurrencyCode currency, decimal amount) => Deposit(userId, (int)currency, amount);

    private void SeedReferenceData()
    {
        var btc = new Limits { MinOutAmount = 0.0005m, MinInAmount = 0.0001m, MinTransferSum = 0.0001m, MaxDepositSum = 2m, ConfirmationsRecommended = 3, MaximumWaitTime = TimeSpan.FromHours(1) };
        var ltc = new Limits { MinOutAmount = 0.01m, MinInAmount = 0.001m, MinTransferSum = 0.001m, MaxDepositSum = 100m, ConfirmationsRecommended = 6, MaximumWaitTime = TimeSpan.FromMinutes(30) };
        var rub = new Limits
        {
            MinOutAmount = 100m, MinInAmount = 100m, MinTransferSum = 10m, MaxDepositSum = 75000m, MaximumWaitTime = TimeSpan.FromMinutes(5),
            MaxFiatPurchaseSum = 75000m, MinFiatPurchaseSum = 500m, MaxWithdrawSum = 75000m, MinWithdrawSum = 1000m, MinOrderBuySum = 500m, MaxFXPeopleRate = 10_000_000m
        };
        var usd = new Limits
        {
            MinOutAmount = 1m, MinInAmount = 1m, MinTransferSum = 1m, MaxDepositSum = 1000m, MaximumWaitTime = TimeSpan.FromMinutes(5),
            MaxFiatPurchaseSum = 1000m, MinFiatPurchaseSum = 10m, MaxWithdrawSum = 1000m, MinWithdrawSum = 20m, MinOrderBuySum = 10m, MaxFXPeopleRate = 150_000m
        };
        Limits[Currencies.Btc] = btc;
        Limits[Currencies.Ltc] = ltc;
        Limits[Currencies.Rub] = rub;
        Limits[Currencies.Usd] = usd;

        Fees[(FeeClass.Transfer, Currencies.Btc)] = 0.0001m;
        Fees[(FeeClass.Transfer, Currencies.Ltc)] = 0.001m;
        Fees[(FeeClass.Transfer, Currencies.Rub)] = 0.02m;
        Fees[(FeeClass.Transfer, Currencies.Usd)] = 0.02m;
        Fees[(FeeClass.Purchase, Currencies.Rub)] = 0.035m;
        Fees[(FeeClass.Purchase, Currencies.Usd)] = 0.035m;
        foreach (var c in AccountCurrencies)
        {
            Fees[(FeeClass.Order, c)] = 0.01m;
            Fees[(FeeClass.Borrow, c)] = 0.015m;
        }

        SeedMarket();
        SeedNews();
    }
}
