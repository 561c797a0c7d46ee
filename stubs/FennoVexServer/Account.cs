// Stands in for the app's backend: balances, recent addresses, transaction history, the bound QIWI
// wallet and KYC status with its wizard page.
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

namespace FennoVexServer;

public sealed partial class ServerState
{
    /// <summary>AccountBalance: every account currency, zero when unused.</summary>
    public AccountBalance BalanceOf(User user) => new()
    {
        Money = AccountCurrencies.Select(c => new Money { Code = (CurrencyCode)c, Sum = Balance(user.Id, c) }).ToList(),
        Timestamp = Now.ToString("yyyy-MM-ddTHH:mm:ssZ", Wire.Inv)
    };

    /// <summary>Coins the user has on the exchange: unsold in open orders plus held by trades in progress.</summary>
    public List<Money> ExchangeBalanceOf(User user) =>
        Orders.Where(o => o.UserId == user.Id && o.Open).GroupBy(o => o.Crypto)
            .Select(g => new Money { Code = (CurrencyCode)g.Key, Sum = g.Sum(o => o.Remainder + o.Reserved) }).ToList();

    /// <summary>History rows of the user, newest first, optionally of some currencies.</summary>
    public List<object> History(User user, ICollection<int> currencies, int skip, int take)
    {
        AdvanceChain();
        return Transactions.Where(t => t.UserId == user.Id && (currencies.Count == 0 || currencies.Contains(t.Currency)))
            .OrderByDescending(t => t.Created).ThenByDescending(t => t.Id).Skip(skip).Take(take).Select(View).ToList();
    }

    /// <summary>Binds (or replaces) the user's QIWI wallet.</summary>
    public ExternalWallet BindWallet(User user, string type, string token, string publicAddress)
    {
        if (!Enum.TryParse<ExternalAddressType>(type, true, out var kind) || !Enum.IsDefined(kind))
        {
            throw new ApiError(400, "InvalidAddressType", "Unknown wallet type.");
        }
        var phone = Wire.Digits(publicAddress);
        if (string.IsNullOrWhiteSpace(token) || phone.Length < 10 || phone.Length > 15)
        {
            throw new ApiError(400, "InvalidAddress", "A QIWI wallet is a phone number with its API token.");
        }
        ExternalWallets.RemoveAll(w => w.UserId == user.Id && w.Type == kind);
        var wallet = new ExternalWallet { Id = NextId("wallet"), UserId = user.Id, Type = kind, Token = token.Trim(), PublicAddress = "+" + phone };
        ExternalWallets.Add(wallet);
        return wallet;
    }

    /// <summary>Test stand-in of the KYC reviewers.</summary>
    public void SetKyc(int userId, bool verified)
    {
        lock (Sync)
        {
            FindUser(userId).KycVerified = verified;
        }
    }
}

