// Stands in for the app's backend: signed fee tokens, sending funds (crypto address, e-mail, phone,
// bank card), transfers waiting for an unregistered recipient, rollback and the history rows.
using System.Text.Json;
using System.Text.RegularExpressions;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

namespace FennoVexServer;

public sealed partial class ServerState
{
    public TimeSpan FeeTokenLifetime { get; set; } = TimeSpan.FromMinutes(10);

    /// <summary>Time between two blocks of the simulated blockchain (confirmations of outside sends).</summary>
    public TimeSpan BlockInterval { get; set; } = TimeSpan.FromMinutes(1);

    /// <summary>Outside sends not yet confirmed above which transfers answer 503 TooManyEnqueued.</summary>
    public int MaxOutboundQueue { get; set; } = 50;

    /// <summary>The fee class of a fee request (transfer type or purchase type name).</summary>
    internal static FeeClass FeeClassOf(string transferType, string purchaseType)
    {
        if (purchaseType != null)
        {
            var value = int.TryParse(purchaseType, out var n) ? n : Enum.TryParse<PurchaseTypes>(purchaseType, true, out var p) ? (int)p : 0;
            return value == (int)PurchaseTypes.BorrowCreation ? FeeClass.Borrow : FeeClass.Purchase;
        }
        return TransferNames.Kind(transferType) == TransferKind.Exchange ? FeeClass.Order : FeeClass.Transfer;
    }

