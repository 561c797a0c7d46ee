/*
 * Names the three channels a message can be sent by: push, email and SMS.
 */
namespace FennoVex.ApiShared.DTO.Mailer
{
    public enum MessagesTypes
    {
        Push
        ,Email
        ,SMS
    }

    

    

}
