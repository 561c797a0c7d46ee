namespace FennoVex.Core.AL.Abstraction.Dto
{
    /// <summary>
    /// The claims of an access token.
    /// </summary>
    public class UserDataModel
    {
        public string PhoneNumber { get; set; }
    }
}
