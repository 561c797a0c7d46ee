/*
 * A parameter object that carries one transaction info string.
 */
namespace FennoVex.Core.MvvmCore
{
    public class FundNavigation
    {
        public string TransactionInfo { get; set; }
    }
}
