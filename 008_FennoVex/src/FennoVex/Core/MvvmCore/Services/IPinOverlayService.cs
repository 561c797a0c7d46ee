using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.MvvmCore.Services
{
    /// <summary>
    /// Сервис, контролирующий показ PIN overlay view.
    /// </summary>
    public interface IPinOverlayService
    {
        /// <summary>
        /// Если приложение было активно и свернуто, то через N секунд показать PinOverlayView.
        /// Если приложение было не активно и свернуто, то отменить показ PinOverlayView.
        /// </summary>
        Task SchedulePinViewModelShowingAsync(CancellationTokenSource cancellationTokenSource);

        /// <summary>
        /// При возвращении из background проверить, нужно ли показать PinOverlayView.
        /// </summary>
        void OnReturnFromBackground(long backgroundTime);

        /// <summary>
        /// Read-write state of the service. Callers can change it at any time, so implementations
        /// should read it when acting rather than cache it.
        /// </summary>
        bool IsActive { get; set; }
    }
}
