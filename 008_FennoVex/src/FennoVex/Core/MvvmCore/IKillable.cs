/*
 * Lets an object release its resources through one parameterless call.
 */
namespace FennoVex.Core.MvvmCore
{
    public interface IKillable
    {
        void ReleaseResources();
    }
}
