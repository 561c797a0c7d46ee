/*
 * Model for a stored credit card, identified by its number.
 */
using System;

namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class Creditcard : IEquatable<Creditcard>
    {
        public long Number { get; set; }

        public string Holder { get; set; }

        public string ValidTill { get; set; }

        /// <summary>
        /// Cards match by Number alone, so two cards with the same number but a different Holder or
        /// ValidTill count as equal; a null argument is never equal.
        /// </summary>
        public bool Equals(Creditcard other)
        {
            if (other == null)
                return false;
            else
                return Number == other.Number;
        }
    }
}
