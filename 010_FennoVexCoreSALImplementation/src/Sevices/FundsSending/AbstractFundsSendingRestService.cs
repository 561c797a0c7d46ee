/*
 * Base class for REST-backed funds senders. Derived classes implement SendAsync and can route it
 * through SendInternal, which posts the FundsTransfer to an account transfer URL with the current
 * auth token. Both dependencies are fixed at construction and shared with subclasses.
 */
using System;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;

namespace FennoVex.Core.SAL.Implementation.Sevices.FundsSending
{
    public abstract class AbstractFundsSendingRestService : IFundsSendingRemoteService
    {
        protected readonly IRestService _restService;
        protected readonly ITokenService _tokenService;

        public abstract Task SendAsync(string address, FundsTransfer fundsTransfer, bool senderCanReceive = false);

        public AbstractFundsSendingRestService(IRestService restService, ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException("restService");
            _tokenService = tokenService ?? throw new ArgumentNullException("tokenService");
        }

        protected async Task SendInternal(string address, FundsTransfer fundsTransfer, bool senderCanReceive = false)
        {
            // The address becomes a path segment and the flag a query value. With address "abc"
            // and false, the tail reads "/abc/?senderCanReceive=False", because a bool
            // interpolates as True or False.
            var url = $"{Utils.MakeUrl("v1/account", "transfer")}/{address}/?senderCanReceive={senderCanReceive}";
            await _restService.PostRequestAsync<object>(url, fundsTransfer, default(System.Threading.CancellationToken), _tokenService.Token);

        }
    }
}
