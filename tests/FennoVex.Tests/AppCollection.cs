using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// Tests that touch the static Mvx container or environment variables run one at a time.
    /// </summary>
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection
    {
    }
}
