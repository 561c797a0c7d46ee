/*
 * Holds the state for a 3-D Secure payment web step. Init stores the start URL and the URL of the
 * page reached once processing is done. Each URL passed to HandleRedirectCommand is compared
 * against that finish URL. On a match, the view model closes itself and tells the transfer service
 * to continue status checking. When the user moves away, a stop message reports whether the finish
 * page was reached.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore.Services;
using MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore
{
    public class Web3DSecureViewModel: BaseViewModel, IChildView
    {
        private string _url;
        private string _processedPaymentPageUrl; 

        private bool _isUserFinishedTransactionProcess;
        
        private readonly ITransferMessagesGenerator _transferMessageGenerator;
        private readonly ITransferService _transferService;
        

        public Web3DSecureViewModel(ConstructorParameters baseParameters, ITransferMessagesGenerator transferMessageGenerator,
            ITransferService transferService)
            : base(baseParameters)
        { 
            // Only the transfer service is checked for null.
            _transferService = transferService ?? throw new ArgumentNullException(nameof(transferService));
            _transferMessageGenerator = transferMessageGenerator;
            
            _isUserFinishedTransactionProcess = false;
        }

        private MvxCommand<string> _handleRedirectCommand;
        
        public ICommand HandleRedirectCommand
        {
            get
            {
                _handleRedirectCommand = _handleRedirectCommand ?? new MvxCommand<string>(OnRedirect);
                return _handleRedirectCommand;
            }
        }

        private void OnRedirect(string url)
        {
            // The stored URL is used both for an exact comparison and as a regular-expression
            // pattern that can match anywhere inside the redirect URL, so Init must have set it
            // before any redirect arrives.
            var regex = new Regex(_processedPaymentPageUrl);
            if (url.Equals(_processedPaymentPageUrl) || regex.IsMatch(url))
            {
                // This flag is what OnMoveFromThisViewModel later sends in the stop message.
                _isUserFinishedTransactionProcess = true;
                Close(this);
                _transferService.ContinueStatusChecking();
            }
        }

        public void Init(Web3DSecureNavigation nav)
        {
            if (nav == null)
            {
                // Both URLs come from the navigation object, so a missing one is rejected
                // immediately.
                throw new ArgumentNullException(nameof(nav));
            }

            _url = nav.Url;
            _processedPaymentPageUrl = nav.ProcessedPaymentPageUrl;
        }

        public override void ReleaseResources()
        {
            base.ReleaseResources();
        }

        public string Url
        {
            get => _url;
            set
            {
                _url = value; 
                RaisePropertyChanged(() => Url);
            }
        }

        public void OnMoveFromThisViewModel()
        {
            // The message carries false unless a redirect matched the processed-page URL.
            Messenger.Publish(new DDDSecureViewModelStopMessage(this, _isUserFinishedTransactionProcess));
        }
    }
}
