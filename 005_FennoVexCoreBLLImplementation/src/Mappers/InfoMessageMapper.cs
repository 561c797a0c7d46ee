/*
 * Maps info messages between the SAL InfoMessageDto and the BLL InfoMessage model, copying key,
 * title, retrieval time, body and read flag unchanged. InfoMessagesService uses the ToModel
 * direction for each message it fetches.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    public class InfoMessageMapper : Mapper<InfoMessageDto, InfoMessage>
    {
        protected override InfoMessage MapToModel(InfoMessageDto messageDto)
            => new InfoMessage()
            {
                MessageKey = messageDto.MessageKey,
                Title = messageDto.Title,
                RetrievingDateTime = messageDto.RetrievingDateTime,
                Body = messageDto.Body,
                IsRead = messageDto.IsRead
            };

        /// <summary>
        /// Inverse of MapToModel over the same five fields, so a model mapped out and back keeps
        /// every one of them.
        /// </summary>
        protected override InfoMessageDto MapToEntity(InfoMessage messageModel)
            => new InfoMessageDto()
            {
                MessageKey = messageModel.MessageKey,
                Title = messageModel.Title,
                RetrievingDateTime = messageModel.RetrievingDateTime,
                Body = messageModel.Body,
                IsRead = messageModel.IsRead
            };
    }
}
