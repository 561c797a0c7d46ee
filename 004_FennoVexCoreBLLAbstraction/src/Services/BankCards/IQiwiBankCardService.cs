/*
 * Adds an asynchronous initialisation step to the bank card contract.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.BankCards
{
    public interface IQiwiBankCardService : IBankCardService
    {
        Task InitAsync();
    }
}
