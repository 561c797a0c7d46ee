/*
 * Root view model that holds the menu, resolves the home view model on demand, navigates to menu
 * or home, and starts or stops the info-message retriever as the app returns from or moves to the
 * background.
 */
using System;
using System.Linq.Expressions;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Services.Messages;
using MvvmCross.Platform;

namespace FennoVex.Core.MvvmCore
{
    public class RootViewModel : BaseViewModel, ICanShowNotification
    {
        private MenuViewModel _menu;
        private readonly IInfoMessagesDataRetriever _messagesDataRetriever;
        public RootViewModel(ConstructorParameters baseParameters, MenuViewModel menuViewModel, 
            IInfoMessagesDataRetriever messagesDataRetriever) : base(baseParameters)
        { 
            _menu = menuViewModel;
            // Only the retriever is null-checked, so Menu can start out null.
            _messagesDataRetriever = messagesDataRetriever ?? throw new ArgumentNullException(nameof(messagesDataRetriever));
        }

        public MainViewModel Home
        {
            get
            {
                // Every read resolves from the container and calls Init again before returning.
                MainViewModel mainViewModel = Mvx.Resolve<MainViewModel>();
                mainViewModel.Init();
                return mainViewModel;
            }
        }

        public MenuViewModel Menu {
            get { return _menu; }
            set {
                _menu = value;
                // Notifies bindings so views showing Menu pick up the replacement.
                RaisePropertyChanged(() => Menu);
            }
        }

        public void ShowMenu()
        {
            ShowViewModel<MenuViewModel>();
        }

        public void ShowHome()
        {
            ShowViewModel<MainViewModel>();
        }
        
        public void OnViewInitialized()
        {
            
        }

        public void OnReturnedFromBackground()
        {
            // Paired with Stop in OnMovedToBackground.
            _messagesDataRetriever.Start();
        }

        public void OnMovedToBackground()
        {
            _messagesDataRetriever.Stop();
        }
    }
}
