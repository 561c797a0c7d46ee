/*
 * Holds the data one exchange order row displays: the order, its fiat and crypto currencies, an
 * own-order flag and a total price, all set by callers. It also exposes a localized label from the
 * injected text source.
 */
using System;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Services;

namespace FennoVex.Core.MvvmCore.ViewModels.Exchange
{
    public class ExchangeOrderCellViewModel : BaseCellViewModel
    {
        private readonly ISupportGlobalSource _textSource;

        public ExchangeOrderCellViewModel(ISupportGlobalSource textSource)
        {
            _textSource = textSource ?? throw new ArgumentNullException(nameof(textSource)); 
        }

        public Currency FiatCurrency { get; set; }

        public Currency CryptoCurrency { get; set; }

        public ExchangeOrder Order { get; set; }

        public bool IsUserOrder { get; set; }

        public decimal TotalOrderPrice { get; set; }

        /// <summary>
        /// Looked up on every read, with no change notification.
        /// </summary>
        public string ForSumText => _textSource.GetText("ForSum");
    }
}
