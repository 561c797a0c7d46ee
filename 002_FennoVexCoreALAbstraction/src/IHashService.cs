namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Hashes text on the platform.
    /// </summary>
    public interface IHashService
    {
        string CalculateMD5Hash(string input);
    }
}
