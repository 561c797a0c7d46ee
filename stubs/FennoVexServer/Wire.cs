// Stands in for the app's backend: the wire conventions every area of the server shares (error
// bodies, lenient request JSON, currency and transfer-type names, random values, signatures).
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

namespace FennoVexServer;

/// <summary>
/// An error the client maps by status and code. Thrown anywhere, written by the
/// error middleware: 401 without a body, 503 and 410 as an array, anything else as one ErrorModel.
/// </summary>
public sealed class ApiError : Exception
{
    public ApiError(int status, string code = null, string message = null) : base(message ?? code ?? status.ToString())
    {
        Status = status;
        Code = code;
    }

    /// <summary>HTTP status of the reply.</summary>
    public int Status { get; }

    /// <summary>The ErrorModel.Error value, e.g. "TransferInvalidAmount".</summary>
    public string Code { get; }

    /// <summary>Writes the reply the client expects for this status.</summary>
    public Task WriteAsync(HttpContext ctx)
    {
        ctx.Response.StatusCode = Status;
        if (Status == 401 || Code == null)
        {
            return Task.CompletedTask;
        }
        var model = new ErrorModel { Error = Code, Message = Message, IncidentID = Guid.NewGuid().ToString("N") };
        object body = Status == 503 || Status == 410 ? new[] { model } : model;
        return ctx.Response.WriteAsJsonAsync(body, body.GetType());
    }
}

/// <summary>Helpers for reading requests and writing replies the way the client expects.</summary>
public static class Wire
{
    public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>The server state of the app that serves the request.</summary>
    public static ServerState State(this HttpContext ctx) => ctx.RequestServices.GetRequiredService<ServerState>();

    /// <summary>This server's own base address as the client reached it, e.g. http://127.0.0.1:5080.</summary>
    public static string Base(this HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}{ctx.Request.PathBase}";

    /// <summary>A raw text reply: the client uses string bodies as they are.</summary>
    public static IResult Text(string text) => Results.Text(text ?? "", "text/plain", Encoding.UTF8);

    /// <summary>A raw bool reply ("true"/"false").</summary>
    public static IResult Bool(bool value) => Text(value ? "true" : "false");

    /// <summary>A small HTML page (3-D Secure, KYC wizard, live chat, help).</summary>
    public static IResult Html(string title, string body) =>
        Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{Enc(title)}</title></head><body><h1>{Enc(title)}</h1>{body}</body></html>", "text/html", Encoding.UTF8);

    /// <summary>HTML-encodes a value.</summary>
    public static string Enc(object value) => System.Net.WebUtility.HtmlEncode(Convert.ToString(value, Inv) ?? "");

    /// <summary>The bearer token of the request, or the access_token query value (SignalR).</summary>
    public static string BearerToken(this HttpContext ctx)
    {
        string header = ctx.Request.Headers.Authorization;
        if (!string.IsNullOrEmpty(header) && header.StartsWith("Bearer", StringComparison.OrdinalIgnoreCase))
        {
            return header.Substring(6).Trim();
        }
        string query = ctx.Request.Query["access_token"];
        return string.IsNullOrWhiteSpace(query) ? null : query;
    }

    /// <summary>The signed-in user, or a 401.</summary>
    public static User RequireUser(this HttpContext ctx) => ctx.OptionalUser() ?? throw new ApiError(401);

    /// <summary>The signed-in user, or null when the request carries no valid token.</summary>
    public static User OptionalUser(this HttpContext ctx)
    {
        var state = ctx.State();
        lock (state.Sync)
        {
            return state.UserFromToken(ctx.BearerToken());
        }
    }

