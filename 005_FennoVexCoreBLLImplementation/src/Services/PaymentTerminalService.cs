/*
 * Forwards a request for a personal payment-terminal code for one currency to the remote service.
 * The Currency value is passed through without any mapping.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class PaymentTerminalService : IPaymentTerminalService
    {
        private IPaymentTerminalRemoteService _paymentTerminalRemoteService;
        public PaymentTerminalService(IPaymentTerminalRemoteService paymentTerminalRemoteService)
        {
            _paymentTerminalRemoteService = paymentTerminalRemoteService ?? throw new ArgumentNullException(nameof(paymentTerminalRemoteService));
        }

        public async Task<string> GetPersonalCodeAsync(Currency currency, CancellationToken ct)
        {
            // The returned string and any exception come straight from the remote service. The
            // cancellation token is passed through.
            return await _paymentTerminalRemoteService.GetPersonalCodeAsync(currency, ct);
        }
    }
}
