using System;
using System.Windows.Forms;
using App;
using Hosting;
using Support;

namespace Screens
{
    static class Program
    {
        /// <summary>
        /// Loads the settings, the skin and the language of the program's folder, loads the
        /// plugins beside the program and runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            AppConfig.Load(folder);
            Localization.Load(folder, AppConfig.Current.Language);
            new PluginHost(folder);
            Application.Run(new MainForm());
        }
    }
}
