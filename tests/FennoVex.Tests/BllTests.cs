/*
 * Unit tests for the business-layer services. Each service is built directly with hand-written
 * fakes of the service access layer rather than through the container. The fakes record what the
 * service sends them, such as fee requests, the transfer request, token posts and socket
 * subscriptions, and they let the test push socket events. Each test can therefore check both the
 * outgoing calls and the results mapped back into business models. Currency codes cross the layer
 * through SalCurrencyMapper, which turns Currency.BTC into CurrencyCode.XBT. Members that a test
 * never reaches throw NotSupportedException or return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Implementation;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using FennoVex.Core.BLL.Implementation;
using FennoVex.Core.BLL.Implementation.Mappers;
using FennoVex.Core.BLL.Implementation.Services;
using FennoVex.Core.BLL.Implementation.Services.Exchange;
using FennoVex.Core.BLL.Implementation.Services.Transfer;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Exchange;
using FennoVex.Core.SAL.Abstraction.TransferGate;
using FennoVex.Core.SAL.Implementation.Sevices.Authorization;
using Xunit;
using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;
using SalDto = FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Tests
{
    public class BllTests
    {
        [Fact]
        public async Task FeeService_asks_the_fee_provider_of_the_currency_and_keeps_fee_expiry_and_signature_together()
        {
            var provider = new FakeRemoteServicesFactoryProvider();
            var service = new FeeService(provider, new SalCurrencyMapper());

            var outbound = await service.GetOutboundFeeAsync(TransferTypes.Blockchain, Currency.BTC);
            // The provider records the currency it was asked for and the fee type, so a BTC
            // blockchain transfer reaches it as XBT with TransferTypes.Blockchain.
            Assert.Equal((CurrencyCode.XBT, (object)TransferTypes.Blockchain), provider.Requests.Last());
            // Fee, expiry and signature come from one token and stay together in the result:
            // 0.0001, the fixed Expiry and "sig-Blockchain".
            Assert.Equal((0.0001m, FakeClientFeeRemoteService.Expiry, "sig-Blockchain"), (outbound.Fee, outbound.ExpiresOn, outbound.Signature));

            var inbound = await service.GetInboundFeeAsync(PurchaseTypes.Card, Currency.RUB);
            Assert.Equal((CurrencyCode.RUB, (object)PurchaseTypes.Card), provider.Requests.Last());
            // The signature is "sig-" plus the type's ToString, so it reads FundsFiat for the type
            // recorded as PurchaseTypes.Card.
            Assert.Equal("sig-FundsFiat", inbound.Signature);

            // Currency.Empty throws before any fee is requested, so the request count stays at the
            // two made above.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => service.GetOutboundFeeAsync(TransferTypes.Blockchain, Currency.Empty));
            Assert.Equal(2, provider.Requests.Count);
        }

        /// <summary>
        /// Each row gives the gateway named in the reply, the invoice delay in seconds, the
        /// provider expected to run, whether verification runs first, and the error expected
        /// instead of a handoff. PaynetEasy goes to PNE and RalnoTec to RalnoTec, and the Mapping
        /// variants verify first. Empty, unknown and missing gateways are declined with
        /// EmptyCurrencies, and a nonzero delay is declined with TokenTooEarly even for a known
        /// gateway.
        /// </summary>
        [Theory]
        [InlineData("PaynetEasy", 0, "PNE", false, null)]
        [InlineData("RalnoTec", 0, "RalnoTec", false, null)]
        [InlineData("PaynetEasyMapping", 0, "PNE", true, null)]
        [InlineData("RalnoTecMapping", 0, "RalnoTec", true, null)]
        [InlineData("", 0, null, false, FennoVexTransferErrors.EmptyCurrencies)]
        [InlineData("SomeOtherGateway", 0, null, false, FennoVexTransferErrors.EmptyCurrencies)]
        [InlineData("PaynetEasy", 5, null, false, FennoVexTransferErrors.TokenTooEarly)]
        [InlineData(null, 0, null, false, FennoVexTransferErrors.EmptyCurrencies)]
        public async Task TransferService_hands_the_transfer_to_the_invoice_gateway_or_declines_it(
            string gateway, int delaySeconds, string expectedProvider, bool verifies, FennoVexTransferErrors? declinedWith)
        {
            // The gate answers with the prepared reply whatever is sent to it and keeps the
            // request for inspection.
            var gate = new FakeTransferGate
            {
                Response = new SalDto.InitiateTransferResponseDto
                {
                    PaymentGateway = gateway,
                    // A null gateway row stands for a reply without invoice details.
                    InvoiceDetails = gateway == null ? null : new SalDto.InvoiceDetails { InvoiceId = "inv-1", Delay = TimeSpan.FromSeconds(delaySeconds) }
                }
            };
            // One list, shared by both providers and the verification callback, records the order
            // of calls.
            var calls = new List<string>();
            var pne = new RecordingTransferProvider("PNE", calls);
            var ralnoTec = new RecordingTransferProvider("RalnoTec", calls);
            var service = new TransferService(pne, ralnoTec, new TestSystemService(), gate, null, new SalCurrencyMapper());
            DeclinedTransferStatusModel declined = null;

            // Of the callbacks, the third captures a decline, and the last records "verification"
            // and completes at once.
            await service.ExecuteTransferAsync(
                new TransferModel { CardNumber = "4111 1111 1111 1111", Currency = Currency.RUB, Sum = 1000m, CurrencyCrypto = Currency.BTC, SumCrypto = 0.01m },
                _ => { }, _ => { }, d => declined = d, _ => { },
                _ => { calls.Add("verification"); return Task.CompletedTask; });

            // Spaces are removed from the card number before the request goes to the gate, and the
            // currencies go out as RUB and XBT, whatever the reply turns out to be.
            Assert.Equal("4111111111111111", gate.Purchase.Session.CardId);
            Assert.Equal((CurrencyCode.RUB, CurrencyCode.XBT), (gate.Purchase.SourceMoney.Code, gate.Purchase.TargetMoney.Code));
            if (declinedWith == null)
            {
                Assert.Null(declined);
                // When verification applies, it must run before the provider takes over.
                var expectedCalls = verifies ? new[] { "verification", expectedProvider } : new[] { expectedProvider };
                Assert.Equal(expectedCalls, calls);
                var details = (expectedProvider == "PNE" ? pne : ralnoTec).Details;
                // The chosen provider receives the gateway name and the invoice id as TxKey.
                Assert.Equal((gateway, "inv-1"), (details.PaymentGateway, details.TxKey));
            }
            else
            {
                // A declined transfer reaches neither provider. The decline carries the FennoVex
                // source, the error code and the invoice delay, which is zero when the reply has
                // no invoice details.
                Assert.Empty(calls);
                Assert.Equal((TransferErrorSource.FennoVexError, (int)declinedWith.Value, TimeSpan.FromSeconds(delaySeconds)),
                    (declined.ErrorSource, declined.ErrorCode, declined.Delay));
            }
        }

        [Fact]
        public async Task AuthorizationService_stores_the_token_on_sign_in_sends_the_device_key_with_the_pin_and_forgets_both_on_log_out()
        {
            var storage = new MemorySecureStorage();
            var rest = new FakeTokenRestService();
            // The real token service and access token provider run on the fake REST service and
            // the in-memory storage, so the test sees both the posted forms and what is stored.
            var tokens = new TokenService(rest, new RecordingErrorTracker(), new TestBuildConfiguration("http://127.0.0.1:9"),
                new AccessTokenProvider(storage, new RecordingErrorTracker()));
            var service = new AuthorizationService(tokens, storage, new TestSystemService());
            Assert.False(service.IsAuthorized);

            await service.LoginAuthorize("user@example.com", "secret1");
            Assert.True(service.IsAuthorized);
            // Sign-in posts a password grant to the root URL plus "token", form-encoded so "@"
            // becomes "%40".
            Assert.Equal(("http://127.0.0.1:9/token", "grant_type=password&username=user%40example.com&password=secret1"), rest.Requests.Last());

            service.LogOut();
            Assert.False(service.IsAuthorized);

            // The device key is seeded by hand here. The pin grant sends it together with the pin,
            // the device id and user id "user-1", which matches the UserId the fake returns.
            storage.Set("dkey", "device-key-1");
            await service.PinAuthorize("1234");
            Assert.True(service.IsAuthorized);
            Assert.Equal("grant_type=pin&pin=1234&dkey=device-key-1&deviceId=device-1&userid=user-1", rest.Requests.Last().Body);

            service.LogOut();
            Assert.False(service.IsAuthorized);
            // Logging out also deletes the stored device key.
            Assert.False(storage.TryGet("dkey", out _));
        }

        [Fact]
        public async Task ExchangeService_raises_the_socket_updates_as_order_and_status_events_until_stopped()
        {
            var socket = new FakeOrdersWebSocket();
            // The exchange REST service throws on every call, so this test exercises only the
            // socket path.
            var service = new ExchangeService(socket, new UnusedExchangeRemoteService(), new SalCurrencyMapper(), new SalFeeMapper(), new OrderMapper());
            var orders = new List<ExchangeOrderEventArgs>();
            var statuses = new List<ExchangePurchaseOrderStatusEventArgs>();
            var errors = new List<ExchangeOrderEventArgs>();
            service.OrdersUpdated += (_, e) => orders.Add(e);
            service.PurchaseOrderStatusUpdated += (_, e) => statuses.Add(e);
            service.OnExceptionWasThrown += (_, e) => errors.Add(e);

            await service.StartUpdateOrdersAsync(Currency.BTC, Currency.RUB);
            // Starting opens the socket for XBT and RUB and subscribes with resync.
            Assert.Equal((CurrencyCode.XBT, CurrencyCode.RUB, true), (socket.Crypto, socket.Fiat, socket.SubscribedWithResync));

            // An update carrying orders raises OrdersUpdated with the orders mapped one by one,
            // and raises no status event.
            socket.Raise(new SalDto.ExchangeOrderDtosEventArgs { OrderId = 7, Orders = new List<SalDto.ExchangeOrderDto> { new SalDto.ExchangeOrderDto { Id = 7, Uid = 3, Rate = 5000000m, Remainder = 0.2m } } });
            var order = Assert.Single(Assert.Single(orders).Orders);
            Assert.Equal((7, 7, 3, 5000000m, 0.2m), (orders[0].OrderId, order.Id, order.Uid, order.Rate, order.Remainder));
            Assert.Empty(statuses);

            // Updates carrying only a status raise PurchaseOrderStatusUpdated, with Success
            // reported as Finished; no order event follows.
            socket.Raise(new SalDto.ExchangeOrderDtosEventArgs { OrderId = 7, Status = SalDto.ExchangeOrderTransactionStatus.InProgress });
            socket.Raise(new SalDto.ExchangeOrderDtosEventArgs { OrderId = 7, Status = SalDto.ExchangeOrderTransactionStatus.Success });
            Assert.Equal(new ExchangeOrderTransactionStatus?[] { ExchangeOrderTransactionStatus.InProgress, ExchangeOrderTransactionStatus.Finished },
                statuses.Select(s => s.Status));
            Assert.Single(orders);

            var failure = new HttpRequestException("socket closed");
            // Socket errors are forwarded with the same exception instance.
            socket.RaiseError(new SalDto.ExchangeOrderDtosEventArgs { Error = failure });
            Assert.Same(failure, Assert.Single(errors).Error);

            // After stopping, the service unsubscribes and no longer reacts: an update with both
            // orders and a status, plus another error, leave the counts at 1, 2 and 1.
            await service.StopUpdateOrdersAsync();
            Assert.True(socket.Unsubscribed);
            socket.Raise(new SalDto.ExchangeOrderDtosEventArgs { OrderId = 8, Orders = new List<SalDto.ExchangeOrderDto>(), Status = SalDto.ExchangeOrderTransactionStatus.InProgress });
            socket.RaiseError(new SalDto.ExchangeOrderDtosEventArgs { Error = failure });
            Assert.Equal((1, 2, 1), (orders.Count, statuses.Count, errors.Count));
        }
    }

    #region Fakes of the SAL

    internal class FakeRemoteServicesFactoryProvider : IRemoteServicesFactoryProvider
    {
        /// <summary>
        /// One list shared by every factory handed out, with one entry per fee request holding the
        /// currency given to Provide and the fee type.
        /// </summary>
        public List<(CurrencyCode Currency, object Type)> Requests { get; } = new List<(CurrencyCode, object)>();

        /// <summary>
        /// Returns a new factory on each call; its fee service adds to Requests only when a fee is
        /// actually requested.
        /// </summary>
        public IRemoteServicesFactory Provide(CurrencyCode currentCurrency) =>
            new FakeRemoteServicesFactory(new FakeClientFeeRemoteService(type => Requests.Add((currentCurrency, type))));
    }

    internal class FakeRemoteServicesFactory : IRemoteServicesFactory
    {
        public FakeRemoteServicesFactory(IClientFeeRemoteService clientFeeProvider)
        {
            ClientFeeProvider = clientFeeProvider;
        }

        /// <summary>
        /// Only the fee provider is wired; the other services return null.
        /// </summary>
        public IBalanceRemoteService BalanceRemoteService => null;
        public IFundsSendingRemoteService FundsSendingRemoteService => null;
        public IRecentAddressRemoteService RecentAddressRemoteService => null;
        public ISystemStatusRemoteService SystemStatusRemoteService => null;
        public IClientFeeRemoteService ClientFeeProvider { get; }
        public IReserveRemoteService ReserveRemoteService => null;
        public ITransactionsHistoryRemoteService TransactionsHistoryRemoteService => null;
    }

    internal class FakeClientFeeRemoteService : IClientFeeRemoteService
    {
        public static readonly DateTime Expiry = new DateTime(2030, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        private readonly Action<object> _onRequest;

        public FakeClientFeeRemoteService(Action<object> onRequest)
        {
            _onRequest = onRequest;
        }

        /// <summary>
        /// Inbound fees are 25 and outbound fees 0.0001, and each signature is "sig-" followed by
        /// the type's name.
        /// </summary>
        public Task<ClientFeeToken> GetInboundFeeToken(PurchaseTypes type) => Token(type, 25m);

        public Task<ClientFeeToken> GetOutboundFeeToken(TransferTypes type) => Token(type, 0.0001m);

        /// <summary>
        /// The type is taken as object so that one method serves both PurchaseTypes and
        /// TransferTypes.
        /// </summary>
        private Task<ClientFeeToken> Token(object type, decimal fee)
        {
            _onRequest(type);
            return Task.FromResult(new ClientFeeToken { Fee = fee, ExpiresOn = Expiry, Signature = "sig-" + type });
        }
    }

    internal class FakeTransferGate : ITransferGate
    {
        public SalDto.InitiateTransferResponseDto Response { get; set; }
        public FundsPurchase Purchase { get; private set; }

        public Task<SalDto.InitiateTransferResponseDto> InitiateTransferAsync(FundsPurchase cardDeposit)
        {
            // Keeps the last request so the test can read the card id and currencies after the
            // call.
            Purchase = cardDeposit;
            return Task.FromResult(Response);
        }

        public Task PurchaseFeedback(FundsPurchase cardDeposit) => throw new NotSupportedException();
    }

    /// <summary>
    /// Implements both provider interfaces so one class can serve as PNE and as RalnoTec, told
    /// apart by the name it writes to the shared list.
    /// </summary>
    internal class RecordingTransferProvider : ITransferServicePNE, ITransferServiceRalnoTec
    {
        private readonly string _name;
        private readonly List<string> _calls;

        public RecordingTransferProvider(string name, List<string> calls)
        {
            _name = name;
            _calls = calls;
        }

        public InitiateInvoiceDetails Details { get; private set; }

        public Task ExecuteTransferAsync(TransferModel transferModel, InitiateInvoiceDetails initiateInvoiceDetails,
            Action<RedirectTransferStatusModel> redirectStatusCallback, Action<ApprovedTransferStatusModel> approvedStatusCallback,
            Action<DeclinedTransferStatusModel> declinedStatusCallback, Action<TransferErrorModel> transferErrorCallback)
        {
            _calls.Add(_name);
            // Keeps the invoice details passed by the transfer service so the test can check the
            // gateway and TxKey.
            Details = initiateInvoiceDetails;
            return Task.CompletedTask;
        }

        public void ContinueStatusChecking() => throw new NotSupportedException();
        public void StopTransfer() => throw new NotSupportedException();
        /// <summary>
        /// Returns 0 and false; only ExecuteTransferAsync is expected to be called.
        /// </summary>
        public int ScheduleClosingIntervalMs => 0;
        public bool IsTransactionInProcess => false;
    }

    /// <summary>Answers every POST with a token reply and records what was posted where.</summary>
    internal class FakeTokenRestService : IRestService
    {
        public List<(string Url, object Body)> Requests { get; } = new List<(string, object)>();

        /// <summary>
        /// The message event has empty accessors, so subscribing is accepted and nothing is ever
        /// raised.
        /// </summary>
        public event EventHandler<RestMessageEventArgs> RestMessageEvent { add { } remove { } }

        public Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct)
        {
            Requests.Add((url, data));
            // Each reply numbers its token by the request count ("token-1", "token-2") and carries
            // UserId "user-1"; the cast requires T to be TokenResponse or one of its base types.
            object reply = new SalDto.TokenResponse { Token = "token-" + Requests.Count, UserId = "user-1" };
            return Task.FromResult((T)reply);
        }

        /// <summary>
        /// Only the three-argument POST without an auth token is expected to be used, and every
        /// other call throws.
        /// </summary>
        public Task<T> GetRequestAsync<T>(string url, CancellationToken ct) => throw new NotSupportedException();
        public Task<T> GetRequestAsync<T>(string url, CancellationToken ct = default, string authToken = null) => throw new NotSupportedException();
        public Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct, string authToken) => throw new NotSupportedException();
        public Task<T> DeleteRequestAsync<T>(string url, CancellationToken ct) => throw new NotSupportedException();
        public Task<T> DeleteRequestAsync<T>(string url, CancellationToken ct, string authToken) => throw new NotSupportedException();
        public Task<HttpResponseMessage> GetRequestAsync(string url, CancellationToken ct) => throw new NotSupportedException();
        public Task<HttpResponseMessage> GetRequestAsync(string url, CancellationToken ct, string authToken) => throw new NotSupportedException();
        public Task<HttpResponseMessage> DeleteRequestAsync(string url, CancellationToken ct) => throw new NotSupportedException();
        public Task<HttpResponseMessage> DeleteRequestAsync(string url, CancellationToken ct, string authToken) => throw new NotSupportedException();
        public Task<HttpResponseMessage> PostRequestAsync(string url, object data, CancellationToken ct) => throw new NotSupportedException();
        public Task<HttpResponseMessage> PostRequestAsync(string url, object data, CancellationToken ct, string authToken) => throw new NotSupportedException();
    }

    internal class FakeOrdersWebSocket : IExchangeOrdersWebSocketService
    {
        public CurrencyCode Crypto { get; private set; }
        public CurrencyCode Fiat { get; private set; }
        /// <summary>
        /// Nullable, so a socket that was never subscribed shows null rather than false.
        /// </summary>
        public bool? SubscribedWithResync { get; private set; }
        public bool Unsubscribed { get; private set; }

        public event EventHandler<SalDto.ExchangeOrderDtosEventArgs> DataUpdated;
        public event EventHandler<SalDto.ExchangeOrderDtosEventArgs> OnExceptionWasThrown;

        /// <summary>
        /// Raise and RaiseError fire the events synchronously and only to current subscribers, so a
        /// service that has detached sees nothing.
        /// </summary>
        public void Raise(SalDto.ExchangeOrderDtosEventArgs args) => DataUpdated?.Invoke(this, args);
        public void RaiseError(SalDto.ExchangeOrderDtosEventArgs args) => OnExceptionWasThrown?.Invoke(this, args);

        /// <summary>
        /// Records the currency pair the service opens the socket with.
        /// </summary>
        public Task InitWebSocketAsync(CurrencyCode cryptoCurrency, CurrencyCode fiatCurrency)
        {
            (Crypto, Fiat) = (cryptoCurrency, fiatCurrency);
            return Task.CompletedTask;
        }

        public Task SubscribeToUpdates(bool resync = true)
        {
            SubscribedWithResync = resync;
            return Task.CompletedTask;
        }

        public Task UnsubscribeToUpdatesAsync()
        {
            Unsubscribed = true;
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Every member throws, so any call here would fail the exchange test, which uses only the
    /// socket.
    /// </summary>
    internal class UnusedExchangeRemoteService : IExchangeRemoteService
    {
        public Task<AdvanceCalculationData> TestOrderAsync(int orderId, decimal cryptoAmount, decimal rate, SalDto.FeeDto feeDto, CurrencyCode cryptoCurrencyType, CurrencyCode fiatCurrencyType, CancellationToken ct) => throw new NotSupportedException();
        public Task CreateOrderAsync(decimal cryptoAmount, decimal rate, SalDto.FeeDto feeDto, CurrencyCode cryptoCurrencyType, CurrencyCode fiatCurrencyType, int walletId, CancellationToken ct) => throw new NotSupportedException();
        public Task EditOrderAsync(int orderId, decimal cryptoAmount, decimal rate, CurrencyCode cryptoCurrencyCode, CurrencyCode fiatCurrencyType, SalDto.FeeDto feeDto, int walletId, CancellationToken ct) => throw new NotSupportedException();
        public Task BuyOrderAsync(int orderId, decimal cryptoAmount, SalDto.FeeDto feeDto, CurrencyCode cryptoCurrency, CancellationToken ct) => throw new NotSupportedException();
        public Task RemoveOrderAsync(int orderId, CancellationToken ct) => throw new NotSupportedException();
        public Task<string> GetExchangePassword(CancellationToken ct) => throw new NotSupportedException();
        public Task<Trading> GetExchangeTransaction(CancellationToken ct) => throw new NotSupportedException();
        public Task CancelExchangeTransaction(CancellationToken ct) => throw new NotSupportedException();
        public Task ConfirmManuallyBuying(CancellationToken ct) => throw new NotSupportedException();
    }

    #endregion
}
