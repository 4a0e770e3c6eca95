using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static PrireLia.Tests.Ui;

namespace PrireLia.Tests
{
    // One test for each job the program offers, through the overlay and its editor.
    public class JobTests
    {
        /// <summary>
        /// Ten distinct colours, one per colour job in a test, so each assertion can tell which job
        /// wrote which property.
        /// </summary>
        static readonly Color[] colours = { Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.Cyan, Color.Orange,
            Color.Navy, Color.Pink, Color.Gold, Color.Teal };

        [Fact]
        public void StartAndEdit()
        {
            using (Ui u = new Ui(2))
            {
                Assert.True(u.Main.Visible && u.Main.backGround.Visible);
                u.Edit();
                Assert.False(u.Main.Visible || u.Main.backGround.Visible);
                // While editing, the buttons live on the editor's work area; closing the editor
                // hands them back to the overlay.
                Assert.Same(u.Work, u.B(1).Parent);
                u.Do("panelButtonClose");
                Assert.True(u.Ed.IsDisposed && u.Main.Visible && u.Main.backGround.Visible);
                Assert.Same(u.Main, u.B(1).Parent);
                u.Edit();
                u.Do("closeToolStripMenuItem");
                Assert.True(u.Ed.IsDisposed && u.Main.Visible);
                u.Main.cMenu.Items.Cast<ToolStripItem>().First(i => i.Text == "Exit").PerformClick();
                Assert.True(u.Main.IsDisposed);
            }
        }

        [Fact]
        public void OverlayLightsKeys()
        {
            using (Ui u = new Ui(3))
            {
                u.List.lKey[0] = Keys.A;
                // This value is what capturing "click 4" stores as a key (see
                // TheKeyFieldTakesTheWheel).
                u.List.lKey[1] = (Keys)5000;
                u.List.lKey[2] = (Keys)5001;
                Color lit = u.B(1).FlatAppearance.MouseDownBackColor;
                int up = 0, down = 0;
                u.B(1).BackColorChanged += (s, e) => up += u.B(1).BackColor == lit ? 1 : 0;
                u.B(2).BackColorChanged += (s, e) => down++;
                X("keydown a");
                Assert.True(Until(() => u.List.highlighted[0]));
                X("keyup a");
                Assert.True(Until(() => !u.List.highlighted[0]));
                // A wheel step has no release, so button 1 must be lit exactly once and already be
                // off again. Button 2, on its own key, must not change colour at all.
                X(At(u.Main, 400, 300) + " click 4");
                Assert.True(Until(() => up == 1 && !u.List.highlighted[1]));
                Assert.Equal(0, down);
                // Space lights its button on the active overlay, and presses no other.
                u.List.lKey[2] = Keys.Space;
                X("keydown space");
                Assert.True(Until(() => u.List.highlighted[2]));
                // Gives a stray press time to show before the colours are read.
                Pump(100);
                // Compared as ARGB ints, because Color equality also weighs whether a colour is
                // named.
                Assert.Equal(new[] { Color.White.ToArgb(), Color.SteelBlue.ToArgb() }, new[] { Shown(u.B(0)), Shown(u.B(2)) });
            }
        }

        [Fact]
        public void AddButton()
        {
            using (Ui u = new Ui())
            {
                u.Edit();
                u.Do("btnAdd");
                // Only the place of the click counts, not the earlier move: the button lands at
                // (130, 80).
                X(At(u.Work, 100, 60));
                X(At(u.Work, 130, 80));
                X("click 1");
                u.Do("addButtonToolStripMenuItem");
                X(At(u.Work, 200, 150));
                X("click 1");
                // A move with no click after a placement adds nothing, because add mode ends once
                // a button is placed.
                X(At(u.Work, 300, 200));
                Assert.False(u.Ed.addButton);
                Assert.Equal(new[] { new Point(130, 80), new Point(200, 150) }, u.List.lBtn.Select(b => b.Location));
                Assert.All(u.List.lBtn, b => Assert.Same(u.Work, b.Parent));
            }
        }

        [Fact]
        public void Select()
        {
            using (Ui u = new Ui(3))
            {
                u.Edit();
                // The box is drawn backwards, from (170, 90) to (10, 10), and must still select.
                // The selection's order is not fixed, hence the sorting.
                Drag(u.Work, 170, 90, -160, -80);
                Assert.Equal(new[] { 0, 1 }, u.Ed.selectedKey.OrderBy(i => i));
                // Clicking a button replaces the selection rather than adding to it.
                ClickOn(u.B(2));
                Assert.Equal(new[] { 2 }, u.Ed.selectedKey);
                ClickOn(u.Work, 300, 200);
                Assert.Empty(u.Ed.selectedKey);
                u.Do("btnSelect");
                Assert.Equal(3, u.Ed.selectedKey.Count);
                ClickOn(u.Work, 300, 200);
                u.Keys("ctrl+a");
                Assert.Equal(new[] { 0, 1, 2 }, u.Ed.selectedKey);
            }
        }

