/*
 * Shows the start screen by navigating to the splash screen view model through MvvmCross.
 */
using FennoVex.Core.MvvmCore;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Droid
{
    public class StartScreenShower : MvxNavigatingObject, IStartScreenShower
    {
        public void ShowStartScreen()
        {
            ShowViewModel<SplashScreenViewModel>();
        }
    }
}