/// <summary>Maps the account endpoints.</summary>
public static class AccountEndpoints
{
    public static void Map(WebApplication app)
    {
        app.MapGet("/v1/account/balance", (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            return SettingsEndpoints.Locked(ctx, s => s.BalanceOf(user));
        });

        app.MapGet("/v1/account/exchange/balance", (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            return SettingsEndpoints.Locked(ctx, s => s.ExchangeBalanceOf(user));
        });

        app.MapGet("/v1/account/recentaddresses", (HttpContext ctx, int? count, string currency, string transferType) =>
        {
            var user = ctx.RequireUser();
            return SettingsEndpoints.Locked(ctx, s =>
            {
                var code = Currencies.Parse(currency);
                var kind = TransferNames.Kind(transferType);
                return s.RecentAddresses.Where(a => a.UserId == user.Id && (code == null || a.Currency == code) && (transferType == null || a.Kind == kind))
                    .OrderByDescending(a => a.Used).Take(count ?? 10)
                    .Select(a => new { currency = a.Currency, address = a.Address, description = a.Description, transferType = TransferNames.Wire(a.TransferType, TransferTypes.Blockchain) })
                    .ToList();
            });
        });

        app.MapPost("/v1/account/recentaddresses", async (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            var body = await ctx.BodyAsync();
            var state = ctx.State();
            lock (state.Sync)
            {
                var address = body.Get("Address").Str();
                if (string.IsNullOrWhiteSpace(address))
                {
                    throw new ApiError(400, Errors.InternalEmptyArgument, "No address.");
                }
                var typeName = body.Get("TransferType").Str();
                var kind = TransferNames.Kind(typeName);
                if (kind == TransferKind.Phone)
                {
                    address = Wire.Digits(address);
                }
                state.RememberAddress(user.Id, Currencies.Parse(body.Get("Currency").Str()) ?? Currencies.Btc, kind, typeName, address, body.Get("Description").Str() ?? "");
            }
            return Results.Ok();
        });

        // currency is optional (all accounts); transactionHistorySeveralAccounts repeats "currencies".
        app.MapGet("/v1/account/TransactionHistory", (HttpContext ctx, int? skip, int? take, string currency) =>
        {
            var user = ctx.RequireUser();
            var codes = currency == null ? new List<int>() : new List<int> { Currencies.Require(currency) };
            return SettingsEndpoints.Locked(ctx, s => s.History(user, codes, skip ?? 0, take ?? 30));
        });

        app.MapGet("/v1/account/transactionHistorySeveralAccounts", (HttpContext ctx, int? skip, int? take) =>
        {
            var user = ctx.RequireUser();
            var codes = ctx.Request.Query["currencies"].Where(c => !string.IsNullOrWhiteSpace(c)).Select(Currencies.Require).ToList();
            return SettingsEndpoints.Locked(ctx, s => s.History(user, codes, skip ?? 0, take ?? 30));
        });

        app.MapGet("/v1/account/outboundTransactions", (HttpContext ctx, int id) =>
        {
            var user = ctx.RequireUser();
            return SettingsEndpoints.Locked(ctx, s =>
            {
                s.AdvanceChain();
                var t = s.Transactions.FirstOrDefault(x => x.Id == id && x.UserId == user.Id && x.Type == TransactionType.Outbound)
                    ?? throw new ApiError(404, "TransactionNotFound", "No such transaction.");
                return s.View(t);
            });
        });

        app.MapGet("/v1/user/externalAddresses", (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            return SettingsEndpoints.Locked(ctx, s => s.ExternalWallets.Where(w => w.UserId == user.Id)
                .Select(w => new ExternalAddressInfo { Id = w.Id, Type = w.Type, PublicAddress = w.PublicAddress }).ToArray());
        });

        app.MapPost("/v1/user/externalAddress", async (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            var body = await ctx.BodyAsync();
            return SettingsEndpoints.Locked(ctx, s =>
            {
                var w = s.BindWallet(user, body.Get("Type").Str(), body.Get("Token").Str(), body.Get("PublicAddress").Str());
                return new ExternalAddressInfo { Id = w.Id, Type = w.Type, PublicAddress = w.PublicAddress };
            });
        });

        app.MapDelete("/v1/user/externalAddress", (HttpContext ctx, string type) =>
        {
            var user = ctx.RequireUser();
            var state = ctx.State();
            lock (state.Sync)
            {
                var kind = Enum.TryParse<ExternalAddressType>(type, true, out var k) ? k : ExternalAddressType.Qiwi;
                if (state.ExternalWallets.RemoveAll(w => w.UserId == user.Id && w.Type == kind) == 0)
                {
                    throw new ApiError(404, Errors.AccountNotFound, "No wallet is bound.");
                }
            }
            return Results.Ok();
        });

        app.MapGet("/v1/kyc/status", (HttpContext ctx) => Wire.Bool(ctx.RequireUser().KycVerified));

        // The KYC wizard the app's web view opens: a document upload that verifies the user.
        app.MapGet("/v1/kyc/wizard/page", (HttpContext ctx) =>
        {
            var user = ServerState.PageUser(ctx, out var session);
            return user.KycVerified
                ? Wire.Html("Identity", "<p id=\"status\">Your identity is verified.</p>")
                : Wire.Html("Identity", $"<form method=\"post\" enctype=\"multipart/form-data\" action=\"/v1/kyc/wizard/submit?session={session}\">" +
                    "<input type=\"text\" name=\"fullName\"/><input type=\"file\" name=\"document\"/><button type=\"submit\">Send</button></form>");
        });

        app.MapPost("/v1/kyc/wizard/submit", async (HttpContext ctx) =>
        {
            var user = ServerState.PageUser(ctx, out _);
            var form = await ctx.Request.ReadFormAsync();
            if (string.IsNullOrWhiteSpace(form["fullName"]) && form.Files.Count == 0)
            {
                return Wire.Html("Identity", "<p id=\"status\">Enter your name and add a photo of your document.</p>");
            }
            ctx.State().SetKyc(user.Id, true);
            return Wire.Html("Identity", "<p id=\"status\">Your identity is verified.</p>");
        });
    }
}
