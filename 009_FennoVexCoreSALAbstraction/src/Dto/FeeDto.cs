namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System;
    
    /// <summary>
    /// Signature goes with Fee and ExpiresOn and is returned together with them.
    /// </summary>
    public class FeeDto
    {
        /// <summary>
        /// Gets or sets the Network Fee price.
        /// </summary>
        public decimal Fee { get; set; }

        /// <summary>
        /// Gets or sets the date Network Fee will expire.
        /// </summary>
        public DateTime ExpiresOn { get; set; }

        /// <summary>
        /// Gets or sets the signature of the Fee.
        /// </summary>
        public string Signature { get; set; }
    }
}
