using System.Drawing;
using System.Windows.Forms;
using App;

namespace Screens
{
    partial class MainForm
    {
        /// <summary>
        /// Caption on top, the pages and the toolbar at the bottom, skinned from AppConfig.Skin.
        /// The WindowState set before it is kept.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.caption = new ListItem();
            this.pages = new PageList();
            this.toolbar = new SmoothListbox();
            this.SuspendLayout();
            // 
            // pages
            // 
            this.pages.Dock = DockStyle.Fill;
            this.pages.Name = "pages";
            // 
            // toolbar
            // 
            this.toolbar.Dock = DockStyle.Bottom;
            this.toolbar.Name = "toolbar";
            // 
            // caption
            // 
            this.caption.Dock = DockStyle.Top;
            this.caption.Name = "caption";
            // 
            // MainForm
            // 
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.pages);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.caption);
            this.Name = "MainForm";
            this.Text = "Program";
            this.ResumeLayout(false);

            this.toolbar.LoadSkin(AppConfig.Skin, "toolbar");
            this.pages.LoadSkin(AppConfig.Skin, "tabbar", "menuitem");
            this.caption.Skin(AppConfig.Skin, "wincaption");
            this.caption.SetLayout(LayoutMode.Stretch);
            this.caption.SetDescription(this.Text);
            this.settingsButton = new ToolbarButton("settings", 0, this.toolbar.Height);
            this.closeButton = new ToolbarButton("close", 1, this.toolbar.Height);
            this.toolbar.AddItem(this.settingsButton);
            this.toolbar.AddItem(this.closeButton);
            this.toolbar.AddInvokedHandler(new InvokedHandler(this.toolbar_Invoked));
        }

        private void toolbar_Invoked(object sender, Control item)
        {
            if (item == this.settingsButton)
            {
                using (SettingsForm settings = new SettingsForm())
                {
                    settings.ShowDialog(this);
                }
            }
            else if (item == this.closeButton)
            {
                this.Close();
            }
        }
    }
}
