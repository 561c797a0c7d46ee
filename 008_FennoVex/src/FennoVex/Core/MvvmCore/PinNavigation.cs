using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.MvvmCore.Services;
using MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Localization;


namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Navigation parameters for the PIN screen.
    /// </summary>
    public class PinNavigation
    {
        public PinViewModelMode Mode { get; set; }
        public bool FromRegistration { get; set; }

        /// <summary>
        /// Registration is used right after sign-in; the other modes are chosen elsewhere.
        /// </summary>
        public enum PinViewModelMode
        {
            Default,
            Registration,
            Overlay,
            
        }
    }
}
