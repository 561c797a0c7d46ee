/*
 * Names the shared-preferences key for a device GUID.
 */
namespace FennoVex.Droid
{
    public static class Constants
    {
        public static readonly string DeviceGuidSharedPreferencesKey = "DeviceGuid";
    }
}
