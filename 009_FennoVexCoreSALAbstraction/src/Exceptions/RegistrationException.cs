namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The server did not hand out a device key for the PIN.
    /// </summary>
    public class RegistrationException : RemoteSyncException
    {
    }
}
