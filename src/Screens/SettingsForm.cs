/*
 * Settings window built entirely in its constructor: it skins the toolbar, page list and caption,
 * adds close, save and help buttons, and fills three pages in order: About, GUI settings with
 * skin, language, fullscreen, smooth-scrolling and cache controls, and battery details read once
 * from PowerInfo. Most label texts come from Localization.Current.GetValue by key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App;
using Support;

namespace Screens
{
    /// <summary>
    /// Settings menu GUI class
    /// </summary>
    public partial class SettingsForm : Form
    {
        private Size oldSize;
        private TouchTabBar comboSkin;
        private TouchTabBar comboLanguage;
        private TouchStateControl cbFullscreen;
        private TouchStateControl cbSmooth;
        private TouchStateControl cbCache;
        private ListItem lbAbout;
        private ListItem lbAcPower;
        private ListItem lbTemp;
        private ListItem lbLife;
        private ListItem lbVoltage;
        private ListItem lbCharge;
        private ToolbarButton menuClose;
        private ToolbarButton menuSave;
        private ToolbarButton menuHelp;
        private System.ComponentModel.IContainer components;
        private PageList list;
        private SmoothListbox toolbar;
        private System.Windows.Forms.Panel panelLabel;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Timer timerRefresh;
        private ListItem caption;

        /// <summary>
        /// Settings form class
        /// </summary>
        public SettingsForm()
        {
            // These controls are created before InitializeComponent, while toolbar, list, caption
            // and panelLabel are first used after it.
            oldSize = Size.Empty;
            comboSkin = new TouchTabBar();
            comboLanguage = new TouchTabBar();
            cbFullscreen = new TouchStateControl();
            cbSmooth = new TouchStateControl();
            cbCache = new TouchStateControl();
            lbAbout = new ListItem();
            InitializeComponent();
            if (AppConfig.Current.Fullscreen)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            // The buttons below receive toolbar.Height as read after LoadSkin has run.
            toolbar.LoadSkin(AppConfig.Skin, "toolbar");
            list.LoadSkin(AppConfig.Skin, "tabbar", "menuitem");
            caption.Skin(AppConfig.Skin, "wincaption");
            this.LoadControls();
            // Both smooth scrolling and animation follow the single SmoothScrolling setting.
            list.SetSmoothScrolling(AppConfig.Current.SmoothScrolling);
            list.SetAnimation(AppConfig.Current.SmoothScrolling);
            caption.SetLayout(LayoutMode.Stretch);
            caption.SetDescription(Localization.Current.GetValue("fSettings.Caption", "Settings"));
            menuClose = new ToolbarButton("close", 0, toolbar.Height);
            menuSave = new ToolbarButton("save", 1, toolbar.Height);
            menuSave.SetEnabled(false);
            menuHelp = new ToolbarButton("txt", 2, toolbar.Height);
            // Buttons are added in the order close, save, help, matching the index arguments 0, 1
            // and 2 given to each.
            toolbar.AddItem(menuClose);
            toolbar.AddItem(menuSave);
            toolbar.AddItem(menuHelp);
            panelLabel.Visible = false;
            // Pages are addressed by position: About becomes page 0, the GUI page 1 and the
            // battery page 2, so the PageAt calls depend on this add order.
            list.AddPage(Localization.Current.GetValue("Settings.About", "About"), "statelist", "Label");
            // The About page takes panelLabel's background color; panelLabel itself was hidden
            // just above.
            list.PageAt(0).BackColor = panelLabel.BackColor;
            LoadLicense();
            // Each control is configured between BeginUpdate and EndUpdate (FinishUpdate for the
            // state controls), with its text, skin binding and alignment set before the closing
            // call.
            comboSkin.BeginUpdate();
            comboSkin.Text = Localization.Current.GetValue("Settings.lblSkin", "Skin:");
            comboSkin.BindStyle(AppConfig.Skin, "ComboDevice");
            comboSkin.Alignment = LayoutMode.Left;
            comboSkin.EndUpdate();
            comboLanguage.BeginUpdate();
            comboLanguage.Text = Localization.Current.GetValue("Settings.lblLanguage", "Language:");
            comboLanguage.BindStyle(AppConfig.Skin, "ComboDevice");
            comboLanguage.Alignment = LayoutMode.Left;
            comboLanguage.EndUpdate();
            cbFullscreen.BeginUpdate();
            cbFullscreen.Text = Localization.Current.GetValue("Settings.chkFullscreen", "Fullscreen");
            cbFullscreen.Arrangement = LayoutMode.Stretch;
            cbFullscreen.SetSource(AppConfig.Skin, "CheckBox");
            cbFullscreen.FinishUpdate();
            cbSmooth.BeginUpdate();
            cbSmooth.Text = Localization.Current.GetValue("Settings.chkSmooth", "Smooth scrolling (memory eater!)");
            cbSmooth.Arrangement = LayoutMode.Stretch;
            cbSmooth.SetSource(AppConfig.Skin, "CheckBox");
            cbSmooth.FinishUpdate();
            cbCache.BeginUpdate();
            cbCache.Text = Localization.Current.GetValue("Settings.chkUseCache", "use cache for power status");
            cbCache.Arrangement = LayoutMode.Stretch;
            cbCache.SetSource(AppConfig.Skin, "CheckBox");
            cbCache.FinishUpdate();
            lbAbout.BeginUpdate();
            lbAbout.ForeColor = Color.White;
            // lbAbout's description is fixed text, not a localized value.
            lbAbout.SetDescription("Visit skins.example for new skins and languages.");
            lbAbout.SetLayout(LayoutMode.Stretch);
            lbAbout.Skin(AppConfig.Skin, "Label");
            lbAbout.EndUpdate();
            list.AddPage(Localization.Current.GetValue("Settings.GUI", "Settings"), "statelist", "Label");
            list.PageAt(1).Add(comboSkin);
            list.PageAt(1).Add(comboLanguage);
            list.PageAt(1).Add(cbFullscreen);
            list.PageAt(1).Add(cbSmooth);
            list.PageAt(1).Add(cbCache);
            list.PageAt(1).Add(lbAbout);            
            // Battery values are read once here; each label is built from the value strings
            // returned at construction.
            BatteryStatus batteryStatus = PowerInfo.Get();
            list.AddPage(Localization.Current.GetValue("Settings.Battery", "Battery Info"), "statelist", "batteryinfovalue");
            // These five labels are kept in fields, while the chemistry and full life time labels
            // are added inline and not kept.
            lbAcPower = AddLabel(Localization.Current.GetValue("Settings.Battery.ACStatus", "AC status:"), batteryStatus.GetACStatus());
            lbTemp = AddLabel(Localization.Current.GetValue("Settings.Battery.Temperature", "Temperature:"), batteryStatus.GetTemp());
            lbLife = AddLabel(Localization.Current.GetValue("Settings.Battery.Life", "Life:"), batteryStatus.GetLife());
            lbVoltage = AddLabel(Localization.Current.GetValue("Settings.Battery.Voltage", "Voltage:"), batteryStatus.GetVoltage());
            lbCharge = AddLabel(Localization.Current.GetValue("Settings.Battery.Draining", "Draining/charging:"), batteryStatus.GetCharge());
            // Page 2 order: chemistry, AC status, full life time when present, temperature, life,
            // voltage, charge.
            list.PageAt(2).Add(AddLabel(Localization.Current.GetValue("Settings.Battery.Chemistry", "Battery chemistry:"), batteryStatus.GetChemistry()));
            list.PageAt(2).Add(lbAcPower);
            // Full life time is listed only when FullLifeTime is positive; 0 or a negative value
            // omits the row.
            if (batteryStatus.FullLifeTime > 0)
            {
                list.PageAt(2).Add(AddLabel(Localization.Current.GetValue("Settings.Battery.FullLifeTime", "Full life time:"), batteryStatus.GetFullTime()));
            }
            list.PageAt(2).Add(lbTemp);
            list.PageAt(2).Add(lbLife);
            list.PageAt(2).Add(lbVoltage);
            list.PageAt(2).Add(lbCharge);
            // The tab handler is attached after all pages exist.
            list.AddSelectedHandler(new EventHandler(OnChangeTabList));
            // FixItems runs on the selected page only when smooth scrolling is on; a negative
            // SelectedIndex skips the call, so PageAt is never given an index below 0.
            if (AppConfig.Current.SmoothScrolling && list.SelectedIndex() >= 0)
            {
                list.PageAt(list.SelectedIndex()).FixItems();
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
