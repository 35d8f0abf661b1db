/*
 * Keeps one process-wide list of resource sets, and resolves model text by asking each set in load
 * order until one returns a translation.
 */
using Telbezo.Palplus.Base;
using System;
using System.Collections.Generic;
using System.Resources;
namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    internal static class TextResources
    {
        static readonly List<ResourceSet> resources = new List<ResourceSet>();

        public static void Load(ResourceSet resourceSet)
        {
            if (resourceSet == null) { throw new ArgumentNullException("resourceSet"); }
            // A set already in the list is not added twice, so repeated loads leave the lookup
            // order unchanged.
            if (!resources.Contains(resourceSet))
            {
                resources.Add(resourceSet);
            }
        }

        /// <summary>
        /// The earliest loaded set with a non-null translation wins, and null is returned when none
        /// has one.
        /// </summary>
        public static string ResolveText(string prefix, string element, string attribute)
        {
            foreach (ResourceSet resourceSet in resources)
            {
                var translation = ModelTranslations.ResolveText(resourceSet    , prefix, element, attribute);
                if(translation != null)
                {
                    return translation;
                }
            }
            return null;
        }


        /// <summary>
        /// Resolves against the given dictionary only, without using the loaded sets.
        /// </summary>
        public static string ResolveText(IDictionary<string, string> resourceSet, string prefix, string element, string attribute)
        {
            return ModelTranslations.ResolveText(resourceSet, prefix, element, attribute);
        }
    }
}
