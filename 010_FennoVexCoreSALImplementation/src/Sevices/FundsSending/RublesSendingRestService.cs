/*
 * Sends funds in rubles. SendAsync validates its inputs, sets the transfer's Code to RUB
 * regardless of what the caller supplied, and forwards the transfer to the base class's
 * SendInternal.
 */
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Abstraction.Rest;
using System;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;


namespace FennoVex.Core.SAL.Implementation.Sevices.FundsSending
{
    public class RublesSendingRestService : AbstractFundsSendingRestService, IRublesSendingRestService
    {

        public RublesSendingRestService(IRestService restService, ITokenService tokenService)
            : base(restService, tokenService)
        {

        }


        /// <summary>
        /// The checks run in a fixed order, transfer first and then address. A null, empty or
        /// whitespace-only address throws an ArgumentException before any send is attempted.
        /// </summary>
        public override async Task SendAsync(string address, FundsTransfer fundsTransfer, bool senderCanReceive = false)
        {
            if (fundsTransfer == null)
            {
                throw new ArgumentNullException(nameof(fundsTransfer));
            }

            if (string.IsNullOrWhiteSpace(address))
            {
                throw new ArgumentException("Address can't be null, empty or consits only of white-spaces ", nameof(address));
            }

            fundsTransfer.Code = CurrencyCode.RUB;

            await SendInternal(address, fundsTransfer, senderCanReceive);
        }
    }
}
