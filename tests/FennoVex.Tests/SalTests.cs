using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Exceptions.Authorization;
using FennoVex.Core.SAL.Abstraction.Exceptions.WebException;
using FennoVex.Core.SAL.Implementation;
using FennoVex.Core.SAL.Implementation.Rest;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Json;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Plugins.Network.Reachability;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// Sharing the "App" xUnit collection keeps these tests from running in parallel with the other
    /// "App" test classes.
    /// </summary>
    [Collection("App")]
    public class SalTests : IDisposable
    {
        private readonly LoopbackServer _server = new LoopbackServer();
        /// <summary>
        /// One socket handler is shared by every client the creator builds and is disposed once, in
        /// Dispose.
        /// </summary>
        private readonly SocketsHttpHandler _handler = new SocketsHttpHandler();
        private readonly RestService _rest;

        public SalTests()
        {
            // The MvvmCross simple IoC container is initialized before the service and its plugins
            // are constructed.
            MvxSimpleIoCContainer.Initialize();
            // The same configuration, rooted at the server's port, goes to both the client creator
            // and RestService.
            var configuration = new TestBuildConfiguration(_server.RootUrl);
            _rest = new RestService(new MvxMessengerHub(), new MvxReachability(), new MvxJsonConverter(),
                new TestBuildVersionProvider(), new TestSystemService(), new NoWebExceptionAdapterCreator(),
                new TestClientCreatorSwitcher(new TestClientCreator(configuration, _handler)), configuration);
        }

        public void Dispose()
        {
            _handler.Dispose();
            _server.Dispose();
        }

        private string Url(string path) => _server.RootUrl + path;

        [Fact]
        public async Task RestService_passes_200_and_204_and_turns_error_replies_into_their_exceptions()
        {
            // The JSON name access_token is expected to end up in TokenResponse.Token.
            _server.Reply("/ok", 200, "{\"access_token\":\"tok\",\"userId\":\"u1\"}");
            // A null body makes the server send no bytes and no content type.
            _server.Reply("/empty", 204, null);
            Assert.Equal("tok", (await _rest.GetRequestAsync<TokenResponse>(Url("/ok"), default)).Token);
            Assert.Equal(HttpStatusCode.NoContent, (await _rest.DeleteRequestAsync(Url("/empty"), default)).StatusCode);

            // Each row pairs a status and error body with the exception RestService is expected to
            // throw; the 503 and 410 rows send the error inside a JSON array instead of a single
            // object.
            var cases = new (int Status, string Body, Type Expected)[]
            {
                (401, "", typeof(UnauthorizedException)),
                (400, "{\"error\":\"invalid_grant\"}", typeof(WrongCredentialsException)),
                (400, "{\"error\":\"TransferInvalidAmount\"}", typeof(IncorrectAmountException)),
                (400, "{\"error\":\"InvalidSmsCode\"}", typeof(InvalidSmsCodeException)),
                (404, "{\"error\":\"RateNotFound\"}", typeof(RateNotFoundException)),
                (503, "[{\"error\":\"TooManyEnqueued\"}]", typeof(ServiceUnavaliableException)),
                (410, "[{\"error\":\"ApiDeprecated\",\"message\":\"m\"}]", typeof(ServerApiDeprecatedException)),
            };
            foreach (var (status, body, expected) in cases)
            {
                // The path holds both status and type name, for example
                // "/fail400WrongCredentialsException", so the three 400 rows don't overwrite one
                // another's reply.
                var path = "/fail" + status + expected.Name;
                // Each reply carries its own correlation id, so the check below shows the
                // exception took it from that response.
                _server.Reply(path, status, body, correlationId: "corr-" + status);
                // ThrowsAnyAsync accepts any BaseException subclass; the exact type is checked
                // next.
                var thrown = await Assert.ThrowsAnyAsync<BaseException>(() => _rest.PostRequestAsync<TokenResponse>(Url(path), new { a = 1 }, default));
                Assert.IsType(expected, thrown);
                Assert.Equal("corr-" + status, thrown.CorrelationId);
            }
            // Reuses the 410 path registered in the loop, now with GET, to check that the reply's
            // message field lands in Content.
            Assert.Equal("m", (await Assert.ThrowsAsync<ServerApiDeprecatedException>(
                () => _rest.GetRequestAsync<TokenResponse>(Url("/fail410ServerApiDeprecatedException"), default))).Content);
        }

        [Fact]
        public async Task RestService_gives_failures_in_a_row_one_group_id_until_a_request_succeeds()
        {
            _server.Reply("/ok", 200, "true");
            _server.Reply("/unauthorized", 401, "");
            _server.Reply("/broken", 500, "");

            // A 401 and then a 500, with no success between them, are expected to share one
            // non-empty GroupId.
            var first = await Assert.ThrowsAsync<UnauthorizedException>(() => _rest.GetRequestAsync<bool>(Url("/unauthorized"), default));
            var second = await Assert.ThrowsAsync<InternalServerException>(() => _rest.GetRequestAsync<bool>(Url("/broken"), default));
            Assert.NotEqual(Guid.Empty, first.GroupId);
            Assert.Equal(first.GroupId, second.GroupId);

            // A successful request ends the group, so the next failure must carry a different
            // GroupId.
            Assert.True(await _rest.GetRequestAsync<bool>(Url("/ok"), default));
            var afterSuccess = await Assert.ThrowsAsync<UnauthorizedException>(() => _rest.GetRequestAsync<bool>(Url("/unauthorized"), default));
            Assert.NotEqual(first.GroupId, afterSuccess.GroupId);
        }
    }

    /// <summary>An HTTP server on a free loopback port answering each path with a canned status and body.</summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Keyed by absolute request path. Reply writes it on the test thread and ServeAsync reads
        /// it on a pool thread, so both sides lock it.
        /// </summary>
        private readonly Dictionary<string, (int Status, string Body, string CorrelationId)> _replies =
            new Dictionary<string, (int, string, string)>();

        public LoopbackServer()
        {
            // Binding to port 0 lets the OS pick a free port; the probe is stopped at once so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            RootUrl = "http://127.0.0.1:" + port;
            // HttpListener prefixes must end in "/"; this one covers every path under the root.
            _listener.Prefixes.Add(RootUrl + "/");
            _listener.Start();
            // The serving loop is not awaited; it ends once the listener stops.
            Task.Run(ServeAsync);
        }

        public string RootUrl { get; }

        public void Reply(string path, int status, string body, string correlationId = null)
        {
            lock (_replies)
            {
                _replies[path] = (status, body, correlationId);
            }
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Stopping the listener makes the pending GetContextAsync throw; the filter then
                // ends the loop quietly, while a failure on a running listener still escapes.
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                (int Status, string Body, string CorrelationId) reply;
                lock (_replies)
                {
                    if (!_replies.TryGetValue(context.Request.Url.AbsolutePath, out reply))
                    {
                        // An unregistered path answers 599 with an empty body and no correlation
                        // header.
                        reply = (599, "", null);
                    }
                }
                context.Response.StatusCode = reply.Status;
                if (reply.CorrelationId != null)
                {
                    context.Response.Headers.Add("x-correlation-id", reply.CorrelationId);
                }
                // Null or empty bodies send neither bytes nor a content type, as for the 204 and
                // 401 replies.
                if (!string.IsNullOrEmpty(reply.Body))
                {
                    var bytes = Encoding.UTF8.GetBytes(reply.Body);
                    context.Response.ContentType = "application/json";
                    await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                }
                // Closing ends this response before the loop waits for the next request.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Stop clears IsListening and wakes the pending GetContextAsync, which ends
            // ServeAsync; Close then releases the listener.
            _listener.Stop();
            _listener.Close();
        }
    }

    internal class TestFxHttpClient : IFxHttpClient
    {
        private readonly HttpClient _client;

        public TestFxHttpClient(HttpClient client)
        {
            _client = client;
        }

        public HttpClient GetHttpClient() => _client;

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            _client.SendAsync(request, cancellationToken);
    }

    /// <summary>The project's client chain (FxHttpHandler, TimeoutHandler) over one shared socket handler.</summary>
    internal class TestClientCreator : AbstractFxHttpClientCreator
    {
        private readonly HttpMessageHandler _handler;

        public TestClientCreator(IBuildConfiguration buildConfiguration, HttpMessageHandler handler) : base(buildConfiguration)
        {
            _handler = handler;
        }

        /// <summary>
        /// Create(_handler) is the base class's client builder, so each call returns a new
        /// HttpClient over the same handler.
        /// </summary>
        public override IFxHttpClient Create() => new TestFxHttpClient(Create(_handler));
    }

    internal class TestClientCreatorSwitcher : IHttpClientCreatorSwitcher
    {
        private readonly IHttpClientCreator _creator;

        public TestClientCreatorSwitcher(IHttpClientCreator creator)
        {
            _creator = creator;
        }

        /// <summary>
        /// The url is ignored: every request gets the single test creator.
        /// </summary>
        public IHttpClientCreator GetAppropriateHttpClientCreator(string url) => _creator;
    }

    internal class NoWebExceptionAdapterCreator : IWebExceptionAdapterCreator
    {
        /// <summary>
        /// Every call throws NotSupportedException, so these tests provide no WebException adapter.
        /// </summary>
        public IWebExceptionAdapter Create(WebException webException) => throw new NotSupportedException();
    }

    internal class TestBuildVersionProvider : IBuildVersionProvider
    {
        /// <summary>
        /// Fixed build number and type handed to RestService.
        /// </summary>
        public string BuildNumber => "1";
        public string Type => "Android";
    }

    internal class TestSystemService : ISystemService
    {
        /// <summary>
        /// Fixed platform, locale, country and device id handed to RestService.
        /// </summary>
        public ClientPlatform Platform => ClientPlatform.Android;
        public string GetTwoLetterLocale() => "en";
        public string GetCountryCode() => "FI";
        public string GetDeviceId() => "device-1";
    }
}
