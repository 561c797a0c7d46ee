// Stands in for MvvmCross 5's Network plugin (MvvmCross.Plugins.Network and .Network.Reachability).
using System;
using System.Net.Sockets;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Network.Reachability;

namespace MvvmCross.Plugins.Network.Reachability
{
    /// <summary>Tells whether a host can be reached.</summary>
    public interface IMvxReachability
    {
        /// <summary>Whether <paramref name="host"/> (a URL or a host name) can be reached.</summary>
        bool IsHostReachable(string host);
    }

    /// <summary>
    /// Reachable means a TCP connection to the URL's host and port (a bare host name: port 80)
    /// opens within 2 seconds.
    /// </summary>
    public class MvxReachability : IMvxReachability
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(2);

        /// <inheritdoc />
        public bool IsHostReachable(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }

            var name = host;
            var port = 80;
            if (Uri.TryCreate(host, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host))
            {
                name = uri.Host;
                port = uri.Port > 0 ? uri.Port : 80;
            }

            using (var client = new TcpClient())
            {
                try
                {
                    return client.ConnectAsync(name, port).Wait(Timeout) && client.Connected;
                }
                catch (AggregateException)
                {
                    return false;
                }
            }
        }
    }
}

namespace MvvmCross.Plugins.Network
{
    /// <summary>The Network plugin: registers an <see cref="MvxReachability"/> as <see cref="IMvxReachability"/>.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <inheritdoc />
        public void EnsureLoaded()
        {
            Mvx.RegisterSingleton<IMvxReachability>(new MvxReachability());
        }
    }
}
