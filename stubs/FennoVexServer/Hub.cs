// Stands in for the app's backend: the /exchangehub SignalR hub. Join(currencyPair) adds the
// connection to the pair's group, Resync sends the pair's order book as "update"; order changes push
// "update" to the pair's group and ended trades push "orderUpdate" to the buyer.
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.SignalR;

namespace FennoVexServer;

/// <summary>The exchange hub the client's HubConnection talks to.</summary>
public sealed class ExchangeHub : Hub
{
    private readonly ServerState _state;

    public ExchangeHub(ServerState state)
    {
        _state = state;
    }

    /// <summary>Group of a currency pair, e.g. "pair:1001:643".</summary>
    public static string PairGroup(int crypto, int fiat) => $"pair:{crypto}:{fiat}";

    /// <summary>Group of a user's connections.</summary>
    public static string UserGroup(int userId) => "user:" + userId;

    /// <summary>
    /// Reads a currency pair in any likely spelling: "BTC_RUB", "BTC/RUB", "XBT-RUB", "BTCRUB",
    /// "1001_643"… The coin comes first in the result; null when it is not a pair.
    /// </summary>
    public static (int Crypto, int Fiat)? ParsePair(string pair)
    {
        var tokens = Regex.Split(pair ?? "", "[^A-Za-z0-9]+").Where(t => t.Length > 0).ToList();
        if (tokens.Count == 1 && tokens[0].Length == 6 && tokens[0].All(char.IsLetter))
        {
            tokens = new List<string> { tokens[0][..3], tokens[0][3..] };
        }
        if (tokens.Count != 2 || Currencies.Parse(tokens[0]) is not int a || Currencies.Parse(tokens[1]) is not int b)
        {
            return null;
        }
        return Currencies.IsCrypto(b) && !Currencies.IsCrypto(a) ? (b, a) : (a, b);
    }

    public override async Task OnConnectedAsync()
    {
        if (Context.GetHttpContext()?.Items["userId"] is int userId)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, UserGroup(userId));
        }
        await base.OnConnectedAsync();
    }

    /// <summary>Joins the group of a currency pair.</summary>
    public async Task Join(string currencyPair)
    {
        var pair = ParsePair(currencyPair);
        var group = pair == null ? "pair:" + currencyPair : PairGroup(pair.Value.Crypto, pair.Value.Fiat);
        await Groups.AddToGroupAsync(Context.ConnectionId, group);
        if (pair != null)
        {
            Context.Items["pair"] = pair.Value;
        }
    }

    /// <summary>Sends the whole order book of the joined pair to the caller (orderId 0).</summary>
    public Task Resync()
    {
        if (!(Context.Items.TryGetValue("pair", out var value) && value is ValueTuple<int, int> pair))
        {
            return Clients.Caller.SendAsync("update", new { orderId = 0, data = Array.Empty<object>() });
        }
        List<object> book;
        lock (_state.Sync)
        {
            book = _state.Book(pair.Item1, pair.Item2).Select(ServerState.BookEntry).ToList();
        }
        return Clients.Caller.SendAsync("update", new { orderId = 0, data = book });
    }
}

/// <summary>
/// Pushes the state's exchange events to the hub's clients and, every second, expires unpaid trades
/// and moves the simulated blockchain on.
/// </summary>
public sealed class HubPusher : IHostedService, IDisposable
{
    private readonly ServerState _state;
    private readonly IHubContext<ExchangeHub> _hub;
    private Timer _timer;

    public HubPusher(ServerState state, IHubContext<ExchangeHub> hub)
    {
        _state = state;
        _hub = hub;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        _state.OrderChanged += OnOrderChanged;
        _state.TradeFinished += OnTradeFinished;
        _timer = new Timer(_ => Sweep(), null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        _state.OrderChanged -= OnOrderChanged;
        _state.TradeFinished -= OnTradeFinished;
        _timer?.Change(Timeout.Infinite, Timeout.Infinite);
        return Task.CompletedTask;
    }

    public void Dispose() => _timer?.Dispose();

    private void Sweep()
    {
        lock (_state.Sync)
        {
            _state.ExpireTrades();
            _state.AdvanceChain();
        }
    }

    private void OnOrderChanged(ExchangeOrder order, object entry) =>
        _ = _hub.Clients.Group(ExchangeHub.PairGroup(order.Crypto, order.Fiat))
            .SendAsync("update", new { orderId = order.Id, data = entry == null ? Array.Empty<object>() : new[] { entry } });

    private void OnTradeFinished(int buyerId, int orderId, int status) =>
        _ = _hub.Clients.Group(ExchangeHub.UserGroup(buyerId)).SendAsync("orderUpdate", new { orderId, status });
}

/// <summary>Lets only holders of a valid token reach the hub (header or access_token query), while the server runs.</summary>
public static class HubAuth
{
    public static void Use(WebApplication app)
    {
        app.Use(async (ctx, next) =>
        {
            if (ctx.Request.Path.StartsWithSegments("/exchangehub"))
            {
                // A stopping server takes no new connections; clients reconnect when it closes theirs.
                if (app.Lifetime.ApplicationStopping.IsCancellationRequested)
                {
                    ctx.Response.StatusCode = 503;
                    return;
                }
                var user = ctx.OptionalUser();
                if (user == null)
                {
                    ctx.Response.StatusCode = 401;
                    return;
                }
                ctx.Items["userId"] = user.Id;
            }
            await next();
        });
    }
}
