namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// The session token and the user id it belongs to.
    /// </summary>
    public interface IAccessTokenProvider
    {
        string AccessToken { get; set; }

        string UserId { get; set; }
    }

    public interface IAuthHeaderProvider
    {
        string AuthHeader { get; }
    }
}
