/*
 * Sends GET, POST and DELETE calls to the backend through an HTTP client chosen per URL, and turns
 * every non-success status into a typed exception. Each public overload leads to
 * MakeRequestInternal. That method checks reachability, sets headers, builds and sends the
 * request, then maps the status code and the server's error code to an exception. MakeRequest<T>
 * adds body conversion on top of it. Server-access failures share a group id across a run of
 * consecutive failures, tracked by a success flag and the last group id. A 200 response carrying a
 * client fee header also raises RestMessageEvent.
 */
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Exceptions.Authorization;
using FennoVex.Core.SAL.Abstraction.Exceptions.Bitcoin;
using FennoVex.Core.SAL.Abstraction.Exceptions.WebException;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction;
using Microsoft.AspNetCore.SignalR.Client;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Plugins.Network.Reachability;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Linq;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.Common;
using FennoVex.Core.AL.Abstraction;
using MvvmCross.Localization;
using System.Diagnostics;
using System.Linq;

namespace FennoVex.Core.SAL.Implementation.Rest
{
    public class RestService : BaseService, IRestService
    {
        /// <summary>
        /// Used only to stamp the current UTC time into the invalid-recipient message:
        /// day/month/two-digit year, then the time down to hundredths of a second.
        /// </summary>
        private const string dateFormat = "dd/MM/yy HH:mm:ss.ff";
        private readonly IMvxJsonConverter _jsonConverter;
        private readonly IBuildVersionProvider _versionProvider;
        private IMvxReachability _reachability;
        private ISystemService _systemService;
        /// <summary>
        /// Starts true, so the very first failure opens a new exception group. Each 200 or 204
        /// response sets it back to true, and SetGroupIdException sets it false.
        /// </summary>
        private bool _wasPreviousRequestSuccessful = true;
        /// <summary>
        /// Group id shared by all grouped server-access exceptions thrown since the last successful
        /// response.
        /// </summary>
        private Guid LastServerAccessExceptionsGroupId;
        private IHttpClientCreatorSwitcher _httpClientSwitcher;
        private IWebExceptionAdapterCreator _webExceptionAdapterCreator;
        /// <summary>
        /// Raised only after a 200 response whose content headers carry a non-empty clientfee
        /// value.
        /// </summary>
        public event EventHandler<RestMessageEventArgs> RestMessageEvent;

        public RestService(IMvxMessenger mvxMessenger,
            IMvxReachability mvxReachability,
            IMvxJsonConverter mvxJsonConverter,
            IBuildVersionProvider versionProvider,
            ISystemService systemService,
            IWebExceptionAdapterCreator webExceptionAdapterCreator,
            IHttpClientCreatorSwitcher httpClientSwitcher,
            IBuildConfiguration buildConfiguration)
            : base(mvxMessenger, buildConfiguration)
        {
            _reachability = mvxReachability;
            _jsonConverter = mvxJsonConverter;
            _versionProvider = versionProvider;
            _systemService = systemService;
            _webExceptionAdapterCreator = webExceptionAdapterCreator;
            _httpClientSwitcher = httpClientSwitcher;
        }

        #region Interface Implementation
        /// <summary>
        /// The generic overloads return the converted body, and the HttpResponseMessage overloads
        /// below return the raw response. Both kinds pass through the same status handling, so
        /// callers only ever receive a 200 or 204 response or an exception.
        /// </summary>
        public Task<T> GetRequestAsync<T>(string url, CancellationToken ct)
        {
            return MakeRequest<T>(url, "GET", ct, null);
        }

        public Task<T> GetRequestAsync<T>(string url, CancellationToken ct, string authToken)
        {
            return MakeRequest<T>(url, "GET", ct, authToken);
        }

        public Task<T> DeleteRequestAsync<T>(string url, CancellationToken ct)
        {
            return MakeRequest<T>(url, "DELETE", ct, null);
        }

        public Task<T> DeleteRequestAsync<T>(string url, CancellationToken ct, string authToken)
        {
            return MakeRequest<T>(url, "DELETE", ct, authToken);
        }

