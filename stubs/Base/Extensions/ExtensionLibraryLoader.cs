// Stand-in for the robot maker's platform: the loader of extension libraries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Telbezo.Palplus.Base.Extensions
{
    public static class ExtensionLibraryLoader
    {
        private static readonly List<string> directories = new List<string>();

        public static void SearchExtensions(string[] directories)
        {
            lock (ExtensionLibraryLoader.directories)
            {
                ExtensionLibraryLoader.directories.Clear();
                ExtensionLibraryLoader.directories.AddRange(directories.Distinct());
            }
        }

        public static void LoadExtensionLibraries<T>(List<T> extensions)
        {
            string[] folders;
            lock (directories)
            {
                folders = directories.ToArray();
            }
            var found = new HashSet<Type>(extensions.Where(e => e != null).Select(e => e.GetType()));
            foreach (var folder in folders.Where(Directory.Exists))
            {
                foreach (var file in Directory.GetFiles(folder, "*.dll"))
                {
                    Type[] types;
                    try
                    {
                        types = Assembly.LoadFrom(file).GetExportedTypes();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    foreach (var type in types)
                    {
                        if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters
                            || !typeof(T).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null
                            || !found.Add(type))
                        {
                            continue;
                        }
                        extensions.Add((T)Activator.CreateInstance(type));
                    }
                }
            }
        }
    }
}
