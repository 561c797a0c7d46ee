/*
 * One parameterless call that shows the start screen.
 */
namespace FennoVex.Core.MvvmCore
{
    public interface IStartScreenShower
    {
        void ShowStartScreen();
    }
}
