/*
 * Control that pairs a tab bar with a list of ScrollPanel pages, tracking the selected page index,
 * the skin element names for the bar and the items, smooth-scrolling and animation flags, a
 * selection-changed handler and a page transition.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace App
{
    public partial class PageList : UserControl
    {
        private System.ComponentModel.IContainer components;
        private TouchTabBar tabBar;
        private ScrollPanel currentPage;
        private List<ScrollPanel> pages = new List<ScrollPanel>();
        private PanelCollection panels;
        /// <summary>
        /// Starts at -1, before any page has been added.
        /// </summary>
        private int selectedIndex = -1;
        private ScriptContext skin;
        private string elementName = "";
        private string itemElementName = "";
        private bool smoothScrolling = true;
        private bool animated = true;
        private EventHandler selectedTabChanged;
        private PageTransition transition;

        public PageList()
        {
            InitializeComponent();
            tabBar.AutoSize = true;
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