    /// <summary>Reads the JSON body; an empty body gives an Undefined element.</summary>
    public static async Task<JsonElement> BodyAsync(this HttpContext ctx)
    {
        using var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8);
        var text = await reader.ReadToEndAsync();
        if (string.IsNullOrWhiteSpace(text))
        {
            return default;
        }
        try
        {
            using var doc = JsonDocument.Parse(text);
            return doc.RootElement.Clone();
        }
        catch (JsonException)
        {
            throw new ApiError(400, "InvalidRequest", "The body is not JSON.");
        }
    }

    /// <summary>A property by name, ignoring case (the client sends PascalCase).</summary>
    public static JsonElement Get(this JsonElement e, string name)
    {
        if (e.ValueKind == JsonValueKind.Object)
        {
            foreach (var p in e.EnumerateObject())
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return p.Value;
                }
            }
        }
        return default;
    }

    /// <summary>A string, number or bool as text; null otherwise.</summary>
    public static string Str(this JsonElement e) => e.ValueKind switch
    {
        JsonValueKind.String => e.GetString(),
        JsonValueKind.Number => e.GetRawText(),
        JsonValueKind.True => "true",
        JsonValueKind.False => "false",
        _ => null
    };

    /// <summary>A decimal from a number or numeric text.</summary>
    public static decimal? Dec(this JsonElement e)
    {
        if (e.ValueKind == JsonValueKind.Number && e.TryGetDecimal(out var d))
        {
            return d;
        }
        return decimal.TryParse(e.Str(), NumberStyles.Float, Inv, out d) ? d : null;
    }

    /// <summary>A bool from true/false or their text.</summary>
    public static bool Flag(this JsonElement e) => e.ValueKind == JsonValueKind.True || string.Equals(e.Str(), "true", StringComparison.OrdinalIgnoreCase);

    /// <summary>A UTC instant from ISO text; a time without zone counts as UTC.</summary>
    public static DateTime? Date(this JsonElement e) =>
        DateTimeOffset.TryParse(e.Str(), Inv, DateTimeStyles.AssumeUniversal, out var d) ? d.UtcDateTime : null;

    /// <summary>Keeps only the digits, e.g. "+7 912 345-67-89" gives "79123456789".</summary>
    public static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

    /// <summary>Whether a text looks like an e-mail address.</summary>
    public static bool IsEmail(string s) =>
        !string.IsNullOrWhiteSpace(s) && System.Text.RegularExpressions.Regex.IsMatch(s.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

    /// <summary>Luhn check of a card number.</summary>
    public static bool Luhn(string number)
    {
        var digits = Digits(number);
        if (digits.Length < 13 || digits.Length > 19 || digits.Length != (number ?? "").Length)
        {
            return false;
        }
        int sum = 0;
        for (int i = 0; i < digits.Length; i++)
        {
            int d = digits[digits.Length - 1 - i] - '0';
            if (i % 2 == 1)
            {
                d = d * 2 > 9 ? d * 2 - 9 : d * 2;
            }
            sum += d;
        }
        return sum % 10 == 0;
    }

    /// <summary>"411111******1111".</summary>
    public static string MaskCard(string card) =>
        card != null && card.Length > 10 ? card.Substring(0, 6) + new string('*', card.Length - 10) + card.Substring(card.Length - 4) : card;
}

/// <summary>Currency names and numbers as the client sends and reads them.</summary>
public static class Currencies
{
    public const int Btc = 1001, Ltc = 1002, Rub = 643, Usd = 840;

    private static readonly Dictionary<string, int> _otherIso = new(StringComparer.OrdinalIgnoreCase)
    {
        ["EUR"] = 978, ["UAH"] = 980, ["KZT"] = 398, ["GBP"] = 826, ["BYN"] = 933
    };

    /// <summary>
    /// Accepts a number, any CurrencyCode alias ignoring case (XBT, Btc, Bitcoin…) or an ISO
    /// letter code; null when unknown.
    /// </summary>
    public static int? Parse(string s)
    {
        if (string.IsNullOrWhiteSpace(s))
        {
            return null;
        }
        s = s.Trim();
        if (int.TryParse(s, NumberStyles.Integer, Wire.Inv, out var n))
        {
            return n;
        }
        if (Enum.TryParse<CurrencyCode>(s, true, out var code))
        {
            return (int)code;
        }
        return _otherIso.TryGetValue(s, out n) ? n : null;
    }

