using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// Slides a new page in over the old one, a third of the way each tick.
    /// </summary>
    public class PageTransition
    {
        private Timer timer;
        private Control from;
        private Control to;

        public PageTransition(IContainer container)
        {
            timer = new Timer(container);
            timer.Interval = 30;
            timer.Tick += new EventHandler(OnTick);
        }

        /// <summary>
        /// A direction of 1 brings the page in from the right, -1 from the left.
        /// </summary>
        public void Start(Control from, Control to, int direction)
        {
            Finish();
            this.from = from;
            this.to = to;
            to.Left = direction * to.Width;
            to.Visible = true;
            to.BringToFront();
            timer.Enabled = true;
        }

        private void OnTick(object sender, EventArgs e)
        {
            int step = to.Left / 3;
            if (step == 0)
            {
                Finish();
                return;
            }
            to.Left -= step;
            from.Left -= step;
        }

        private void Finish()
        {
            timer.Enabled = false;
            if (to == null)
                return;
            to.Left = 0;
            from.Visible = false;
            from.Left = 0;
            to = null;
        }
    }
}
