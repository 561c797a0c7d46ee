using System;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;
using JWT;
using JWT.Builder;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace FennoVex.Core.AL.Implementation.TokenParser
{
	/// <summary>
	/// Reads the user claims from an access token without checking its signature.
	/// </summary>
	public class JWTParser : ITokenParser
	{
        private readonly IMvxJsonConverter _jsonConverter;
		public JWTParser(IMvxJsonConverter jsonConverter)
		{
            _jsonConverter = jsonConverter ?? throw new ArgumentNullException(nameof(jsonConverter));
		}
		public UserDataModel UserData { get; set; }

        /// <summary>
        /// An expired token only logs a trace, and UserData keeps its previous value. Any other
        /// decode error goes up to the caller.
        /// </summary>
        public async Task ParseAsync(string token){
			try
			{
				await Task.Run(()=>{
                    var decoded = Parse(token);

                    UserData = _jsonConverter.DeserializeObject<UserDataModel>(decoded);
				});
			}
			catch (TokenExpiredException)
			{
                Mvx.Trace("Token has expired");
			}

        }

		private string Parse(string token){
            // The secret and the algorithm are required by the builder API, but signature checking
            // is turned off.
            return new JwtBuilder()
                        .WithAlgorithm(new JWT.Algorithms.HMACSHA256Algorithm())
                        .WithSecret("secret key") // NOTE: needed to be passed to pass validation, not used
                        .DoNotVerifySignature()
                        .Decode(token);
		}
	}
}
