using System.Linq;
using MvvmCross.Platform;

namespace FennoVex.Core.AL.Abstraction
{
    public static class Utils
    {
        /// <summary>
        /// Joins the parts onto the configured root URL with slashes, e.g. ("v1/account",
        /// "balance") gives "{RootUrl}/v1/account/balance".
        /// </summary>
        public static string MakeUrl(params string[] parts)
        {
            var root = Mvx.Resolve<IBuildConfiguration>().RootUrl.TrimEnd('/');
            return string.Join("/", new[] { root }.Concat(parts.Select(p => p.Trim('/'))));
        }
    }
}
