namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Encrypted key-value storage of the device.
    /// </summary>
    public interface ISecureStorageService
    {
        void Set(string key, string value);

        string Get(string key);

        bool TryGet(string key, out string value);

        void Remove(string key);
    }
}
