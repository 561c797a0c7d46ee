/*
 * Names the two dialog kinds, an alert and a confirmation.
 */
namespace FennoVex.Core.MvvmCore
{
    public enum DialogTypeEnum
    {
        Alert, Confirm
    }
}
