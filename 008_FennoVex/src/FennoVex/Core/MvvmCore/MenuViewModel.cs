/*
 * Drives the side menu. The constructor builds MenuItemViewModels from the injected item list and
 * subscribes to support-screen and KYC messages. It rebuilds the items when the live-chat setting
 * flips after a settings update, and it fills the KYC verify indicator and unread notification
 * counts. SelectMenuItem handles Share and Exit itself. Every other item passes the _menuLocked
 * and _canShow checks before ShowMenuItem navigates, and ShowMenuItem suppresses repeat taps for
 * one second. ReleaseResources drops the message subscriptions.
 */
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.MvvmCore.Helpers.MenuHelper;
using FennoVex.Core.MvvmCore.ViewModels.Menu;
using FennoVex.Core.MvvmCore.ViewModels.Menu.MenuItemList;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Messages;
using Acr.UserDialogs;

namespace FennoVex.Core.MvvmCore
{
    public class MenuViewModel : BaseViewModel
    {
        /// <summary>
        /// Read only by ShareText, for the referral code.
        /// </summary>
        private readonly IReferralService _referalService;
        /// <summary>
        /// True for about one second after a navigation. While it is set, ShowMenuItem ignores
        /// further items.
        /// </summary>
        private bool _opened;
        /// <summary>
        /// Set to false when the support screen reports it is not empty. On the wp platform, a
        /// selection then raises SupportAskCloseEvent instead of navigating.
        /// </summary>
        private bool _canShow;
        /// <summary>
        /// While true, items other than Share and Exit are ignored. A SupportAskedCloseMessage
        /// clears it.
        /// </summary>
        private bool _menuLocked;
        /// <summary>
        /// The LiveChatEnabled value seen at the last settings update. It decides whether the item
        /// list is rebuilt.
        /// </summary>
        private bool _liveChatLastState;
        private MvxSubscriptionToken _supportIsEmptyToken;
        private MvxSubscriptionToken _canShowToken;
        private MvxSubscriptionToken _closeOnBackToken;
        private MvxSubscriptionToken _supportAskedCloseToken;
        private MvxSubscriptionToken _KYCStatusCheckToken;
        private ISettingsService _settingsService;
        private IKYCService _KYCService;
        private IInfoMessagesDataRetriever _messagesDataRetriever;

        public MenuItemViewModel OpeningScreen;
        private List<MenuItemViewModel> _menuItems;
        private string _userName;

        private MvxCommand<MenuItemViewModel> _menuItemSelectedCommand;
        private MvxCommand _goHome;

        public MenuViewModel(
            ConstructorParameters baseParameters,
            IMenuHelperService menuHelperService,
            IInfoMessagesDataRetriever messagesDataRetriever,
            AbstractMenuItemList menuItemList,
            IReferralService referalService,
            IKYCService KYCService,
            ISettingsService settingsService) : base(baseParameters)
        {
            // Only these three dependencies are null-checked. menuHelperService, menuItemList and
            // referalService are used as given.
            _messagesDataRetriever = messagesDataRetriever ?? throw new ArgumentNullException(nameof(messagesDataRetriever));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _KYCService = KYCService ?? throw new ArgumentNullException(nameof(KYCService));

            menuHelperService.RegisterMenuViewModel(this);

            // The tokens are kept in fields so that ReleaseResources can unsubscribe. Holding the
            // token is also what keeps an MvvmCross messenger subscription alive. Every handler
            // runs on the main thread.
            _supportIsEmptyToken = Messenger.SubscribeOnMainThread<SupportIsEmptyMessage>(OnSupportIsEmpty);
            _canShowToken = Messenger.SubscribeOnMainThread<SupportCloseMessage>(ShowItemAfterSupport);
            _closeOnBackToken = Messenger.SubscribeOnMainThread<SupportCloseOnBackMessage>(CloseOnBack);
            _supportAskedCloseToken = Messenger.SubscribeOnMainThread<SupportAskedCloseMessage>(UnlockMenu);
            _KYCStatusCheckToken = Messenger.SubscribeOnMainThread<KYCCheckMessage>(CheckKYCStatus);

            _canShow = true;
            _liveChatLastState = _settingsService.LiveChatEnabled;

            // If the list fails to initialize, the constructor throws, so the view model is never
            // created.
            if (menuItemList.Initialize(TextSource))
            {
                MenuItems = menuItemList.Select(s => new MenuItemViewModel(s)).ToList();
            }
            else
            {
                throw new Exception("Menu item list has not been initialized.");
            }

            UserName = UserService.CurrentUser;
            _referalService = referalService;
            // The items are rebuilt only when the live-chat flag actually changes. A rebuild
            // replaces every MenuItemViewModel, so indicator and unread values set earlier stay on
            // the old instances. The Initialize result is not checked here.
            _settingsService.UpdateFinished += (sender, e) =>
            {
                if (_liveChatLastState != _settingsService.LiveChatEnabled)
                {
                    menuItemList.Initialize(TextSource);
                    MenuItems = menuItemList.Select(s => new MenuItemViewModel(s)).ToList();
                }
                _liveChatLastState = _settingsService.LiveChatEnabled;
            };

            // InitializeVerifyIndicator is started without being awaited, so construction finishes
            // before the KYC status arrives.
            InitializeUnreadMessagesRetriever();
            InitializeVerifyIndicator();
        }

