// Stands in for the app's backend: news, the mailer's info messages with read state, messages to
// support (form with attachments) and the live-chat page.
using System.Text.Json;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

namespace FennoVexServer;

public sealed partial class ServerState
{
    /// <summary>Sessions of the web pages (live chat, KYC wizard) that the app opens with a bearer token.</summary>
    public Dictionary<string, int> WebSessions { get; } = new();

    /// <summary>Support form limits: files and total megabytes.</summary>
    public int SupportMaxFiles { get; set; } = FxApi1.MaxNumberOfAttachments;
    public int SupportMaxMegabytes { get; set; } = 10;

    private void SeedNews()
    {
        var day = DateTime.UtcNow.Date;
        News.Add(new NewsArticle { Id = NextId("news"), Date = day.AddDays(-9), Title = "Litecoin wallets", Body = "<p>You can now keep and send <b>Litecoin</b> next to Bitcoin.</p>", Image = Flag });
        News.Add(new NewsArticle { Id = NextId("news"), Date = day.AddDays(-4), Title = "Exchange opens", Body = "<p>Sell your coins to other users for roubles paid to your QIWI wallet.</p>", Image = Flag });
        News.Add(new NewsArticle { Id = NextId("news"), Date = day.AddDays(-1), Title = "Payment terminals", Body = "<p>Top up with cash at payment terminals using your personal code.</p>", Image = Flag });
    }

    /// <summary>Opens a web-page session for the user (the page's later loads carry no token).</summary>
    internal string OpenWebSession(User user)
    {
        var id = Rand.Token();
        WebSessions[id] = user.Id;
        return id;
    }

    /// <summary>The user of a web page: its bearer token on the first load, its session afterwards.</summary>
    internal static User PageUser(HttpContext ctx, out string session)
    {
        var state = ctx.State();
        lock (state.Sync)
        {
            session = ctx.Request.Query["session"];
            if (session != null && state.WebSessions.TryGetValue(session, out var id))
            {
                return state.FindUser(id);
            }
            var user = state.UserFromToken(ctx.BearerToken()) ?? throw new ApiError(401);
            session = state.OpenWebSession(user);
            return user;
        }
    }

    /// <summary>Keeps a message to support and confirms it by e-mail.</summary>
    public SupportMessage AddSupportMessage(User user, string channel, string text, string replyTo, List<byte[]> files)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            throw new ApiError(400, Errors.InternalEmptyArgument, "The message is empty.");
        }
        if (files.Count > SupportMaxFiles || files.Sum(f => (long)f.Length) > SupportMaxMegabytes * 1024L * 1024L)
        {
            throw new ApiError(422, Errors.TooManyFilesAttached, "Too many or too large attachments.");
        }
        var message = new SupportMessage
        {
            Id = NextId("support"), UserId = user?.Id, Channel = channel, Text = text.Trim(), ReplyTo = replyTo ?? user?.Email, Attachments = files, Created = Now
        };
        SupportMessages.Add(message);
        if (channel == "helpme" && message.ReplyTo != null)
        {
            Send("mail", message.ReplyTo, $"We received your request #{message.Id} and will answer soon.");
        }
        return message;
    }
}

