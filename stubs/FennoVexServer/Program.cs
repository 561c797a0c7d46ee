// Stands in for the app's backend: the program. Run it with `dotnet run --project stubs/FennoVexServer`
// (http://127.0.0.1:5080, or --urls / FENNOVEX_SERVER_URL), or build it in-process from a test with
// Program.Build("http://127.0.0.1:0") and StartAsync.
using FennoVex.ApiShared;

namespace FennoVexServer;

/// <summary>Builds and runs the server stand-in; it listens on 127.0.0.1 only and keeps its state in memory.</summary>
public static class Program
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    public static async Task Main(string[] args)
    {
        var url = ArgValue(args, "--urls") ?? Environment.GetEnvironmentVariable("FENNOVEX_SERVER_URL") ?? DefaultUrl;
        var app = Build(url);
        await app.StartAsync();
        Console.WriteLine($"FennoVex backend stand-in listening on {string.Join(", ", app.Urls)} (SMS codes, e-mails and pushes are printed here)");
        await app.WaitForShutdownAsync();
    }

    /// <summary>
    /// Builds the server for a loopback URL ("http://127.0.0.1:0" picks a free port). After
    /// StartAsync, <see cref="BaseUrl"/> gives the bound address and <see cref="State"/> the state.
    /// </summary>
    public static WebApplication Build(string url = DefaultUrl)
    {
        var uri = new Uri((url ?? DefaultUrl).Split(';')[0].Trim());
        if (uri.Host != "127.0.0.1" && uri.Host != "localhost")
        {
            throw new ArgumentException("The server stand-in listens on 127.0.0.1 only.", nameof(url));
        }
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            ApplicationName = typeof(Program).Assembly.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory
        });
        builder.WebHost.UseUrls($"{uri.Scheme}://127.0.0.1:{uri.Port}");
        builder.Logging.ClearProviders();
        builder.Logging.AddSimpleConsole(o => o.SingleLine = true);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);

        var state = new ServerState { Trace = Environment.GetEnvironmentVariable("FENNOVEX_SERVER_TRACE") == "1" };
        builder.Services.AddSingleton(state);
        builder.Services.AddSignalR();
        builder.Services.AddHostedService<HubPusher>();

        var app = builder.Build();
        app.Use(async (ctx, next) =>
        {
            ctx.Response.Headers["x-correlation-id"] = Guid.NewGuid().ToString("N");
            if (state.Trace)
            {
                Console.WriteLine($"[HTTP] {ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString}");
            }
            try
            {
                if (ctx.Request.Path.StartsWithSegments("/v1") || ctx.Request.Path.StartsWithSegments("/token"))
                {
                    if (state.ServerDisabled)
                    {
                        throw new ApiError(410, Errors.ServerDisabled, "The service is switched off.");
                    }
                    if (state.ApiDeprecatedMessage != null)
                    {
                        throw new ApiError(410, Errors.ApiDeprecated, state.ApiDeprecatedMessage);
                    }
                }
                await next();
            }
            catch (ApiError e) when (!ctx.Response.HasStarted)
            {
                ctx.Response.Clear();
                await e.WriteAsync(ctx);
            }
            catch (BadHttpRequestException e) when (!ctx.Response.HasStarted)
            {
                ctx.Response.Clear();
                await new ApiError(400, "InvalidRequest", e.Message).WriteAsync(ctx);
            }
        });
        HubAuth.Use(app);

        AuthEndpoints.Map(app);
        PhoneEndpoints.Map(app);
        AccountEndpoints.Map(app);
        TransferEndpoints.Map(app);
        ExchangeEndpoints.Map(app);
        PaymentEndpoints.Map(app);
        SettingsEndpoints.Map(app);
        NewsMessagesEndpoints.Map(app);
        app.MapHub<ExchangeHub>("/exchangehub");
        return app;
    }

    /// <summary>The server's state (also reachable as app.Services.GetRequiredService&lt;ServerState&gt;()).</summary>
    public static ServerState State(WebApplication app) => app.Services.GetRequiredService<ServerState>();

    /// <summary>The bound address after StartAsync, e.g. "http://127.0.0.1:41234".</summary>
    public static string BaseUrl(WebApplication app) => app.Urls.First().TrimEnd('/');

    private static string ArgValue(string[] args, string name)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == name && i + 1 < args.Length)
            {
                return args[i + 1];
            }
            if (args[i].StartsWith(name + "=", StringComparison.Ordinal))
            {
                return args[i].Substring(name.Length + 1);
            }
        }
        return null;
    }
}
