using System;
using System.IO;
using System.Xml;

namespace App
{
    public partial class ScriptContext
    {
        /// <summary>
        /// Reads the skin file: the root's attributes describe the skin, and every element whose
        /// tag is a known control type becomes a style cached under its id in lower case.
        /// </summary>
        private void Parse(string path)
        {
            this.path = path;
            fileName = Path.GetFileName(path);
            string folder = Path.GetDirectoryName(Path.GetFullPath(path)) + Path.DirectorySeparatorChar;
            using (XmlReader reader = XmlReader.Create(path))
            {
                reader.MoveToContent();
                Title = reader.GetAttribute("title");
                Description = reader.GetAttribute("description");
                Author = reader.GetAttribute("author");
                Version = reader.GetAttribute("version");
                while (reader.Read())
                {
                    Type type;
                    if (reader.NodeType == XmlNodeType.Element && controlTypes.TryGetValue(reader.Name.ToLower(), out type))
                    {
                        Theme theme = (Theme)Activator.CreateInstance(type);
                        theme.ReadXml(reader, folder);
                        if (theme.Identifier != null)
                        {
                            cache[theme.Identifier.ToLower()] = theme;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The style with this id, ignoring case, or null when the skin has none.
        /// </summary>
        public object Lookup(string name)
        {
            object value;
            cache.TryGetValue(name.ToLower(), out value);
            return value;
        }
    }
}
