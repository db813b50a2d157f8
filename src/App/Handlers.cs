/*
 * Delegate types for the controls' events: an invoked item, a value changed by key, an activation
 * and a new index.
 */
using System.Windows.Forms;

namespace App
{
    public delegate void InvokedHandler(object sender, Control item);

    public delegate void ValueChangedHandler(object sender, string key);

    public delegate void ActivatedHandler(object sender);

    public delegate void IndexChangedHandler(object sender, int index);
}
