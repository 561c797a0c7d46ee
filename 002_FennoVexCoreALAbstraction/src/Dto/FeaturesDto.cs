/*
 * Carries one feature switch: whether exchange is available.
 */
namespace FennoVex.Core.AL.Abstraction.Dto
{
    public class FeaturesDto
    {
        public bool ExchangeAvailable { get; set; }
    }
}
