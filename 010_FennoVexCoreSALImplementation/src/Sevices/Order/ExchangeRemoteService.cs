/*
 * Talks to the exchange backend in two ways: REST calls that test, create, edit, remove and buy
 * exchange orders and manage the exchange transaction, and a SignalR hub connection that pushes
 * order book and purchase status updates. Creating and editing an order packs the rate, fiat
 * currency and wallet into the transfer address and posts a FundsTransfer to the account transfer
 * endpoint. InitWebSocketAsync must build the hub before SubscribeToUpdates starts it, joins the
 * currency pair group and optionally asks for a resync. A one-slot semaphore keeps init, subscribe
 * and unsubscribe from overlapping, and a closed connection re-subscribes by itself.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Abstraction.Sevices.Exchange;
using FennoVex.Core.SAL.Implementation.Helpers;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.AL.Abstraction;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Plugins.Network.Rest;
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using static MvvmCross.Localization.MvxLanguageBinder;

namespace FennoVex.Core.SAL.Implementation.Sevices.Order
{
    public class ExchangeRemoteService : BaseRemoteService, IExchangeRemoteService, IExchangeOrdersWebSocketService, IWebSocketService<ExchangeOrderDtosEventArgs>
    {
        /// <summary>
        /// Replaced on each InitWebSocketAsync and null until the first successful build; every hub
        /// operation below checks it under the semaphore.
        /// </summary>
        private HubConnection _hubConnection;

        /// <summary>
        /// Group name passed to the hub's "Join" call. It is derived from the crypto/fiat pair and
        /// set only after InitWebSocketAsync finishes without error.
        /// </summary>
        private string _currencyPair;

        /// <summary>
        /// Capacity of one: only one of init, subscribe and unsubscribe works on the hub connection
        /// at a time. This includes the re-subscribe started by a closed connection.
        /// </summary>
        private SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1,1);

        /// <summary>
        /// Raised for both hub messages. "update" fills OrderId and Orders, and "orderUpdate" fills
        /// OrderId and Status.
        /// </summary>
        public event EventHandler<ExchangeOrderDtosEventArgs> DataUpdated;

        public event EventHandler<ExchangeOrderDtosEventArgs> OnExceptionWasThrown;

        public ExchangeRemoteService(IRestService restService, ITokenService tokenService, IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider)
            : base(restService, tokenService, buildConfiguration, settingsProvider) { }

        /// <summary>
        /// Тест ордера для покупки
        /// </summary>
        public async Task<AdvanceCalculationData> TestOrderAsync(int orderId, decimal cryptoAmount, decimal rate, FeeDto feeDto, CurrencyCode cryptoCurrencyType, CurrencyCode fiatCurrencyType, CancellationToken ct)
        {
            // The fee fields are copied into the token below, so a missing fee is rejected before
            // any request is sent.
            if (feeDto == null)
            {
                throw new ArgumentNullException(nameof(feeDto));
            }

            var address = $"buy_{orderId}";
       
            // The fiat total: for example 0.5 crypto at rate 60000 gives 30000 in the fiat currency.
            var fiatTotal = cryptoAmount * rate;
            // The fee token is issued in the fiat currency with the BuyCrypto operation, and the
            // sum is the fiat total computed above.
            FundsTransfer transfer = new FundsTransfer
            {
                Code = fiatCurrencyType,
                Sum = fiatTotal,
                FeeToken = new ClientFeeToken() { Fee = feeDto.Fee, Signature = feeDto.Signature, ExpiresOn = feeDto.ExpiresOn, OperationType = Operations.BuyCrypto, Currency = fiatCurrencyType },
                TransferType = TransferTypes.ExchangeOrder

            };

            // The server's answer is read as AdvanceCalculationData. BuyOrderAsync uses the same
            // buy_{orderId} address against the account transfer endpoint.
            string url = $"{Utils.MakeUrl("v1/exchange", "buy/test")}/{address}";

            return await _restService.PostRequestAsync<AdvanceCalculationData>(url, transfer, ct, _tokenService.Token);
        }

        /// <summary>
        /// Создание ордера
        /// </summary>
        /// <param name="cryptoAmount">Сумма</param>
        /// <param name="rate">Курс</param>
        /// <param name="feeDto">Токен транзакции</param>
        /// <param name="cryptoCurrencyType">Тип криптовалюты</param>
        /// <param name="fiatCurrencyType">Фиатная валюта</param>
        /// <param name="walletId">Идентификатор кошелька</param>
        public async Task CreateOrderAsync(decimal cryptoAmount, decimal rate, FeeDto feeDto, CurrencyCode cryptoCurrencyType, CurrencyCode fiatCurrencyType, int walletId, CancellationToken ct)
        {
            if (feeDto == null)
            {
                throw new ArgumentNullException(nameof(feeDto));
            }

            // The address packs rate, fiat code and wallet id, separated by underscores. For
            // example, rate 60000.5 and wallet 7 give "60000.5_N_7", where N is the numeric value
            // of the fiat enum.
            var format = "{0}_{1}_{2}";
            // Invariant culture keeps the decimal point as "." whatever the device locale, so the
            // address holds "60000.5" and never "60000,5".
            var rateString = rate.ToString(CultureInfo.InvariantCulture);
            var address = String.Format(format, rateString, (int)fiatCurrencyType, walletId);

            await CreateExchangeOrderRequestAsync(cryptoAmount, address, cryptoCurrencyType, feeDto, ct);
        }


        /// <summary>
        /// Удалить ордер
        /// </summary>
        /// <param name="orderId">Идентификатор ордера</param>
        public async Task RemoveOrderAsync(int orderId, CancellationToken ct)
        {
            // If MakeUrl yields null, the request goes to an empty URL string instead of failing
            // here.
            var url = Utils.MakeUrl("v1/exchange", orderId.ToString()) ?? "";
            await _restService.DeleteRequestAsync(url, ct,_tokenService.Token);
        }


        /// <summary>
        /// Купить крипто с биржи
        /// </summary>
        /// <param name="orderId">Идентификатор ордера</param>
        /// <param name="fiatAmount">Сумма цены фиатной валюты за криптовалюту  в WalletDtoCurrency.Fiat выбранном кошельке,</param>
        /// <param name="feeDto">Токен транзакции</param>
        /// <param name="cryptoCurrency">Тип криптовалюты</param>
        public async Task BuyOrderAsync(int orderId, decimal fiatAmount, FeeDto feeDto, CurrencyCode cryptoCurrency, CancellationToken ct)
        {
            // Same buy_{orderId} address as TestOrderAsync, but posted to the account transfer
            // endpoint instead of the test endpoint.
            var address = $"buy_{orderId}";
            // The transfer carries the crypto currency code with fiatAmount as its sum. The fee
            // token is marked BuyCrypto in the crypto currency.
            FundsTransfer transfer = new FundsTransfer
            {
                Code = cryptoCurrency,
                Sum = fiatAmount,
                FeeToken = new ClientFeeToken() { Fee = feeDto.Fee, Signature = feeDto.Signature, ExpiresOn = feeDto.ExpiresOn, OperationType = Operations.BuyCrypto, Currency = cryptoCurrency },
                TransferType = TransferTypes.ExchangeOrder

            };

            string url = $"{Utils.MakeUrl("v1/account", "transfer")}/{address}";

            // The response body is read as object and discarded.
            await _restService.PostRequestAsync<object>(url, transfer, ct, _tokenService.Token);
        }


        /// <summary>
        /// Редактирование ордера
        /// </summary>
        /// <param name="orderId">Идентификатор ордера</param>
        /// <param name="cryptoAmount">Сумма</param>
        /// <param name="rate">Курс</param>
        /// <param name="cryptoCurrencyCode">Тип криптовалюты</param>
        /// <param name="fiatCurrencyType">Фиатная валюта</param>
        /// <param name="feeDto">Токен транзакции</param>
        /// <param name="walletId">Идентификатор кошелька</param>
        public async Task EditOrderAsync(int orderId, decimal cryptoAmount, decimal rate, CurrencyCode cryptoCurrencyCode, CurrencyCode fiatCurrencyType, FeeDto feeDto, int walletId, CancellationToken ct)
        {
            // Same layout as CreateOrderAsync, with an "edit" prefix and the order id first. For
            // example, order 42, rate 60000.5 and wallet 7 give "edit_42_60000.5_N_7".
            var format = "edit_{0}_{1}_{2}_{3}";
            var rateString = rate.ToString(CultureInfo.InvariantCulture);
            var address = String.Format(format, orderId, rateString, (int)fiatCurrencyType, walletId);
            // Editing reuses the create path, and only the address differs between the two.
            await CreateExchangeOrderRequestAsync(cryptoAmount, address, cryptoCurrencyCode, feeDto, ct);
        }

        /// <summary>
        /// Подписывает на обновления ордеров
        /// </summary>
        public async Task SubscribeToUpdates(bool resync = true)
        {
            // InitWebSocketAsync sets the pair only after it succeeds, so calling this method
            // before a successful init always throws here.
            if (string.IsNullOrWhiteSpace(_currencyPair))
            {
                throw new ArgumentNullException(nameof(_currencyPair), $"{nameof(_currencyPair)} can't be null, witespace or empty");
            }

            // Any HttpRequestException from starting, joining or resyncing is rethrown as
            // RemoteSyncException with a localized message. Other exceptions pass through
            // unchanged.
            try
            {
                await _semaphoreSlim.WaitAsync();
                if (_hubConnection != null)
                {
                    // The start must finish before Join and Resync, since hub invocations need a
                    // running connection.
                    await _hubConnection.StartAsync();
                    await _hubConnection.InvokeAsync("Join", _currencyPair);
                    if (resync)
                    {
                        // SendAsync does not wait for a server result, unlike the Join call made
                        // with InvokeAsync.
                        await _hubConnection.SendAsync("Resync");
                    }
                }
                else
                {
                    // Raised when InitWebSocketAsync has not yet built a hub.
                    throw new SignalRHubIsNotInitException(TextSource.GetText("SignarRHubMessage"));
                }
            }
            catch (HttpRequestException)
            {
                throw new RemoteSyncException(TextSource.GetText("BadRequest"));
            }
            finally
            {
                // Released on every path, including the throws above, so a failed subscribe does
                // not block later calls.
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Отписывает на обновления ордеров.
        /// </summary>
        public async Task UnsubscribeToUpdatesAsync()
        {
            try
            {
                await _semaphoreSlim.WaitAsync();
                if (_hubConnection != null)
                {
                    // Detached first so that stopping does not trigger HandleClosedEvent and
                    // immediately re-subscribe.
                    _hubConnection.Closed -= HandleClosedEvent;
                    // The connection object stays in place, so a later SubscribeToUpdates can
                    // start it again.
                    await _hubConnection.StopAsync();
                }
                else
                {
                    throw new SignalRHubIsNotInitException(TextSource.GetText("SignarRHubMessage"));
                }
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Создать заявку на обмен
        /// </summary>
        /// <param name="amount">Сумма</param>
        /// <param name="address">Адрес</param>
        /// <param name="cryptoCurrency">Тип крипто валюты</param>
        /// <param name="type">Тип перевода</param>
        private async Task CreateExchangeOrderRequestAsync(decimal amount, string address, CurrencyCode cryptoCurrency, FeeDto feeDto, CancellationToken ct, TransferTypes type = TransferTypes.ExchangeOrder)
        {
            // Unlike TestOrderAsync and BuyOrderAsync, this token gets only fee, signature and
            // expiry, and OperationType and Currency keep their defaults.
            FundsTransfer transfer = new FundsTransfer
            {
                Code = cryptoCurrency,
                Sum = amount,
                FeeToken = new ClientFeeToken() { Fee = feeDto.Fee, Signature = feeDto.Signature, ExpiresOn = feeDto.ExpiresOn },
                TransferType = type
            };

            string url = $"{Utils.MakeUrl("v1/account", "transfer")}/{address}";

            // Posts to v1/account/transfer/{address}, and the response is discarded.
            await _restService.PostRequestAsync<object>(url, transfer, ct, _tokenService.Token);
        }

        /// <summary>
        /// Инициалиирует вебсокет
        /// </summary>
        public async Task InitWebSocketAsync(CurrencyCode cryptoCurrency, CurrencyCode fiatCurrency)
        {

            try
            {
                await _semaphoreSlim.WaitAsync();
                // The token is captured once. The provider below returns this same value for every
                // connect and reconnect, so a later token change reaches the hub only after
                // another init.
                var authToken = _tokenService.Token;
                if (_hubConnection != null)
                {
                    // Unhooked before disposal so that closing the old connection does not start
                    // the reconnect handler against it.
                    _hubConnection.Closed -= HandleClosedEvent;
                    await _hubConnection.DisposeAsync();
                    _hubConnection = null;
                }
                // инициализируем хаб
                _hubConnection = new HubConnectionBuilder()
                        .WithUrl(_buildConfiguration.ExchangeServerHost + "/exchangehub", options =>
                            {
                                options.AccessTokenProvider = () => { return Task.FromResult(authToken); };
                            }
                        )
                        .Build();

                // подключаем хедлер закрытия соединения для переподключения
                _hubConnection.Closed += HandleClosedEvent;

                // отключаем ServerTimeout
                _hubConnection.ServerTimeout = TimeSpan.FromHours(1);

                // Handlers are registered here, before SubscribeToUpdates starts the connection,
                // so messages arriving right after the start reach them.
                _hubConnection.On<ExchangeOrderWrapper>("update", (orders) =>
                {
                    ProssessUpdatedData(orders);
                });

                _hubConnection.On<ExchangePurchaseOrderStatus>("orderUpdate", (data) =>
                {
                    ProssessPurchaseOrderStatus(data);
                });
            }
            catch (Exception)
            {
                // Any failure while disposing or building is reported as this one exception type,
                // and the original exception is not kept. The currency pair is then left as it
                // was.
                throw new SignalRHubIsNotInitException(TextSource.GetText("SignarRHubMessage"));
            }
            finally
            {
                _semaphoreSlim.Release();
            }

            // Runs only when the try block completes, since the catch always throws.
            _currencyPair = CurrencyPairConverter.Convert(cryptoCurrency, fiatCurrency);
        }

        /// <summary>
        /// Переподключение для сокета.
        /// </summary>
        /// <param name="exception">Исключение</param>
        private async Task HandleClosedEvent(Exception exception)
        {
            // Runs when the connection closes, except after an unsubscribe or re-init, which
            // detach it first. It re-subscribes without asking for a resync.
            await this.SubscribeToUpdates(false);
        }

        /// <summary>
        /// Обработка обновления данных.
        /// </summary>
        /// <param name="wrapper">Полученные ордера.</param>
        private void ProssessUpdatedData(ExchangeOrderWrapper wrapper)
        {
            // Orders are passed through as received, and Status is left at its default.
            ExchangeOrderDtosEventArgs data = new ExchangeOrderDtosEventArgs
            {
                OrderId = wrapper.OrderId,
                Orders = wrapper.Data
            };

            DataUpdated?.Invoke(this, data);
        }

        /// <summary>
        /// Обработка обновления данных статуса покупки ордера.
        /// </summary>
        /// <param name="data">Прешедше данные.</param>
        public void ProssessPurchaseOrderStatus(ExchangePurchaseOrderStatus data)
        {
            // Public, and raises the same DataUpdated event as the "update" handler, but with
            // Status set and Orders left unset.
            ExchangeOrderDtosEventArgs eventArgs = new ExchangeOrderDtosEventArgs
            {
                OrderId = data.OrderId,
                Status = data.Status
            };

            DataUpdated?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Получить пароль обмена
        /// </summary>
        public async Task<string> GetExchangePassword(CancellationToken ct)
        {
            var url = Utils.MakeUrl("v1/exchangeTransaction", "password") ?? "";
            // The response body is deserialized as a plain string.
            return await _restService.GetRequestAsync<string>(url, ct, _tokenService.Token);
        }

        /// <summary>
        /// Получить биржевую транзакцию
        /// </summary>
        public async Task<Trading> GetExchangeTransaction(CancellationToken ct)
        {
            var url = Utils.MakeUrl("v1/exchangeTransaction") ?? "";
            return await _restService.GetRequestAsync<Trading>(url, ct, _tokenService.Token);
        }


        /// <summary>
        /// Отменить транзакцию
        /// </summary>
        public async Task CancelExchangeTransaction(CancellationToken ct)
        {
            var url = Utils.MakeUrl("v1/exchangeTransaction") ?? "";
            // The URL carries no id, so the request is identified only by the endpoint and the
            // token.
            await _restService.DeleteRequestAsync(url, ct, _tokenService.Token);
        }

        /// <summary>
        /// Подтвердить покупку вручную
        /// </summary>
        public async Task ConfirmManuallyBuying(CancellationToken ct)
        {
            var url = Utils.MakeUrl("v1/exchange", "confirmManually");
            // Posts with a null body and no typed response.
            await _restService.PostRequestAsync(url, null, ct, _tokenService.Token);
        }
    }

}
