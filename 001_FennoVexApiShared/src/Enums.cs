/*
 * Client platform and external address enums, plus the string names of three auth challenges.
 */
namespace FennoVex.ApiShared
{
	public enum ClientPlatform
	{
		Unspecified,
		Android,
		iOS,
		wp,
		Web
	}
	
	public enum ExternalAddressType
	{
		Qiwi = 1,
		/// <summary>
		/// Alias with the same value, 1, as Qiwi.
		/// </summary>
		QIWI = Qiwi
	}

	public static class AuthChallenges
	{
		public const string Password = "password";
		public const string Pin = "pin";
		public const string Totp = "totp";
	}
}
