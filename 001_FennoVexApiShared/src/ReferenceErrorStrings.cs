/*
 * Maps two of the Errors codes to English messages for users; every other code has no entry.
 */
using System.Collections.Generic;

namespace FennoVex.ApiShared
{
	internal static class ReferenceErrorStrings
	{
		/// <summary>
		/// Keys come from the Errors constants. A duplicate key would make this initializer throw
		/// the first time the class is used.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> ReferenceErrorStringsDictionary =
			new Dictionary<string, string>
			{
				{
					Errors.RegSocialMissingEmail,
					"Your e-mail was not made available by the social network. " +
					"Make sure your e-mail is confirmed."
				},
				{
					Errors.RateDeviationExceeded,
					"Rate deviation exceeded"
				}
			};
	}
}
