/*
 * Drives the touch controls through Harness: skins are built from inline XML with named images,
 * taps, drags and keys are simulated, and results are read from rendered bitmaps and private
 * fields. The tests cover toolbar taps, dragging and reindexing, tab bar stepping and its events,
 * check box indicators, tile grid layout and press rules, page lists with scrolling and tab
 * switching, and label painting. Several tests pump the message loop for a fixed time so that
 * timer-driven glides and snap-backs can finish before the asserts.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App;
using Xunit;

namespace Program.Tests
{
    public class ControlTests
    {
        [Fact]
        public void Toolbar_tap_invokes_its_button_and_a_disabled_button_invokes_nothing()
        {
            // The skin defines an image style only for go.
            ScriptContext skin = Harness.Skin("<skin><toolbar id='toolbar' backcolor='#000000' margin='30'><toolitem_go original='Red_50_30.png'/></toolbar></skin>", "Red_50_30.png");
            SmoothListbox bar = new SmoothListbox();
            using (Harness.Host(bar))
            {
                bar.LoadSkin(skin, "toolbar");
                ToolbarButton go = new ToolbarButton("go", 0, bar.Height);
                ToolbarButton stop = new ToolbarButton("stop", 1, bar.Height);
                ToolbarButton other = new ToolbarButton("other", 2, bar.Height);
                bar.AddItem(go);
                bar.AddItem(stop);
                bar.AddItem(other);
                List<Control> invoked = new List<Control>();
                bar.AddInvokedHandler((sender, item) => invoked.Add(item));

                // go takes its width from the image instead of the square starting width.
                Assert.Equal(50, go.Width);
                Assert.Equal(new[] { 0, 1, 2 }, new[] { go, stop, other }.Select(b => Harness.Field<int>(b, "index")));
                Harness.Tap(go, 5, 5);
                stop.SetEnabled(false);
                // A tap on the disabled stop button must not reach the invoked handler.
                Harness.Tap(stop, 5, 5);
                Assert.Equal(new Control[] { go }, invoked);

                // Removing the first button renumbers the rest from 0 and moves stop to the left
                // edge.
                bar.RemoveItem(go);
                Assert.Equal(new[] { 0, 1 }, new[] { stop, other }.Select(b => Harness.Field<int>(b, "index")));
                Assert.Equal(0, stop.Left);
            }
        }

        [Fact]
        public void Toolbar_drag_moves_items_wider_than_the_bar_then_they_glide_and_snap_back()
        {
            // With a 100-wide bar, four buttons styled by toolitem_b make the button row wider
            // than the bar, which is what allows dragging.
            ScriptContext skin = Harness.Skin("<skin><toolbar id='toolbar' backcolor='#000000' margin='30'><toolitem_b original='Red_50_30.png'/></toolbar></skin>", "Red_50_30.png");
            SmoothListbox bar = new SmoothListbox();
            bar.Width = 100;
            using (Harness.Host(bar))
            {
                bar.LoadSkin(skin, "toolbar");
                List<ToolbarButton> buttons = new List<ToolbarButton>();
                for (int i = 0; i < 4; i++)
                {
                    buttons.Add(new ToolbarButton("b", i, bar.Height));
                    bar.AddItem(buttons[i]);
                }
                List<Control> invoked = new List<Control>();
                bar.AddInvokedHandler((sender, item) => invoked.Add(item));
                // The buttons share one parent panel, and it is this panel that moves.
                Control panel = buttons[0].Parent;

                // Pressing at x 40 and moving to x 10 drags 30 pixels left, so the panel sits at
                // -30.
                Harness.Down(buttons[1], 40, 5);
                Harness.Move(buttons[1], 10, 5);
                Assert.Equal(-30, panel.Left);
                Harness.Up(buttons[1], 10, 5);
                // Pumping lets the glide after the release run and settle.
                Harness.Pump(2000);

                Assert.True(panel.Left < -30, "glides on after the release");
                Assert.True(panel.Left + panel.Width >= bar.ClientSize.Width, "snaps back inside the bar");
                // A drag is not a tap, so no button is invoked.
                Assert.Empty(invoked);
            }
        }

        [Fact]
        public void Tab_bar_arrows_swipes_and_keys_move_one_step_and_raise_their_events()
        {
            ScriptContext skin = Harness.Skin("<skin><tabs id='tabs' backcolor='#000000'/></skin>");
            TouchTabBar bar = new TouchTabBar();
            using (Harness.Host(bar))
            {
                bar.BindStyle(skin, "tabs");
                bar.AddItem("a");
                bar.AddItem("b");
                bar.AddItem("c");
                int activated = 0;
                List<int> changed = new List<int>();
                bar.Activated += sender => activated++;
                bar.IndexChanged += (sender, index) => changed.Add(index);
                Rectangle right = Harness.Field<Rectangle>(bar, "rightButton");

                // A tap just inside the right arrow steps forward to index 1.
                Harness.Tap(bar, right.X + 2, right.Y + 2);
                Assert.Equal(1, bar.SelectedIndex);
                // A 60-pixel drag to the right steps forward again, to index 2.
                Harness.Down(bar, 60, 20);
                Harness.Up(bar, 120, 22);
                Assert.Equal(2, bar.SelectedIndex);
                // Right at the last index does not wrap; Left steps back to 1.
                Harness.Key(bar, Keys.Right);
                Assert.Equal(2, bar.SelectedIndex);
                Harness.Key(bar, Keys.Left);
                Assert.Equal(1, bar.SelectedIndex);
                // A tap in the middle of the bar leaves the index at 1.
                Harness.Tap(bar, bar.Width / 2, bar.Height / 2);

                Assert.Equal(1, bar.SelectedIndex);
                // Over these five inputs the bar raised three activations but IndexChanged only
                // once, with index 1.
                Assert.Equal(3, activated);
                Assert.Equal(new[] { 1 }, changed);

                // The snapshot is as wide as the bar.
                Bitmap snapshot = bar.TakeSnapshot();
                bar.SelectedIndex = 2;
                Assert.Equal(bar.Width, snapshot.Width);
                // After clearing, the first item added becomes the selection.
                bar.ClearItems();
                bar.AddItem("d");
                Assert.Equal("d", bar.SelectedItem.Caption);
            }
        }

        [Fact]
        public void Tab_bar_caption_set_before_its_style_is_measured_in_the_style_caption_font()
        {
            ScriptContext skin = Harness.Skin("<skin><tabs id='tabs' backcolor='#000000' captionfontsize='16'/></skin>");
            TouchTabBar bar = new TouchTabBar();
            using (Harness.Host(bar))
            {
                bar.AddItem("a");
                bar.AddItem("b");
                // Items and caption are set before BindStyle, so the caption size must be measured
                // again in the style's caption font, here of size 16.
                bar.Text = "Caption";
                bar.BindStyle(skin, "tabs");
                SizeF measured;
                using (Graphics g = bar.CreateGraphics())
                    measured = g.MeasureString("Caption", Harness.Field<Font>(bar, "captionFont"));

                Assert.Equal(measured, Harness.Field<SizeF>(bar, "captionSize"));
            }
        }

        [Fact]
        public void Check_box_shows_its_state_indicator_and_a_tap_on_it_or_a_key_activates()
        {
            ScriptContext skin = Harness.Skin("<skin><states id='CheckBox' backcolor='#000000'><state_on indicator='Lime_20_20.png'/><state_off indicator='Gray_20_20.png'/></states></skin>", "Lime_20_20.png", "Gray_20_20.png");
            TouchStateControl check = new TouchStateControl();
            using (Harness.Host(check))
            {
                check.Text = "Option";
                // The state is set before the skin source, the reverse of the second control
                // below.
                check.StateKey = "on";
                check.SetSource(skin, "CheckBox");
                Rectangle indicator = Harness.Field<Rectangle>(check, "indicatorBounds");
                Point middle = new Point(indicator.X + 10, indicator.Y + 10);
                int activated = 0;
                check.Activated += (sender, e) => activated++;

                // The middle of the indicator shows the image of the current state.
                Assert.True(Harness.Near(Color.Lime, Harness.Render(check).GetPixel(middle.X, middle.Y)));
                check.StateKey = "off";
                Assert.True(Harness.Near(Color.Gray, Harness.Render(check).GetPixel(middle.X, middle.Y)));
                // A tap outside the indicator does not activate; a tap on it and the Space key
                // each do, giving 2.
                Harness.Tap(check, 2, 2);
                Assert.Equal(0, activated);
                Harness.Tap(check, middle.X, middle.Y);
                Harness.Key(check, Keys.Space);
                Assert.Equal(2, activated);
            }

            TouchStateControl late = new TouchStateControl();
            using (Harness.Host(late))
            {
                late.SetSource(skin, "CheckBox");
                late.StateKey = "on";
                // With the source set first, the indicator still takes the 20 by 20 size of the
                // state image.
                Assert.Equal(new Size(20, 20), Harness.Field<Rectangle>(late, "indicatorBounds").Size);
            }
        }

        [Fact]
        public void Tile_grid_lays_tiles_out_and_a_press_and_release_on_one_raises_its_key()
        {
            ScriptContext skin = Harness.Skin(@"<skin><buttons id='grid' backcolor='#000000'>
  <button_a original='Red_40_40.png'/><button_b original='Red_40_40.png'/>
  <button_c original='Red_40_40.png'/><button_d original='Red_40_40.png'/>
</buttons></skin>", "Red_40_40.png");
            TileGrid grid = new TileGrid();
            grid.Size = new Size(200, 200);
            using (Harness.Host(grid))
            {
                grid.BindSetting(skin, "grid");
                // The fifth key, none, has no matching button style.
                foreach (string key in new[] { "a", "b", "c", "d", "none" })
                    grid.AddTile(key, key.ToUpper(), 0);
                Dictionary<string, ChoiceItem> tiles = Harness.Field<Dictionary<string, ChoiceItem>>(grid, "items");
                List<string> keys = new List<string>();
                grid.AddValueChangedHandler((sender, key) => keys.Add(key));
                Point b = Center(tiles["b"]);
                Point c = Center(tiles["c"]);

                // Tiles are 40 square; b sits 60 px right of a, and d starts a second row 80 px
                // below a.
                Assert.Equal(new Rectangle(20, 40, 40, 40), tiles["a"].bounds);
                Assert.Equal(new Rectangle(80, 40, 40, 40), tiles["b"].bounds);
                Assert.Equal(new Rectangle(20, 120, 40, 40), tiles["d"].bounds);
                Harness.Render(grid);
                // Only this first tap counts: the press on b released on c, the tap on the
                // disabled tile c and the tap after the whole grid is disabled raise nothing.
                Harness.Tap(grid, b.X, b.Y);
                Harness.Down(grid, b.X, b.Y);
                Harness.Up(grid, c.X, c.Y);
                tiles["c"].Enabled = false;
                Harness.Tap(grid, c.X, c.Y);
                grid.SetEnabled(false);
                Harness.Tap(grid, b.X, b.Y);
                Assert.Equal(new[] { "b" }, keys);
            }
        }

        static Point Center(ChoiceItem item)
        {
            // Halves are integer, so bounds 80,40,40,40 give 100,60.
            return new Point(item.bounds.X + item.bounds.Width / 2, item.bounds.Y + item.bounds.Height / 2);
        }

        /// <summary>
        /// A tab bar, a page scroll bar 4 wide, and an item style with a navy back colour and white
        /// text.
        /// </summary>
        const string PageSkin = @"<skin><tabs id='tabs' backcolor='#000000'/>
  <scrollbar id='page' backcolor='#000000' width='4'/>
  <style id='item' backcolor='#000080' forecolor='#FFFFFF'/></skin>";

        static PageList NewPageList()
        {
            // Every page list in these tests is 240 by 200 and skinned from PageSkin.
            PageList list = new PageList();
            list.Size = new Size(240, 200);
            list.LoadSkin(Harness.Skin(PageSkin), "tabs", "menuitem");
            return list;
        }

        /// <summary>
        /// Adds count items titled Title 0, Title 1 and so on, returning them in order.
        /// </summary>
        static List<ListItem> Fill(ScrollPanel page, int count)
        {
            List<ListItem> items = new List<ListItem>();
            for (int i = 0; i < count; i++)
            {
                items.Add(new ListItem("Title " + i, "Text"));
                page.Add(items[i]);
            }
            return items;
        }

        [Fact]
        public void Pages_stack_their_controls_show_on_their_tab_and_a_tall_page_scrolls_with_a_scroll_bar()
        {
            PageList list = NewPageList();
            using (Harness.Host(list))
            {
                // With smooth scrolling and animation off, a drag moves the items directly with no
                // glide.
                list.SetSmoothScrolling(false);
                list.SetAnimation(false);
                list.AddPage("one", "page", "item");
                list.AddPage("two", "page", "item");
                int selected = 0;
                list.AddSelectedHandler((sender, e) => selected++);
                ScrollPanel page = list.PageAt(0);
                List<ListItem> items = Fill(page, 10);
                int top = items[0].Top;

                // Items stack top to bottom with a gap and sit directly on the page.
                Assert.True(items[1].Top > items[0].Bottom);
                Assert.Same(page, items[0].Parent);
                Assert.Equal(Color.FromArgb(0, 0, 0x80).ToArgb(), items[0].BackColor.ToArgb());
                // The empty second page shows no white at its right edge, where the scroll bar of
                // a tall page appears after dragging.
                Assert.False(WhiteAtRightEdge(list.PageAt(1)));
                // A rendered scroll bar is as wide as the skin's width.
                Assert.Equal(4, new ScrollBarSkin { Width = 4 }.RenderScrollBar(20, 1000, 20, 0).Width);
                // Dragging from y 150 to y 100 scrolls the page content up by exactly 50.
                Harness.Down(page, 100, 150);
                Harness.Move(page, 100, 100);
                Harness.Up(page, 100, 100);
                Assert.Equal(top - 50, items[0].Top);
                Assert.True(WhiteAtRightEdge(page));

                // Right on the page list's own tab bar selects page 1, shows it, hides page 0 and
                // raises the selected handler once.
                Harness.Key(Harness.Field<TouchTabBar>(list, "tabBar"), Keys.Right);
                Assert.Equal(1, list.SelectedIndex());
                Assert.True(list.PageAt(1).Visible);
                Assert.False(page.Visible);
                Assert.Equal(1, selected);
            }
        }

        static bool WhiteAtRightEdge(ScrollPanel page)
        {
            // Looks two pixels in from the right edge, down the whole height, for any near-white
            // pixel.
            Bitmap bitmap = Harness.Render(page);
            return Enumerable.Range(0, bitmap.Height).Any(y => Harness.Near(Color.White, bitmap.GetPixel(bitmap.Width - 2, y)));
        }

        [Fact]
        public void A_page_pulled_past_its_top_with_smooth_scrolling_snaps_back()
        {
            PageList list = NewPageList();
            using (Harness.Host(list))
            {
                // Smooth scrolling is not switched off here, unlike in the previous test.
                list.AddPage("one", "page", "item");
                ScrollPanel page = list.PageAt(0);
                List<ListItem> items = Fill(page, 3);
                int top = items[0].Top;

                // Pulling down 60 pixels at the top first moves the items 60 down; after pumping
                // they return to their starting position.
                Harness.Down(page, 100, 100);
                Harness.Move(page, 100, 160);
                Harness.Up(page, 100, 160);
                Assert.Equal(top + 60, items[0].Top);
                Harness.Pump(1500);
                Assert.Equal(top, items[0].Top);
            }
        }

        [Fact]
        public void Labels_paint_their_text_in_their_style()
        {
            ScriptContext skin = Harness.Skin("<skin><style id='Label' backcolor='#000080' forecolor='#FFFFFF' fontsize='12'/></skin>");
            ListItem item = new ListItem("Title", "Description");
            ImageLabel label = new ImageLabel("Label");
            BitmapPanel panel = new BitmapPanel();
            panel.BackColor = Color.Green;
            panel.ShowBorder = true;
            Panel parent = new Panel();
            parent.Size = new Size(300, 300);
            parent.Controls.Add(item);
            parent.Controls.Add(label);
            parent.Controls.Add(panel);
            using (Harness.Host(parent, 300, 300))
            {
                item.Skin(skin, "Label");
                item.SetLayout(LayoutMode.Stretch);
                label.BackColor = Color.Black;
                label.ForeColor = Color.Yellow;
                label.Text = "A longer label";

                Bitmap bitmap = Harness.Render(item);
                // In stretch layout the item fills the 300-wide parent and is at least two font
                // lines high.
                Assert.Equal(300, item.Width);
                Assert.True(item.Height >= 2 * item.Font.Height);
                // The corner shows the navy back colour, and more than 20 white pixels show the
                // text.
                Assert.True(Harness.Near(Color.FromArgb(0, 0, 0x80), bitmap.GetPixel(1, 1)));
                Assert.True(Count(bitmap, Color.White) > 20);
                // The label is as wide as its measured text.
                Assert.Equal(TextRenderer.MeasureText("A longer label", label.Font).Width, label.Width);
                Assert.True(Count(Harness.Render(label), Color.Yellow) > 20);
                bitmap = Harness.Render(panel);
                // The inside of the panel shows its back colour; the black pixel at x 0 is its
                // border.
                Assert.True(Harness.Near(Color.Green, bitmap.GetPixel(5, 5)));
                Assert.True(Harness.Near(Color.Black, bitmap.GetPixel(0, 5)));
            }
        }

        static int Count(Bitmap bitmap, Color color)
        {
            // Counts every pixel near the given colour, scanning all columns and rows.
            int count = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (Harness.Near(color, bitmap.GetPixel(x, y)))
                        count++;
            return count;
        }
    }
}
