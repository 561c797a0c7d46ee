/*
 * Single OnActivate callback for types that react to being activated.
 */
namespace FennoVex.Core.MvvmCore
{
    public interface IActivatable
    {
        void OnActivate();
    }
}
