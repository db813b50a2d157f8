using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// Base of the items on a toolbar: it can look pressed, be disabled and knows its index.
    /// </summary>
    public class SelectableItem : UserControl
    {
        protected bool pressed;
        protected bool enabled = true;
        protected int index;

        // Shows the pressed look on or off.
        public void SetPressed(bool value)
        {
            if (pressed != value)
            {
                pressed = value;
                Invalidate();
            }
        }

        // Whether the item may be invoked.
        public bool CanInvoke()
        {
            return enabled;
        }

        // Sets the item's index.
        public void SetIndex(int value)
        {
            index = value;
        }
    }
}
