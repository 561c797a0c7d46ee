/*
 * First splash screen: its StartCommand moves to SecondSplashScreenViewModel, and the inherited
 * command still leads to SplashScreenViewModel.
 */
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore.ViewModels.Splash
{
	public class FirstSplashScreenViewModel : BaseSplashScreenViewModel
	{
		public FirstSplashScreenViewModel(ConstructorParameters parameters) : base(parameters)
		{
		}

		ICommand _startCommand;

		void StartCommandHandler()
		{
			ShowViewModel<SecondSplashScreenViewModel>();
		}

		public ICommand StartCommand
		{
			get
			{
				// Built once on first access and reused after that.
				_startCommand = _startCommand ?? new MvxCommand(StartCommandHandler);
				return _startCommand;
			}
		}
	}
}
