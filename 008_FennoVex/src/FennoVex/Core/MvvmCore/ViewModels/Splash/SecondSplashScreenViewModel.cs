/*
 * Splash screen that moves on to ThirdSplashScreenViewModel through MoveNextCommand; the inherited
 * command still goes to SplashScreenViewModel.
 */
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore.ViewModels.Splash
{
	public class SecondSplashScreenViewModel : BaseSplashScreenViewModel
	{
		public SecondSplashScreenViewModel(ConstructorParameters parameters) : base(parameters)
		{
		}

		ICommand _navigateToThirdSplashCommand;

		void NavigateToThirdSplashCommandHandler()
		{
			ShowViewModel<ThirdSplashScreenViewModel>();
		}

		/// <summary>
		/// Lazily creates and caches the command, so every read returns the same instance.
		/// </summary>
		public ICommand MoveNextCommand
		{
			get
			{
				_navigateToThirdSplashCommand = _navigateToThirdSplashCommand ?? new MvxCommand(NavigateToThirdSplashCommandHandler);
				return _navigateToThirdSplashCommand;
			}
		}
	}
}
