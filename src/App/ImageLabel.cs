/*
 * User control that shows text through a cached bitmap: Text changes relayout through
 * ScaleControl, and OnPaint calls StartCache(true), draws the bitmap at the origin and disposes it
 * afterwards when stay is false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public partial class ImageLabel : UserControl, IStateControl
    {
        private System.ComponentModel.IContainer components;
        private string _text;
        private bool highlighted;
        private bool autoLayout = true;
        private bool firstRun = true;
        private bool useCache = true;
        private Bitmap bitmap;
        private PanelCollection panels = new PanelCollection();
        private SkinElement element;
        private bool pressed;
        private bool stay = true;
        private string elementName = "";
        private ScriptContext skin;

        public override string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // String.CompareTo compares culture-sensitively, so only a change it sees as
                // different relayouts; setting the same text again does nothing.
                if (_text.CompareTo(value)!=0)
                {
                    _text = value;
                    ScaleControl();
                }
            }
        }

        public ImageLabel(string text)
        {
            InitializeComponent();            
            // Assigned straight to the field, so construction does not run ScaleControl, unlike
            // the Text setter.
            _text = text;
        }
        

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting happens only while firstRun is true; otherwise the call returns without
            // drawing anything.
            if (!firstRun)
                return;
            StartCache(true);

            try
            {
                e.Graphics.DrawImage(
                    this.bitmap,
                    0,
                    0
                );
            }
            catch
            {
            }
            // With stay false the bitmap is disposed and nulled after each draw.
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
