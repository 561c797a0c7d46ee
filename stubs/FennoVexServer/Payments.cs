// Stands in for the app's backend and its payment gateways: deposit addresses, card purchases
// (InitiateTransfer → PaynetEasy or RalnoTec gateway calls served here → 3-D Secure page → status
// polling), purchase feedback and payment-terminal codes.
using System.Text.Json;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

namespace FennoVexServer;

/// <summary>Gateway state of a purchase; the numbers are the client's TransferStatusPNE values.</summary>
public enum GatewayState
{
    None, Processing, RedirectRequest, Approved, Declined
}

/// <summary>A card purchase (an invoice of a gateway).</summary>
public sealed class Purchase
{
    public string InvoiceId { get; set; }
    public int Number { get; set; }
    public int UserId { get; set; }
    public string Gateway { get; set; }
    public string AccessToken { get; set; }
    public string TokenStatus { get; set; }
    public string Nonce { get; set; }
    public string Signature { get; set; }
    public string TransferToken { get; set; }
    public string CardId { get; set; }
    public string CardHolder { get; set; }
    public int SourceCode { get; set; }
    public decimal SourceSum { get; set; }
    public int TargetCode { get; set; }
    /// <summary>What the user receives (fee taken).</summary>
    public decimal Credit { get; set; }
    public decimal Fee { get; set; }
    public GatewayState State { get; set; }
    public int ErrorCode { get; set; }
    public string ErrorMessage { get; set; }
    public string RedirectUrl { get; set; }
    public string ProcessedUrl { get; set; }
    public DateTime Created { get; set; }
    public List<string> Feedback { get; set; } = new();
}

public sealed partial class ServerState
{
    /// <summary>Gateway error texts (GET v1/status/acquirer/error/pne) for the codes the gateways use.</summary>
    public Dictionary<string, string> AcquirerErrors { get; } = new()
    {
        ["100"] = "The card data is not valid.",
        ["101"] = "The bank declined the card.",
        ["102"] = "3-D Secure authentication failed.",
        ["103"] = "The amount does not match the invoice."
    };

    public List<Purchase> Purchases { get; } = new();

    /// <summary>Crypto deposit addresses assigned per user and currency.</summary>
    public Dictionary<(int UserId, int Currency), string> CryptoAddresses { get; } = new();

    /// <summary>Personal payment-terminal codes per user and currency.</summary>
    public Dictionary<(int UserId, int Currency), string> AccountCodes { get; } = new();

    /// <summary>Gateway used when the client accepts it ("PaynetEasy" or "RalnoTec").</summary>
    public string PreferredGateway { get; set; } = PaynetEasy.Name;

    /// <summary>When set, a card not yet used by the user goes through the "…Mapping" (verification) gateway.</summary>
    public bool VerifyNewCards { get; set; }

    /// <summary>Minimum time between two purchases of a user; a quicker one gets a Delay (TokenTooEarly).</summary>
    public TimeSpan PurchaseInterval { get; set; } = TimeSpan.Zero;

    /// <summary>Cards the issuer stand-in declines.</summary>
    public HashSet<string> DeclinedCards { get; } = new() { "4000000000000002" };

    /// <summary>Cards approved without 3-D Secure (PaynetEasy only).</summary>
    public HashSet<string> FrictionlessCards { get; } = new() { "5555555555554444" };

    /// <summary>The user's deposit address in a coin (assigned on first use).</summary>
    public string CryptoAddress(int userId, int currency)
    {
        if (!CryptoAddresses.TryGetValue((userId, currency), out var address))
        {
            address = (currency == Currencies.Ltc ? "L" : "1") + Rand.Base58Text(33);
            CryptoAddresses[(userId, currency)] = address;
        }
        return address;
    }

    internal User UserOfCryptoAddress(string address, int currency) =>
        FindUser(CryptoAddresses.FirstOrDefault(p => p.Key.Currency == currency && p.Value == address).Key.UserId);

