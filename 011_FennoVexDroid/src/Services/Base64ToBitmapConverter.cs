/*
 * Decodes a Base64 string into an Android Bitmap, returned as object to fit the platform-neutral
 * IBase64ToImageConverter.
 */
using Android.Util;
using Android.Graphics;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Droid.Services
{
    public class Base64ToBitmapConverter : IBase64ToImageConverter
    {
        public object Format(string base64String)
        {
            var decodedBytes = Base64.Decode(base64String, Base64Flags.Default);
            // BitmapFactory yields null when the decoded bytes are not a readable image.
            return BitmapFactory.DecodeByteArray(decodedBytes, 0, decodedBytes.Length);
        }
    }
}
