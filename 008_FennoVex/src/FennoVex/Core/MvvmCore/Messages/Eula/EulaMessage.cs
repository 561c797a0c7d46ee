using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages.Eula
{
    /// <summary>
    /// Messenger message with the licence-agreement result. OpenedFromSplash is fixed at
    /// construction, while AcceptanceResult stays settable.
    /// </summary>
    public class EulaMessage : MvxMessage
    {
        /// <summary>
        /// Является ли текущая версия лицевнзионного соглашения актуальной.
        /// </summary>
        public bool AcceptanceResult { get; set; }

        /// <summary>
        /// Показывает, в каком режиме работал EulaViewModel.
        /// </summary>
        public bool OpenedFromSplash { get; private set; }

        public EulaMessage(object sender, bool acceptanceResult, bool openedFromSplash)
            : base(sender)
        {
            AcceptanceResult = acceptanceResult;
            OpenedFromSplash = openedFromSplash;
        }
    }
}
