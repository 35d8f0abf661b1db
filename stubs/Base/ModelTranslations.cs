// Stand-in for the robot maker's platform: lookup of translated model texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace Telbezo.Palplus.Base
{
    public static class ModelTranslations
    {
        public static string ResolveText(ResourceSet resourceSet, string prefix, string element, string attribute)
        {
            if (resourceSet == null)
            {
                return null;
            }
            return resourceSet.GetString(Key(prefix, element, attribute));
        }

        public static string ResolveText(IDictionary<string, string> resources, string prefix, string element, string attribute)
        {
            if (resources == null)
            {
                return null;
            }
            resources.TryGetValue(Key(prefix, element, attribute), out string text);
            return text;
        }

        public static string FormatMessage(string localizationKey, object[] localizationArguments)
        {
            if (localizationKey == null)
            {
                return null;
            }
            if (localizationArguments == null || localizationArguments.Length == 0)
            {
                return localizationKey;
            }
            try
            {
                return string.Format(CultureInfo.InvariantCulture, localizationKey, localizationArguments);
            }
            catch (FormatException)
            {
                return localizationKey;
            }
        }

        private static string Key(string prefix, string element, string attribute)
        {
            return string.Join("_", new[] { prefix, element, attribute }.Where(p => !string.IsNullOrEmpty(p)));
        }
    }
}
