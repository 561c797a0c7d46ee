/*
 * Model for an exchange order: two ids, a decimal rate and a remainder.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class ExchangeOrder
    {
        public int Id { get; set; }

        public int Uid { get; set; }

        public decimal Rate { get; set; }

        public decimal Remainder { get; set; }
    }
}