/// <summary>Maps the news, info-message and support endpoints.</summary>
public static class NewsMessagesEndpoints
{
    public static void Map(WebApplication app)
    {
        app.MapGet("/v1/news", (HttpContext ctx, int? skip, int? take) => SettingsEndpoints.Locked(ctx, s =>
            s.News.OrderByDescending(n => n.Date).Skip(skip ?? 0).Take(take ?? 20).Select(n => new { id = n.Id, date = n.Date, title = n.Title }).ToList()));

        app.MapGet("/v1/news/{newsId:int}", (HttpContext ctx, int newsId) => SettingsEndpoints.Authed(ctx, s =>
        {
            var n = s.News.FirstOrDefault(x => x.Id == newsId) ?? throw new ApiError(404, Errors.NewsNotFound, "No such article.");
            return new { id = n.Id, title = n.Title, body = n.Body, date = n.Date, image = n.Image };
        }));

        app.MapGet("/v1/notifications/messages", MessageList);
        app.MapGet("/v1/notifications/messages/history", MessageList);

        app.MapGet("/v1/notifications/messages/unreadMessageCount", (HttpContext ctx) =>
        {
            var user = ctx.RequireUser();
            return SettingsEndpoints.Locked(ctx, s => s.Messages.Count(m => m.UserId == user.Id && !m.IsRead));
        });

        app.MapPost("/v1/notifications/messages/setAsRead", async (HttpContext ctx, string setAllAsRead) =>
        {
            var user = ctx.RequireUser();
            var body = await ctx.BodyAsync();
            var keys = body.ValueKind == JsonValueKind.Array ? body.EnumerateArray().Select(e => e.Str()).ToHashSet() : new HashSet<string>();
            bool all = string.Equals(setAllAsRead, "true", StringComparison.OrdinalIgnoreCase);
            var state = ctx.State();
            lock (state.Sync)
            {
                foreach (var m in state.Messages.Where(m => m.UserId == user.Id && (all || keys.Contains(m.Key))))
                {
                    m.IsRead = true;
                }
            }
            return Results.Ok();
        });

        app.MapGet("/v1/user/helpme", (HttpContext ctx) => SettingsEndpoints.Authed(ctx, s =>
            new AttachmentLimits { AttachedFilesCount = s.SupportMaxFiles, AttachmentsTotalSize = s.SupportMaxMegabytes }));

        // msg and replyTo come URL-encoded in the query; files come as multipart parts named "upfile".
        app.MapPost("/v1/user/helpme", async (HttpContext ctx, string msg, string replyTo) =>
        {
            var user = ctx.RequireUser();
            var files = new List<byte[]>();
            if (ctx.Request.HasFormContentType)
            {
                var form = await ctx.Request.ReadFormAsync();
                foreach (var file in form.Files)
                {
                    using var buffer = new MemoryStream();
                    await file.CopyToAsync(buffer);
                    files.Add(buffer.ToArray());
                }
            }
            var state = ctx.State();
            lock (state.Sync)
            {
                state.AddSupportMessage(user, "helpme", msg, replyTo, files);
            }
            return Results.Ok();
        });

        // The live-chat page of the app's web view: the conversation with support and a form.
        app.MapGet("/v1/user/techsupport", (HttpContext ctx) =>
        {
            var user = ServerState.PageUser(ctx, out var session);
            var state = ctx.State();
            lock (state.Sync)
            {
                var lines = state.SupportMessages.Where(m => m.UserId == user.Id && m.Channel == "chat")
                    .Select(m => $"<li>{m.Created:HH:mm} {Wire.Enc(m.Text)}</li>");
                return Wire.Html("Live chat",
                    $"<ul id=\"messages\">{string.Concat(lines)}</ul>" +
                    $"<form method=\"post\" action=\"/v1/user/techsupport/message?session={session}\"><input name=\"text\"/><button type=\"submit\">Send</button></form>");
            }
        });

        app.MapPost("/v1/user/techsupport/message", async (HttpContext ctx) =>
        {
            var user = ServerState.PageUser(ctx, out var session);
            var form = await ctx.Request.ReadFormAsync();
            var state = ctx.State();
            lock (state.Sync)
            {
                state.AddSupportMessage(user, "chat", form["text"], null, new List<byte[]>());
            }
            return Results.Redirect("/v1/user/techsupport?session=" + session);
        });
    }

    private static IResult MessageList(HttpContext ctx, int? skip, int? take)
    {
        var user = ctx.RequireUser();
        return SettingsEndpoints.Locked(ctx, s => s.Messages.Where(m => m.UserId == user.Id).OrderByDescending(m => m.Date).ThenByDescending(m => m.Key.Length).ThenByDescending(m => m.Key)
            .Skip(skip ?? 0).Take(take ?? 20)
            .Select(m => new MessageInfo { MessageKey = m.Key, Title = m.Title, Body = m.Body, IsRead = m.IsRead, Date = m.Date }).ToList());
    }
}
