/*
 * Carries three decimals: a buyer total income, a rate and an amount.
 */
namespace FennoVex.ApiShared.DTO
{
	public class AdvanceCalculationData
	{
		public decimal BuyerTotalIncome { get; set; }
		public decimal Rate { get; set; }
		public decimal Amount { get; set; }
	}
}
