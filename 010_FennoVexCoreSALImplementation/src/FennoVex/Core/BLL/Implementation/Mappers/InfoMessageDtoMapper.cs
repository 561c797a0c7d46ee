/*
 * Converts between MessageInfo entities and InfoMessageDto models by copying fields one to one.
 * The only field that changes name is the date, Date on MessageInfo and RetrievingDateTime on the
 * dto.
 */
using FennoVex.Core.Common;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.BLL.Implementation.Mappers {
	public class InfoMessageDtoMapper : Mapper<MessageInfo, InfoMessageDto> {

		#region Methods
		/// <summary>
		/// Nothing here checks entity for null, so a null entity throws on the first property read.
		/// </summary>
		protected override InfoMessageDto MapToModel(MessageInfo entity) {
			return new InfoMessageDto {
				MessageKey = entity.MessageKey,
				Title = entity.Title,
				Body = entity.Body,
				IsRead = entity.IsRead,
				RetrievingDateTime = entity.Date
			};
		}

		protected override MessageInfo MapToEntity(InfoMessageDto model) {
			return new MessageInfo {
				MessageKey = model.MessageKey,
				Title = model.Title,
				Body = model.Body,
				IsRead = model.IsRead,
				Date = model.RetrievingDateTime
			};
		}
		#endregion
	}
}
