using FennoVex.Core.MvvmCore.ViewModels.Menu.MenuItemList;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// A menu entry as the menu shows it, with the KYC indicator and the unread-messages count.
    /// </summary>
    public class MenuItemViewModel : MvxNotifyPropertyChanged
    {
        private bool _isVerifyIndicatorVisible;
        private int _unreadMessaagesCount;

        public MenuItemViewModel(MenuItem item)
        {
            Item = item;
        }

        public MenuItem Item { get; }

        public bool IsVerifyIndicatorVisible
        {
            get => _isVerifyIndicatorVisible;
            set => SetProperty(ref _isVerifyIndicatorVisible, value);
        }

        public int UnreadMessaagesCount
        {
            get => _unreadMessaagesCount;
            set => SetProperty(ref _unreadMessaagesCount, value);
        }
    }
}