        [Fact]
        public void LockAndUnlock()
        {
            using (Ui u = new Ui(1))
            {
                u.Edit();
                ClickOn(u.B(0));
                // The layout starts locked. A click on a button then marks it highlighted.
                Assert.True(u.Main.locked && u.List.highlighted[0]);
                u.Do("btnLock");
                // Both lock menu items mirror the one lock state.
                Assert.False(u.Main.locked || u.Get<ToolStripMenuItem>("lockedToolStripMenuItem").Checked || u.Get<ToolStripMenuItem>("toolStripMenuItem7").Checked);
                ClickOn(u.B(0));
                Assert.False(u.List.highlighted[0]);
                u.Do("toolStripMenuItem7");
                Assert.True(u.Main.locked && u.Get<ToolStripMenuItem>("lockedToolStripMenuItem").Checked);
                ClickOn(u.B(0));
                Assert.True(u.List.highlighted[0]);
                u.Do("lockedToolStripMenuItem");
                Assert.False(u.Main.locked || u.List.highlighted[0]);
            }
        }

        [Fact]
        public void MoveAndSize()
        {
            using (Ui u = new Ui(1))
            {
                u.Edit();
                u.Do("btnLock");
                ClickOn(u.B(0));
                // Moving by (40, 30) a button that starts at (20, 20) must land it at (60, 50).
                Drag(u.B(0), 10, 10, 40, 30);
                Assert.Equal(new Point(60, 50), u.B(0).Location);
                u.Keys("Right");
                u.Keys("Down");
                // Only the direction is checked, not the size of an arrow-key step.
                Assert.True(u.B(0).Left > 60 && u.B(0).Top > 50);
                u.Unfold(2);
                u.Type("txtX", "100");
                u.Type("txtY", "90");
                u.Type("txtWidth", "70");
                u.Type("txtHeight", "40");
                u.Type("txtBtnSize", "3");
                u.Type("txtHighSizeInc", "6");
                Assert.Equal(new Rectangle(100, 90, 70, 40), u.B(0).Bounds);
                Assert.Equal(3, u.B(0).FlatAppearance.BorderSize);
                Assert.Equal(6, u.List.hSizeInc[0]);
            }
        }

        [Fact]
        public void RemoveAndUndo()
        {
            using (Ui u = new Ui(2))
            {
                u.Edit();
                Assert.Equal("No Buttons selected", u.Do("btnRemove"));
                Button b = u.B(1);
                // Each of the three ways to remove is paired with a different undo, so all six are
                // exercised.
                for (int i = 0; i < 3; i++)
                {
                    ClickOn(b);
                    if (i == 1)
                        u.Keys("Delete");
                    else
                        u.Do(i == 0 ? "btnRemove" : "removeToolStripMenuItem");
                    // The button must leave both the list and the work area, and undo must bring
                    // back the same object to both.
                    Assert.False(u.List.lBtn.Contains(b) || u.Work.Contains(b));
                    if (i == 0)
                        u.Keys("ctrl+z");
                    else
                        u.Do(i == 1 ? "undoRemoveToolStripMenuItem1" : "undoRemoveToolStripMenuItem");
                    Assert.True(u.List.lBtn.Contains(b) && u.Work.Contains(b));
                }
                // With every removal undone, nothing is left to undo.
                Assert.False(u.Get<ToolStripMenuItem>("undoRemoveToolStripMenuItem").Enabled);
            }
        }

        [Fact]
        public void CaptionAndKey()
        {
            using (Ui u = new Ui(1))
            {
                u.Edit();
                ClickOn(u.B(0));
                u.Type("txtCap", "Jump");
                Assert.Equal("Jump", u.B(0).Text);
                u.Capture("keydown b sleep 0.2 keyup b");
                Assert.Equal(Keys.B, u.List.lKey[0]);
                Assert.Equal("B", u.Get<TextBox>("txtKey").Text);
            }
        }

