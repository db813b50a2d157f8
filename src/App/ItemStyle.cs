/*
 * Reads an item style's image paths from its XML attributes, preloading each image into the image
 * cache, and returns those images on request.
 */
using System.Xml;

namespace App
{
    /// <summary>
    /// Style of one item inside a collection (a state, a button or a tool item), with its images.
    /// </summary>
    public class ItemStyle : Theme, IStyle
    {
        private string originalPath;
        private string selectedPath;
        private string disabledPath;
        private string indicatorPath;
        private string idleIndicatorPath;

        public void SetPriority(int value)
        {
            priority = value;
        }

        public override bool ReadAttributes(XmlReader reader, string basedir)
        {
            base.ReadAttributes(reader, basedir);
            while (reader.MoveToNextAttribute())
            {
                // The folder is joined by plain concatenation, so it must end with a separator;
                // e.g. basedir C:\skins\Default\ and value btn.png give C:\skins\Default\btn.png.
                string path = basedir + reader.Value;
                // Attribute names are matched in lower case, so Selected and SELECTED both set
                // selectedPath.
                switch (reader.Name.ToLower())
                {
                    case "original": originalPath = path; break;
                    case "selected": selectedPath = path; break;
                    case "disabled": disabledPath = path; break;
                    case "indicator": indicatorPath = path; break;
                    case "idleindicator": idleIndicatorPath = path; break;
                    // An unknown attribute is skipped without a preload.
                    default: continue;
                }
                // ImageCache.Load swallows load errors, so a missing image file does not stop the
                // style from being read.
                ImageCache.Load(path);
            }
            // Moves the reader back from the attributes to the element node before returning.
            reader.MoveToElement();
            return true;
        }

        public SkinElement GetOriginal()
        {
            return Image(originalPath);
        }

        public SkinElement GetSelected()
        {
            return Image(selectedPath);
        }

        public SkinElement GetDisabled()
        {
            return Image(disabledPath);
        }

        public SkinElement Indicator()
        {
            return Image(indicatorPath);
        }

        public SkinElement IdleIndicator()
        {
            return Image(idleIndicatorPath);
        }
    }
}
