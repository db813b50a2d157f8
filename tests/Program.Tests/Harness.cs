using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using App;
using Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// A program folder of the test's own, with the shipped skin and licence, and ways to drive
    /// the real controls as a user would.
    /// </summary>
    static class Harness
    {
        public static string Bin = Path.GetDirectoryName(typeof(Harness).Assembly.Location);

        public static string NewFolder(string settings = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "skins", "Default"));
            foreach (string file in Directory.GetFiles(Path.Combine(Bin, "skins", "Default")))
                File.Copy(file, Path.Combine(folder, "skins", "Default", Path.GetFileName(file)));
            File.Copy(Path.Combine(Bin, "license.txt"), Path.Combine(folder, "license.txt"));
            if (settings != null)
                File.WriteAllText(Path.Combine(folder, "settings.xml"), settings);
            return folder;
        }

        /// <summary>
        /// Loads the settings, skin and language of a new folder, as the start does.
        /// </summary>
        public static string Start(string settings = null)
        {
            string folder = NewFolder(settings);
            AppConfig.Load(folder);
            Localization.Load(folder, AppConfig.Current.Language);
            return folder;
        }

        /// <summary>
        /// Loads a skin of the test's own, as the program does when settings.xml chooses it;
        /// images named in it are made as plain squares of the colour in their name.
        /// </summary>
        public static ScriptContext Skin(string xml, params string[] images)
        {
            string folder = NewFolder("<AppConfig><SkinName>Test</SkinName></AppConfig>");
            string skin = Path.Combine(folder, "skins", "Test");
            Directory.CreateDirectory(skin);
            File.WriteAllText(Path.Combine(skin, "skin.xml"), xml);
            foreach (string image in images)
            {
                string[] parts = Path.GetFileNameWithoutExtension(image).Split('_');
                using (Bitmap bitmap = new Bitmap(int.Parse(parts[1]), int.Parse(parts[2])))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        g.Clear(Color.FromName(parts[0]));
                    bitmap.Save(Path.Combine(skin, image), image.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Bmp);
                }
            }
            AppConfig.Load(folder);
            return AppConfig.Skin;
        }

        public static object Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)Field(target, name);
        }

        static void Call(Control control, string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
        }

        public static void Down(Control control, int x, int y)
        {
            Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static void Move(Control control, int x, int y)
        {
            Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
        }

        public static void Up(Control control, int x, int y)
        {
            Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static void Tap(Control control, int x, int y)
        {
            Down(control, x, y);
            Up(control, x, y);
        }

        /// <summary>
        /// A key as the framework hands it on: an arrow reaches KeyDown only when the control
        /// takes it as an input key, else it moves the focus.
        /// </summary>
        public static void Key(Control control, Keys key)
        {
            MethodInfo isInputKey = typeof(Control).GetMethod("IsInputKey", BindingFlags.NonPublic | BindingFlags.Instance);
            if ((key != Keys.Left && key != Keys.Right) || (bool)isInputKey.Invoke(control, new object[] { key }))
                Call(control, "OnKeyDown", new KeyEventArgs(key));
            Call(control, "OnKeyPress", new KeyPressEventArgs(' '));
        }

        /// <summary>
        /// Paints the control into a bitmap through its own OnPaint.
        /// </summary>
        public static Bitmap Render(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
                Call(control, "OnPaint", new PaintEventArgs(g, control.ClientRectangle));
            return bitmap;
        }

        /// <summary>
        /// A shown form holding the control, so that it has a window and a screen position.
        /// </summary>
        public static Form Host(Control control, int width = 240, int height = 320)
        {
            Form form = new Form();
            form.ClientSize = new Size(width, height);
            form.Controls.Add(control);
            form.Show();
            Pump(50);
            return form;
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            } while (watch.ElapsedMilliseconds < milliseconds);
        }

        public static bool Near(Color a, Color b)
        {
            return Math.Abs(a.R - b.R) < 8 && Math.Abs(a.G - b.G) < 8 && Math.Abs(a.B - b.B) < 8;
        }
    }
}
