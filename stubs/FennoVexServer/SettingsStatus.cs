// Stands in for the app's backend: settings, service addresses, features, system status, reserves,
// exchange rates with signed recency tokens, terminal settings, bank BINs, the small web pages
// (help, promo, explorer) whose addresses the settings hand out, and a payment terminal's pay-in.
using System.Globalization;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

namespace FennoVexServer;

public sealed partial class ServerState
{
    /// <summary>The rate table: value of one unit in RUB. Cross rates are derived from it.</summary>
    public Dictionary<int, decimal> RubPerUnit { get; } = new();

    /// <summary>Coins (and money) the service holds to pay out; card purchases and outside sends draw on it.</summary>
    public Dictionary<int, decimal> Reserves { get; } = new();

    /// <summary>Reserve under which SystemStatus reports false for a coin.</summary>
    public Dictionary<int, decimal> ReserveThresholds { get; } = new();

    /// <summary>Markup on coin prices in fiat, for non-raw rates.</summary>
    public decimal RateSpread { get; set; } = 0.02m;

    /// <summary>Markup at payment terminals.</summary>
    public decimal TerminalSpread { get; set; } = 0.03m;

    public TimeSpan RateTokenLifetime { get; set; } = TimeSpan.FromMinutes(15);

    public decimal TerminalMaxSum { get; set; } = 15000m;
    public bool TerminalsEnabled { get; set; } = true;

    /// <summary>Percent of a referred user's first card purchase paid to the referrer.</summary>
    public decimal ReferralRewardPercent { get; set; } = 1m;

    public bool SupportChatEnabled { get; set; } = true;

    /// <summary>Fiat currencies offered for card payments.</summary>
    public List<int> PaymentCurrencies { get; } = new() { Currencies.Rub, Currencies.Usd };

    /// <summary>BINs of cards issued by the QIWI bank.</summary>
    public List<string> QiwiBins { get; } = new() { "427600", "558620" };

    private void SeedMarket()
    {
        RubPerUnit[Currencies.Btc] = 6_000_000m;
        RubPerUnit[Currencies.Ltc] = 7_000m;
        RubPerUnit[Currencies.Usd] = 92m;
        RubPerUnit[Currencies.Rub] = 1m;
        Reserves[Currencies.Btc] = 25m;
        Reserves[Currencies.Ltc] = 500m;
        Reserves[Currencies.Rub] = 10_000_000m;
        Reserves[Currencies.Usd] = 100_000m;
        ReserveThresholds[Currencies.Btc] = 0.5m;
        ReserveThresholds[Currencies.Ltc] = 10m;
    }

    /// <summary>Price of one unit of "from" in "to", with a markup on coins priced in fiat.</summary>
    public decimal Rate(int from, int to, decimal spread = 0m)
    {
        if (!RubPerUnit.TryGetValue(from, out var f) || !RubPerUnit.TryGetValue(to, out var t))
        {
            throw new ApiError(404, Errors.RateNotFound, "No rate for this pair.");
        }
        var markup = Currencies.IsCrypto(from) && !Currencies.IsCrypto(to) ? 1 + spread : 1;
        return Math.Round(f / t * markup, 8);
    }

    /// <summary>
    /// Rates of every currency against one: pairs from it and to it. Non-raw rates carry the
    /// markup and a signed recency token that fixes the rate for RateTokenLifetime.
    /// </summary>
    internal List<ExchangeRate> Rates(int code, bool raw, decimal spread, bool withTokens)
    {
        if (!RubPerUnit.ContainsKey(code))
        {
            throw new ApiError(404, Errors.RateNotFound, "No rates for this currency.");
        }
        var now = Now;
        var timestamp = now.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        var pairs = RubPerUnit.Keys.Select(c => (c, code)).Concat(RubPerUnit.Keys.Where(c => c != code).Select(c => (code, c)));
        return pairs.Select(p =>
        {
            var rate = Rate(p.Item1, p.Item2, raw ? 0m : spread);
            return new ExchangeRate
            {
                From = (CurrencyCode)p.Item1, To = (CurrencyCode)p.Item2, Rate = rate, Timestamp = timestamp,
                RecencyToken = withTokens ? RateToken(p.Item1, p.Item2, rate, now + RateTokenLifetime) : null
            };
        }).ToList();
    }

    private string RateToken(int from, int to, decimal rate, DateTime expires)
    {
        var payload = $"{from}|{to}|{rate.ToString("G29", Wire.Inv)}|{new DateTimeOffset(expires).ToUnixTimeSeconds()}";
        return Rand.B64Url(System.Text.Encoding.UTF8.GetBytes(payload)) + "." + Rand.Sign(Key, "rate|" + payload);
    }