    /// <summary>The user's personal code for payment terminals.</summary>
    public string AccountCode(int userId, int currency)
    {
        if (!AccountCodes.TryGetValue((userId, currency), out var code))
        {
            do
            {
                code = Rand.Digits(10);
            }
            while (AccountCodes.ContainsValue(code));
            AccountCodes[(userId, currency)] = code;
        }
        return code;
    }

    /// <summary>
    /// Test/terminal stand-in: cash paid at a terminal with a personal code. The fiat sum is turned
    /// into the code's currency at the terminal rate and credited.
    /// </summary>
    public Transaction TerminalDeposit(string code, decimal fiatSum, int fiat = Currencies.Rub)
    {
        lock (Sync)
        {
            var key = AccountCodes.FirstOrDefault(p => p.Value == code).Key;
            if (key.UserId == 0 || fiatSum <= 0 || (TerminalMaxSum > 0 && fiatSum > TerminalMaxSum))
            {
                throw new ApiError(400, Errors.DepositInvalidAmount, "Unknown code or amount.");
            }
            var credit = Currencies.Floor(key.Currency, fiatSum / Rate(key.Currency, fiat, TerminalSpread));
            Move(key.UserId, key.Currency, credit);
            var t = Record(new Transaction
            {
                UserId = key.UserId, Type = TransactionType.Inbound, Currency = key.Currency, Amount = credit, PaymentType = PaymentTypeCollection.Terminal,
                TransferType = nameof(TransferTypes.InboundExternal), SourceCode = fiat.ToString(Wire.Inv), SourceAmount = fiatSum, Sender = "terminal"
            });
            Notify(key.UserId, "Terminal payment", $"{credit.ToString(Wire.Inv)} {Currencies.Letter(key.Currency)} for {fiatSum.ToString(Wire.Inv)} {Currencies.Letter(fiat)}.");
            return t;
        }
    }

    /// <summary>
    /// POST v1/account/balance with a card Session: checks limits, rate and fee tokens and opens an
    /// invoice at a gateway the client accepts. Answers InitiateTransferResponseDto.
    /// </summary>
    public object StartPurchase(User user, JsonElement body, string baseUrl, IEnumerable<string> acceptedGateways)
    {
        var source = Currencies.Require(body.Get("SourceMoney").Get("Code").Str());
        var target = Currencies.Require(body.Get("TargetMoney").Get("Code").Str());
        var sourceSum = body.Get("SourceMoney").Get("Sum").Dec() ?? 0m;
        var targetSum = body.Get("TargetMoney").Get("Sum").Dec() ?? 0m;
        var limits = Limits.GetValueOrDefault(source);
        if (Currencies.IsCrypto(source) || limits == null || sourceSum < limits.MinFiatPurchaseSum || sourceSum > limits.MaxFiatPurchaseSum || targetSum <= 0)
        {
            throw new ApiError(400, Errors.DepositInvalidAmount, "The amount is outside the purchase limits.");
        }
        var rate = RedeemRateToken(body.Get("RecencyToken").Str(), target, source);
        var expected = source == target ? sourceSum : sourceSum / rate;
        if (Math.Abs(targetSum - expected) > expected * 0.01m + 0.00000001m)
        {
            throw new ApiError(400, Errors.TargetSourceSumMismatch, "The amounts do not match the rate.");
        }
        var fee = RedeemFee(user, FeeClass.Purchase, target, body.Get("FeeToken"));
        var feeAmount = Currencies.Ceiling(target, targetSum * fee);
        var credit = Currencies.Floor(target, targetSum - feeAmount);
        if (Currencies.IsCrypto(target) && credit > Reserves.GetValueOrDefault(target))
        {
            throw new ApiError(400, Errors.BtcReserveNotMet, "The service reserve is too low for this amount.");
        }
        var cardId = Wire.Digits(body.Get("Session").Get("CardId").Str());
        var last = Purchases.LastOrDefault(p => p.UserId == user.Id);
        if (last != null && Now - last.Created < PurchaseInterval)
        {
            return new { paymentGateway = last.Gateway, invoiceDetails = new { Delay = PurchaseInterval - (Now - last.Created) }, error = (object)null };
        }

