// Stands in for Microsoft App Center (Microsoft.AppCenter, .Analytics, .Crashes), as Setup starts
// it. Plain: nothing is sent.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) { }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, System.Collections.Generic.IDictionary<string, string> properties = null) { }
    }
}
