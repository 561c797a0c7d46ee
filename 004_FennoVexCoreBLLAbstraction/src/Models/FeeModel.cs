/*
 * Fee amount with an expiry time and a signature string.
 */
using System;

namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class FeeModel
    {
        public decimal Fee { get; set; }


        public DateTime ExpiresOn { get; set; }


        public string Signature { get; set; }
    }
}
