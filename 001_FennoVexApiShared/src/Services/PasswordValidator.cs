using System.Linq;

namespace FennoVex.ApiShared.Services
{
	/// <summary>
	/// The password rule the API shares with its clients.
	/// </summary>
	public static class PasswordValidator
	{
		/// <summary>
		/// A password has at least eight characters, among them a letter and a digit.
		/// </summary>
		public static bool Validate(string password)
		{
			return password != null
				&& password.Length >= 8
				&& password.Any(char.IsLetter)
				&& password.Any(char.IsDigit);
		}
	}
}
