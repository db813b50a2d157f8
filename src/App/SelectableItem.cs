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
        public void __n084fed08b978af4d7d196a74(bool value)
        {
            if (pressed != value)
            {
                pressed = value;
                Invalidate();
            }
        }

        // Whether the item may be invoked.
        public bool __ne52d9c508c502347344d8c07()
        {
            return enabled;
        }

        // Sets the item's index.
        public void __ndbc1b4c900ffe48d575b5da5(int value)
        {
            index = value;
        }
    }
}