        [Fact]
        public void SelectionColours()
        {
            using (Ui u = new Ui(2))
            {
                Color[] c = colours;
                string[] clicks = { "BGpanel", "BGHpanel", "Fpanel", "FHpanel", "BrdCpanel", "BrdHpanel", "backgroundColorToolStripMenuItem",
                    "setHighlightToolStripMenuItem1", "borderColorToolStripMenuItem", "highlightColorToolStripMenuItem" };
                Button b = u.B(0);
                u.Edit();
                ClickOn(b);
                for (int i = 0; i < 6; i++)
                    u.Do(clicks[i], c[i]);
                // While selected, a button wears its highlight look, so it is deselected before
                // its own colours are read.
                ClickOn(u.Work, 300, 200);
                // FHpanel writes hTColor and BrdCpanel the border, hence c[4] before c[3] in this
                // order.
                Assert.Equal(new[] { c[0], c[1], c[2], c[4], c[3], c[5] }, new[] { b.BackColor, b.FlatAppearance.MouseDownBackColor, b.ForeColor,
                    b.FlatAppearance.BorderColor, u.List.hTColor[0], u.List.hBColor[0] });
                ClickOn(b);
                for (int i = 6; i < 10; i++)
                    u.Do(clicks[i], c[i]);
                // The button is selected here. BackColor therefore shows the highlight c[7] and
                // MouseDownBackColor the background c[6]. The shown border is the highlight border
                // c[9], while bColor keeps c[8].
                Assert.Equal(new[] { c[6], c[7], c[8], c[9] }, new[] { b.FlatAppearance.MouseDownBackColor, b.BackColor, u.List.bColor[0],
                    b.FlatAppearance.BorderColor });
                int border = b.FlatAppearance.BorderSize;
                u.Do("biggerToolStripMenuItem");
                u.Do("biggerToolStripMenuItem");
                u.Do("smallerToolStripMenuItem1");
                // Two steps bigger and one smaller make one net step.
                Assert.Equal(border + 1, b.FlatAppearance.BorderSize);
                u.Do("checkBox1");
                Assert.True(b.BackColor == Color.Transparent && b.FlatAppearance.MouseDownBackColor == Color.Transparent);
                u.Do("checkBox1");
                // The panels show the stored colours: background c[6], highlight c[7].
                Assert.Equal(new[] { c[7], c[6], c[7] }, new[] { b.BackColor, u.Get<Panel>("BGpanel").BackColor, u.Get<Panel>("BGHpanel").BackColor });
                u.Do("backgroundTransparentToolStripMenuItem");
                Assert.True(b.BackColor == Color.Transparent && u.Get<CheckBox>("checkBox1").Checked);
                ClickOn(u.Work, 300, 200);
                ClickOn(b);
                // Transparency outlasts deselecting and reselecting, and the check box reports it.
                Assert.True(u.Get<CheckBox>("checkBox1").Checked);
                u.Do("checkBox1");
                Assert.Equal(new[] { c[7], c[6] }, new[] { b.BackColor, b.FlatAppearance.MouseDownBackColor });
                u.Do("sendToBackToolStripMenuItem");
                // In WinForms the last child index is the back of the z-order.
                Assert.Equal(u.Work.Controls.Count - 1, u.Work.Controls.GetChildIndex(b));
            }
        }

        [Fact]
        public void AllButtons()
        {
            using (Ui u = new Ui(2))
            {
                Color[] c = colours;
                string[] clicks = { "pickBorderColorToolStripMenuItem", "pickHighlightColorToolStripMenuItem", "setFontColorToolStripMenuItem",
                    "setFontHighlightToolStripMenuItem", "setColorToolStripMenuItem", "setHighlightToolStripMenuItem" };
                int border = u.B(0).FlatAppearance.BorderSize;
                Font f = new Font(u.B(0).Font.FontFamily, 15, FontStyle.Italic);
                u.Edit();
                // No button is selected: these jobs act on every button. Two steps bigger and one
                // smaller make one net step.
                u.Do("toolStripMenuItem2");
                u.Do("toolStripMenuItem2");
                u.Do("smallerToolStripMenuItem");
                for (int i = 0; i < 6; i++)
                    u.Do(clicks[i], c[i]);
                // A cancelled colour dialog must leave the border colour c[0] in place.
                u.Do("buttonBorderColor", DialogResult.Cancel);
                u.Do("setFontToolStripMenuItem", f);
                for (int i = 0; i < 2; i++)
                {
                    Button b = u.B(i);
                    Assert.Equal(new object[] { border + 1, f, c[0], c[1], c[2], c[3], c[0], c[2], c[4], c[5] }, new object[] {
                        b.FlatAppearance.BorderSize, b.Font, u.List.bColor[i], u.List.hBColor[i], u.List.tColor[i], u.List.hTColor[i],
                        b.FlatAppearance.BorderColor, b.ForeColor, b.BackColor, b.FlatAppearance.MouseDownBackColor });
                }
                u.Do("btnSelect");
                u.Do("btnRemove");
                u.Do("setFontToolStripMenuItem", f);
                // Setting the font with no buttons left must not fail.
                Assert.Empty(u.List.lBtn);
            }
        }

