using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace App
{
    /// <summary>
    /// The program's settings, kept in settings.xml beside the program, and the skin they choose.
    /// </summary>
    public class AppConfig
    {
        public static AppConfig Current = new AppConfig();
        public static ScriptContext Skin;
        /// <summary>
        /// The folder that holds settings.xml, skins/ and languages/.
        /// </summary>
        public static string Folder = AppDomain.CurrentDomain.BaseDirectory;

        public bool Fullscreen;
        public bool SmoothScrolling = true;
        public bool UseCache;
        public string SkinName = "Default";
        public string Language = "English";

        /// <summary>
        /// Reads the settings of the folder (a missing file keeps the defaults) and loads the
        /// chosen skin.
        /// </summary>
        public static void Load(string folder)
        {
            Folder = folder;
            Current = new AppConfig();
            string file = Path.Combine(folder, "settings.xml");
            if (File.Exists(file))
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    Current = (AppConfig)new XmlSerializer(typeof(AppConfig)).Deserialize(stream);
                }
            }
            Dictionary<string, Type> types = new Dictionary<string, Type>();
            types.Add("toolbar", typeof(ToolbarSkin));
            types.Add("tabs", typeof(TabStyle));
            types.Add("states", typeof(StateCollection));
            types.Add("buttons", typeof(ButtonCollection));
            types.Add("scrollbar", typeof(ScrollBarSkin));
            types.Add("panel", typeof(PanelCollection));
            types.Add("style", typeof(DefaultTheme));
            string skinFile = Path.Combine(Path.Combine(Path.Combine(folder, "skins"), Current.SkinName), "skin.xml");
            Skin = new ScriptContext(Current.SkinName, skinFile, Current.SkinName, types);
        }

        public void Save()
        {
            using (FileStream stream = File.Create(Path.Combine(Folder, "settings.xml")))
            {
                new XmlSerializer(typeof(AppConfig)).Serialize(stream, this);
            }
        }
    }
}
