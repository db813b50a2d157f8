/*
 * Builds a tabbed list of pages: a tab bar across the top and one ScrollPanel per tab filling the
 * rest. The skin and the smooth-scrolling setting are kept, so pages added later take them.
 * Choosing a tab hides the old page and shows the new one, or slides it in through PageTransition
 * when animation is on. It then raises the selected-tab event.
 */
using System;
using System.Drawing;

namespace App
{
    public partial class PageList
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabBar = new TouchTabBar();
            this.transition = new PageTransition(this.components);
            this.SuspendLayout();
            // 
            // tabBar
            // 
            this.tabBar.Name = "tabBar";
            this.tabBar.Activated += new ActivatedHandler(this.tabBar_Activated);
            this.tabBar.Resize += new EventHandler(this.tabBar_Resize);
            // 
            // PageList
            // 
            this.Controls.Add(this.tabBar);
            this.Name = "PageList";
            this.Size = new Size(240, 240);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Styles the tab bar from tabStyle and the list itself from panelStyle.
        /// </summary>
        public void LoadSkin(ScriptContext skin, string tabStyle, string panelStyle)
        {
            this.skin = skin;
            tabBar.BindStyle(skin, tabStyle);
            panels = skin.Lookup(panelStyle) as PanelCollection;
            if (panels != null && panels.BackgroundColor != Color.Transparent)
                BackColor = panels.BackgroundColor;
            LayoutPages();
        }

        public void SetSmoothScrolling(bool value)
        {
            smoothScrolling = value;
            // Existing pages are updated here; pages added later get the value in AddPage.
            foreach (ScrollPanel page in pages)
                page.SetSmoothScrolling(value);
        }

        public void SetAnimation(bool value)
        {
            animated = value;
        }

        /// <summary>
        /// Adds a tab and its page, styled pageStyle; ListItems on it without a style take
        /// itemStyle. The first page is shown at once.
        /// </summary>
        public void AddPage(string title, string pageStyle, string itemStyle)
        {
            ScrollPanel page = new ScrollPanel();
            // A page added before LoadSkin stays unskinned, because LoadSkin does not restyle
            // existing pages.
            if (skin != null)
                page.LoadSkin(skin, pageStyle, itemStyle);
            page.SetSmoothScrolling(smoothScrolling);
            // Pages start hidden; tabBar_Activated makes one visible.
            page.Visible = false;
            pages.Add(page);
            Controls.Add(page);
            LayoutPages();
            // The page is in pages before its tab is added, so every tab index has a page.
            tabBar.AddItem(title);
        }

        public ScrollPanel PageAt(int index)
        {
            // Throws for an index outside the pages added.
            return pages[index];
        }

        public void AddSelectedHandler(EventHandler handler)
        {
            selectedTabChanged += handler;
        }

        public int SelectedIndex()
        {
            return selectedIndex;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutPages();
        }

        private void tabBar_Resize(object sender, EventArgs e)
        {
            // When the tab bar changes height, the pages' top and height follow it.
            LayoutPages();
        }

        private void LayoutPages()
        {
            // E.g. a 240 by 240 list with a bar 30 high puts each page at 0,30 with size 240 by
            // 210.
            tabBar.SetBounds(0, 0, ClientSize.Width, tabBar.Height);
            foreach (ScrollPanel page in pages)
                page.SetBounds(0, tabBar.Height, ClientSize.Width, ClientSize.Height - tabBar.Height);
        }

        /// <summary>
        /// Shows the page of the chosen tab, sliding it in when animation is on.
        /// </summary>
        private void tabBar_Activated(object sender)
        {
            int index = tabBar.SelectedIndex;
            ScrollPanel previous = currentPage;
            // A higher tab slides in from the right; a lower or the same one comes in from the
            // left.
            int direction = index > selectedIndex ? 1 : -1;
            currentPage = pages[index];
            selectedIndex = index;
            // With no previous page, as on the first activation, or with animation off, the switch
            // is immediate.
            if (animated && previous != null)
            {
                transition.Start(previous, currentPage, direction);
            }
            else
            {
                if (previous != null)
                    previous.Visible = false;
                currentPage.Visible = true;
            }
            // Raised at once, even while a slide is still running.
            if (selectedTabChanged != null)
                selectedTabChanged(this, EventArgs.Empty);
        }
    }
}
