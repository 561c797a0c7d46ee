/*
 * Shows a transaction's web page. Init and ReloadState both copy the id and page URL from a
 * WebTransactionInfoNavObject, and SaveState returns the same pair in a new object so the screen
 * can be rebuilt. Start runs the base start and then rejects a missing id or URL, so Init or
 * ReloadState must have supplied both first.
 */
using System;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;

namespace MvvmCore.ViewModels
{
    public class WebTransactionInfoViewModel : BaseViewModel, IChildView
    {
        private string _transactionPageUrl;
        private string _transactionId;

        /// <summary>
        /// Exposes the stored page URL for the view to load.
        /// </summary>
        public string Url {get => _transactionPageUrl; }
        public WebTransactionInfoViewModel(BaseViewModel.ConstructorParameters parameters) : base(parameters)
        {

        }

        private void SetData(WebTransactionInfoNavObject transactionInfoNavObject)
        {
            _transactionId = transactionInfoNavObject.TransactionId;
            _transactionPageUrl = transactionInfoNavObject.TransactionPageUrl;
        }

        public void Init(WebTransactionInfoNavObject transactionInfoNavObject)
        {
            SetData(transactionInfoNavObject);
        }

        public WebTransactionInfoNavObject SaveState()
        {
            return new WebTransactionInfoNavObject
            {
                TransactionId = _transactionId,
                TransactionPageUrl = _transactionPageUrl
            };
        }

        public void ReloadState(WebTransactionInfoNavObject transactionInfoNavObject)
        {
            SetData(transactionInfoNavObject);
        }

        public override void Start()
        {
            base.Start();

            // Null, empty or whitespace-only values throw ArgumentException; an id of "  " fails,
            // for example.
            if (string.IsNullOrWhiteSpace(_transactionId))
                throw new ArgumentException($"{nameof(_transactionId)} can't be null or consists only of whitespaces.");

            if (string.IsNullOrWhiteSpace(_transactionPageUrl))
                throw new ArgumentException($"{nameof(_transactionPageUrl)} can't be null or consists only of whitespaces.");
        }
    }
}
