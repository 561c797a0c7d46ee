/*
 * Picks a picture from the library, handing back a Stream or signalling cancellation through
 * callbacks.
 */
using System;
using System.IO;

namespace FennoVex.Core.BLL.Abstraction
{
    public interface IPictureChoosingService
    {
        void ChoosePictureFromLibrary(int maxPixelDimension, int percentQuality, Action<Stream> OnPictureAvaliable, Action assumeCanceled);
    }
}
