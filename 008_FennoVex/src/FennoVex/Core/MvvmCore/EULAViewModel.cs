/*
 * Shows the end-user licence text and reports the user's choice through the messenger. Init stores
 * whether the screen came from the splash. Accept and Decline record the result, close this view
 * model and publish an EulaMessage with the result and that flag. OnStop and
 * OnMoveFromThisViewModel publish other messages with the same two values, so listeners get the
 * last recorded choice.
 */
namespace FennoVex.Core.MvvmCore
{
    using System.Windows.Input;
    using FennoVex.Core.MvvmCore.Messages.Eula;
    using FennoVex.Core.BLL.Abstraction;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Localization;

    public class EULAViewModel : BaseViewModel
    {
        public class EulaNav
        {
            public bool OpenedFromSplash { get; set; }
        }

        /// <summary>
        /// Starts false, so a stop or move-away message sent before any command reports the licence
        /// as not accepted.
        /// </summary>
        private bool _isEulaAccepted;

        MvxCommand _acceptCommand;
        MvxCommand _declineCommand;
        private bool _openedFromSplash;

        public EULAViewModel(ConstructorParameters baseParameters)
            : base(baseParameters)
        {
        }

        /// <summary>
        /// Takes the navigation parameter object; a null nav throws here.
        /// </summary>
        public void Init(EulaNav nav)
        {
            _openedFromSplash = nav.OpenedFromSplash;
        }

        private void Accept()
        {
            _isEulaAccepted = true;
            // The close is requested before the message is published, so subscribers react after
            // this screen has been asked to close.
            Close(this);
            Messenger.Publish(new EulaMessage(this, _isEulaAccepted, _openedFromSplash));
        }

        private void Decline()
        {
            _isEulaAccepted = false;
            Close(this);
            Messenger.Publish(new EulaMessage(this, _isEulaAccepted, _openedFromSplash));
        }

        public ICommand AcceptCommand
        {
            get
            {
                // The command is created on first read and the same instance is returned on every
                // later read.
                _acceptCommand = _acceptCommand ?? new MvxCommand(Accept);
                return this._acceptCommand;
            }
        }

        public ICommand DeclineCommand
        {
            get
            {
                _declineCommand = _declineCommand ?? new MvxCommand(Decline);
                return this._declineCommand;
            }
        }

        public void OnStop()
        {
            Messenger.Publish(new OnEulaViewStopMessage(this, _isEulaAccepted, _openedFromSplash));
        }

        public void OnMoveFromThisViewModel()
        {
            Messenger.Publish(new global::MvvmCore.Messages.Eula.EulaIsClosedMessage(this, _isEulaAccepted, _openedFromSplash));
        }

        public string EULAText
        {
            get
            {
                // The text stored under the "EULA" key gets the promo site URL from settings as
                // its format argument.
                return TextSource.GetText("EULA", _settingsService.PromoSiteUrl);
            }
        }
    }
}
