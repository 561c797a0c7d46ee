/*
 * Kinds of fee, either a fixed amount or a percentage; PERCENT is an alias of Percent.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
    public enum FeeTypes
    {
        Fix,
        Percent,
        PERCENT = Percent
    }
}
