/*
 * Checks how a skin file is parsed into styles looked up by id, using skins written into a test
 * folder by Harness.Skin. That helper makes each named image a plain square sized and coloured by
 * its file name, so Blue_4_6.bmp is 4 by 6. Tests pass fewer images than the XML names when they
 * need a load to fail.
 */
using System;
using System.Drawing;
using App;
using Xunit;

namespace Program.Tests
{
    public class SkinTests
    {
        /// <summary>
        /// One skin covering each kind of element: a plain style, states, buttons, a toolbar, tabs
        /// with a font style that does not parse, a style with a number that does not parse, and an
        /// element of unknown kind.
        /// </summary>
        const string Xml = @"<skin title='Test' description='For tests' author='Me' version='2'>
  <style id='Label' backcolor='#102030' forecolor='Red' font='Arial' fontsize='11' fontstyle='Bold' margin='3' showcaption='false' background='Blue_4_6.bmp'/>
  <states id='CheckBox' backcolor='#000080'>
    <state_on indicator='Lime_10_10.png'/>
    <state_Off backcolor='#FF0000' indicator='missing.png'/>
  </states>
  <buttons id='grid' backcolor='#008000'><button_A original='Red_20_20.png'/></buttons>
  <toolbar id='tb' backcolor='#111111'><toolitem_Go/></toolbar>
  <tabs id='tabs' captionfontstyle='bold, italic' captionfocusfontstyle='nonsense'/>
  <style id='bad' fontsize='big' margin='4'/>
  <unknown id='ignored'/>
</skin>";

        [Fact]
        public void Parse_reads_the_skin_and_finds_each_style_by_its_id_in_any_case()
        {
            ScriptContext skin = Harness.Skin(Xml, "Blue_4_6.bmp", "Lime_10_10.png", "Red_20_20.png");

            Assert.Equal(new[] { "Test", "For tests", "Me", "2" }, new[] { skin.Title, skin.Description, skin.Author, skin.Version });
            // Lookup ignores case: the id is Label and the query is LABEL.
            DefaultTheme label = Assert.IsType<DefaultTheme>(skin.Lookup("LABEL"));
            Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), label.BackgroundColor.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), label.ForeColor.ToArgb());
            Assert.Equal("Arial", label.FontFamily);
            Assert.Equal(11, label.FontSize);
            Assert.Equal(FontStyle.Bold, label.NormalFontStyle);
            Assert.Equal(3, label.Margin);
            Assert.False(label.ShowCaption);
            // The height of 6 comes from the Blue_4_6.bmp name.
            Assert.Equal(6, label.GetBackground().GetHeight());
            TabStyle tabs = Assert.IsType<TabStyle>(skin.Lookup("Tabs"));
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, tabs.CaptionFontStyle);
            // A value that does not parse keeps the default.
            Assert.Equal(FontStyle.Underline, tabs.CaptionFocusFontStyle);
            Theme bad = (Theme)skin.Lookup("bad");
            // The bad fontsize gives 9 while the margin on the same element is still read as 4, so
            // one bad attribute does not stop the others.
            Assert.Equal(new[] { 9, 4 }, new[] { bad.FontSize, bad.Margin });
            // An element of unknown kind is not registered under its id.
            Assert.Null(skin.Lookup("ignored"));
            Assert.Null(skin.Lookup("nothing"));
        }

        [Fact]
        public void Children_land_in_their_collections_and_transparent_ones_take_the_parent_colour()
        {
            ScriptContext skin = Harness.Skin(Xml, "Lime_10_10.png", "Red_20_20.png");

            StateCollection states = (StateCollection)skin.Lookup("checkbox");
            // state_on sets no backcolor of its own, so it takes the parent's #000080.
            Assert.Equal(Color.FromArgb(0, 0, 0x80).ToArgb(), states.VisualStates["on"].BackgroundColor.ToArgb());
            // Child keys are lowercased after the prefix, so state_Off is found as off.
            Assert.Equal(Color.Red.ToArgb(), states.VisualStates["off"].BackgroundColor.ToArgb());
            ButtonCollection buttons = (ButtonCollection)skin.Lookup("grid");
            Assert.Equal(Color.FromArgb(0, 0x80, 0).ToArgb(), buttons.Buttons["a"].BackgroundColor.ToArgb());
            Assert.Equal(20, buttons.Buttons["a"].GetOriginal().GetWidth());
            ToolbarSkin toolbar = (ToolbarSkin)skin.Lookup("tb");
            Assert.Equal(Color.FromArgb(0x11, 0x11, 0x11).ToArgb(), toolbar.ToolItems["go"].BackgroundColor.ToArgb());
        }

        [Fact]
        public void An_image_that_cannot_be_loaded_leaves_the_style_without_it()
        {
            // Only Lime_10_10.png is written. Blue_4_6.bmp is missing here, and missing.png never
            // exists.
            ScriptContext skin = Harness.Skin(Xml, "Lime_10_10.png");

            StateCollection states = (StateCollection)skin.Lookup("CheckBox");
            Assert.Equal(10, states.VisualStates["on"].Indicator().GetWidth());
            // A failed load gives null rather than an exception, and the rest of the style still
            // parses.
            Assert.Null(states.VisualStates["off"].Indicator());
            Assert.Null(((DefaultTheme)skin.Lookup("Label")).GetBackground());
        }

        [Fact]
        public void A_repeated_child_name_throws()
        {
            // state_on and STATE_ON become the same key once case is ignored, and the second one
            // is refused.
            Assert.Throws<ArgumentException>(() => Harness.Skin("<skin><states id='x'><state_on/><STATE_ON/></states></skin>"));
        }

        [Fact]
        public void Png_images_draw_with_their_alpha_and_other_bitmaps_draw_too()
        {
            // Color.FromName("Transparent") fills the PNG with fully transparent pixels. Drawing
            // it over white must leave white, while the opaque BMP must paint red.
            ScriptContext skin = Harness.Skin(@"<skin>
  <style id='clear' background='Transparent_8_8.png'/>
  <style id='red' background='Red_8_8.bmp'/>
</skin>", "Transparent_8_8.png", "Red_8_8.bmp");

            foreach (string id in new[] { "clear", "red" })
            {
                using (Bitmap target = new Bitmap(8, 8))
                {
                    using (Graphics g = Graphics.FromImage(target))
                    {
                        g.Clear(Color.White);
                        ((Theme)skin.Lookup(id)).GetBackground().Draw(g, new Rectangle(0, 0, 8, 8));
                    }
                    // Near allows less than 8 per channel, so small colour shifts in drawing still
                    // pass; the id names the failing case.
                    Assert.True(Harness.Near(id == "red" ? Color.Red : Color.White, target.GetPixel(4, 4)), id);
                }
            }
        }
    }
}
