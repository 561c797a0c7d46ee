/*
 * Contract that writes a plain text message to some output.
 */
namespace FennoVex.Core.BLL.Abstraction
{
    public interface ISimpleLogger
    {
        void LogToOutput(string message);
    }
}
