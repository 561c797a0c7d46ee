using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction.Dto;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Reads the user data out of an access token.
    /// </summary>
    public interface ITokenParser
    {
        UserDataModel UserData { get; set; }

        Task ParseAsync(string token);
    }
}
