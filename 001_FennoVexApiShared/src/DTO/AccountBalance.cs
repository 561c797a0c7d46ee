/*
 * A balance snapshot: a set of money amounts plus a timestamp kept as a string.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	public class AccountBalance
	{
		public IEnumerable<Money> Money { get; set; }

		[Description("RFC 3339 5.6 date-time [string/date-time]")]
		public string Timestamp { get; set; }
	}
}
