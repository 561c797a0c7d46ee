/*
 * Messenger message that wraps an ExchangePurchaseOrderStatusEventArgs so a purchase order's
 * status can reach subscribers through the messenger.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class PurchaseOrderStatusMessage : MvxMessage
    {
        public ExchangePurchaseOrderStatusEventArgs PurchaseOrderStatus { get; set; }

        public PurchaseOrderStatusMessage(object sender, ExchangePurchaseOrderStatusEventArgs argsModel) : base(sender)
        {
            PurchaseOrderStatus = argsModel;
        }
    }
}
