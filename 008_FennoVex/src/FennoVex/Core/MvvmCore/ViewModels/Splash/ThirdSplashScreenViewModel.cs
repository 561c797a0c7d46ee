/*
 * Splash step that fetches exchange rates for fiat RUB from an anonymous rates service and shows
 * the rate from RUB to USD. Start launches the load without awaiting it. IsLoading is true while
 * the request runs, and failures are reported and shown as errors. A command moves on to the next
 * splash screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Sevices;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore.ViewModels.Splash
{
    public class ThirdSplashScreenViewModel : BaseSplashScreenViewModel
    {
        // Rate from fiat RUB to USD 
        public decimal Rate
        {
            get
            {
                return _rate;
            }
            set
            {
                _rate = value;
                RaisePropertyChanged(() => Rate);
            }
        }

        private ICommand _navigateToForthSplashCommand;
        private readonly IRatesAnonimousRemoteService _ratesService;
        private decimal _rate;

        /// <summary>
        /// Write-only. Assigning the fetched rates finds the fiat RUB to fiat USD entry and sets
        /// Rate from it, which raises the change notification.
        /// </summary>
        private IEnumerable<ExchangeRate> _rates
        {
            set
            {
                Rate = value.ToList().Find(x => x.From == CurrencyCode.FIATRUB && x.To == CurrencyCode.FIATUSD).Rate; 
            }
        }
        public ThirdSplashScreenViewModel(ConstructorParameters parameters) : base(parameters)
        {
            _ratesService = parameters.RatesAnonimousRemoteService;
        }

        public override async void Start()
        {
            base.Start();
            LoadRates();
        }

        /// <summary>
        /// Nothing awaits this method, so errors from both the request and the rate lookup in the
        /// setter are caught here.
        /// </summary>
        async void LoadRates()
        {
            try
            {
                IsLoading = true;
                _rates = await _ratesService.GetRate(CurrencyCode.FIATRUB);
            }
            catch(Exception e)
            {
                ReportService.RegisterException(e);
                ShowError(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public ICommand NavigateToForthSplashCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                _navigateToForthSplashCommand = _navigateToForthSplashCommand ?? new MvxCommand(NavigateToForthSplashCommandHandler);
                return _navigateToForthSplashCommand;
            }
        }

        private void NavigateToForthSplashCommandHandler()
        {
            ShowViewModel<ForthSplashScreenViewModel>();
        }
    }
}