    /// <summary>Issues a signed fee token for the user; the client sends fee, expiry and signature back.</summary>
    internal ClientFeeToken IssueFee(User user, FeeClass feeClass, int currency, int operationType, TransactionType direction)
    {
        Fees.TryGetValue((feeClass, currency), out var fee);
        var now = Now;
        var expires = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc) + FeeTokenLifetime;
        return new ClientFeeToken
        {
            Fee = fee, ExpiresOn = expires, Signature = FeeSignature(user.Id, feeClass, currency, fee, expires),
            OperationType = operationType, Currency = (CurrencyCode)currency, TransactionType = direction
        };
    }

    /// <summary>
    /// The fee of a request: the signed token's fee, or the current fee when the client sent none.
    /// A token with a wrong signature, or expired, gives 400 InvalidClientFeeToken.
    /// </summary>
    internal decimal RedeemFee(User user, FeeClass feeClass, int currency, JsonElement token)
    {
        if (token.ValueKind != JsonValueKind.Object)
        {
            Fees.TryGetValue((feeClass, currency), out var current);
            return current;
        }
        var fee = token.Get("Fee").Dec();
        var expires = token.Get("ExpiresOn").Date();
        if (fee == null || expires == null || expires < Now
            || !Rand.SameSignature(FeeSignature(user.Id, feeClass, currency, fee.Value, expires.Value), token.Get("Signature").Str()))
        {
            throw new ApiError(400, Errors.InvalidClientFeeToken, "The fee token is not valid; fetch a new fee.");
        }
        return fee.Value;
    }

    private string FeeSignature(int userId, FeeClass feeClass, int currency, decimal fee, DateTime expires) =>
        Rand.Sign(Key, $"fee|{userId}|{feeClass}|{currency}|{fee.ToString("G29", Wire.Inv)}|{new DateTimeOffset(expires).ToUnixTimeSeconds()}");

    /// <summary>
    /// POST v1/account/transfer/{address}: sends coins or money to a crypto address, an e-mail, a
    /// phone (digits) or a bank card, as the TransferType says.
    /// </summary>
    public Transaction SendFunds(User sender, string address, JsonElement body, bool senderCanReceive, string baseUrl)
    {
        var currency = Currencies.Require(body.Get("Code").Str());
        var sum = body.Get("Sum").Dec() ?? 0m;
        var typeName = body.Get("TransferType").Str();
        var kind = TransferNames.Kind(typeName);
        var limits = Limits.GetValueOrDefault(currency) ?? new Limits();
        bool coin = Currencies.IsCrypto(currency);
        if (sum <= 0 || Currencies.Floor(currency, sum) != sum)
        {
            throw new ApiError(400, Errors.TransferInvalidAmount, "The amount is not valid.");
        }

        User recipient = null;
        string pendingFor = null, recipientText = address;
        switch (kind)
        {
            case TransferKind.Email:
                if (!Wire.IsEmail(address))
                {
                    throw new ApiError(404, Errors.TransferInvalidRecipient, "Not an e-mail address.");
                }
                recipient = FindUserByEmail(address);
                pendingFor = recipient == null ? "email:" + address.Trim().ToLowerInvariant() : null;
                break;
            case TransferKind.Phone:
                recipientText = Wire.Digits(address);
                if (recipientText.Length < 10 || recipientText.Length > 15)
                {
                    throw new ApiError(404, Errors.TransferInvalidRecipient, "Not a phone number.");
                }
                recipient = FindUserByPhone(recipientText);
                pendingFor = recipient == null ? "phone:" + recipientText : null;
                typeName = recipient == null ? "ToExternalPhone" : "ToInternalPhone";
                break;
            case TransferKind.Bank:
                if (coin || !Wire.Luhn(address))
                {
                    throw new ApiError(404, Errors.TransferInvalidRecipient, "Not a bank card number.");
                }
                if (sum < Math.Max(limits.MinWithdrawSum, limits.MinOutAmount) || (limits.MaxWithdrawSum > 0 && sum > limits.MaxWithdrawSum))
                {
                    throw new ApiError(400, Errors.TransferInvalidAmount, "The amount is outside the withdrawal limits.");
                }
                typeName = "WithdrawalForFiat";
                break;
            case TransferKind.Blockchain:
                if (!coin)
                {
                    throw new ApiError(404, Errors.TransferInvalidRecipient, "Money is not sent to crypto addresses.");
                }
                recipient = UserOfCryptoAddress(address, currency);
                if (recipient == null && !Regex.IsMatch(address, "^[a-zA-Z0-9]{24,35}$"))
                {
                    throw new ApiError(404, Errors.TransferInvalidRecipient, "Not a valid address.");
                }
                typeName = recipient == null ? "ToExternalBlockchain" : nameof(TransferTypes.Blockchain);
                break;
            default:
                throw new ApiError(404, Errors.TransferInvalidRecipient, $"Transfers of type '{typeName}' are not sent this way.");
        }
        if (recipient != null && recipient.Id == sender.Id && !senderCanReceive)
        {
            throw new ApiError(400, Errors.SenderCannotBeRecipient, "You cannot send to yourself.");
        }
        bool external = kind == TransferKind.Blockchain && recipient == null;
        if (coin && sum < (external ? limits.MinOutAmount : limits.MinTransferSum))
        {
            throw new ApiError(400, Errors.TransferInvalidAmount, "The amount is below the minimum.");
        }

        // Coins pay an absolute fee on top; money pays a fraction taken from the amount.
        var fee = RedeemFee(sender, FeeClass.Transfer, currency, body.Get("FeeToken"));
        decimal feeAmount = coin ? fee : Currencies.Ceiling(currency, sum * fee);
        decimal debit = coin ? sum + fee : sum;
        decimal credit = coin ? sum : sum - feeAmount;
        if (debit > Balance(sender.Id, currency))
        {
            throw new ApiError(400, Errors.TransferInvalidAmount, "The balance is too low for this amount and its fee.");
        }
        if (external)
        {
            if (Reserves.GetValueOrDefault(currency) < sum)
            {
                throw new ApiError(503, Errors.BtcReserveNotMet, "The service reserve is too low for this amount.");
            }
            if (Transactions.Count(t => t.External && t.Status != TransactionStatuses.Confirmed) >= MaxOutboundQueue)
            {
                throw new ApiError(503, Errors.TooManyEnqueued, "Too many transfers are waiting.");
            }
            Reserves[currency] -= sum;
        }

        Move(sender.Id, currency, -debit);
        var txId = external ? Rand.Hex(32) : null;
        var outbound = Record(new Transaction
        {
            UserId = sender.Id, Type = TransactionType.Outbound, Currency = currency, Amount = sum, ClientFee = feeAmount, Debited = debit,
            TransferType = typeName, Recipient = recipientText, RecipientDescription = body.Get("Description").Str(),
            Status = pendingFor != null || external ? TransactionStatuses.New : TransactionStatuses.Confirmed,
            PendingFor = pendingFor, External = external, TxId = txId, Sender = sender.Email ?? sender.Phone,
            TransactionPageUrl = external ? $"{baseUrl}/explorer/tx/{txId}" : null
        });
        if (recipient != null)
        {
            CreditInternal(outbound, recipient, credit);
        }
        else if (kind == TransferKind.Bank)
        {
            Notify(sender.Id, "Withdrawal", $"{credit.ToString(Wire.Inv)} {Currencies.Letter(currency)} sent to card {Wire.MaskCard(address)}.");
        }
        else if (pendingFor != null)
        {
            Send(kind == TransferKind.Email ? "mail" : "sms", kind == TransferKind.Email ? address : "+" + recipientText,
                $"{sender.Email ?? sender.Phone} sent you {sum.ToString(Wire.Inv)} {Currencies.Letter(currency)}. Install the wallet and sign up to receive it.");
        }
        RememberAddress(sender.Id, currency, kind, body.Get("TransferType").Str(), recipientText, null);
        return outbound;
    }

    /// <summary>Credits the recipient of an internal transfer and records the inbound row.</summary>
    private void CreditInternal(Transaction outbound, User recipient, decimal credit)
    {
        outbound.PendingFor = null;
        outbound.Status = TransactionStatuses.Confirmed;
        Move(recipient.Id, outbound.Currency, credit);
        var sender = FindUser(outbound.UserId);
        Record(new Transaction
        {
            UserId = recipient.Id, Type = TransactionType.Inbound, Currency = outbound.Currency, Amount = credit,
            TransferType = outbound.TransferType == "ToExternalPhone" ? "ToInternalPhone" : outbound.TransferType,
            Recipient = outbound.Recipient, Sender = sender?.Email ?? sender?.Phone, OriginId = outbound.Id
        });
        Notify(recipient.Id, "Funds received", $"{credit.ToString(Wire.Inv)} {Currencies.Letter(outbound.Currency)} from {sender?.Email ?? sender?.Phone}.");
    }

    /// <summary>Completes the transfers that waited for this e-mail or phone to register.</summary>
    internal void ClaimPendingTransfers(User user, string pendingFor)
    {
        foreach (var t in Transactions.Where(t => t.PendingFor == pendingFor && t.Status == TransactionStatuses.New).ToList())
        {
            CreditInternal(t, user, Currencies.IsCrypto(t.Currency) ? t.Amount : t.Amount - t.ClientFee);
        }
    }

    /// <summary>Cancels a transfer still waiting ("new"): refunds it and marks it invalid.</summary>
    public Transaction Rollback(User user, int id)
    {
        var t = Transactions.FirstOrDefault(x => x.Id == id && x.UserId == user.Id && x.Type == TransactionType.Outbound)
            ?? throw new ApiError(404, "TransactionNotFound", "No such transaction.");
        if (t.Status != TransactionStatuses.New || (t.PendingFor == null && !t.External))
        {
            throw new ApiError(400, Errors.WrongTransactionStatus, "Only waiting transfers can be cancelled.");
        }
        if (t.External)
        {
            Reserves[t.Currency] += t.Amount;
        }
        t.Status = TransactionStatuses.Invalid;
        t.PendingFor = null;
        Move(user.Id, t.Currency, t.Debited);
        return t;
    }

    /// <summary>Moves the simulated blockchain on: outside sends gain confirmations with time.</summary>
    public void AdvanceChain()
    {
        foreach (var t in Transactions.Where(t => t.External && t.Status != TransactionStatuses.Invalid && t.Status != TransactionStatuses.Confirmed))
        {
            t.TotalConfirmations = (int)((Now - t.Created).Ticks / Math.Max(1, BlockInterval.Ticks));
            var needed = Limits.GetValueOrDefault(t.Currency)?.ConfirmationsRecommended ?? 3;
            t.Status = t.TotalConfirmations == 0 ? TransactionStatuses.New
                : t.TotalConfirmations < needed ? TransactionStatuses.Unconfirmed : TransactionStatuses.Confirmed;
        }
    }

    /// <summary>Adds or refreshes a recent address; a description given renames it.</summary>
    internal void RememberAddress(int userId, int currency, TransferKind kind, string typeName, string address, string description)
    {
        var entry = RecentAddresses.FirstOrDefault(a => a.UserId == userId && a.Currency == currency && a.Kind == kind && a.Address == address);
        if (entry == null)
        {
            entry = new RecentAddress { UserId = userId, Currency = currency, Kind = kind, Address = address };
            RecentAddresses.Add(entry);
        }
        entry.TransferType = typeName ?? entry.TransferType;
        entry.Description = description ?? entry.Description;
        entry.Used = Now;
    }

    /// <summary>A history row as TransactionInfo (enums as numbers; the alias of a recent address as description).</summary>
    public object View(Transaction t) => new
    {
        id = t.Id,
        transactionType = (int)t.Type,
        created = t.Created,
        amount = t.Amount,
        sourceCode = t.SourceCode,
        sourceAmount = t.SourceAmount,
        paymentType = t.PaymentType,
        subPaymentType = t.SubPaymentType,
        status = t.Status,
        recipient = t.Recipient,
        recipientDescription = RecentAddresses.FirstOrDefault(a => a.UserId == t.UserId && a.Address == t.Recipient && !string.IsNullOrEmpty(a.Description))?.Description
            ?? t.RecipientDescription,
        instantBalance = t.InstantBalance,
        clientFee = t.ClientFee,
        currency = t.Currency,
        transferType = TransferNames.Wire(t.TransferType, TransferTypes.Blockchain),
        txId = t.TxId,
        totalConfirmations = t.TotalConfirmations,
        sender = t.Sender,
        txKey = t.TxKey,
        transactionPageUrl = t.TransactionPageUrl,
        originId = t.OriginId,
        relatedAmount = t.RelatedAmount,
        relatedBalance = t.RelatedBalance
    };
}

