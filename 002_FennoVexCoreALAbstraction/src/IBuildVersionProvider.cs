/*
 * Gives the app's build number and build type as strings.
 */
namespace FennoVex.Core.AL.Abstraction
{
    public interface IBuildVersionProvider
    {
        string BuildNumber { get; }

        string Type { get; }
    }
}
