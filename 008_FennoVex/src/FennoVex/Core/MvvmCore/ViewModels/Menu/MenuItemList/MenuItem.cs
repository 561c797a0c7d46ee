using System;

namespace FennoVex.Core.MvvmCore.ViewModels.Menu.MenuItemList
{
    /// <summary>
    /// One entry of the side menu: its title, what it does and the screen it opens, if any.
    /// </summary>
    public class MenuItem
    {
        public string Title { get; set; }

        public MenuItemType Type { get; set; }

        public Type ViewModelType { get; set; }
    }
}
