namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// User data kept on the device.
    /// </summary>
    public interface IUserDataProvider
    {
        string PhoneNumber { get; set; }
    }
}