        var accepted = acceptedGateways.ToList();
        var gateway = accepted.Count == 0 || accepted.Contains(PreferredGateway, StringComparer.OrdinalIgnoreCase) ? PreferredGateway
            : accepted.FirstOrDefault(g => g.Equals(RalnoTec.Name, StringComparison.OrdinalIgnoreCase)) != null ? RalnoTec.Name : PaynetEasy.Name;
        bool verify = VerifyNewCards && !Purchases.Any(p => p.UserId == user.Id && p.CardId == cardId && p.State == GatewayState.Approved);
        var p = new Purchase
        {
            InvoiceId = "inv-" + Rand.Hex(8), Number = NextId("purchase"), UserId = user.Id, Gateway = gateway, AccessToken = Rand.Token(), TokenStatus = Rand.Token(),
            Nonce = Rand.Hex(8), CardId = cardId, CardHolder = body.Get("Session").Get("CardHolder").Str(), SourceCode = source, SourceSum = sourceSum,
            TargetCode = target, Credit = credit, Fee = feeAmount, State = GatewayState.None, Created = Now
        };
        p.Signature = Rand.Sign(Key, $"invoice|{p.InvoiceId}|{p.AccessToken}|{p.Nonce}");
        p.RedirectUrl = $"{baseUrl}/gateway/3ds/{p.InvoiceId}";
        p.ProcessedUrl = $"{baseUrl}/gateway/processed/{p.InvoiceId}";
        Purchases.Add(p);
        bool pne = gateway == PaynetEasy.Name;
        return new
        {
            paymentGateway = verify ? (pne ? PaynetEasy.Verification : RalnoTec.Verification) : gateway,
            invoiceDetails = new
            {
                accessToken = p.AccessToken,
                tokenStatus = p.TokenStatus,
                nonce = p.Nonce,
                performTransferUrl = pne ? $"{baseUrl}/gateway/pne/{p.InvoiceId}/transfer" : $"{baseUrl}/gateway/ralnotec/{p.InvoiceId}/charge",
                transferStatusUrl = $"{baseUrl}/gateway/pne/{p.InvoiceId}/status",
                signature = p.Signature,
                retreiveTransferStatusUrl = $"{baseUrl}/gateway/ralnotec/status",
                destinationRef = "acct-" + user.Id,
                invoiceId = p.InvoiceId,
                sourceClientCardId = (string)null,
                processedPaymentPageUrl = p.ProcessedUrl,
                Delay = TimeSpan.Zero
            },
            error = (object)null
        };
    }

    /// <summary>The gateway received the card: invalid or declined cards fail, others need 3-D Secure (or pass).</summary>
    internal void PerformPurchase(Purchase p, string number, string month, string year, string cvv, long? amountCentis)
    {
        if (p.State != GatewayState.None)
        {
            throw new ApiError(400, "InvalidRequest", "This invoice was already paid.");
        }
        p.TransferToken = Rand.Token();
        int.TryParse(month, out var m);
        int.TryParse(year, out var y);
        y = y < 100 ? 2000 + y : y;
        number = Wire.Digits(number);
        if (!Wire.Luhn(number) || number != p.CardId || m < 1 || m > 12 || new DateTime(y < 1 ? 1 : Math.Min(y, 9999), Math.Max(m, 1), 1).AddMonths(1) <= Now
            || (cvv ?? "").Length < 3 || !(cvv ?? "").All(char.IsDigit))
        {
            Decline(p, 100);
        }
        else if (amountCentis != null && amountCentis != (long)Math.Round(p.SourceSum * 100))
        {
            Decline(p, 103);
        }
        else if (DeclinedCards.Contains(number))
        {
            Decline(p, 101);
        }
        else if (p.Gateway == PaynetEasy.Name && FrictionlessCards.Contains(number))
        {
            Approve(p);
        }
        else
        {
            p.State = GatewayState.RedirectRequest;
        }
    }

