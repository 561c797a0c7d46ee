namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Typed access to the secure storage.
    /// </summary>
    public interface ISecureStorageWrapper
    {
        T Get<T>(string key);

        void Set<T>(string key, T value);

        void Remove(string key);
    }
}
