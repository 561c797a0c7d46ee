/*
 * Backs the identity-verification web screen. The constructor captures the page URL and the auth
 * header once from their services, while TwoLetterLocale asks the system service again on every
 * read. When the screen releases its resources, it first publishes a KYCCheckMessage carrying
 * itself and then runs the base cleanup.
 */
using System;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using MvvmCore.ViewModels;
using MvvmCore.ViewModels.Validation.Validators;
using MvvmCross.Core.ViewModels;

namespace MvvmCore.ViewModels
{
    public class KYCViewModel : BaseViewModel, IChildView
    {
        private IKYCUrlService _KYCURLService;
        private readonly IAuthHeaderProvider _authHeaderProvider;
        private readonly ISystemService _systemService;

        public string Url { get; }
        public string AuthToken { get; }
        public string TwoLetterLocale {
            get{
                return _systemService.GetTwoLetterLocale();
            } 
        }

        public KYCViewModel(BaseViewModel.ConstructorParameters parameters, 
                            IKYCUrlService KYCURLService,
                            IAuthHeaderProvider authHeaderProvider,
                            ISystemService systemService) : base(parameters)
        {
            _KYCURLService = KYCURLService ?? throw new ArgumentNullException(nameof(KYCURLService));
            _authHeaderProvider = authHeaderProvider ?? throw new ArgumentNullException(nameof(authHeaderProvider));
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));

            // Both values are read once here, so later changes in the URL or auth services are not
            // seen by this instance.
            Url = _KYCURLService.UrlString;
            AuthToken = _authHeaderProvider.AuthHeader;
        }

        public override void ReleaseResources()
        {
            // Published before base.ReleaseResources, so subscribers get the message before the
            // base cleanup runs.
            Messenger.Publish(new KYCCheckMessage(this));
            base.ReleaseResources();
        }
    }
}
