namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Turns a Base64 string into the platform's image object.
    /// </summary>
    public interface IBase64ToImageConverter
    {
        object Format(string base64String);
    }
}
