using System;
using System.Drawing;

namespace App
{
    /// <summary>
    /// One entry in a selectable list, carrying its own style and hit-test bounds.
    /// </summary>
    public class ChoiceItem // an element for the list with some meta infos
    {
        public string caption;    // the actual content | what we give out

        public bool selected;
        public ItemStyle appearance;		// what the item looks like
        public string name;
        /// <summary>
        /// The position passed in at construction; it is not kept in step with the list.
        /// </summary>
        public int index;		// where in the list are we

        // bounding box for hit tests
        public Rectangle bounds = new Rectangle();
        public bool focusable = true;

        // raised when Enabled changes
        public EventHandler Changed;

        private bool enabled = true;

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // Changed fires only when the value actually changes, so setting the same value
                // raises nothing.
                if (value != enabled)
                {
                    enabled = value;
                    if (Changed != null)
                    {
                        Changed(this, new EventArgs());
                    }
                }
            }
        }

        public ChoiceItem(string _name, string _caption, int index)
        {
            this.name = _name;
            this.caption = _caption;
            this.index = index;
        }

    }
}
