/*
 * Gives a live-chat web screen its URL and auth header, both read once from their services in the
 * constructor, and a command that closes the screen.
 */
using System.Windows.Input;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.MvvmCore;
using MvvmCore.ViewModels;
using MvvmCross.Core.ViewModels;

namespace MvvmCore.ViewModels
{
    public class LivechatViewModel : BaseViewModel, IChildView
    {
        private ILiveChatURLService _liveChatURLService;
        private readonly IAuthHeaderProvider _authHeaderProvider;

        public string Url { get; }
        public string AuthToken { get; }
        /// <summary>
        /// A new MvxCommand is built on every read of this property.
        /// </summary>
        public ICommand CloseCommand => new MvxCommand(() => Close(this));

        public LivechatViewModel(
            BaseViewModel.ConstructorParameters parameters, 
            ILiveChatURLService liveChatURLService,
            IAuthHeaderProvider authHeaderProvider) : base(parameters)
        {
            _liveChatURLService = liveChatURLService ?? throw new System.ArgumentNullException(nameof(liveChatURLService));
            _authHeaderProvider = authHeaderProvider ?? throw new System.ArgumentNullException(nameof(authHeaderProvider));

            Url = _liveChatURLService.UrlString;
            AuthToken = _authHeaderProvider.AuthHeader;
        }
    }
}
