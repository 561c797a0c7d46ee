/*
 * Builds the side menu as a list of items. Each item has a localized title looked up by key in the
 * Global text source, a type tag, and the view model type to open, or null for actions such as
 * Share and Exit. FullMenuItemList adds a fixed set of eight items. NotFullMenuItemList clears
 * itself first, adds wallet and notification-history entries, and adds Live chat only when the
 * settings service enables it.
 */
using System;
using System.Collections.Generic;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.BLL.Abstraction.Services;

namespace FennoVex.Core.MvvmCore.ViewModels.Menu.MenuItemList
{
	/// <summary>
	/// Initialize fills the list from a text source and reports success; both subclasses return
	/// true.
	/// </summary>
	public abstract class AbstractMenuItemList : List<MenuItem>
	{
		public abstract bool Initialize(ISupportGlobalSource textSource);
	}

    public class FullMenuItemList : AbstractMenuItemList
    {
        private void AddItem(string title, MenuItemType type, Type viewModelType)
        {
            var item = new MenuItem();
            item.Title = title;
            item.Type = type;
            item.ViewModelType = viewModelType;
            this.Add(item);
        }
        /// <summary>
        /// Appends to whatever the list already holds, so each call adds eight more items.
        /// </summary>
        public override bool Initialize(ISupportGlobalSource textSource)
        {
            AddItem(textSource.GetText("TransactionHistory"), MenuItemType.Transactions, typeof(TransactionsViewModel));
            AddItem(textSource.GetText("Referral"), MenuItemType.Referral, typeof(InviteFriendViewModel));
			// Share and Exit carry no view model type.
			AddItem(textSource.GetText("Share"), MenuItemType.Share, null);
			AddItem(textSource.GetText("KYC"), MenuItemType.KYC, typeof(global::MvvmCore.ViewModels.KYCViewModel));
            AddItem(textSource.GetText("Help"), MenuItemType.Help, typeof(HelpReferenceViewModel));
			AddItem(textSource.GetText("ContactUs"), MenuItemType.ContactUs, typeof(SupportViewModel));
			AddItem(textSource.GetText("Phone"), MenuItemType.Phone, typeof(global::MvvmCore.ViewModels.VerificationPhoneNumber.AddPhoneViewModel));
			AddItem(textSource.GetText("Exit"), MenuItemType.Exit, null);
			return true;
		}
    }

    public class NotFullMenuItemList : AbstractMenuItemList
    {
        private ISettingsService _settingsService;

        /// <summary>
        /// Required, because Initialize reads LiveChatEnabled from it.
        /// </summary>
        public NotFullMenuItemList(ISettingsService settingsService)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
        }

        private void AddItem(string title, MenuItemType type, Type viewModelType)
        {
            var item = new MenuItem();
            item.Title = title;
            item.Type = type;
            item.ViewModelType = viewModelType;
            this.Add(item);
        }

        public override bool Initialize(ISupportGlobalSource textSource)
        {
            // Clearing first makes a repeated call rebuild the list rather than append to it.
            this.Clear();

            AddItem(textSource.GetText("QiwiMenu"), MenuItemType.QiwiWallet, typeof(global::FennoVex.Core.MvvmCore.ViewModels.QiwiWallet.QiwiWalletViewModel));
            AddItem(textSource.GetText("TransactionHistory"), MenuItemType.Transactions, typeof(TransactionsViewModel));
            AddItem(textSource.GetText("Referral"), MenuItemType.Referral, typeof(InviteFriendViewModel));
            AddItem(textSource.GetText("Share"), MenuItemType.Share, null);
            AddItem(textSource.GetText("ContactUs"), MenuItemType.ContactUs, typeof(SupportViewModel));
            AddItem(textSource.GetText("NotificationsHistory"), MenuItemType.Notifications, typeof(InfoMessagesViewModel));

            // Read on every Initialize, so the list has nine items when live chat is enabled and
            // eight otherwise.
            if(_settingsService.LiveChatEnabled)
            {
                AddItem(textSource.GetText("Livechat"), MenuItemType.Livechat, typeof(global::MvvmCore.ViewModels.LivechatViewModel));
            }

            AddItem(textSource.GetText("Phone"), MenuItemType.Phone, typeof(global::MvvmCore.ViewModels.VerificationPhoneNumber.AddPhoneViewModel));
            AddItem(textSource.GetText("Exit"), MenuItemType.Exit, null);

            return true;
        }
    }
}
