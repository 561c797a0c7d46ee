namespace FennoVex.Droid
{
    /// <summary>
    /// Marks the activities whose return from the background goes through the PIN check.
    /// </summary>
    public interface ISecureActivity
    {
    }
}
