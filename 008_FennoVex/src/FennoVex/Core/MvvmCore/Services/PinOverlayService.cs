/*
 * Decides when to show the PIN screen as an overlay, either after a scheduled idle delay or on
 * return from the background. Both paths end in ShowPinViewModel. For an authorized user, and
 * while IsActive is false, it clears the token and navigates to PinViewModel in overlay mode. The
 * timeout comes from the injected config in minutes. It is kept as a TimeSpan for the delay and in
 * milliseconds for comparing background time.
 */
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using MvvmCross.Core.ViewModels;
using System;
using System.Timers;
using System.Threading.Tasks;
using System.Threading;
using FennoVex.Core.BLL.Abstraction;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Services
{
    public class PinOverlayService : MvxNavigatingObject, IPinOverlayService
    {
        private ITokenService _tokenServce;
        private IAuthorizationService _authService;
        private DateTime? _lastActiveTime;
        private IPinOverlayServiceConfig _config;
        private TimeSpan TimeoutTime;
        private readonly int ShowPinDelayMillis;
        private IMvxMessenger _messenger;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Callers set this to block a second overlay; this class only reads it.
        /// </summary>
        private bool _isActive;
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
            }
        }

        public PinOverlayService(ITokenService tokenService, IAuthorizationService authorizationService, IMvxMessenger messenger, IPinOverlayServiceConfig config)
        {
            _tokenServce = tokenService;
            _authService = authorizationService;
            _messenger = messenger;
            _config = config;

            TimeoutTime = TimeSpan.FromMinutes(_config.TimeoutMinutes);
            // Truncated to int: 5 minutes gives 300000 and 0.32 minutes gives 19200.
            ShowPinDelayMillis = (int)(60000d * _config.TimeoutMinutes);
        }

        private void ShowPinViewModel(long backgroundTime)
        {
            // A background time of zero counts as expired, just like any time at or beyond the
            // timeout.
            if (backgroundTime == 0 || backgroundTime >= ShowPinDelayMillis)
            {
                if (_authService.IsAuthorized && !IsActive)
                {
                    _tokenServce.ClearToken();

                    var navigationObject = new PinNavigation { Mode = PinNavigation.PinViewModelMode.Overlay };
                    ShowViewModel<PinViewModel>(navigationObject);
                }
            }
        }

        public async Task SchedulePinViewModelShowingAsync(CancellationTokenSource cancellationTokenSource)
        {
            // The continuation runs on the caller's synchronization context when there is one, so
            // navigation happens there; otherwise it uses the current scheduler.
            var scheduler = (SynchronizationContext.Current == null) ?
                                TaskScheduler.Current :
                                TaskScheduler.FromCurrentSynchronizationContext();

            // If the token is cancelled before the delay ends, the continuation is cancelled and
            // awaiting it throws TaskCanceledException.
            await Task.Delay(TimeoutTime)
                      .ContinueWith(delegate
            {
                if (!cancellationTokenSource.IsCancellationRequested)
                {
                    // Passing the full delay always meets the at-or-beyond-timeout test.
                    ShowPinViewModel(ShowPinDelayMillis);
                }
            }, scheduler, cancellationTokenSource.Token);
        }

        public void OnReturnFromBackground(long backgroundTime)
        {
            ShowPinViewModel(backgroundTime);
        }
    }

    /// <summary>
    /// Five-minute timeout.
    /// </summary>
    public class ProductionPinOverlayServiceConfig : IPinOverlayServiceConfig
    {
        public double TimeoutMinutes => 5;
    }

    /// <summary>
    /// 0.32 minutes, which is 19.2 seconds.
    /// </summary>
    public class StagePinOverlayServiceConfig : IPinOverlayServiceConfig
    {
        public double TimeoutMinutes => 0.32;
    }
}
