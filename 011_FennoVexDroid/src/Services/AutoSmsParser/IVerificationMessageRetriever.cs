/*
 * Contract exposing one parameterless Init method and nothing else.
 */
namespace FennoVex.Droid.Services.AutoSmsParser
{
    public interface IVerificationMessageRetriever
    {
        void Init();
    }
}
