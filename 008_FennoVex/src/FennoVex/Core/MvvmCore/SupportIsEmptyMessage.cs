using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Tells the menu whether the support message is still empty.
    /// </summary>
    public class SupportIsEmptyMessage : MvxMessage
    {
        public SupportIsEmptyMessage(object sender, bool isEmpty) : base(sender)
        {
            IsEmpty = isEmpty;
        }

        public bool IsEmpty { get; }
    }
}
