/*
 * Fills the settings form's controls from AppConfig.Current and writes them back on Save.
 * LoadControls lists skin folders and language files and selects the stored values, and only then
 * attaches handlers, so that initial selection never reaches OnSettingChanged. Check boxes flip
 * their own on/off state key when activated, and the toolbar closes the form, saves, or toggles
 * the help panel. A timer refreshes the battery labels from PowerInfo.
 */
using System;
using System.IO;
using System.Windows.Forms;
using App;
using Support;

namespace Screens
{
    public partial class SettingsForm
    {
        /// <summary>
        /// Fills the skin and language strips and the checkboxes from the settings, then wires
        /// them: any change enables Save.
        /// </summary>
        private void LoadControls()
        {
            // The skins folder is not checked first as the languages folder is, so GetDirectories
            // throws if it is absent.
            string[] skins = Directory.GetDirectories(Path.Combine(AppConfig.Folder, "skins"));
            // Sorting the full paths of one parent orders the strip by folder name.
            Array.Sort(skins);
            foreach (string folder in skins)
                comboSkin.AddItem(Path.GetFileName(folder));
            // English has no file and is always the first choice.
            comboLanguage.AddItem("English");
            string languages = Path.Combine(AppConfig.Folder, "languages");
            if (Directory.Exists(languages))
            {
                string[] files = Directory.GetFiles(languages, "*.txt");
                Array.Sort(files);
                foreach (string file in files)
                    comboLanguage.AddItem(Path.GetFileNameWithoutExtension(file));
            }
            SelectItem(comboSkin, AppConfig.Current.SkinName);
            SelectItem(comboLanguage, AppConfig.Current.Language);
            cbFullscreen.StateKey = AppConfig.Current.Fullscreen ? "on" : "off";
            cbSmooth.StateKey = AppConfig.Current.SmoothScrolling ? "on" : "off";
            cbCache.StateKey = AppConfig.Current.UseCache ? "on" : "off";

            comboSkin.Activated += new ActivatedHandler(OnSettingChanged);
            comboLanguage.Activated += new ActivatedHandler(OnSettingChanged);
            cbFullscreen.Activated += new EventHandler(OnCheckActivated);
            cbSmooth.Activated += new EventHandler(OnCheckActivated);
            cbCache.Activated += new EventHandler(OnCheckActivated);
            toolbar.AddInvokedHandler(new InvokedHandler(OnToolbarInvoked));
        }

        private static void SelectItem(TouchTabBar bar, string caption)
        {
            // Compares every caption exactly, so with duplicates the last match wins and with none
            // the selection is left as it was.
            for (int i = 0; i < bar.ItemCount; i++)
            {
                if (bar.GetItem(i).Caption == caption)
                    bar.SelectedIndex = i;
            }
        }

        private void OnCheckActivated(object sender, EventArgs e)
        {
            TouchStateControl check = (TouchStateControl)sender;
            // Toggles the key itself, then marks the settings as changed.
            check.StateKey = check.StateKey == "on" ? "off" : "on";
            OnSettingChanged(sender);
        }

        private void OnSettingChanged(object sender)
        {
            menuSave.SetEnabled(true);
        }

        private void OnToolbarInvoked(object sender, Control item)
        {
            if (item == menuClose)
            {
                Close();
            }
            else if (item == menuSave)
            {
                // The captions are what is stored: the skin folder name and the language file name
                // without .txt, the form Localization.Load expects.
                AppConfig.Current.SkinName = comboSkin.SelectedItem.Caption;
                AppConfig.Current.Language = comboLanguage.SelectedItem.Caption;
                AppConfig.Current.Fullscreen = cbFullscreen.StateKey == "on";
                AppConfig.Current.SmoothScrolling = cbSmooth.StateKey == "on";
                AppConfig.Current.UseCache = cbCache.StateKey == "on";
                AppConfig.Current.Save();
                // Save stays disabled until the next change.
                menuSave.SetEnabled(false);
            }
            else if (item == menuHelp)
            {
                panelLabel.Visible = !panelLabel.Visible;
            }
        }

        /// <summary>
        /// Puts the lines of license.txt on the About page.
        /// </summary>
        private void LoadLicense()
        {
            // Every line becomes one label on the first page; a missing file makes ReadAllLines
            // throw.
            foreach (string line in File.ReadAllLines(Path.Combine(AppConfig.Folder, "license.txt")))
                list.PageAt(0).Add(AddLabel(line, ""));
        }

        private ListItem AddLabel(string title, string value)
        {
            ListItem item = new ListItem(title, value);
            item.SetLayout(LayoutMode.Stretch);
            return item;
        }

        private void OnChangeTabList(object sender, EventArgs e)
        {
            // Only with smooth scrolling is the newly selected page asked to fix its items.
            if (AppConfig.Current.SmoothScrolling)
                list.PageAt(list.SelectedIndex()).FixItems();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            // Runs on each tick of timerRefresh, every 2000 ms, re-reading the status and updating
            // five labels.
            BatteryStatus status = PowerInfo.Get();
            lbAcPower.SetDescription(status.GetACStatus());
            lbTemp.SetDescription(status.GetTemp());
            lbLife.SetDescription(status.GetLife());
            lbVoltage.SetDescription(status.GetVoltage());
            lbCharge.SetDescription(status.GetCharge());
        }
    }
}
