using System;

namespace FennoVex.Core.AL.Abstraction.Dto
{
    /// <summary>
    /// A fee token as stored on the device.
    /// </summary>
    public class FeeDto
    {
        public decimal Fee { get; set; }

        public string Signature { get; set; }

        public DateTime ExpiresOn { get; set; }
    }
}