    /// <summary>Parse, or a 400 naming the unknown currency.</summary>
    public static int Require(string s) => Parse(s) ?? throw new ApiError(400, "BalanceNoSuchAccount", $"Unknown currency '{s}'.");

    public static bool IsCrypto(int code) => code == Btc || code == Ltc;

    /// <summary>The letter code, e.g. 1001 gives "BTC".</summary>
    public static string Letter(int code) => code switch
    {
        Btc => "BTC",
        Ltc => "LTC",
        Rub => "RUB",
        Usd => "USD",
        _ => _otherIso.FirstOrDefault(p => p.Value == code).Key ?? code.ToString(Wire.Inv)
    };

    /// <summary>Rounds down to the currency's precision (8 places for coins, 2 for money).</summary>
    public static decimal Floor(int code, decimal value)
    {
        var f = IsCrypto(code) ? 100_000_000m : 100m;
        return Math.Floor(value * f) / f;
    }

    /// <summary>Rounds up to the currency's precision.</summary>
    public static decimal Ceiling(int code, decimal value)
    {
        var f = IsCrypto(code) ? 100_000_000m : 100m;
        return Math.Ceiling(value * f) / f;
    }
}

/// <summary>What a transfer type means to the server, whatever alias the client sent.</summary>
public enum TransferKind
{
    Blockchain, Email, Phone, Bank, Inbound, Exchange, Card, P2P, Other
}

/// <summary>TransferTypes names: the client writes enum names (any alias), the server answers numbers.</summary>
public static class TransferNames
{
    /// <summary>The numeric value of a name or number; null when unknown.</summary>
    public static int? Value(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return null;
        }
        if (int.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
        {
            return n;
        }
        return Enum.TryParse<TransferTypes>(name.Trim(), true, out var t) ? (int)t : null;
    }

    /// <summary>The kind of transfer a name stands for; no name means a blockchain address.</summary>
    public static TransferKind Kind(string name) => Value(name) switch
    {
        null when string.IsNullOrWhiteSpace(name) => TransferKind.Blockchain,
        0 => TransferKind.Blockchain,
        1 => TransferKind.Email,
        2 => TransferKind.Phone,
        3 => TransferKind.Bank,
        4 => TransferKind.Inbound,
        5 => TransferKind.Exchange,
        6 => TransferKind.Card,
        7 => TransferKind.P2P,
        _ => TransferKind.Other
    };

    /// <summary>The number to send for a name the server or client used; unknown names send the fallback.</summary>
    public static int Wire(string name, TransferTypes fallback) => Value(name) ?? (int)fallback;
}

/// <summary>Random values and HMAC signatures.</summary>
public static class Rand
{
    private const string Base58 = "123456789ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz";

    public static string Hex(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();

    public static string Digits(int count) =>
        string.Concat(Enumerable.Range(0, count).Select(_ => (char)('0' + RandomNumberGenerator.GetInt32(10))));

    public static string Base58Text(int count) =>
        string.Concat(Enumerable.Range(0, count).Select(_ => Base58[RandomNumberGenerator.GetInt32(Base58.Length)]));

    public static string Token(int bytes = 24) => B64Url(RandomNumberGenerator.GetBytes(bytes));

    public static string B64Url(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    public static byte[] FromB64Url(string s)
    {
        s = s.Replace('-', '+').Replace('_', '/');
        return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
    }

    /// <summary>HMAC-SHA256 of a text, base64url.</summary>
    public static string Sign(byte[] key, string data) => B64Url(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(data)));

    /// <summary>Compares two signatures in constant time.</summary>
    public static bool SameSignature(string a, string b) =>
        a != null && b != null && CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(a), Encoding.UTF8.GetBytes(b));
}