        /// <summary>
        /// data may be a string (sent as text/plain), an array of byte arrays (sent as multipart
        /// form data) or any other object (serialized to JSON). Null sends an empty JSON body.
        /// </summary>
        public Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct)
        {
            return MakeRequest<T>(url, "POST", ct, null, data);
        }

        public Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct, string authToken)
        {
            return MakeRequest<T>(url, "POST", ct, authToken, data);
        }

        public Task<HttpResponseMessage> GetRequestAsync(string url, CancellationToken ct)
        {
            return MakeRequestInternal(url, "GET", ct, null);
        }

        public Task<HttpResponseMessage> GetRequestAsync(string url, CancellationToken ct, string authToken)
        {
            return MakeRequestInternal(url, "GET", ct, authToken);
        }

        public Task<HttpResponseMessage> DeleteRequestAsync(string url, CancellationToken ct)
        {
            return MakeRequestInternal(url, "DELETE", ct, null);
        }

        public Task<HttpResponseMessage> DeleteRequestAsync(string url, CancellationToken ct, string authToken)
        {
            return MakeRequestInternal(url, "DELETE", ct, authToken);
        }

        public Task<HttpResponseMessage> PostRequestAsync(string url, object data, CancellationToken ct)
        {
            return MakeRequestInternal(url, "POST", ct, null, data);
        }

        public Task<HttpResponseMessage> PostRequestAsync(string url, object data, CancellationToken ct, string authToken)
        {
            return MakeRequestInternal(url, "POST", ct, authToken, data);
        }
        #endregion

        #region Additional Methods
        /// <summary>
        /// Returns the response only for 200 or 204. A failed reachability check, a timeout, a
        /// transport error or any other status ends in an exception, and the optional data is only
        /// used by POST.
        /// </summary>
        private async Task<HttpResponseMessage> MakeRequestInternal(string url, string verb, CancellationToken ct, string token, object data = null)
        {
            HttpResponseMessage response = null;
            try
            {
                // Reachability is checked against the configured root URL, not the request URL, so
                // a request to another host still depends on the root being reachable.
                if (!_reachability.IsHostReachable(_buildConfiguration.RootUrl))
                {
                    GenerateNetworkIsUncreachableException();
                }
                Mvx.Trace("Making request: " + url);

                // The switcher picks a client creator from the request URL, and a new client
                // wrapper is created per call. Headers are set on it before any request is sent.
                var httpClientCreator = _httpClientSwitcher.GetAppropriateHttpClientCreator(url);
                var httpClient = httpClientCreator.Create();

                SetHttpHeaders(httpClient.GetHttpClient(), token);

                switch (verb)
                {
                    case "GET":
                        var requestGet = InitializeRequestMessage(HttpMethod.Get, url);
                        response = await httpClient.SendAsync(requestGet, ct);
                        break;
                    case "POST":
                        // When data is null, this empty UTF-8 application/json string is what gets
                        // posted.
                        var stringContent = "";
                        var _mediaType = "application/json";
                        HttpContent content = new StringContent(stringContent, Encoding.UTF8, _mediaType);
                        if (data != null)
                        {
                            // Each byte array becomes one form part named upfile, with file names
                            // numbered from one. For example, three arrays give parts
                            // attachment1.jpg, attachment2.jpg and attachment3.jpg.
                            if (data is byte[][])
                            {
                                var multipartContent = new MultipartFormDataContent();
                                var byteArrayContents = (from byte[] x in (byte[][])data select new ByteArrayContent(x)).ToArray();
                                for (int i = 0; i < byteArrayContents.Length; i++)
                                {
                                    multipartContent.Add(byteArrayContents[i], "upfile", "attachment" + (i + 1) + ".jpg");
                                }
                                content = multipartContent;
                                _mediaType = "multipart/form-data";
                            }
                            else
                            {
                                // A string is posted unchanged as text/plain. Any other object is
                                // serialized to JSON with the injected converter and keeps the
                                // application/json media type.
                                if (data is string)
                                {
                                    stringContent = data as string;
                                    _mediaType = "text/plain";
                                }
                                else
                                {
                                    stringContent = _jsonConverter.SerializeObject(data);
                                }
                                content = new StringContent(stringContent, Encoding.UTF8, _mediaType);
                            }
                        }
                        var requestPost = InitializeRequestMessage(HttpMethod.Post, url);
                        requestPost.Content = content;
                        response = await httpClient.SendAsync(requestPost, ct);
                        break;
                    case "DELETE":
                        var requestDelete = InitializeRequestMessage(HttpMethod.Delete, url);
                        response = await httpClient.SendAsync(requestDelete, ct);
                        break;
                }
            }
            catch (NetworkIsUnreachableException e)
            {
                // The reachability helper already grouped this exception and cleared the success
                // flag, so stamping it again here keeps the same group id.
                throw SetGroupIdException(e);
            }
            catch (TimeoutException e)
            {
                // A timeout surfaces as ServerUnavailableException, with the original
                // TimeoutException kept as the inner exception.
                var exception = new ServerUnavailableException(TextSource.GetText("ServerUnavailable"), e);
                throw SetGroupIdException(exception);
            }
            catch (HttpRequestException e)
            {
                // A trust failure reported through an inner WebException becomes
                // ServerTrustFailureException, and every other transport failure is reported as an
                // unreachable network. Both helpers throw, so control never falls through to the
                // status handling with no response.
                if (e.InnerException is WebException &&
                    _webExceptionAdapterCreator.Create((WebException)e.InnerException).Status == WebExceptionAdaptingStatus.TrustFailure)
                {
                    GenerateServerTrustFailureException();
                }
                GenerateNetworkIsUncreachableException();
            }

            // The correlation id is the first x-correlation-id header value when present, else
            // null. It is attached to the typed exceptions thrown below.
            string correlationId = null;
            HttpResponseHeaders headers = response.Headers;
            if (headers.Contains("x-correlation-id"))
            {
                correlationId = headers.GetValues("x-correlation-id").First();
            }
            var status = response.StatusCode;
            switch (status)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.NoContent:
                    // Only these two statuses mark the request as successful, so the next grouped
                    // failure starts a new group id.
                    _wasPreviousRequestSuccessful = true;
                    if (status == HttpStatusCode.OK)
                    {
                        OnRestMessageEvent(response);
                    }
                    return response;
                // Unauthorized and InternalServerError, like the transport failures, take part in
                // grouping. The body-specific exceptions below are thrown without a group id and
                // leave the success flag unchanged.
                case HttpStatusCode.Unauthorized:
                    var exception = new UnauthorizedException(TextSource.GetText(response.StatusCode.ToString()), correlationId);
                    throw SetGroupIdException(exception);
                case HttpStatusCode.NotFound:
                    // A 404 body is read as one error object, and its error code picks the
                    // exception. An unknown or missing code falls back to RemoteSyncException with
                    // an empty message.
                    var contentNotFound = await response.Content.ReadAsStringAsync();
                    ErrorModel errorNotFound = ParseError(contentNotFound);
                    if (errorNotFound != null)
                    {
                        if (errorNotFound.Error == "RateNotFound")
                        {
                            throw new RateNotFoundException(TextSource.GetText("RateNotFound"), correlationId);
                        }
                        else if (errorNotFound.Error == "TransferInvalidRecipient")
                        {
                            // The localized text is a format string whose first placeholder
                            // receives the current UTC time rendered with dateFormat.
                            throw new TransferInvalidRecipientException(string.Format(TextSource.GetText("TransferInvalidRecipientError"), DateTime.UtcNow.ToString(dateFormat)), correlationId);
                        }
                        else if (errorNotFound.Error == "NewsNotFound")
                        {
                            throw new NewsNotFoundExeption(TextSource.GetText("NewsNotFound"), correlationId);
                        }
                    }
                    throw new RemoteSyncException(string.Empty, correlationId);
            case HttpStatusCode.BadRequest:
                // A 400 body is matched on a single error code. The three device and PIN codes
                // keep the parsed error on the RemoteSyncException, and any code not listed here
                // ends in RemoteSyncException with an empty message.
                var content = await response.Content.ReadAsStringAsync();
                ErrorModel error = ParseError(content);
                if (error != null)
                {
                    if (error.Error == "InvalidClientFeeToken")
                    {
                        throw new FeeErrorException(correlationId);
                    }
                    else if (error.Error == "InvalidOrderState")
                    {
                        throw new InvalidOrderStateException(correlationId);
                    }
                    else if (error.Error == "unregisteredDevice" || error.Error == "invalid_pin" || error.Error == "pinLocked")
                    {
                        throw new RemoteSyncException(TextSource.GetText(error.Error), error, correlationId);
                    }
                    else if (error.Error == "TooOften")
                    {
                        throw new TooOftenException(TextSource.GetText("TooOften"), correlationId);
                    }
                    else if (error.Error == "UserAlreadyExists")
                    {
                        throw new UserAlreadyExistsException(string.Empty, correlationId);
                    }
                    else if (error.Error == "InvalidSmsCode")
                    {
                        throw new InvalidSmsCodeException(TextSource.GetText("InvalidSmsCode"), correlationId);
                    }
                    else if (error.Error == "PhoneAlreadyExist")
                    {
                        throw new PhoneAlreadyExistException(TextSource.GetText("PhoneAlreadyExist"), correlationId);
                    }
                    else if (error.Error == "ForgotPasswordUserNotFound")
                    {
                        throw new ForgotPasswordUserNotFoundException(TextSource.GetText("EmailNotExist"), correlationId);
                    }
                    else if (error.Error == "WrongTransactionStatus")
                    {
                        throw new WrongTransactionStatusException(correlationId);
                    }
                    else if (error.Error == "ReferralCodeNotExists")
                    {
                        throw new ReferralCodeNotExistsException(string.Empty, correlationId);
                    }
                    else if (error.Error == "InvalidFxRateToken")
                    {
                        // The default branch handles InvalidFxRateToken too, so it maps to
                        // ServiceUnavaliableException both under 400 and under any unlisted
                        // status.
                        throw new ServiceUnavaliableException(TextSource.GetText("InvalidFxRateToken"), correlationId);
                    }
                    else if (error.Error == "invalid_grant")
                    {
                        throw new WrongCredentialsException(string.Empty, correlationId);
                    }
                    else if (error.Error == "TransferInvalidAmount")
                    {
                        throw new IncorrectAmountException(string.Empty, correlationId);
                    }
                    else if (error.Error == "DeviceKeyNotFound")
                    {
                        // DeviceKeyNotFound arrives as 400 but is reported as an unauthorized
                        // error.
                        throw new UnauthorizedException(TextSource.GetText("Unauthorized"), correlationId);
                    }
                        else if (error.Error == "DepositInvalidAmount")
                        {
                            throw new DepositInvalidAmountException(TextSource.GetText("DepositInvalidAmount"), correlationId);
                        }
                        else if (error.Error == "BtcReserveNotMet")
                        {
                            // Under 400, BtcReserveNotMet reuses DepositInvalidAmountException.
                            // Under 503 the same code maps to ServiceUnavaliableException.
                            throw new DepositInvalidAmountException(TextSource.GetText("BtcReserveNotMet"), correlationId);
                        }
                    }
                    throw new RemoteSyncException(string.Empty, correlationId);
                case HttpStatusCode.ServiceUnavailable:
                    // 503 and 410 bodies are parsed as a list of error objects, and only the first
                    // entry is examined. An empty list, a null result or an unlisted code leads to
                    // the fallback exception.
                    var contentServiceUnavailable = await response.Content.ReadAsStringAsync();
                    var errors = ParseErrors(contentServiceUnavailable);
                    if (errors != null && errors.Count > 0)
                    {
                        ErrorModel errorServiceUnavailable = errors[0];
                        if (errorServiceUnavailable.Error == "RateDeviationExceeded")
                        {
                            throw new ServiceUnavaliableException(TextSource.GetText("RateDeviationExceeded"), correlationId);
                        }
                        if (errorServiceUnavailable.Error == "BtcReserveNotMet")
                        {
                            throw new ServiceUnavaliableException(TextSource.GetText("BtcReserveNotMet"), correlationId);
                        }
                        if (errorServiceUnavailable.Error == "TooManyEnqueued")
                        {
                            throw new ServiceUnavaliableException(TextSource.GetText("TooManyEnqueued"), correlationId);
                        }
                    }
                    throw new RemoteSyncException(string.Empty, correlationId);
                case HttpStatusCode.InternalServerError:
                    var exceptionInternalServerError = new InternalServerException(TextSource.GetText(response.StatusCode.ToString()), correlationId);
                    throw SetGroupIdException(exceptionInternalServerError);
                case HttpStatusCode.Gone:
                    var contentErrorItems = await response.Content.ReadAsStringAsync();
                    var errorItems = ParseErrors(contentErrorItems);
                    if (errorItems != null && errorItems.Count > 0)
                    {
                        var errorItem = errorItems[0];
                        if (errorItem.Error == "ApiDeprecated")
                        {
                            // The helper always throws, using the server-supplied message rather
                            // than localized text, so this path never reaches the
                            // ArgumentException below.
                            GenerateServerApiDeprecatedException(errorItem, correlationId);
                        }
                        else if (errorItem.Error == "ServerDisabled")
                        {
                            var exceptionServerDisabled = new ServerDisabledException(string.Empty, correlationId);
                            throw SetGroupIdException(exceptionServerDisabled);
                        }
                    }
                    // Reached for a 410 with no error items or an unknown first code. The
                    // correlation id goes in as the ArgumentException's parameter-name argument.
                    throw new ArgumentException("Unknown server response format", correlationId);
                default:
                    // Any other status, such as 403, 409 or 502, parses one error object. An
                    // unlisted code yields a RemoteSyncException whose message is the localized
                    // text for that code. No code at all yields text looked up by the status name,
                    // for example Forbidden for 403.
                    var contentDefault = await response.Content.ReadAsStringAsync();
                    ErrorModel errorDefault = ParseError(contentDefault);
                    if (errorDefault != null)
                    {
                        if (errorDefault.Error == "RegistrationNotAllowed")
                        {
                            throw new RegistrationNotAllowedException(response.StatusCode.ToString(), errorDefault, correlationId);
                        }
                        else if (errorDefault.Error == "InvalidSmsCode")
                        {
                            throw new InvalidSmsCodeException(TextSource.GetText("InvalidSmsCode"), correlationId);
                        }
                        else if (errorDefault.Error == "MaxSmsVerificationAttemptsExceeded")
                        {
                            throw new PhoneNumberVerificationCodeAttemptsExceededException(TextSource.GetText("LimitOfAttemptsExceeded"), correlationId);
                        }
                        else if (errorDefault.Error == "AlreadyRegistered")
                        {
                            throw new UserAlreadyExistsException(correlationId);
                        }
                        else if (errorDefault.Error == "InvalidFxRateToken")
                        {
                            throw new ServiceUnavaliableException(TextSource.GetText("InvalidFxRateToken"), correlationId);
                        }
                        else if (errorDefault?.Error != null)
                        {
                            throw new RemoteSyncException(TextSource.GetText(errorDefault.Error), errorDefault, correlationId);
                        }
                    }
                    throw new RemoteSyncException(TextSource.GetText(response.StatusCode.ToString()), correlationId);
            }
        }

        /// <summary>
        /// Throws unconditionally. It is declared void so callers can use it as a plain statement.
        /// </summary>
        private void GenerateNetworkIsUncreachableException()
        {
            var exception = new NetworkIsUnreachableException();
            throw SetGroupIdException(exception);
        }

        private void GenerateServerApiDeprecatedException(ErrorModel error, string correlationId)
        {
            var exception = new ServerApiDeprecatedException(error.Message, correlationId);
            throw SetGroupIdException(exception);
        }

        private void GenerateServerTrustFailureException()
        {
            var exception = new ServerTrustFailureException();
            throw SetGroupIdException(exception);
        }

        /// <summary>
        /// Every request gets a 100-second timeout, attached to the message through SetTimeout.
        /// </summary>
        private HttpRequestMessage InitializeRequestMessage(HttpMethod method, string url)
        {
            var requestMessage = new HttpRequestMessage(method, url);
            requestMessage.SetTimeout(TimeSpan.FromSeconds(100));
            return requestMessage;
        }

        /// <summary>
        /// Returns the exception so callers can write throw SetGroupIdException(...). Trace:
        /// success; failure A gets a new id G1; failure B reuses G1; a 200 sets the flag back to
        /// true; failure C gets a new id G2.
        /// </summary>
        private ServerAccessException SetGroupIdException(ServerAccessException exception)
        {
            if (_wasPreviousRequestSuccessful)
            {
                LastServerAccessExceptionsGroupId = Guid.NewGuid();
            }
            exception.GroupId = LastServerAccessExceptionsGroupId;
            _wasPreviousRequestSuccessful = false;
            return exception;
        }

        /// <summary>
        /// Sets Authorization to a Bearer token only when a token is given. Then it adds the
        /// two-letter locale, build number, device OS type and supported payment methods as default
        /// headers on the client.
        /// </summary>
        private void SetHttpHeaders(HttpClient client, string token)
        {
            if (token != null)
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var lang = _systemService.GetTwoLetterLocale();
            client.DefaultRequestHeaders.Add("Accept-Language", lang);
            client.DefaultRequestHeaders.Add("build-number", _versionProvider.BuildNumber);
            client.DefaultRequestHeaders.Add("device-os", _versionProvider.Type);

            client.DefaultRequestHeaders.Add("Accept-PaymentMethods", FennoVex.Core.Common.Constants.SupportedPaymentMethods);
        }

        private void OnRestMessageEvent(HttpResponseMessage response)
        {
            IEnumerable<string> clientFeeValues;
            // Takes the first clientfee value from the content headers. Missing content or a
            // missing header gives null, and then no event is raised.
            var customClientFee = response.Content != null && response.Content.Headers.TryGetValues("clientfee", out clientFeeValues)
                ? clientFeeValues.FirstOrDefault()
                : null;
            if (!string.IsNullOrEmpty(customClientFee))
            {
                RestMessageEvent?.Invoke(this, new RestMessageEventArgs(customClientFee,""));
            }
        }
        /// <summary>
        /// Malformed JSON does not return null here, because HandleJsonException throws
        /// ServerUnavailableException. A null result comes only from the converter itself returning
        /// null.
        /// </summary>
        private ErrorModel ParseError(string val)
        {
            ErrorModel error = null;
            try
            {
                error = _jsonConverter.DeserializeObject<ErrorModel>(val);
            }
            catch (JsonException jsonException)
            {
                HandleJsonException(jsonException);
            }
            return error;
        }

        /// <summary>
        /// Behaves like ParseError on failure, for bodies that hold an array of error objects.
        /// </summary>
        private List<ErrorModel> ParseErrors(string val)
        {
            List<ErrorModel> errorItems = null;
            try
            {
                errorItems = _jsonConverter.DeserializeObject<List<ErrorModel>>(val);
            }
            catch (JsonException jsonException)
            {
                HandleJsonException(jsonException);
            }
            return errorItems;
        }

        /// <summary>
        /// Sends parse failures through grouping, so an unreadable error body counts as a
        /// server-access failure and clears the success flag.
        /// </summary>
        private void HandleJsonException(JsonException jsonException)
        {
            var exception = new ServerUnavailableException(TextSource.GetText("ServerUnavailable"), jsonException);
            throw SetGroupIdException(exception);
        }

        /// <summary>
        /// All status handling happens in MakeRequestInternal, so this method only converts the
        /// body of a 200 or 204 response.
        /// </summary>
        private async Task<T> MakeRequest<T>(string url, string verb, CancellationToken ct, string token, object data = null)
        {
            var response = await MakeRequestInternal(url, verb, ct, token, data);
            string content = await response.Content.ReadAsStringAsync();
            var requestType = typeof(T);
            // bool and string bypass JSON: the raw body is converted directly. A body of true
            // becomes true, text other than a boolean makes Convert.ChangeType throw
            // FormatException, and a string body is returned unchanged, quotes included.
            if (requestType == typeof(bool) || requestType == typeof(string))
            {
                return (T)Convert.ChangeType(content, requestType);
            }
            else
            {
                // Every other type is deserialized from the body with the injected JSON converter.
                return _jsonConverter.DeserializeObject<T>(content);
            }
        }
        #endregion
    }
}
