using System.Xml;

namespace App
{
    /// <summary>
    /// Something the skin parser can read from an XML element.
    /// </summary>
    public interface IXmlConfigurable
    {
        bool ReadXml(XmlReader reader, string basedir);
    }
}
