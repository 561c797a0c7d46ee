/*
 * Holds two gateway-specific checkers and their factories. Each checker keeps the status URL,
 * request body and gateway it was built with. On every timer tick it asks the gateway for the
 * status and raises TransferStatusChanged with the reply. Each factory holds the timer factory and
 * builds a new checker on every call, so each checker gets its own timer through the base
 * constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Dto.Transfer.RalnoTec;
using FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker;
using FennoVex.Core.SAL.Abstraction.TransferGate;

namespace FennoVex.Core.SAL.Implementation.Services
{
    /// <summary>
    /// Polls the PaynetEasy status URL and raises each reply.
    /// </summary>
    public class TransferStatusPNEChecker : TransferStatusChecker, ITransferStatusPNEChecker
    {
        private readonly string _url;
        private readonly TransferStatusDto _dto;
        private readonly ITransferGatePNE _gate;

        public TransferStatusPNEChecker(ITimerFactory timerFactory, string url, TransferStatusDto dto, ITransferGatePNE gate)
            : base(timerFactory)
        {
            _url = url;
            _dto = dto;
            // Only the gateway is null-checked; url and dto go to the gateway as they are on every
            // tick.
            _gate = gate ?? throw new ArgumentNullException(nameof(gate));
        }

        /// <summary>
        /// Raised once for each completed poll, whether or not the status differs from the last
        /// one.
        /// </summary>
        public event EventHandler<TransferStatusChangedEventArgs> TransferStatusChanged;

        protected override async Task CheckStatusAsync(CancellationToken ct)
        {
            // The call is awaited before the event is raised, so a failing call raises no event
            // and its exception goes back to the timer.
            var status = await _gate.GetTransferStatusAsync(_url, _dto, ct);
            // The reply is passed on as returned, even when it is null.
            TransferStatusChanged?.Invoke(this, new TransferStatusChangedEventArgs(status));
        }
    }

    /// <summary>
    /// Polls the RalnoTec status URL and raises each reply.
    /// </summary>
    public class TransferStatusRalnoTecChecker : TransferStatusChecker, ITransferStatusRalnoTecChecker
    {
        private readonly string _url;
        private readonly TransferStatusRalnoTecDto _dto;
        private readonly ITransferGateRalnoTec _gate;

        public TransferStatusRalnoTecChecker(ITimerFactory timerFactory, string url, TransferStatusRalnoTecDto dto, ITransferGateRalnoTec gate)
            : base(timerFactory)
        {
            _url = url;
            _dto = dto;
            // Works like the PaynetEasy checker, but with the RalnoTec request body and event
            // type.
            _gate = gate ?? throw new ArgumentNullException(nameof(gate));
        }

        public event EventHandler<TransferStatusChangedRalnoTecEventArgs> TransferStatusChanged;

        protected override async Task CheckStatusAsync(CancellationToken ct)
        {
            var status = await _gate.GetTransferStatusAsync(_url, _dto, ct);
            // Raised after each completed poll with the gateway's reply, just as in the PaynetEasy
            // checker.
            TransferStatusChanged?.Invoke(this, new TransferStatusChangedRalnoTecEventArgs(status));
        }
    }

    public class TransferStatusCheckerFactoryPNE : ITransferStatusCheckerPNEFactory
    {
        private readonly ITimerFactory _timerFactory;

        public TransferStatusCheckerFactoryPNE(ITimerFactory timerFactory)
        {
            // A null timer factory fails here rather than at the first Create.
            _timerFactory = timerFactory ?? throw new ArgumentNullException(nameof(timerFactory));
        }

        public ITransferStatusPNEChecker Create(string url, TransferStatusDto dto, ITransferGatePNE gate)
        {
            // Each call builds a fresh checker with its own timer. Nothing here keeps, starts or
            // stops it.
            return new TransferStatusPNEChecker(_timerFactory, url, dto, gate);
        }
    }

    public class TransferStatusCheckerFactoryRalnotec : ITransferStatusCheckerRalnoTecFactory
    {
        private readonly ITimerFactory _timerFactory;

        public TransferStatusCheckerFactoryRalnotec(ITimerFactory timerFactory)
        {
            // Same null check as the PNE factory, so a missing timer factory fails at
            // construction.
            _timerFactory = timerFactory ?? throw new ArgumentNullException(nameof(timerFactory));
        }

        public ITransferStatusRalnoTecChecker Create(string url, TransferStatusRalnoTecDto dto, ITransferGateRalnoTec gate)
        {
            // Same as the PNE factory, but with the RalnoTec types; the new checker is not
            // started.
            return new TransferStatusRalnoTecChecker(_timerFactory, url, dto, gate);
        }
    }
}
