/*
 * Sets an ImageView's drawable from a MenuItemType value as an MvvmCross target binding, so each
 * bound menu entry shows its icon.
 */
using Android.Widget;
using FennoVex.Core.MvvmCore;
using MvvmCross.Binding.Droid.Target;
using System;

namespace FennoVex.Droid
{
    public class MenuItemImageBinding
        : MvxAndroidTargetBinding
    {
        public MenuItemImageBinding(object target)
            : base(target)
        {
        }

        /// <summary>
        /// Declares ImageView as the type this binding writes to.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(ImageView); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Any target that is not an ImageView is ignored and nothing is set.
            if (!(target is ImageView imageView))
            {
                return;
            }

            // The value is unboxed directly, so a null value throws NullReferenceException and a
            // value of another type throws InvalidCastException.
            var menuType = (MenuItemType)value;
            // Each case maps one menu type to one drawable, for example CashOut shows cash_out; a
            // value with no case leaves the current image in place.
            switch (menuType)
            {
                case MenuItemType.CardToCard:
                    imageView.SetImageResource(Resource.Drawable.bank_card);
                    break;
                case MenuItemType.CashIn:
                    imageView.SetImageResource(Resource.Drawable.cash_in);
                    break;
                case MenuItemType.CreditCardMgmt:
                    imageView.SetImageResource(Resource.Drawable.card_logo);
                    break;
                case MenuItemType.PaymentInvoice:
                    imageView.SetImageResource(Resource.Drawable.person_logo);
                    break;
                case MenuItemType.QrCode:
                    imageView.SetImageResource(Resource.Drawable.qr);
                    break;
                case MenuItemType.AllPayments:
                    imageView.SetImageResource(Resource.Drawable.payments);
                    break;
                case MenuItemType.Statement:
                    imageView.SetImageResource(Resource.Drawable.statement);
                    break;
                case MenuItemType.CashOut:
                    imageView.SetImageResource(Resource.Drawable.cash_out);
                    break;
                case MenuItemType.ChangeAccount:
                    imageView.SetImageResource(Resource.Drawable.change_account);
                    break;
                // AppStore is the one case whose drawable name does not follow the menu type's
                // name.
                case MenuItemType.AppStore:
                    imageView.SetImageResource(Resource.Drawable.FxMarket);
                    break;
                // LoginOut shows the logout drawable.
                case MenuItemType.LoginOut:
                    imageView.SetImageResource(Resource.Drawable.logout);
                    break;
            }
        }
    }
}
