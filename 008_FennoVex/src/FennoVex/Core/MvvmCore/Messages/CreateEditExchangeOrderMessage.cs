/*
 * Messenger message carrying the ExchangeOrderMessageArgs of an order being created or edited from
 * the order dialog.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class CreateEditExchangeOrderMessage : MvxMessage
    {
        public ExchangeOrderMessageArgs Args { get; set; }

        public CreateEditExchangeOrderMessage(object sender, ExchangeOrderMessageArgs args) : base(sender)
        {
            Args = args;
        }
    }
}
