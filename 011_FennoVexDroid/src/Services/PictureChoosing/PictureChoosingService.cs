/*
 * Lets the user pick a picture from the device library by forwarding the size limit, quality and
 * both callbacks to the MvvmCross picture chooser task.
 */
using FennoVex.Core.BLL.Abstraction;
using MvvmCross.Plugins.PictureChooser;
using System;
using MvvmCross.Platform;
using System.IO;

namespace FennoVex.Droid.Services.PictureChoosing
{
    public class PictureChoosingService : IPictureChoosingService
    {
        public void ChoosePictureFromLibrary(int maxPixelDimension, int percentQuality, Action<Stream> OnPictureAvaliable, Action assumeCanceled)
        {
            // Resolved on every call, so the plugin must be registered before the first pick.
            var picturChooserTask = Mvx.Resolve<IMvxPictureChooserTask>();

            picturChooserTask.ChoosePictureFromLibrary(
                maxPixelDimension,
                percentQuality,
                OnPictureAvaliable,
                assumeCanceled);
        }
    }
}
