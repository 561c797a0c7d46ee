/*
 * Updates an AddressDescription and lists recent addresses for a transfer type; the list requests
 * ten entries by default.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IRecentAddressRemoteService
    {
        Task UpdateAddress(AddressDescription addr);

        Task<List<AddressDescription>> GetRecentAddresses(TransferTypes type, int count = 10);
    }
}
