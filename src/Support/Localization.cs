using System.Collections.Generic;
using System.IO;

namespace Support
{
    /// <summary>
    /// The texts of the chosen language, read from languages/NAME.txt as key=value lines; the
    /// built-in English is the defaults in the code.
    /// </summary>
    public class Localization
    {
        public static Localization Current = new Localization();
        private Dictionary<string, string> values = new Dictionary<string, string>();

        public static void Load(string folder, string language)
        {
            Current = new Localization();
            string file = Path.Combine(Path.Combine(folder, "languages"), language + ".txt");
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    Current.values[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }

        /// <summary>
        /// The language's text for the key, or the default when the language has none.
        /// </summary>
        public string GetValue(string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
