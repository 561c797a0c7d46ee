/*
 * Shows the help web page. Init refreshes settings through the settings service and then announces
 * Url, which always reads the current HelpPageUrl, so the view picks up the refreshed address. A
 * failed refresh goes to ExceptionHandle, and Url keeps its earlier value.
 */
using System;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using MvvmCore.ViewModels.Validation.Validators;
using MvvmCross.Core.ViewModels;
using MvvmCore.ViewModels;
using System.Windows.Input;
using System.Threading.Tasks;

namespace MvvmCore.ViewModels
{
    public class WebHelpViewModel : BaseViewModel, IChildView
    {
        private readonly ISettingsService _settingsService;

        public WebHelpViewModel(BaseViewModel.ConstructorParameters parameters, ISettingsService settingsService) : base(parameters)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
        }

        /// <summary>
        /// Async void, so callers cannot await the refresh. Initialize catches its own errors.
        /// </summary>
        public async void Init()
        {
            await Initialize();
        }

        private async Task Initialize()
        {
            try
            {
                await _settingsService.UpdateSettingsAsync();
                RaisePropertyChanged(() => Url);
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
        }

        public string Url {get => _settingsService.HelpPageUrl; }
        /// <summary>
        /// A new close command is built on every read.
        /// </summary>
        public ICommand CloseCommand => new MvxCommand(() => Close(this));
    }    
}
