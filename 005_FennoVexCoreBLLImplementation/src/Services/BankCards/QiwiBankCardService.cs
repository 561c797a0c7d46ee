/*
 * Decides whether a card number belongs to a bank by matching its leading digits against a BIN
 * list fetched from a remote service. InitAsync must complete before CheckBelongingToBank is
 * called, or that method throws. Each InitAsync call replaces the cached list.
 */
using System;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction.Services.BankCards;
using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.BLL.Implementation.Services.BankCards
{
    public class QiwiBankCardService : IQiwiBankCardService
    {
        private readonly IBankBINsRemoteService _bankBINsRemoteService;
        /// <summary>
        /// Stays null until InitAsync has run, and this null is what CheckBelongingToBank tests to
        /// detect the uninitialised state.
        /// </summary>
        private string[] _binsArray;

        public QiwiBankCardService(IBankBINsRemoteService bankBINsRemoteService)
        {
            _bankBINsRemoteService = bankBINsRemoteService ?? throw new ArgumentNullException(nameof(bankBINsRemoteService));
        }

        public async Task InitAsync()
            => _binsArray = await _bankBINsRemoteService.RetrieveBankBINsAsync();

        public bool CheckBelongingToBank(string cardNumber)
        {
            if (string.IsNullOrWhiteSpace(cardNumber))
                throw new ArgumentException("Card number can't be null, empty or consisnts only of white-spaces.", nameof(cardNumber));

            if (_binsArray == null)
                throw new InvalidOperationException($"{GetType().Name} has not been initialized.");

            // Only spaces are removed, so '4276 1234' is checked as '42761234'. Other separators,
            // such as dashes, stay in the number and can prevent a match.
            cardNumber = cardNumber.Replace(" ", string.Empty);

            foreach (var bin in _binsArray)
            {
                // A plain prefix test. With a BIN of '427612', any number starting with those six
                // digits returns true at the first match. An empty list returns false.
                if (cardNumber.StartsWith(bin))
                    return true;
            }

            return false;
        }


        /// <summary>
        /// A fixed placeholder that does not depend on any card.
        /// </summary>
        public string GetCardHolderDefaultValue()
        {
            return "CARD HOLDER";
        }
    }

}