    /// <summary>The rate a recency token fixed for the pair; 400 InvalidFxRateToken when it is forged, expired or of another pair.</summary>
    internal decimal RedeemRateToken(string token, int from, int to)
    {
        var parts = (token ?? "").Split('.');
        if (parts.Length == 2)
        {
            try
            {
                var payload = System.Text.Encoding.UTF8.GetString(Rand.FromB64Url(parts[0]));
                var fields = payload.Split('|');
                if (Rand.SameSignature(Rand.Sign(Key, "rate|" + payload), parts[1]) && fields[0] == from.ToString(Wire.Inv) && fields[1] == to.ToString(Wire.Inv)
                    && long.Parse(fields[3], Wire.Inv) >= new DateTimeOffset(Now).ToUnixTimeSeconds())
                {
                    return decimal.Parse(fields[2], NumberStyles.Float, Wire.Inv);
                }
            }
            catch (FormatException)
            {
            }
        }
        throw new ApiError(400, Errors.InvalidFxRateToken, "The rate is out of date; fetch a new rate.");
    }

    /// <summary>RemoteSettings for a coin and a payment currency.</summary>
    internal object Settings(int coin, int payment, string baseUrl)
    {
        var c = Limits.GetValueOrDefault(coin) ?? new Limits();
        var p = Limits.GetValueOrDefault(payment) ?? new Limits();
        return new
        {
            promoSiteUrl = baseUrl + "/promo",
            telegramChat = baseUrl + "/community",
            supportEmail = "support@fennovex.local",
            minOutAmount = c.MinOutAmount,
            minInAmount = c.MinInAmount,
            referralReward = ReferralRewardPercent,
            maxFXPeopleRate = p.MaxFXPeopleRate,
            confirmationsRecommended = c.ConfirmationsRecommended,
            maxFiatPurchaseSum = p.MaxFiatPurchaseSum,
            minFiatPurchaseSum = p.MinFiatPurchaseSum,
            maxDepositSum = c.MaxDepositSum,
            maxWithdrawSum = p.MaxWithdrawSum,
            minWithdrawSum = p.MinWithdrawSum,
            minTransferSum = c.MinTransferSum,
            minOrderBuySum = p.MinOrderBuySum,
            infoMessagesDataUpdateInterval = TimeSpan.FromSeconds(30),
            infoMessagesCollectionUpdateInterval = TimeSpan.FromMinutes(1),
            supportChatEnabled = SupportChatEnabled,
            helpPageUrl = baseUrl + "/help"
        };
    }
}

