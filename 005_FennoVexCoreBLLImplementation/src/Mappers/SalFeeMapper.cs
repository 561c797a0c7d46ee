/*
 * Maps fee quotes between the service-layer FeeDto and the business FeeModel, copying fee,
 * signature and expiry both ways. FeeService fills FeeModel with its own inline copy of the same
 * three fields, so a new field needs adding in both places.
 */
using FennoVex.Core.Common;
using BLLModel = FennoVex.Core.BLL.Abstraction.Models;
using SALModel = FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
	public class SalFeeMapper : Mapper<FeeDto, BLLModel.FeeModel>
	{
        protected override FeeDto MapToEntity(BLLModel.FeeModel model)
        {
            return new FeeDto()
            {
                Fee = model.Fee,
                Signature = model.Signature,
                ExpiresOn = model.ExpiresOn
            };
        }

        protected override BLLModel.FeeModel MapToModel(FeeDto entity)
        {
            return new BLLModel.FeeModel()
            {
                Fee = entity.Fee,
                Signature = entity.Signature,
                ExpiresOn = entity.ExpiresOn
            };
        }
    }
}
