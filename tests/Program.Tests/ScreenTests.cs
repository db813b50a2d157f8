/*
 * Drives the main window and the settings window through their real controls after loading
 * settings, skin and language from a fresh test folder. Private controls are reached by field
 * name, and taps and keys go through Harness, so each check follows what a user would see. The
 * settings tests build folders with extra languages and skins, change choices and save them. They
 * then reload AppConfig and Localization, as a new start does, to check that the choices hold.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App;
using Screens;
using Support;
using Xunit;

namespace Program.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Showing and pumping gives the form a window and its layout before any field is read or
        /// tapped.
        /// </summary>
        static SettingsForm OpenSettings()
        {
            SettingsForm form = new SettingsForm();
            form.Show();
            Harness.Pump(50);
            return form;
        }

        /// <summary>
        /// The tap lands 2 px inside the indicatorBounds rectangle. A tap elsewhere on the control
        /// does not toggle it, which the checkbox test checks at (2,2).
        /// </summary>
        static void TapIndicator(TouchStateControl check)
        {
            System.Drawing.Rectangle indicator = Harness.Field<System.Drawing.Rectangle>(check, "indicatorBounds");
            Harness.Tap(check, indicator.X + 2, indicator.Y + 2);
        }

        [Fact]
        public void Main_window_shows_caption_pages_and_toolbar_from_the_skin()
        {
            Harness.Start();
            using (MainForm form = new MainForm())
            {
                form.Show();
                Harness.Pump(50);
                ListItem caption = Harness.Field<ListItem>(form, "caption");
                PageList pages = Harness.Field<PageList>(form, "pages");
                SmoothListbox toolbar = Harness.Field<SmoothListbox>(form, "toolbar");

                // The skin stacks caption, pages and toolbar with no gap, and the toolbar's bottom
                // edge meets the client area's bottom edge.
                Assert.Equal(0, caption.Top);
                Assert.Equal(caption.Bottom, pages.Top);
                Assert.Equal(pages.Bottom, toolbar.Top);
                Assert.Equal(form.ClientSize.Height, toolbar.Bottom);
                Assert.Equal(40, toolbar.Height);
                // Masking with 0xFFFFFF drops the alpha byte so only the RGB value from the skin
                // is compared.
                Assert.Equal(0x202020, toolbar.BackColor.ToArgb() & 0xFFFFFF);
                Assert.Equal(2, toolbar.Items.Count);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
            }
        }

        [Fact]
        public void Main_toolbar_opens_settings_and_closes_the_program()
        {
            Harness.Start();
            MainForm form = new MainForm();
            form.Show();
            Harness.Pump(50);
            bool opened = false;
            // The tap on the settings button does not return while the settings window is open.
            // This Windows Forms timer ticks on the UI thread every 200 ms, closes each open
            // SettingsForm and records that one was seen.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                // ToList copies the open forms first, because closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open is SettingsForm)
                    {
                        opened = true;
                        open.Close();
                    }
                }
            };
            timer.Start();

            Harness.Tap(Harness.Field<ToolbarButton>(form, "settingsButton"), 5, 5);
            timer.Stop();
            // opened can only be true if a tick ran during the tap, so this proves the window
            // appeared before the tap returned.
            Assert.True(opened);
            Harness.Tap(Harness.Field<ToolbarButton>(form, "closeButton"), 5, 5);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void Settings_opens_with_its_caption_and_the_pages_About_Settings_Battery()
        {
            Harness.Start();
            using (SettingsForm form = OpenSettings())
            {
                PageList list = Harness.Field<PageList>(form, "list");
                TouchTabBar tabs = Harness.Field<TouchTabBar>(list, "tabBar");

                // The caption is itself a private field; its own private description field holds
                // the text shown.
                Assert.Equal("Settings", Harness.Field<string>(Harness.Field(form, "caption"), "description"));
                Assert.Equal(new[] { "About", "Settings", "Battery Info" }, Enumerable.Range(0, tabs.ItemCount).Select(i => tabs.GetItem(i).Caption));
                Assert.Equal("Program", list.PageAt(0).Controls[0].Text);
                // The About page has one control per line of the licence file.
                Assert.Equal(File.ReadAllLines(Path.Combine(AppConfig.Folder, "license.txt")).Length, list.PageAt(0).Controls.Count);
                // Goes through IsInputKey, so the Right arrow reaches the tab bar only if the
                // control takes arrows as input keys.
                Harness.Key(tabs, Keys.Right);
                Assert.Equal(1, list.SelectedIndex());
            }
        }

        [Fact]
        public void Settings_page_shows_the_saved_choices_and_a_tap_on_a_checkbox_toggles_it_and_enables_save()
        {
            // The saved settings turn Fullscreen on and choose Deutsch. The languages file and the
            // empty Other skin folder make a second entry in each tab bar.
            string folder = Harness.NewFolder("<AppConfig><Fullscreen>true</Fullscreen><Language>Deutsch</Language></AppConfig>");
            Directory.CreateDirectory(Path.Combine(folder, "languages"));
            File.WriteAllText(Path.Combine(folder, "languages", "Deutsch.txt"), "Settings.About=Über\n");
            Directory.CreateDirectory(Path.Combine(folder, "skins", "Other"));
            AppConfig.Load(folder);
            Localization.Load(folder, AppConfig.Current.Language);
            using (SettingsForm form = OpenSettings())
            {
                TouchTabBar skins = Harness.Field<TouchTabBar>(form, "comboSkin");
                TouchTabBar languages = Harness.Field<TouchTabBar>(form, "comboLanguage");
                TouchStateControl cache = Harness.Field<TouchStateControl>(form, "cbCache");
                ToolbarButton save = Harness.Field<ToolbarButton>(form, "menuSave");

                Assert.Equal(new[] { "Default", "Other" }, new[] { skins.GetItem(0).Caption, skins.GetItem(1).Caption });
                Assert.Equal("Default", skins.SelectedItem.Caption);
                Assert.Equal(new[] { "English", "Deutsch" }, new[] { languages.GetItem(0).Caption, languages.GetItem(1).Caption });
                Assert.Equal("Deutsch", languages.SelectedItem.Caption);
                // Fullscreen is on from the saved settings. The other two states come from values
                // that settings.xml does not set.
                Assert.Equal(new[] { "on", "on", "off" }, new[] { "cbFullscreen", "cbSmooth", "cbCache" }.Select(name => Harness.Field<TouchStateControl>(form, name).StateKey));
                Assert.False(save.CanInvoke());
                // This tap misses the indicator, so the state stays off and Save stays disabled.
                Harness.Tap(cache, 2, 2);
                Assert.Equal("off", cache.StateKey);
                Assert.False(save.CanInvoke());
                TapIndicator(cache);
                Assert.Equal("on", cache.StateKey);
                Assert.True(save.CanInvoke());
            }
        }

        [Fact]
        public void Save_writes_the_choices_and_they_hold_at_the_next_start()
        {
            string folder = Harness.NewFolder();
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "languages")).FullName, "Deutsch.txt"), "Settings.About=Über\n");
            string other = Directory.CreateDirectory(Path.Combine(folder, "skins", "Other")).FullName;
            // Other is the default skin with one colour swapped. After the next start the
            // toolbar's colour tells which skin was loaded.
            File.WriteAllText(Path.Combine(other, "skin.xml"), File.ReadAllText(Path.Combine(folder, "skins", "Default", "skin.xml")).Replace("#202020", "#A00000"));
            AppConfig.Load(folder);
            Localization.Load(folder, AppConfig.Current.Language);
            using (SettingsForm form = OpenSettings())
            {
                ToolbarButton save = Harness.Field<ToolbarButton>(form, "menuSave");
                // Each change moves one choice away from the default: fullscreen on, then the
                // second language (Deutsch) and the second skin (Other).
                TapIndicator(Harness.Field<TouchStateControl>(form, "cbFullscreen"));
                Harness.Key(Harness.Field<TouchTabBar>(form, "comboLanguage"), Keys.Right);
                Harness.Key(Harness.Field<TouchTabBar>(form, "comboSkin"), Keys.Right);
                Harness.Tap(save, 5, 5);
                // Saving disables Save again until the next change.
                Assert.False(save.CanInvoke());
            }

            // Loading again from the same folder stands for the next start and reads back the
            // settings.xml written by Save.
            AppConfig.Load(folder);
            Localization.Load(folder, AppConfig.Current.Language);
            Assert.True(AppConfig.Current.Fullscreen);
            Assert.Equal("Deutsch", AppConfig.Current.Language);
            Assert.Equal("Über", Localization.Current.GetValue("Settings.About", "About"));
            // Deutsch.txt defines only Settings.About, so a missing key gives back the default
            // passed in.
            Assert.Equal("Battery Info", Localization.Current.GetValue("Settings.Battery", "Battery Info"));
            using (MainForm main = new MainForm())
            {
                // The saved Fullscreen choice opens the main window maximized.
                Assert.Equal(FormWindowState.Maximized, main.WindowState);
                Assert.Equal(0xA00000, Harness.Field<SmoothListbox>(main, "toolbar").BackColor.ToArgb() & 0xFFFFFF);
            }
        }

        [Fact]
        public void Help_shows_and_hides_the_help_panel_and_close_closes_settings()
        {
            Harness.Start();
            SettingsForm form = OpenSettings();
            Panel help = Harness.Field<Panel>(form, "panelLabel");

            // The help panel starts hidden; each tap on Help switches it, and Close disposes the
            // form.
            Assert.False(help.Visible);
            Harness.Tap(Harness.Field<ToolbarButton>(form, "menuHelp"), 5, 5);
            Assert.True(help.Visible);
            Harness.Tap(Harness.Field<ToolbarButton>(form, "menuHelp"), 5, 5);
            Assert.False(help.Visible);
            Harness.Tap(Harness.Field<ToolbarButton>(form, "menuClose"), 5, 5);
            Assert.True(form.IsDisposed);
        }
    }
}
