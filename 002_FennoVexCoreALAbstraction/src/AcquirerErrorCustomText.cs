namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// The text shown for an acquirer's error code.
    /// </summary>
    public class AcquirerErrorCustomText
    {
        public string Code { get; set; }

        public string Text { get; set; }
    }
}
