/*
 * Loads plugins for the host application: the constructor records the running assembly, then calls
 * Init and LoadObjects with the given directory, while the fields hold translations, plugin names,
 * plugin instances and open forms keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Messaging;

namespace Hosting
{
    public partial class PluginHost
    {
        #region objects

        protected Dictionary<string, String> Translations;
        protected Assembly ExecutingAssembly;
        protected List<string> PluginNames = new List<string>();
        protected List<Plugin> Plugins = new List<Plugin>();
        protected Dictionary<string, System.Windows.Forms.Form> OpenForms = new Dictionary<string, System.Windows.Forms.Form>();
        protected string KeySeparator = "@";

        #endregion

        public PluginHost(string currentDir)
        {
            ExecutingAssembly = Assembly.GetExecutingAssembly();
            Init();
            LoadObjects(currentDir);
        }
    }

}
