/*
 * User control that paints a cached bitmap at its top-left corner: OnPaint calls StartCache(true),
 * draws the bitmap, and drops it afterwards when stay is false.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace App
{
    public partial class BitmapPanel : UserControl, IStateControl
    {
        private Bitmap bitmap;
        private Theme theme = new Theme();
        private bool firstRun = true;
        private bool stay = true;
        private string _text = "";
        private ScriptContext skin;
        public bool ShowBorder;
        private System.ComponentModel.IContainer components;
        public BitmapPanel()
        {
            // TabStop false keeps the panel out of the keyboard tab order.
            base.TabStop = false;
        }

        /// <summary>
        /// Left empty so the default background fill does not run before OnPaint draws over the
        /// area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!firstRun) return;
            StartCache(true);

            // Any exception from DrawImage, such as the ArgumentNullException for a null bitmap,
            // is swallowed so painting does not fail.
            try
            {
                e.Graphics.DrawImage(
                    this.bitmap,
                    0,
                    0                    
                );
            }
            catch (Exception)
            {
            }
            if (!stay)
            {
                this.bitmap.Dispose();
                this.bitmap = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
