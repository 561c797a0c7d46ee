/*
 * Gives the direction of money movement; Deposit and Credit equal Inbound (0), and Debit equals
 * Outbound (1).
 */
namespace FennoVex.ApiShared.DTO
{
    public enum TransactionType
    {
        Inbound
        , Outbound
        , Deposit = Inbound
        , Credit = Inbound
        , Debit = Outbound
    }

}
