namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Marks a view model whose screen opens inside the root screen rather than on its own.
    /// </summary>
    public interface IChildView
    {
    }
}
