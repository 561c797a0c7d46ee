// Stands in for MvvmCross 5's ResourceLoader plugin (MvvmCross.Plugins.ResourceLoader), reading
// files where Android reads packaged assets.
using System;
using System.IO;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.ResourceLoader
{
    /// <summary>Reads resources as files below a root folder; a missing file throws <see cref="MvxException"/>.</summary>
    public class MvxFileResourceLoader : IMvxResourceLoader
    {
        private readonly string _rootDirectory;

        /// <summary>A loader for files below <paramref name="rootDirectory"/>.</summary>
        public MvxFileResourceLoader(string rootDirectory)
        {
            _rootDirectory = rootDirectory;
        }

        /// <inheritdoc />
        public string GetTextResource(string resourcePath)
        {
            var path = Path.Combine(_rootDirectory, resourcePath.Replace('/', Path.DirectorySeparatorChar));
            if (!System.IO.File.Exists(path))
            {
                throw new MvxException("Cannot find resource {0}", resourcePath);
            }

            return System.IO.File.ReadAllText(path);
        }
    }

    /// <summary>The ResourceLoader plugin: registers an <see cref="MvxFileResourceLoader"/> over the program's folder.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <inheritdoc />
        public void EnsureLoaded()
        {
            Mvx.RegisterSingleton<IMvxResourceLoader>(new MvxFileResourceLoader(AppContext.BaseDirectory));
        }
    }
}
