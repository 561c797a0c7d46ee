namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Keeps a view model's state between app starts, one object per type.
    /// </summary>
    public interface IViewModelStateProvider
    {
        void SaveState<T>(T obj);

        T RestoreState<T>();
    }
}
