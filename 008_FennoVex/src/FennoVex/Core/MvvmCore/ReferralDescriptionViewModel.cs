/*
 * A view model that adds nothing beyond BaseViewModel.
 */
namespace FennoVex.Core.MvvmCore
{
    public class ReferralDescriptionViewModel : BaseViewModel
    {
        public ReferralDescriptionViewModel(ConstructorParameters parameters)
            : base(parameters)
        {}
    }
}