/// <summary>Maps the settings and status endpoints and the small pages.</summary>
public static class SettingsEndpoints
{
    public static void Map(WebApplication app)
    {
        // Reachability probe.
        app.MapMethods("/", new[] { "GET", "HEAD" }, () => Wire.Text("FennoVex backend stand-in"));

        app.MapGet("/v1/status/settings", (HttpContext ctx, string currencyCode, string paymentCurrencyCode) =>
            Locked(ctx, s => s.Settings(Currencies.Require(currencyCode ?? "1001"), Currencies.Require(paymentCurrencyCode ?? "643"), ctx.Base())));

        app.MapGet("/v1/status/{type}/error/{source}", (HttpContext ctx, string type, string source) =>
        {
            ctx.RequireUser();
            return Locked(ctx, s => type.Equals(FxApi1.Acquirer, StringComparison.OrdinalIgnoreCase) && source.Equals(FxApi1.PNE, StringComparison.OrdinalIgnoreCase)
                ? new Dictionary<string, string>(s.AcquirerErrors) : new Dictionary<string, string>());
        });

        app.MapGet("/v1/status/payment/currencies", (HttpContext ctx) => Authed(ctx, s => s.PaymentCurrencies.ToList()));

        // News, mailer, coin sender and KYC are served here too.
        app.MapGet("/v1/services", (HttpContext ctx) =>
        {
            var b = ctx.Base();
            return Results.Json(new { news = b, mailer = b, coinSender = b, kyc = b });
        });

        app.MapGet("/v1/services/features", (HttpContext ctx) => Authed(ctx, s => new { exchangeAvailable = s.ExchangeAvailable }));

        app.MapGet("/v1/status/SystemStatus", (HttpContext ctx) => Authed(ctx, s =>
        {
            bool Reserve(int c) => s.Reserves.GetValueOrDefault(c) >= s.ReserveThresholds.GetValueOrDefault(c);
            var queued = s.Transactions.Count(t => t.External && t.Status != TransactionStatuses.Confirmed && t.Status != TransactionStatuses.Invalid);
            return new Dictionary<string, bool>
            {
                ["btcReserve"] = Reserve(Currencies.Btc),
                ["ltcReserve"] = Reserve(Currencies.Ltc),
                ["btcReserveNotificationCheck"] = Reserve(Currencies.Btc),
                ["ltcReserveNotificationCheck"] = Reserve(Currencies.Ltc),
                ["fxRateDeviation"] = true,
                ["outboundQueueSize"] = queued < s.MaxOutboundQueue,
                ["securityCredentialsCheck"] = true
            };
        }));

        app.MapGet("/v1/system/settings/maximumWaitTime", (HttpContext ctx, string code) =>
            Authed(ctx, s => (s.Limits.GetValueOrDefault(Currencies.Require(code)) ?? new Limits()).MaximumWaitTime));

        app.MapGet("/v1/status/reserve", (HttpContext ctx, string currency) => Authed(ctx, s => s.Reserves.GetValueOrDefault(Currencies.Require(currency))));

        app.MapGet("/v1/status/fx", (HttpContext ctx, string currencyCode, string useRawRate) => Authed(ctx, s =>
        {
            bool raw = string.Equals(useRawRate, "true", StringComparison.OrdinalIgnoreCase);
            return s.Rates(Currencies.Require(currencyCode), raw, s.RateSpread, !raw);
        }));

        app.MapGet("/v1/status/fx/anonym", (HttpContext ctx, string currencyCode) =>
            Locked(ctx, s => s.Rates(Currencies.Require(currencyCode), true, 0m, false)));

        app.MapGet("/v1/status/terminals/rates", (HttpContext ctx, string currencyCode) =>
            Authed(ctx, s => s.Rates(Currencies.Require(currencyCode), false, s.TerminalSpread, false)));

        app.MapGet("/v1/status/terminals/settings", (HttpContext ctx) => Authed(ctx, s =>
            new { terminalsLocationLink = ctx.Base() + "/terminals", maxSum = s.TerminalMaxSum, isEnabled = s.TerminalsEnabled }));

        app.MapGet("/v1/bank/binNumber/list", (HttpContext ctx) => Authed(ctx, s => s.QiwiBins.ToArray()));

        foreach (var (path, title, text) in new[]
        {
            ("/help", "Help", "Add funds by card, receive coins at your address, send them by address, e-mail or phone, and trade on the exchange."),
            ("/promo", "FennoVex", "A wallet for coins and money."),
            ("/community", "Community", "Questions and answers of the users."),
            ("/terminals", "Payment terminals", "Pay cash at any terminal with your personal code.")
        })
        {
            app.MapGet(path, () => Wire.Html(title, $"<p>{Wire.Enc(text)}</p>"));
        }

        app.MapGet("/explorer/tx/{txId}", (HttpContext ctx, string txId) =>
        {
            var state = ctx.State();
            lock (state.Sync)
            {
                state.AdvanceChain();
                var t = state.Transactions.FirstOrDefault(x => x.TxId == txId);
                return t == null ? Results.NotFound()
                    : Wire.Html("Transaction " + txId, $"<p>{t.Amount.ToString(Wire.Inv)} {Currencies.Letter(t.Currency)} to {Wire.Enc(t.Recipient)}, {t.TotalConfirmations} confirmations ({t.Status}).</p>");
            }
        });

        // The outside blockchain paying a deposit address (how coins reach a wallet by hand).
        app.MapPost("/explorer/send", (HttpContext ctx, string address, decimal amount) =>
        {
            var state = ctx.State();
            lock (state.Sync)
            {
                var owner = state.CryptoAddresses.FirstOrDefault(p => p.Value == address).Key;
                var t = state.Deposit(owner.UserId, owner.Currency, amount);
                t.TransactionPageUrl = $"{ctx.Base()}/explorer/tx/{t.TxId}";
                return Results.Json(state.View(t));
            }
        });

        // A payment terminal taking cash for a personal code (how money reaches a wallet by hand).
        app.MapPost("/terminal/pay", (HttpContext ctx, string code, decimal amount) =>
        {
            var state = ctx.State();
            lock (state.Sync)
            {
                return Results.Json(state.View(state.TerminalDeposit(code, amount)));
            }
        });
    }

    /// <summary>Runs a read under the lock and answers it as JSON.</summary>
    internal static IResult Locked(HttpContext ctx, Func<ServerState, object> read)
    {
        var state = ctx.State();
        lock (state.Sync)
        {
            return Results.Json(read(state));
        }
    }

    /// <summary>Same for calls that need a signed-in user.</summary>
    internal static IResult Authed(HttpContext ctx, Func<ServerState, object> read)
    {
        ctx.RequireUser();
        return Locked(ctx, read);
    }
}
