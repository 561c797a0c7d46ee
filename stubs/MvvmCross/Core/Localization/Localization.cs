// Stands in for MvvmCross 5's localization (MvvmCross.Localization: IMvxTextProvider,
// IMvxLanguageBinder, MvxLanguageBinder, MvxLanguageConverter).
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Localization
{
    /// <summary>Texts by namespace, type and name.</summary>
    public interface IMvxTextProvider
    {
        /// <summary>The text; a missing one gives <paramref name="name"/>.</summary>
        string GetText(string namespaceKey, string typeKey, string name);

        /// <summary>The text formatted with <paramref name="formatArgs"/>.</summary>
        string GetText(string namespaceKey, string typeKey, string name, params object[] formatArgs);
    }

    /// <summary>Texts of one namespace and type.</summary>
    public interface IMvxLanguageBinder
    {
        /// <summary>The text for <paramref name="entryKey"/>.</summary>
        string GetText(string entryKey);

        /// <summary>The text for <paramref name="entryKey"/> formatted with <paramref name="args"/>.</summary>
        string GetText(string entryKey, params object[] args);
    }

    /// <summary>
    /// Reads texts of one namespace and type from the registered <see cref="IMvxTextProvider"/>,
    /// resolved on each call; without one, the key itself is returned.
    /// </summary>
    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        private readonly string _namespaceName;
        private readonly string _typeName;

        /// <summary>A binder for the texts of <paramref name="typeName"/> in <paramref name="namespaceName"/>.</summary>
        public MvxLanguageBinder(string namespaceName, string typeName)
        {
            _namespaceName = namespaceName;
            _typeName = typeName;
        }

        /// <inheritdoc />
        public string GetText(string entryKey)
        {
            return Mvx.TryResolve<IMvxTextProvider>(out var provider)
                ? provider.GetText(_namespaceName, _typeName, entryKey)
                : Missing(entryKey);
        }

        /// <inheritdoc />
        public string GetText(string entryKey, params object[] args)
        {
            return Mvx.TryResolve<IMvxTextProvider>(out var provider)
                ? provider.GetText(_namespaceName, _typeName, entryKey, args)
                : Missing(entryKey);
        }

        private static string Missing(string entryKey)
        {
            MvxTrace.Warning("No IMvxTextProvider registered; text {0} shown as its key", entryKey);
            return entryKey;
        }
    }

    /// <summary>The language binding converter (only its assembly is referred to).</summary>
    public class MvxLanguageConverter
    {
    }
}
