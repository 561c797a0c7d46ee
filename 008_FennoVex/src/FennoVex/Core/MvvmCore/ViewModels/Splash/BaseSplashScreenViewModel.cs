/*
 * Base class for the splash screens; it gives each screen a lazily created command that shows
 * SplashScreenViewModel through MvvmCross navigation.
 */
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore.ViewModels.Splash
{
	public abstract class BaseSplashScreenViewModel : BaseViewModel
	{
		public BaseSplashScreenViewModel(ConstructorParameters parameters) : base(parameters)
		{
		}

		ICommand _navigateToMainViewCommand;

		void NavigateToMainView()
		{
			ShowViewModel<SplashScreenViewModel>();
		}

		public ICommand NavigateToMainViewCommand
		{
			get
			{
				// Created on first read and cached, so every read returns the same command
				// instance.
				_navigateToMainViewCommand = _navigateToMainViewCommand ?? new MvxCommand(NavigateToMainView);
				return _navigateToMainViewCommand;
			}
		}
	}
}
