/*
 * Contract for showing a fragment for an MvvmCross view model request.
 */
using MvvmCross.Core.ViewModels;

namespace FennoVex.Droid
{
    public interface IFragmentShower
    {
        void Show(MvxViewModelRequest request);
    }
}
