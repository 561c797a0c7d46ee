/*
 * Splash screen whose NavigateToMainScreen command shows SplashScreenViewModel, the same target as
 * the inherited NavigateToMainViewCommand.
 */
using System.Windows.Input;

using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore.ViewModels.Splash
{
	public class ForthSplashScreenViewModel : BaseSplashScreenViewModel
	{
		public ForthSplashScreenViewModel(ConstructorParameters parameters) : base(parameters)
		{
		}

		/// <summary>
		/// Kept apart from the base class field, so the two properties return different command
		/// objects.
		/// </summary>
		ICommand _navigateToMainScreenCommand;

		void NavigateToMainScreenCommandHandler()
		{
			ShowViewModel<SplashScreenViewModel>();
		}

		public ICommand NavigateToMainScreen
		{
			get
			{
				_navigateToMainScreenCommand = _navigateToMainScreenCommand ?? new MvxCommand(NavigateToMainScreenCommandHandler);
				return _navigateToMainScreenCommand;
			}
		}
	}
}
