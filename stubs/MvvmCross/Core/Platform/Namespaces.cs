// Stands in for MvvmCross 5 namespaces that the app only imports (a `using` needs the namespace
// to exist; nothing in them is called).
namespace MvvmCross.Core.Navigation
{
    internal static class NamespaceAnchor
    {
    }
}

namespace MvvmCross.Platform.Logging
{
    internal static class NamespaceAnchor
    {
    }
}

namespace MvvmCross.Platform.WeakSubscription
{
    internal static class NamespaceAnchor
    {
    }
}

namespace MvvmCross.Plugins.Network.Rest
{
    internal static class NamespaceAnchor
    {
    }
}