    /// <summary>The 3-D Secure page's answer.</summary>
    internal void Authenticate(Purchase p, bool ok)
    {
        if (p.State == GatewayState.RedirectRequest)
        {
            if (ok)
            {
                Approve(p);
            }
            else
            {
                Decline(p, 102);
            }
        }
    }

    private void Approve(Purchase p)
    {
        p.State = GatewayState.Approved;
        if (Currencies.IsCrypto(p.TargetCode))
        {
            Reserves[p.TargetCode] -= p.Credit;
        }
        Move(p.UserId, p.TargetCode, p.Credit);
        Record(new Transaction
        {
            UserId = p.UserId, Type = TransactionType.Inbound, Currency = p.TargetCode, Amount = p.Credit, ClientFee = p.Fee,
            PaymentType = PaymentTypeCollection.CreditCard, TransferType = nameof(TransferTypes.CreditCard),
            SourceCode = p.SourceCode.ToString(Wire.Inv), SourceAmount = p.SourceSum, TxKey = p.InvoiceId, Sender = Wire.MaskCard(p.CardId)
        });
        Notify(p.UserId, "Card payment approved", $"{p.Credit.ToString(Wire.Inv)} {Currencies.Letter(p.TargetCode)} added for {p.SourceSum.ToString(Wire.Inv)} {Currencies.Letter(p.SourceCode)}.");
        var user = FindUser(p.UserId);
        bool first = Purchases.Count(x => x.UserId == p.UserId && x.State == GatewayState.Approved) == 1;
        if (first && user.ReferrerId != null && ReferralRewardPercent > 0)
        {
            var reward = Currencies.Floor(p.TargetCode, p.Credit * ReferralRewardPercent / 100m);
            if (reward > 0)
            {
                Move(user.ReferrerId.Value, p.TargetCode, reward);
                Record(new Transaction
                {
                    UserId = user.ReferrerId.Value, Type = TransactionType.Inbound, Currency = p.TargetCode, Amount = reward,
                    PaymentType = PaymentTypeCollection.Reward, TransferType = nameof(TransferTypes.InboundExternal), Recipient = user.Email
                });
            }
        }
    }

    private void Decline(Purchase p, int code)
    {
        p.State = GatewayState.Declined;
        p.ErrorCode = code;
        p.ErrorMessage = AcquirerErrors.GetValueOrDefault(code.ToString(Wire.Inv));
        Notify(p.UserId, "Card payment declined", p.ErrorMessage);
    }

    /// <summary>Feedback of a failed purchase: the client's errors are kept on the user's last purchase with that card.</summary>
    public Purchase PurchaseFeedback(User user, JsonElement body)
    {
        var cardId = Wire.Digits(body.Get("Session").Get("CardId").Str());
        var purchase = Purchases.LastOrDefault(p => p.UserId == user.Id && p.CardId == cardId)
            ?? throw new ApiError(404, "PurchaseNotFound", "No purchase with this card.");
        var errors = body.Get("Session").Get("Errors");
        if (errors.ValueKind == JsonValueKind.Array)
        {
            purchase.Feedback.AddRange(errors.EnumerateArray().Select(e => e.Str()).Where(e => e != null));
        }
        return purchase;
    }

    internal Purchase FindPurchase(string invoiceId) =>
        Purchases.FirstOrDefault(p => p.InvoiceId == invoiceId) ?? throw new ApiError(404, "InvoiceNotFound", "No such invoice.");

    internal object PneStatus(Purchase p) => new
    {
        state = (int)p.State,
        redirectUrl = p.State == GatewayState.RedirectRequest ? p.RedirectUrl : null,
        errorCode = p.ErrorCode,
        errorMessage = p.ErrorMessage,
        ProcessedPaymentPageUrl = p.ProcessedUrl,
        error = (object)null
    };

