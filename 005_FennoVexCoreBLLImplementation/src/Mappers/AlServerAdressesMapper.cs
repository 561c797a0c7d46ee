/*
 * Copies the four address fields KYC, CoinSender, News and Mailer one to one between the AL
 * ServerAdressesDto and the BLL ServerAdresses model, in both directions.
 */
using FennoVex.Core.Common;
using FennoVex.Core.BLL.Abstraction.Models;
using AlServerAdressesDto = FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    /// <summary>
    /// Maps AL ServerAdressesDto to model.
    /// </summary>
    public class AlServerAdressesMapper : Mapper<AlServerAdressesDto, ServerAdresses>
    {
        /// <summary>
        /// Builds a new model on each call. No field is changed on the way, so a null address in
        /// the DTO stays null in the model.
        /// </summary>
        protected override ServerAdresses MapToModel(AlServerAdressesDto serverAdressesDto)
        {
            return new ServerAdresses()
            {
                KYC = serverAdressesDto.KYC,
                CoinSender = serverAdressesDto.CoinSender,
                News = serverAdressesDto.News,
                Mailer = serverAdressesDto.Mailer
            };
        }

        /// <summary>
        /// Mirrors MapToModel. A field added to one type must be copied in both methods to survive
        /// a round trip.
        /// </summary>
        protected override AlServerAdressesDto MapToEntity(ServerAdresses serverAdresses)
        {
            return new AlServerAdressesDto()
            {
                KYC = serverAdresses.KYC,
                CoinSender = serverAdresses.CoinSender,
                News = serverAdresses.News,
                Mailer = serverAdresses.Mailer
            };
        }
    }
}
