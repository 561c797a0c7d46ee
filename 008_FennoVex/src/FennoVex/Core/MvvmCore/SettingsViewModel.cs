/*
 * A view model that adds nothing beyond BaseViewModel.
 */
namespace FennoVex.Core.MvvmCore
{
    public class SettingsViewModel : BaseViewModel
    {
        public SettingsViewModel(ConstructorParameters baseParameters) : base(baseParameters)
        {
        }
    }
}