        [Fact]
        public void FontAndAlignment()
        {
            using (Ui u = new Ui(2))
            {
                Font f = new Font(u.B(0).Font.FontFamily, 14, FontStyle.Bold);
                u.Edit();
                u.Do("btnSelect");
                u.Unfold(4);
                u.Do("buttonSelectFont", f);
                ComboBox align = u.Get<ComboBox>("cBoxTxtAlign");
                align.SelectedIndex = align.FindStringExact("BottomRight");
                Assert.All(u.List.lBtn, b => Assert.Equal(f, b.Font));
                Assert.All(u.List.lBtn, b => Assert.Equal(ContentAlignment.BottomRight, b.TextAlign));
                Assert.Equal(f.FontFamily.Name, u.Get<TextBox>("txtFont").Text);
            }
        }

        [Fact]
        public void CopyAndPasteAppearance()
        {
            using (Ui u = new Ui(2))
            {
                u.B(0).BackColor = Color.Red;
                u.Edit();
                ClickOn(u.B(1));
                // Pasting before anything is copied changes nothing.
                u.Do("pasteButtonAppearanceToolStripMenuItem");
                ClickOn(u.B(0));
                u.Do("copyButtonAppearanceToolStripMenuItem");
                ClickOn(u.B(1));
                // B(1) is selected, so its background shows in MouseDownBackColor.
                Assert.NotEqual(Color.Red, u.B(1).FlatAppearance.MouseDownBackColor);
                u.Do("pasteButtonAppearanceToolStripMenuItem");
                Assert.Equal(Color.Red, u.B(1).FlatAppearance.MouseDownBackColor);
            }
        }

        [Fact]
        public void Images()
        {
            string[] files = { Path.Combine(Dir, "a.png"), Path.Combine(Dir, "b.png") };
            foreach (string f in files)
                new Bitmap(4, 4).Save(f);
            using (Ui u = new Ui(1))
            {
                u.Edit();
                u.Do("btnSelect");
                u.Do("testImage2ToolStripMenuItem");
                Assert.Null(u.B(0).BackgroundImage);
                u.Unfold(8);
                u.Do("buttonAddImage", files[0]);
                u.Do("buttonAddImage", files[1]);
                Assert.Equal(files, u.Main.globalImages.FileName);
                // "No Image" comes first, so a combo index is one more than the image index.
                Assert.Equal(new object[] { "No Image", "a.png", "b.png" }, u.Get<ComboBox>("comboBox1").Items.Cast<object>());
                u.Get<ListBox>("imgListBox").SelectedIndex = 1;
                u.Do("panelImgTrans", Color.White);
                Assert.Equal(Color.White, u.Main.globalImages.TransColor[1]);
                ClickOn(u.B(0));
                u.Unfold(3);
                u.Get<ComboBox>("comboBox1").SelectedIndex = 2;
                u.Get<ComboBox>("comboBox2").SelectedIndex = 1;
                // Combo index 2 maps to image 1, and combo index 1 to image 0.
                Assert.Equal(new[] { 1, 0 }, new[] { u.List.imgID[0], u.List.hImgID[0] });
                // The selected button shows its highlight image, image 0.
                Assert.Same(u.Main.globalImages.imgList[0], u.B(0).BackgroundImage);
                u.Unfold(7);
                u.Get<ComboBox>("comboBox3").SelectedIndex = 2;
                u.Get<CheckBox>("checkBoxStretch").Checked = true;
                Assert.Same(u.Main.globalImages.imgList[1], u.Main.backGround.BackgroundImage);
                Assert.Equal(ImageLayout.Stretch, u.Main.backGround.BackgroundImageLayout);
                u.Do("testImage2ToolStripMenuItem");
                Assert.Same(u.Main.globalImages.imgList[0], u.B(0).BackgroundImage);
                u.Get<ListBox>("imgListBox").SelectedIndex = 0;
                u.Do("buttonRemoveImage");
                // Removing the first image leaves the second in its place.
                Assert.Equal(new[] { files[1] }, u.Main.globalImages.FileName);
            }
        }

