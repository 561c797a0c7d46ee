using System;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.Common;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Picks the first screen: a device that registered a PIN, and so keeps the device key, signs
    /// in with the PIN; any other device gets the start screen. An error is reported and the start
    /// screen shown.
    /// </summary>
    public class AppStart : MvxNavigatingObject, IMvxAppStart
    {
        private readonly ISecureStorageService _secureStorageService;
        private readonly IStartScreenShower _startScreenShower;
        private readonly IErrorTracker _errorTracker;

        public AppStart(ISecureStorageService secureStorageService, IStartScreenShower startScreenShower, IErrorTracker errorTracker)
        {
            _secureStorageService = secureStorageService ?? throw new ArgumentNullException(nameof(secureStorageService));
            _startScreenShower = startScreenShower ?? throw new ArgumentNullException(nameof(startScreenShower));
            _errorTracker = errorTracker ?? throw new ArgumentNullException(nameof(errorTracker));
        }

        public void Start(object hint = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(_secureStorageService.Get(Constants.DeviceKey)))
                {
                    ShowViewModel<PinViewModel>(new PinNavigation { Mode = PinNavigation.PinViewModelMode.Default });
                    return;
                }
            }
            catch (Exception e)
            {
                _errorTracker.RegisterException(e);
            }

            _startScreenShower.ShowStartScreen();
        }
    }
}