/// <summary>Maps the fee and transfer endpoints.</summary>
public static class TransferEndpoints
{
    public static void Map(WebApplication app)
    {
        app.MapGet("/v1/status/purchase/clientfee", (HttpContext ctx, string currency, string purchaseType) =>
            FeeToken(ctx, currency, ServerState.FeeClassOf(null, purchaseType ?? "0"), purchaseType, TransactionType.Inbound));

        app.MapGet("/v1/status/transfer/clientfee", (HttpContext ctx, string currency, string transferType) =>
            FeeToken(ctx, currency, ServerState.FeeClassOf(transferType, null), transferType, TransactionType.Outbound));

        // One route carries sends, sell orders ({rate}_{fiat}_{wallet}, edit_…) and purchases of orders (buy_…).
        app.MapPost("/v1/account/transfer/{**address}", async (HttpContext ctx, string address) =>
        {
            var user = ctx.RequireUser();
            var body = await ctx.BodyAsync();
            var state = ctx.State();
            address = (address ?? "").Trim('/');
            bool exchange = TransferNames.Kind(body.Get("TransferType").Str()) == TransferKind.Exchange;
            lock (state.Sync)
            {
                if (exchange && address.StartsWith("buy_", StringComparison.OrdinalIgnoreCase))
                {
                    return Results.Json(state.ViewTrade(state.BuyOrder(user, ParseId(address.Substring(4)), body)));
                }
                if (exchange && address.StartsWith("edit_", StringComparison.OrdinalIgnoreCase))
                {
                    var parts = address.Substring(5).Split('_');
                    return Results.Json(state.ViewOrder(state.PlaceOrder(user, parts.Skip(1).ToArray(), body, ParseId(parts[0]))));
                }
                if (exchange)
                {
                    return Results.Json(state.ViewOrder(state.PlaceOrder(user, address.Split('_'), body, null)));
                }
                bool senderCanReceive = string.Equals(ctx.Request.Query["senderCanReceive"], "true", StringComparison.OrdinalIgnoreCase);
                return Results.Json(state.View(state.SendFunds(user, address, body, senderCanReceive, ctx.Base())));
            }
        });

        app.MapPost("/v1/account/transfer/internal/{id:int}/rollback", (HttpContext ctx, int id) =>
        {
            var user = ctx.RequireUser();
            var state = ctx.State();
            lock (state.Sync)
            {
                return Results.Json(state.View(state.Rollback(user, id)));
            }
        });
    }

    internal static int ParseId(string s) =>
        int.TryParse(s, out var id) ? id : throw new ApiError(400, Errors.InvalidOrderState, "No such order.");

    private static IResult FeeToken(HttpContext ctx, string currency, FeeClass feeClass, string type, TransactionType direction)
    {
        var user = ctx.RequireUser();
        var state = ctx.State();
        lock (state.Sync)
        {
            var operation = feeClass is FeeClass.Purchase or FeeClass.Borrow
                ? (int)feeClass - (int)FeeClass.Purchase
                : TransferNames.Value(type) ?? 0;
            return Results.Json(state.IssueFee(user, feeClass, Currencies.Require(currency), operation, direction));
        }
    }
}
