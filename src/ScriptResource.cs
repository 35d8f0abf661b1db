using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Provides API like script code and documentation of a ScriptApi extension.
    /// </summary>
    public class ScriptResource
    {
        /// <summary>
        /// Returns all <see cref="IScriptExtensionProvider"/> in an assembly.
        /// </summary>
        /// <param name="assemblyName">The name of an assembly to search only for script providers.</param>
        /// <param name="assemblyFile">A file to to load the assembly from (optional).</param>
        /// <param name="forecLoad">Loads the assembly from the file if it is not already in the appdomain.</param>
        public static IEnumerable<IScriptExtensionProvider> GetScriptProvidersFromAssembly (string assemblyName, string assemblyFile, bool forecLoad)
        {
            // Iterator method: nothing here runs, including the file check, until the result is
            // enumerated.
            Assembly assembly = null;
            // An assembly already loaded into the current AppDomain wins; the match is exact and
            // case-sensitive against the simple name.
            if (assemblyName != null) {
                var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies ();
                foreach (var a in loadedAssemblies) {
                    var name = a.GetName ().Name;
                    if (name.Equals (assemblyName)) {
                        assembly = a;
                        break;
                    }
                }
            }
            // The file is used only when nothing was found by name and forecLoad is true; a
            // missing file throws FileNotFoundException during enumeration.
            if (assembly == null && forecLoad && assemblyFile != null) {
                if (!System.IO.File.Exists (assemblyFile))
                    throw new System.IO.FileNotFoundException (assemblyFile);
                assembly = Assembly.LoadFrom (assemblyFile);
            }
            // Nothing found yields an empty sequence, not null.
            if (assembly == null)
                yield break;
            // GetTypes throws ReflectionTypeLoadException if some types fail to load. Each
            // matching concrete type needs a public parameterless constructor for CreateInstance.
            var types = assembly.GetTypes ();
            foreach (var t in types) {
                if (t.IsAbstract || t.GetInterface (typeof (IScriptExtensionProvider).Name) == null)
                    continue;
                // searching types by name is not very save!
                yield return (IScriptExtensionProvider)Activator.CreateInstance (t);
            }
        }


        /// <summary>
        /// Creates a new code snippet.
        /// </summary>
        /// <param name="name">The name of the progrma.</param>
        /// <param name="script">The code for the program.</param>
        public ScriptResource (string name, string script)
        {
            Name = name;
            Script = script;
            // GetExecutingAssembly is this driver library, not the caller's assembly; use the
            // three-argument overload to name another.
            AssemblyName = System.Reflection.Assembly.GetExecutingAssembly ().GetName ().Name;
        }

        /// <summary>
        /// Creates a new code snippet.
        /// </summary>
        /// <param name="name">The name of the progrma.</param>
        /// <param name="script">The code for the program.</param>
        /// <param name="assemblyName">The assemlby of this code.</param>
        public ScriptResource (string name, string script, string assemblyName)
        {
            Name = name;
            Script = script;
            AssemblyName = assemblyName;
        }

        /// <summary>
        /// Gets the name of the script.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the code of the script.
        /// </summary>
        public string Script { get; private set; }

        /// <summary>
        /// The name of the assmebly containing the program.
        /// </summary>
        public string AssemblyName { get; private set; }
    }
}