        private async Task InitializeVerifyIndicator()
        {
            bool statusKYC = await _KYCService.GetKYCStatusAsync();
            // Select is used only for its assignment, and ToList forces the lazy query to run.
            // Without ToList, no indicator would be set.
            MenuItems.Where(item => item.Item.Type == MenuItemType.KYC).Select(item => item.IsVerifyIndicatorVisible = statusKYC).ToList();
        }
        private void InitializeUnreadMessagesRetriever()
        {
            _messagesDataRetriever.Retrieved += (sender, e) =>
            {
                // Each retrieval writes the unread count onto every Notifications item, using the
                // same Select-plus-ToList pattern.
                MenuItems.Where(item => item.Item.Type == MenuItemType.Notifications).Select(item => item.UnreadMessaagesCount = e.UnreadMessagesCount).ToList();
            };
        }

        /// <summary>
        /// Raised only from SelectMenuItem, on wp, while the support screen blocks navigation. It
        /// passes along the item the user chose.
        /// </summary>
        public event EventHandler<MenuItemViewModel> SupportAskCloseEvent;

        public List<MenuItemViewModel> MenuItems
        {
            get { return _menuItems; }
            set
            {
                _menuItems = value;
                RaisePropertyChanged(() => MenuItems);
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        private void LockMenu()
        {
            _menuLocked = true;
        }

        private async void CheckKYCStatus(KYCCheckMessage obj)
        {
            try
            {
                await InitializeVerifyIndicator();
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
        }

        private void UnlockMenu(SupportAskedCloseMessage obj)
        {
            _menuLocked = false;
        }

        private void CloseOnBack(SupportCloseOnBackMessage msg)
        {
            _canShow = true;
        }

        private void OnSupportIsEmpty(SupportIsEmptyMessage msg)
        {
            if (this != null)
            {
                // A non-empty support screen blocks menu navigation until a close message arrives.
                _canShow = msg.IsEmpty;
            }
        }

        private void ShowItemAfterSupport(SupportCloseMessage msg)
        {
            if (this != null)
            {
                // Re-enables navigation and shows the item that was held back while support was
                // open.
                _canShow = true;
                ShowMenuItem(msg.MenuItem);

            }
        }

        public ICommand MenuItemSelectedCommand
        {
            get
            {
                _menuItemSelectedCommand = _menuItemSelectedCommand ?? new MvxCommand<MenuItemViewModel>(SelectMenuItem);
                return _menuItemSelectedCommand;
            }
        }

        public ICommand GoHomeCommand
        {
            get
            {
                _goHome = _goHome ?? new MvxCommand(GoHome);
                return _goHome;
            }
        }

        public virtual void GoHome()
        {
            ShowViewModel<MainViewModel>();
        }

        /// <summary>
        /// Share calls the Share action if one is set. Exit logs out only after the user confirms.
        /// Both ignore the lock and support checks. Any other item is dropped while the menu is
        /// locked. On wp it is handed to SupportAskCloseEvent while _canShow is false; in every
        /// other case it is shown.
        /// </summary>
        public async void SelectMenuItem(MenuItemViewModel menuItem)
        {
            switch (menuItem.Item.Type)
            {
                case MenuItemType.Share:
                    Share?.Invoke();
                    break;
                case MenuItemType.Exit:
                    var confirm = await UserDialogs.ConfirmAsync(new ConfirmConfig()
                    {
                        Message = TextSource.Global.GetText("LogoutConfirmation"),
                        OkText = TextSource.Global.GetText("Ok"),
                        CancelText = TextSource.Global.GetText("Cancel")
                    });
                    if (confirm)
                    {
                        await Logout(true);
                    }
                    break;
                default:
                    if (_menuLocked)
                    {
                        return;
                    }
                    else
                    {

                        if (!_canShow && SystemService.Platform == ClientPlatform.wp)
                        {
                            SupportAskCloseEvent?.Invoke(this, menuItem);
                            return;
                        }

                        ShowMenuItem(menuItem);
                    }

                    break;
            }
        }

        private void ShowMenuItem(MenuItemViewModel menuItem)
        {
            // Items without a view model type do nothing. Two taps within one second navigate only
            // once, because _opened stays true until the delayed continuation resets it.
            if (menuItem.Item.ViewModelType != null && !_opened)
            {
                // Published before navigation, so subscribers learn the menu opened a screen.
                Messenger.Publish(new MenuOpenedMessage(this));
                // The bundle asks the presenter to clear the fragment stack, so the chosen screen
                // becomes the new root.
                var navMode = new MvxBundle(new Dictionary<string, string>
                    {
                        {"NavigationMode", "ClearFragmentStack"}
                    });
                ShowViewModel(menuItem.Item.ViewModelType, null, navMode);
                Task.Delay(1000).ContinueWith((obj) => _opened = false);
                _opened = true;
            }
        }

        public Action Share { get; set; }

        /// <summary>
        /// Each token is unsubscribed and nulled, so a second call skips every block.
        /// </summary>
        public override void ReleaseResources()
        {
            base.ReleaseResources();
            if(_supportIsEmptyToken != null)
            {
                Messenger.Unsubscribe<SupportIsEmptyMessage>(_supportIsEmptyToken);
                _supportIsEmptyToken = null;
            }

            if (_canShowToken != null)
            {
                Messenger.Unsubscribe<SupportCloseMessage>(_canShowToken);
                _canShowToken = null;
            }

            if (_closeOnBackToken != null)
            {
                Messenger.Unsubscribe<SupportCloseOnBackMessage>(_closeOnBackToken);
                _closeOnBackToken = null;
            }

            if (_supportAskedCloseToken != null)
            {
                Messenger.Unsubscribe<SupportAskedCloseMessage>(_supportAskedCloseToken);
                _supportAskedCloseToken = null;
            }
            if (_KYCStatusCheckToken != null)
            {
                Messenger.Unsubscribe<KYCCheckMessage>(_KYCStatusCheckToken);
                _KYCStatusCheckToken = null;
            }
        }

        public string ShareText
        {
            get
            {
                var text = TextSource.GetText("ShareMessage");
                var currentUser = UserService.CurrentUser;
                // Placeholders map in this order: {0} the current user, {1} the promo site URL,
                // {2} the Telegram chat, {3} the referral code.
                return string.Format(
                    text,
                    currentUser,
                    _settingsService.PromoSiteUrl,
                    _settingsService.TelegramChat,
                    _referalService.ReferralCode);
            }
        }
    }
}