    internal object RalnoTecStatus(Purchase p) => new
    {
        order_id = p.Number,
        order_slug = p.InvoiceId,
        is_completed = p.State is GatewayState.Approved or GatewayState.Declined,
        status = p.State == GatewayState.Approved ? "success" : p.State == GatewayState.Declined ? "error" : "new",
        amount = (long)Math.Round(p.SourceSum * 100),
        card_number = Wire.MaskCard(p.CardId),
        is_authorization = false,
        description = p.ErrorMessage,
        state_code = p.ErrorCode == 0 ? null : p.ErrorCode.ToString(Wire.Inv),
        state_description = p.ErrorMessage,
        errors = Array.Empty<string>()
    };
}

/// <summary>Maps the deposit-address, card-purchase, gateway and terminal-code endpoints.</summary>
public static class PaymentEndpoints
{
    public static void Map(WebApplication app)
    {
        // Two calls share this route: the deposit address (Source = Target coin, no Session) and a card purchase.
        app.MapPost("/v1/account/balance", async (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            var body = await ctx.BodyAsync();
            var state = ctx.State();
            var methods = ctx.Request.Headers["Accept-PaymentMethods"].SelectMany(v => (v ?? "").Split(',')).Select(v => v.Trim()).Where(v => v.Length > 0);
            lock (state.Sync)
            {
                var source = body.Get("SourceMoney").Get("Code").Str();
                if (body.Get("Session").ValueKind != JsonValueKind.Object && source != null && source == body.Get("TargetMoney").Get("Code").Str())
                {
                    var currency = Currencies.Require(source);
                    if (!Currencies.IsCrypto(currency))
                    {
                        throw new ApiError(400, Errors.BalanceNoSuchAccount, "Only coins have deposit addresses.");
                    }
                    var address = state.CryptoAddress(user.Id, currency);
                    var scheme = currency == Currencies.Ltc ? "litecoin" : "bitcoin";
                    return Results.Json(new Invoice { PaymentGateway = FennoVex.ApiShared.NetStandard.CryptoCurrency.Name, InvoiceDetails = new Dictionary<string, object> { ["cryptoAddress"] = address, ["qr"] = $"{scheme}:{address}" } });
                }
                return Results.Json(state.StartPurchase(user, body, ctx.Base(), methods));
            }
        });

        app.MapPost("/v1/account/purchase/feedback", Feedback);
        app.MapPost("/v1/account/feedback", Feedback);

        app.MapPost("/gateway/pne/{invoiceId}/transfer", async (HttpContext ctx, string invoiceId) =>
        {
            var body = await ctx.BodyAsync();
            var state = ctx.State();
            lock (state.Sync)
            {
                var p = state.FindPurchase(invoiceId);
                var session = body.Get("session");
                if (p.Gateway != PaynetEasy.Name || session.Get("accessToken").Str() != p.AccessToken || session.Get("nonce").Str() != p.Nonce || session.Get("signature").Str() != p.Signature)
                {
                    throw new ApiError(400, "InvalidSession", "The session does not belong to this invoice.");
                }
                var card = body.Get("sourceCard");
                var centis = body.Get("transaction").Get("amountCentis").Dec();
                state.PerformPurchase(p, card.Get("number").Str(), card.Get("expiry").Get("month").Str(), card.Get("expiry").Get("year").Str(),
                    card.Get("securityCode").Str(), centis == null ? null : (long)centis.Value);
                return Results.Json(new { invoiceId = p.InvoiceId, session = new { accessToken = p.AccessToken, nonce = p.Nonce, signature = p.Signature, token = p.TransferToken }, error = (object)null });
            }
        });

        app.MapPost("/gateway/pne/{invoiceId}/status", async (HttpContext ctx, string invoiceId) =>
        {
            var body = await ctx.BodyAsync();
            var state = ctx.State();
            lock (state.Sync)
            {
                var p = state.FindPurchase(invoiceId);
                var session = body.Get("session");
                if (session.Get("accessToken").Str() != p.AccessToken || session.Get("token").Str() != p.TransferToken)
                {
                    throw new ApiError(400, "InvalidSession", "The session does not belong to this invoice.");
                }
                return Results.Json(state.PneStatus(p));
            }
        });

        app.MapPost("/gateway/ralnotec/{invoiceId}/charge", async (HttpContext ctx, string invoiceId) =>
        {
            var body = await ctx.BodyAsync();
            var state = ctx.State();
            lock (state.Sync)
            {
                var p = state.FindPurchase(invoiceId);
                if (p.Gateway != RalnoTec.Name || body.Get("token").Str() != p.AccessToken)
                {
                    throw new ApiError(400, "InvalidSession", "The token does not belong to this invoice.");
                }
                var card = body.Get("card_info");
                state.PerformPurchase(p, card.Get("number").Str(), card.Get("month").Str(), card.Get("year").Str(), card.Get("cvv").Str(), null);
                return Results.Json(new { charge_link = p.RedirectUrl, errors = Array.Empty<string>(), description = p.ErrorMessage });
            }
        });

        app.MapPost("/gateway/ralnotec/status", async (HttpContext ctx) =>
        {
            var body = await ctx.BodyAsync();
            var state = ctx.State();
            lock (state.Sync)
            {
                var token = body.Get("token").Str();
                var p = state.Purchases.FirstOrDefault(x => x.TokenStatus == token) ?? throw new ApiError(404, "InvoiceNotFound", "No such invoice.");
                return Results.Json(state.RalnoTecStatus(p));
            }
        });

        // The 3-D Secure page the client's web view opens; its links finish at the processed-payment page.
        app.MapGet("/gateway/3ds/{invoiceId}", (HttpContext ctx, string invoiceId) =>
        {
            var state = ctx.State();
            lock (state.Sync)
            {
                var p = state.FindPurchase(invoiceId);
                if (p.State != GatewayState.RedirectRequest)
                {
                    return Wire.Html("Payment", $"<p>{Wire.Enc(p.ErrorMessage ?? "This payment is finished.")}</p><a id=\"done\" href=\"{p.ProcessedUrl}\">Back to the app</a>");
                }
                // In 3-D Secure the card issuer runs the authentication page; here the server
                // itself serves it, and the user only picks a Confirm or a Cancel link, with no
                // challenge such as a one-time code.
                return Wire.Html("3-D Secure",
                    $"<p>Confirm the payment of {Wire.Enc(p.SourceSum)} {Currencies.Letter(p.SourceCode)} with card {Wire.Enc(Wire.MaskCard(p.CardId))}.</p>" +
                    $"<a id=\"confirm\" href=\"/gateway/3ds/{p.InvoiceId}/complete?result=ok\">Confirm</a> " +
                    $"<a id=\"cancel\" href=\"/gateway/3ds/{p.InvoiceId}/complete?result=fail\">Cancel</a>");
            }
        });

        app.MapGet("/gateway/3ds/{invoiceId}/complete", (HttpContext ctx, string invoiceId, string result) =>
        {
            var state = ctx.State();
            lock (state.Sync)
            {
                var p = state.FindPurchase(invoiceId);
                state.Authenticate(p, string.Equals(result, "ok", StringComparison.OrdinalIgnoreCase));
                return Results.Redirect(p.ProcessedUrl);
            }
        });

        app.MapGet("/gateway/processed/{invoiceId}", (HttpContext ctx, string invoiceId) =>
        {
            var state = ctx.State();
            lock (state.Sync)
            {
                var p = state.FindPurchase(invoiceId);
                return Wire.Html("Payment processed", $"<p>Invoice {Wire.Enc(p.InvoiceId)}: {p.State}. Return to the app.</p>");
            }
        });

        app.MapGet("/v1/account/code", (HttpContext ctx, string currency) =>
        {
            var user = ctx.RequireUser();
            var state = ctx.State();
            lock (state.Sync)
            {
                return Results.Json(new AccountCodeModel { Code = state.AccountCode(user.Id, Currencies.Require(currency)) });
            }
        });
    }

    private static async Task Feedback(HttpContext ctx)
    {
        var user = ctx.RequireUser();
        var body = await ctx.BodyAsync();
        var state = ctx.State();
        lock (state.Sync)
        {
            state.PurchaseFeedback(user, body);
        }
        ctx.Response.StatusCode = 200;
    }
}