        [Fact]
        public void WorkArea()
        {
            using (Ui u = new Ui())
            {
                u.Edit();
                u.Do("mainBGCpanel", Color.Navy);
                u.Get<CheckBox>("checkBoxPreviewBGColor").Checked = true;
                u.Do("mainTKeyPanel", Color.Lime);
                u.Do("panelMainBrdColor", Color.Red);
                u.Type("txtOpacity", "40");
                Assert.Equal(new[] { Color.Navy, Color.Navy, Color.Lime, Color.Lime, Color.Red }, new[] { u.Main.backGround.BackColor,
                    u.Work.BackColor, u.Main.TransparencyKey, u.Main.backGround.TransparencyKey, u.Main.panel1.BackColor });
                // Opacity is a double; a field of 40 gives 0.4, checked to two decimals.
                Assert.Equal(0.4, u.Main.backGround.Opacity, 2);
                u.Main.OBS_MODE = true;
                // In OBS-compatibility mode the transparency key is refused with this message and
                // keeps its old value.
                Assert.Equal("Not avaible in OBS-Compatibility Mode", u.Do("mainTKeyPanel", Color.Blue));
                Assert.Equal(Color.Lime, u.Main.TransparencyKey);
                u.Type("txtMainWidth", "500");
                u.Type("txtMainHeight", "300");
                u.Type("txtMainBorderSize", "4");
                u.Do("buttonChangeSize");
                // The work area is one pixel larger each way than the window.
                Assert.Equal(new[] { new Size(500, 300), new Size(500, 300), new Size(501, 301) }, new[] { u.Main.Size,
                    u.Main.backGround.Size, u.Work.Size });
                Assert.Equal(4, u.Main.panel1.Width);
            }
        }

        [Fact]
        public void SaveAndLoad()
        {
            // The previous first recent layout is kept to check that it moves down to second.
            string file = Path.Combine(Dir, "saved.xml"), recent = Setting("RecentLayout1");
            // No earlier file may be there to be loaded by mistake.
            File.Delete(file);
            using (Ui u = new Ui(2))
            {
                u.B(1).Text = "Saved";
                u.Edit();
                u.Unfold(9);
                u.Do("buttonSave", file);
                u.B(1).Text = "Changed";
                ClickOn(u.B(0));
                u.Do("btnRemove");
                // The load must undo both the caption change and the removal, and put the buttons
                // on the work area.
                u.Do("buttonLoad", file);
                Assert.Equal(new[] { "", "Saved" }, u.List.lBtn.Select(b => b.Text));
                Assert.All(u.List.lBtn, b => Assert.Same(u.Work, b.Parent));
                // Saving and then loading the same file lists it only once among the recent
                // layouts.
                Assert.Equal(new[] { file, file, recent }, new[] { Setting("CurrentLayout"), Setting("RecentLayout1"), Setting("RecentLayout2") });
            }
            // Starts with no buttons, so button 1 can only come from the file.
            using (Ui u = new Ui(0, file))
                Assert.Equal("Saved", u.B(1).Text);
        }

        [Fact]
        public void EditorWindow()
        {
            using (Ui u = new Ui())
            {
                u.Edit();
                VScrollBar bar = u.Get<VScrollBar>("vScrollBar1");
                Panel tools = u.Get<Panel>("panel3");
                int height = u.Menu.Height;
                u.Unfold(8);
                // Unfolding a section grows the menu by the section's height less its header
                // button.
                Assert.Equal(height + u.Menu.menuItems[8].Height - u.Menu.menuItems[8].ButtonHeight, u.Menu.Height);
                u.Unfold(9);
                Assert.True(bar.Visible);
                u.Menu.menuItems[8].TopButton.PerformClick();
                Assert.False(u.Menu.menuItems[8].Maximized);
                u.Unfold(8);
                X(At(u.Get<Panel>("menuPanel"), 100, 100) + " click 5");
                // The click must scroll the menu down; the menu's top then follows the scroll
                // value negatively.
                Assert.True(bar.Value > 0);
                Assert.Equal(-bar.Value, u.Menu.Top);
                Drag(tools, 20, 2, 0, 100);
                // A range, not an exact place, since the toolbox is dragged by hand-like steps.
                Assert.InRange(tools.Top, 50, 150);
                ClickOn(u.Get<Button>("btnAdd"));
                Assert.True(u.Ed.addButton);
                X(At(u.Work, 300, 200));
                X(At(u.Work, 310, 210));
                X("click 1");
                u.Do("hideToolBoxToolStripMenuItem");
                Assert.False(tools.Visible);
                u.Do("hideToolBoxToolStripMenuItem");
                Assert.True(tools.Visible);
                Point at = u.Ed.Location;
                Drag(u.Get<Panel>("panelFrameTopMiddle"), 100, 10, 30, 20);
                // Dragging the frame's top moves the editor by exactly the drag.
                Assert.Equal(at + new Size(30, 20), u.Ed.Location);
            }
        }
    }
}
