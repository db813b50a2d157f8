/*
 * Skinned list entry holding a title and a description; it paints a cached bitmap in OnPaint and
 * compares to other items by title, so lists of items can be sorted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace App
{
    public partial class ListItem : UserControl, IStateControl, IComparable
    {
        private DefaultTheme theme = new DefaultTheme();
        private int marginLeft = 8;
        private int marginTop = 2;
        private bool useCache = true;
        private bool firstRun = true;
        private Bitmap bitmap;
        private bool pressed;
        private LayoutMode layout = LayoutMode.Center;
        private bool highlighted;
        private SkinElement element;
        private bool stay = true;
        private string elementName = "";
        private ScriptContext skin;
        private System.ComponentModel.IContainer components;

        public int Index;
        public int Order;

        private string _text="";
        private string description = "";
        public override string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Example: with _text "" a title "Inbox" differs, so it is stored and ScaleControl
                // runs; an empty title leaves both the field and the layout untouched.
                if (_text.CompareTo(value) != 0)
                {
                    _text = value;
                    ScaleControl();
                }
            }
        }
        

        public ListItem()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// this() runs InitializeComponent first, so the Text setter and SetDescription act on an
        /// initialized control.
        /// </summary>
        public ListItem(string title, string description):this()
        {
            this.Text = title;
            SetDescription(description);
        }
        

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws only while firstRun is true; StartCache(true) runs before the bitmap is drawn
            // at the origin.
            if (!firstRun)
                return;
            StartCache(true);

            e.Graphics.DrawImage(
                this.bitmap,
                0,
                0
            );
            // With stay false the bitmap is released after drawing.
            if (!stay)
            {
                this.bitmap.Dispose();
                this.bitmap = null;
            }
        }        

        /// <summary>
        /// Orders by Text with culture-sensitive comparison, e.g. "apple" sorts before "Banana";
        /// null or any object that is not a ListItem compares as equal (0).
        /// </summary>
        public int CompareTo(object obj)
        {
            ListItem item = obj as ListItem;
            if (item != null)
            {
                return this.Text.CompareTo(item.Text);
            }
            else
            {
                return 0;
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
