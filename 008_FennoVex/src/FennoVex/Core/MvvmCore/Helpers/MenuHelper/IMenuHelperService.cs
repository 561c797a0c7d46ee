/*
 * Registers one MenuViewModel and hands it back to later callers.
 */
namespace FennoVex.Core.MvvmCore.Helpers.MenuHelper
{
    public interface IMenuHelperService
    {
        void RegisterMenuViewModel(MenuViewModel menu);
        MenuViewModel GetMenuViewModel();
    }
}
