/*
 * Converts the SAL FeaturesDto into the AL FeaturesDto and back, carrying only the
 * ExchangeAvailable flag.
 */
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Dto;
using AlFeaturesDto = FennoVex.Core.AL.Abstraction.Dto.FeaturesDto;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    /// <summary>
    /// Maps SAL FeaturesDto to AL FeaturesDto.
    /// </summary>
    public class FeaturesMapper: Mapper<FeaturesDto, AlFeaturesDto>
    {
        /// <summary>
        /// Here the SAL type is the entity side and the AL type is the model side, so ToModel runs
        /// from SAL to AL.
        /// </summary>
        protected override AlFeaturesDto MapToModel(FeaturesDto featuresDto)
        {
            return new AlFeaturesDto()
            {
                ExchangeAvailable = featuresDto.ExchangeAvailable
            };
        }

        /// <summary>
        /// Any other member of either DTO is not copied and keeps its default value.
        /// </summary>
        protected override FeaturesDto MapToEntity(AlFeaturesDto featuresDto)
        {
            return new FeaturesDto()
            {
                ExchangeAvailable = featuresDto.ExchangeAvailable
            };
        }
    }
}
