using System.Drawing;
using System.Windows.Forms;
using App;
using Support;

namespace Screens
{
    partial class SettingsForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.caption = new ListItem();
            this.list = new PageList();
            this.toolbar = new SmoothListbox();
            this.panelLabel = new Panel();
            this.labelTitle = new Label();
            this.labelInfo = new Label();
            this.timerRefresh = new Timer(this.components);
            this.panelLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // list
            // 
            this.list.Dock = DockStyle.Fill;
            this.list.Name = "list";
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = DockStyle.Top;
            this.labelTitle.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Text = Localization.Current.GetValue("Settings.HelpTitle", "Help");
            // 
            // labelInfo
            // 
            this.labelInfo.Dock = DockStyle.Fill;
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Text = Localization.Current.GetValue("Settings.Help", "Choose a skin and a language and press Save; they take effect at the next start.");
            // 
            // panelLabel
            // 
            this.panelLabel.BackColor = Color.Black;
            this.panelLabel.ForeColor = Color.White;
            this.panelLabel.Controls.Add(this.labelInfo);
            this.panelLabel.Controls.Add(this.labelTitle);
            this.panelLabel.Dock = DockStyle.Bottom;
            this.panelLabel.Height = 60;
            this.panelLabel.Name = "panelLabel";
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
            // timerRefresh
            // 
            this.timerRefresh.Interval = 2000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            this.timerRefresh.Enabled = true;
            // 
            // SettingsForm
            // 
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.list);
            this.Controls.Add(this.panelLabel);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.caption);
            this.Name = "SettingsForm";
            this.Text = Localization.Current.GetValue("fSettings.Caption", "Settings");
            this.panelLabel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
