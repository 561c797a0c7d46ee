/*
 * Converts server address sets between two DTO types of the same name, the unqualified one from
 * the SAL namespace and the fully qualified one from AL. Both directions copy the News, Mailer,
 * CoinSender and KYC entries unchanged, with no null checks.
 */
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    public class SalServerAdressesMapper : Mapper<ServerAdressesDto, FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto>
    {
        /// <summary>
        /// Here the unqualified parameter type is the SAL DTO, and the result is the AL one.
        /// </summary>
        protected override FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto MapToModel(ServerAdressesDto serverAdressesDto)
        {
            return new FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto()
            {
                News = serverAdressesDto.News,
                Mailer = serverAdressesDto.Mailer,
                CoinSender = serverAdressesDto.CoinSender,
                KYC = serverAdressesDto.KYC
            };
        }

        protected override ServerAdressesDto MapToEntity(FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto serverAdresses)
        {
            return new ServerAdressesDto()
            {
                News = serverAdresses.News,
                Mailer = serverAdresses.Mailer,
                CoinSender = serverAdresses.CoinSender,
                KYC = serverAdresses.KYC
            };
        }
    }
}
