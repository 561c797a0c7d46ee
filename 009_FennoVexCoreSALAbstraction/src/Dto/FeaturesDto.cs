namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public class FeaturesDto
    {
        /// <summary>
        /// Gets or sets a value indicating whether a user is able to perform crypto exchange operations.
        /// </summary>
        public bool ExchangeAvailable { get; set; }
    }
}
