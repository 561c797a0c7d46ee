/*
 * Result screen shown after an attempt to buy from an order. Initialize copies the outcome,
 * purchase amount and ownership flag from ResultPurchaseOrderNavigation and then picks the button
 * and description texts. The close command only invokes CloseAction.
 */
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FennoVex.Core.MvvmCore.ViewModels.Exchange.Order
{
    public class OrderBuyResultViewModel : BaseViewModel,
                                           IMvxViewModelInitializer<ResultPurchaseOrderNavigation>
    {
        public Action CloseAction;
        private readonly IMvxJsonConverter _jsonConverter;
        public bool IsSuccessfulPurchase { get; set; }
        public bool IsOwner { get; set; }
        public decimal PurchaseAmount { get; set; }

        public string ButtonText { get; set; }

        public string Description { get; set; }

        public OrderBuyResultViewModel(ConstructorParameters baseParameters,
                                       IMvxJsonConverter jsonConverter) : base(baseParameters)
        {
            _jsonConverter = jsonConverter;
        }

        /// <summary>
        /// Deserializes the JSON parameter into ResultPurchaseOrderNavigation and applies it the
        /// same way as the navigation constructor.
        /// </summary>
        public async Task Init(string parameter)
        {
            var nav = _jsonConverter.DeserializeObject<ResultPurchaseOrderNavigation>(parameter);
            Initialize(nav);
        }

        public async Task Init(ResultPurchaseOrderNavigation nav)
        {

        }

        public OrderBuyResultViewModel(ConstructorParameters baseParameters,
                                       ResultPurchaseOrderNavigation nav) : base(baseParameters)
        {
            if (nav == null)
            {
                throw new ArgumentNullException(nameof(nav));
            }
            Initialize(nav);
        }

        /// <summary>
        /// SetTexts reads IsSuccessfulPurchase and IsOwner, so they must be copied before it is
        /// called.
        /// </summary>
        private void Initialize(ResultPurchaseOrderNavigation nav)
        {
            IsSuccessfulPurchase = nav.IsSuccessfulPurchase;
            PurchaseAmount = nav.PurchaseAmount;
            IsOwner = nav.IsOwner;
            SetTexts();
        }

        private void SetTexts()
        {
            if (IsSuccessfulPurchase)
            {
                ButtonText = TextSource.GetText("Ok");
                Description = TextSource.GetText("YouSuccessfullyBought");
            }
            else
            {
                // On failure the description is OrderSoldOut; an owner only gets Ok, while anyone
                // else is offered BuyAnother.
                ButtonText = IsOwner ? TextSource.GetText("Ok") : TextSource.GetText("BuyAnother");
                Description = TextSource.GetText("OrderSoldOut");
            }
        }

        /// <summary>
        /// The expression-bodied getter creates a new MvxCommand on every read; with CloseAction
        /// unset the command does nothing.
        /// </summary>
        public ICommand CloseScreenCommand => new MvxCommand(() =>
                                                             {
                                                                 CloseAction?.Invoke();
                                                             });
    }
}
