/*
 * Fills the host's plugin lists from the assemblies in a folder, creating one instance of every
 * exported type that is a Plugin and not abstract; Init only starts an empty translation table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Hosting
{
    public partial class PluginHost
    {
        private void Init()
        {
            Translations = new Dictionary<string, string>();
        }

        /// <summary>
        /// Creates every public non-abstract Plugin type of the folder's assemblies; a .dll that
        /// is no .NET assembly is skipped.
        /// </summary>
        private void LoadObjects(string currentDir)
        {
            foreach (string file in Directory.GetFiles(currentDir, "*.dll"))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                foreach (Type type in assembly.GetExportedTypes())
                {
                    if (typeof(Plugin).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        // CreateInstance uses the public parameterless constructor, so a plugin
                        // type needs one.
                        Plugins.Add((Plugin)Activator.CreateInstance(type));
                        // The type name is added right after its instance, keeping both lists in
                        // step for what this loop adds.
                        PluginNames.Add(type.Name);
                    }
                }
            }
        }
    }
}
