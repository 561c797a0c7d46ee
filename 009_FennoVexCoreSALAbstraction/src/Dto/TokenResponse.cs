namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class TokenResponse
    {
        /// <summary>
        /// Gets or sets the authentication token.
        /// </summary>
        [JsonProperty("access_token")]
        public string Token { get; set; }
        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }
        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        [JsonProperty("userId")]
        public string UserId { get; set; }
        /// <summary>
        /// Gets or sets whether the provided email is already associated with a different account.
        /// </summary>
        [JsonProperty("emailConflict")]
        public bool EmailConflict { get; set; }
    }
}
