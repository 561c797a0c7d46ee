/*
 * Tells the MvvmCross JSON localization builder which text files to load from
 * FennoVexResources/Text. It loads one file per creatable type in this assembly whose name ends in
 * ViewModel, plus Global and Currencies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.JsonLocalization;
using MvvmCross.Platform.IoC;

namespace FennoVex.Core.MvvmCore.Services
{
    public class TextProviderBuilder : MvxTextProviderBuilder
    {
        public TextProviderBuilder() : base("FennoVex", "FennoVexResources/Text")
        {
        }

        protected override IDictionary<string, string> ResourceFiles
        {
            get
            {
                // Key and file name are both the bare type name, so two such types with the same
                // name in different namespaces would make ToDictionary throw.
                var result = GetType().GetTypeInfo()
                    .Assembly.CreatableTypes()
                    .Where(t => t.Name.EndsWith("ViewModel"))
                    .ToDictionary(t => t.Name, t => t.Name);

                result.Add("Global", "Global");
                result.Add("Currencies", "Currencies");
                return result;
            }
        }
    }
}
