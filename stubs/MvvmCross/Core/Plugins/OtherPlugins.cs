// Stands in for the MvvmCross 5 plugins whose services only the Android layer uses
// (MvvmCross.Plugins.File, .Visibility, .PictureChooser); loading them registers nothing.
using System;
using System.IO;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.File
{
    /// <summary>The File plugin; nothing of it is used here.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <inheritdoc />
        public void EnsureLoaded()
        {
        }
    }
}

namespace MvvmCross.Plugins.Visibility
{
    /// <summary>The Visibility plugin; nothing of it is used here.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <inheritdoc />
        public void EnsureLoaded()
        {
        }
    }
}

namespace MvvmCross.Plugins.PictureChooser
{
    /// <summary>Lets the user pick a picture (a platform service).</summary>
    public interface IMvxPictureChooserTask
    {
        /// <summary>Opens the picture library; the stream or the cancel callback follows.</summary>
        void ChoosePictureFromLibrary(int maxPixelDimension, int percentQuality, Action<Stream> pictureAvailable, Action assumeCancelled);
    }

    /// <summary>The PictureChooser plugin; the platform registers the chooser, so loading registers nothing.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <inheritdoc />
        public void EnsureLoaded()
        {
        }
    }
}
