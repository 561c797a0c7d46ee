/*
 * Holds a single MenuViewModel, where the last registration wins and GetMenuViewModel returns null
 * before any registration.
 */
namespace FennoVex.Core.MvvmCore.Helpers.MenuHelper
{
    public class MenuHelperService : IMenuHelperService
    {
        private MenuViewModel _instance;

        public MenuViewModel GetMenuViewModel()
        {
            return _instance;
        }

        public void RegisterMenuViewModel(MenuViewModel menu)
        {
            _instance = menu;
        }
    }
}
