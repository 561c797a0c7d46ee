/*
 * Messenger message carrying the ExchangeOrderMessageArgs of a purchase from an existing order.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class ExchangeOrderBuyingMessage : MvxMessage
    {
        public ExchangeOrderMessageArgs Args { get; set; }

        public ExchangeOrderBuyingMessage(object sender, ExchangeOrderMessageArgs args) : base(sender)
        {
            Args = args;
        }
    }
}
