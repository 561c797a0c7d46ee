// Stands in for the app's backend: phone verification by SMS code (the codes go to the console, the
// SMS gateway's stand-in) and the list of allowed phone codes.
using FennoVex.ApiShared;

namespace FennoVexServer;

/// <summary>The code last sent to a phone.</summary>
public sealed class SmsChallenge
{
    public string Phone { get; set; }
    public string Code { get; set; }
    public DateTime Sent { get; set; }
    public DateTime Expires { get; set; }
    public int WrongAttempts { get; set; }
    /// <summary>Codes sent to this phone so far.</summary>
    public int Requests { get; set; }
    /// <summary>Set once the code was entered right; sign-up may then use the phone.</summary>
    public bool Verified { get; set; }
    public int? UserId { get; set; }
}

/// <summary>A country whose phone codes the app accepts.</summary>
public sealed class Country
{
    public string Name { get; set; }
    public string PhoneCode { get; set; }
}

public sealed partial class ServerState
{
    /// <summary>A 1×1 PNG, the flag image of every country.</summary>
    internal const string Flag = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";

    public int SmsCodeLength { get; set; } = 4;
    public TimeSpan SmsResendInterval { get; set; } = TimeSpan.FromSeconds(30);
    public TimeSpan SmsCodeLifetime { get; set; } = TimeSpan.FromMinutes(5);
    /// <summary>Wrong codes before the code is void (MaxSmsVerificationAttemptsExceeded).</summary>
    public int SmsMaxWrongAttempts { get; set; } = 3;
    /// <summary>Codes one phone may receive.</summary>
    public int SmsMaxRequests { get; set; } = 10;

    public Dictionary<string, SmsChallenge> SmsChallenges { get; } = new();

    public List<Country> Countries { get; } = new()
    {
        new Country { Name = "Russia", PhoneCode = "7" },
        new Country { Name = "Ukraine", PhoneCode = "380" },
        new Country { Name = "Belarus", PhoneCode = "375" },
        new Country { Name = "Kazakhstan", PhoneCode = "77" },
        new Country { Name = "United States", PhoneCode = "1" },
        new Country { Name = "United Kingdom", PhoneCode = "44" },
        new Country { Name = "Germany", PhoneCode = "49" }
    };

    /// <summary>The code last sent to a phone (for tests), or null.</summary>
    public string LastSmsCode(string phone)
    {
        lock (Sync)
        {
            return SmsChallenges.TryGetValue(Wire.Digits(phone), out var c) ? c.Code : null;
        }
    }

    /// <summary>Sends a new code to the phone.</summary>
    internal void SendSmsCode(string phone, User user)
    {
        if (phone.Length < 10 || phone.Length > 15 || !Countries.Any(c => phone.StartsWith(c.PhoneCode, StringComparison.Ordinal)))
        {
            throw new ApiError(400, "InvalidPhone", "The number is not a phone number of an allowed country.");
        }
        var owner = FindUserByPhone(phone);
        if (owner != null && owner.Id != user?.Id)
        {
            throw new ApiError(400, Errors.PhoneAlreadyExist, "This phone belongs to another account.");
        }
        SmsChallenges.TryGetValue(phone, out var challenge);
        if (challenge != null && Now - challenge.Sent < SmsResendInterval)
        {
            throw new ApiError(400, Errors.TooOften, "A code was sent a moment ago.");
        }
        if (challenge != null && challenge.Requests >= SmsMaxRequests)
        {
            throw new ApiError(403, Errors.MaxSmsVerificationAttemptsExceeded, "Too many codes for this phone.");
        }
        var code = Rand.Digits(SmsCodeLength);
        SmsChallenges[phone] = new SmsChallenge
        {
            Phone = phone, Code = code, Sent = Now, Expires = Now + SmsCodeLifetime, UserId = user?.Id, Requests = (challenge?.Requests ?? 0) + 1
        };
        Send("sms", "+" + phone, $"Your verification code: {code}");
    }

    /// <summary>Checks a code; for a signed-in user the phone becomes the account's phone.</summary>
    internal void VerifySmsCode(string phone, string code, User user)
    {
        if (!SmsChallenges.TryGetValue(phone, out var challenge) || challenge.Code == null || challenge.Expires < Now)
        {
            throw new ApiError(400, Errors.InvalidSmsCode, "No valid code was sent to this phone.");
        }
        if (challenge.Code != code)
        {
            challenge.WrongAttempts++;
            if (challenge.WrongAttempts >= SmsMaxWrongAttempts)
            {
                challenge.Code = null;
                throw new ApiError(403, Errors.MaxSmsVerificationAttemptsExceeded, "Too many wrong codes; request a new one.");
            }
            throw new ApiError(400, Errors.InvalidSmsCode, "Wrong code.");
        }
        challenge.Verified = true;
        if (user != null)
        {
            SetVerifiedPhone(user, phone);
        }
    }

    /// <summary>Sign-up with a phone: the phone's code must have been verified, or be given now.</summary>
    internal void CheckRegistrationPhone(string phone, string code)
    {
        if (!SmsChallenges.TryGetValue(phone, out var challenge) || !(challenge.Verified || (code != null && challenge.Code == code && challenge.Expires >= Now)))
        {
            throw new ApiError(400, Errors.InvalidSmsCode, "The phone is not verified.");
        }
        if (FindUserByPhone(phone) != null)
        {
            throw new ApiError(400, Errors.PhoneAlreadyExist, "This phone belongs to another account.");
        }
    }

    /// <summary>Makes a phone the user's verified phone and claims transfers waiting for it.</summary>
    public void SetVerifiedPhone(User user, string phone)
    {
        user.Phone = Wire.Digits(phone);
        SmsChallenges.Remove(user.Phone);
        ClaimPendingTransfers(user, "phone:" + user.Phone);
    }
}

/// <summary>Maps the phone endpoints.</summary>
public static class PhoneEndpoints
{
    public static void Map(WebApplication app)
    {
        // Literal route first: it shares its prefix with the two below.
        app.MapGet("/v1/user/phone/verify/settings", (HttpContext ctx) => Results.Json(new { smsCodeLength = ctx.State().SmsCodeLength }));

        // The token is optional: sign-up verifies a phone before the account exists.
        app.MapGet("/v1/user/phone/{phone}/getCode", (HttpContext ctx, string phone) =>
        {
            var user = ctx.OptionalUser();
            var state = ctx.State();
            lock (state.Sync)
            {
                state.SendSmsCode(Wire.Digits(phone), user);
            }
            return Results.Ok();
        });

        app.MapGet("/v1/user/phone/{phone}/verify/{code}", (HttpContext ctx, string phone, string code) =>
        {
            var user = ctx.OptionalUser();
            var state = ctx.State();
            lock (state.Sync)
            {
                state.VerifySmsCode(Wire.Digits(phone), code, user);
            }
            return Results.Ok();
        });

        app.MapGet("/v1/status/allowedPhoneCodes", (HttpContext ctx) =>
        {
            var state = ctx.State();
            lock (state.Sync)
            {
                return Results.Json(state.Countries.Select(c => new { countryName = c.Name, flag = ServerState.Flag, phoneCode = c.PhoneCode }).ToList());
            }
        });
    }
}
