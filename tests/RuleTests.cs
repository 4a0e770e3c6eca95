using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static PrireLia.Tests.Ui;

namespace PrireLia.Tests
{
    // The rules the jobs rest on.
    public class RuleTests
    {
        // Gives button i an appearance of its own in all that it has: key A, two images (of one file).
        static Button Dress(Ui u, int i)
        {
            // One file added twice with different transparency colours gives two distinct bitmaps.
            string file = Path.Combine(Dir, "dress.png");
            new Bitmap(2, 2).Save(file);
            u.Main.globalImages.Add(new Bitmap(file), file, Color.White);
            u.Main.globalImages.Add(new Bitmap(file), file, Color.Black);
            Button b = u.B(i);
            main.ButtonList l = u.List;
            b.Text = "Go";
            b.Font = new Font(b.Font.FontFamily, 11, FontStyle.Italic);
            b.TextAlign = ContentAlignment.TopRight;
            b.BackColor = Color.Red;
            b.FlatAppearance.MouseDownBackColor = Color.Green;
            // The stored and shown border colours are set together so that they agree.
            b.FlatAppearance.BorderColor = l.bColor[i] = Color.Blue;
            b.FlatAppearance.BorderSize = 3;
            b.ForeColor = l.tColor[i] = Color.Cyan;
            b.BackgroundImage = u.Main.globalImages.imgList[0];
            l.hBColor[i] = Color.Yellow;
            l.hTColor[i] = Color.Orange;
            l.imgID[i] = 0;
            l.hImgID[i] = 1;
            l.hSizeInc[i] = 6;
            l.lKey[i] = Keys.A;
            return b;
        }

        // All that button i looks like but its place, size, caption and alignment.
        static string Look(main m, int i)
        {
            Button b = m.btnList.lBtn[i];
            main.ButtonList l = m.btnList;
            return string.Join(",", b.BackColor.ToArgb(), b.FlatAppearance.MouseDownBackColor.ToArgb(), b.FlatAppearance.BorderColor.ToArgb(),
                b.ForeColor.ToArgb(), b.FlatAppearance.BorderSize, b.Font, l.bColor[i].ToArgb(), l.hBColor[i].ToArgb(), l.tColor[i].ToArgb(),
                l.hTColor[i].ToArgb(), l.imgID[i], l.hImgID[i], l.hSizeInc[i], m.globalImages.imgList.IndexOf((Bitmap)b.BackgroundImage));
        }

        [Fact]
        public void XAndYArePulledBackToTheWorkAreasEdge()
        {
            using (Ui u = new Ui(1))
            {
                Button b = u.B(0);
                u.Edit();
                u.Do("btnLock");
                ClickOn(b);
                u.Type("txtX", "9999");
                u.Type("txtY", "0");
                // Button width is 50, so X = 9999 is pulled back to the window width less 50.
                Assert.Equal(new Point(u.Main.Width - 50, 0), b.Location);
                u.Type("txtX", "0");
                u.Type("txtY", "9999");
                Assert.Equal(new Point(0, u.Main.Height - 50), b.Location);
                // The field shows the pulled-back value, not the one typed.
                Assert.Equal(b.Top + "", u.Get<TextBox>("txtY").Text);
            }
        }

        [Fact]
        public void RemovalAndUndoKeepTheOtherButtonsAndTheirIndexes()
        {
            using (Ui u = new Ui(4))
            {
                Button[] b = u.List.lBtn.ToArray();
                for (int i = 0; i < 4; i++)
                {
                    // Keys.A + i gives A to D, and the red channel tags each button with its
                    // index.
                    u.List.lKey[i] = Keys.A + i;
                    u.List.tColor[i] = Color.FromArgb(i, 0, 0);
                }
                u.Edit();
                // This box covers buttons 1 and 2 only.
                Drag(u.Work, 90, 5, 160, 80);
                u.Do("btnRemove");
                Assert.Equal(new[] { b[0], b[3] }, u.List.lBtn);
                Assert.Equal("A,D", string.Join(",", u.List.lKey));
                Assert.Equal(new[] { 0, 3 }, u.List.tColor.Select(c => (int)c.R));
                u.Do("undoRemoveToolStripMenuItem");
                // Undo appends the removed buttons after the rest, in their old order, and keeps
                // every parallel list aligned.
                Assert.Equal(new[] { b[0], b[3], b[1], b[2] }, u.List.lBtn);
                Assert.Equal("A,D,B,C", string.Join(",", u.List.lKey));
                Assert.Equal(new[] { 0, 3, 1, 2 }, u.List.tColor.Select(c => (int)c.R));
                ClickOn(b[2]);
                // After undo, b[2] is at index 3 and must read and write its own entries.
                Assert.Equal("C", u.Get<TextBox>("txtKey").Text);
                u.Type("txtCap", "c");
                Assert.Equal("c", b[2].Text);
            }
        }

        [Fact]
        public void PasteCarriesTheWholeAppearanceAndKeepsPlaceSizeCaptionAndKey()
        {
            using (Ui u = new Ui(2))
            {
                Button a = Dress(u, 0), b = u.B(1);
                b.Bounds = new Rectangle(150, 100, 60, 40);
                b.Text = "B";
                u.List.lKey[1] = Keys.B;
                u.Edit();
                ClickOn(a);
                u.Do("copyButtonAppearanceToolStripMenuItem");
                ClickOn(b);
                u.Do("pasteButtonAppearanceToolStripMenuItem");
                // Deselected so both looks are the unselected ones.
                ClickOn(u.Work, 400, 300);
                Assert.Equal(Look(u.Main, 0), Look(u.Main, 1));
                Assert.Equal(new Rectangle(150, 100, 60, 40), b.Bounds);
                Assert.Equal("B", b.Text);
                Assert.Equal(Keys.B, u.List.lKey[1]);
                u.Do("btnSelect");
                Assert.Equal(Look(u.Main, 0), Look(u.Main, 1));
                // Both are selected now and lit alike. hSizeInc 6 grows a button by 3 on each
                // side: (150, 100, 60, 40) becomes (147, 97, 66, 46).
                Assert.Equal(new Rectangle(147, 97, 66, 46), b.Bounds);
            }
        }

        [Fact]
        public void RemovingAnImageShiftsTheButtonsImageIds()
        {
            using (Ui u = new Ui(2))
            {
                for (int i = 0; i < 3; i++)
                    u.Main.globalImages.Add(new Bitmap(2, 2), i + ".png", Color.White);
                main.ButtonList l = u.List;
                l.imgID[0] = 2;
                l.hImgID[0] = 0;
                l.imgID[1] = 1;
                l.hImgID[1] = 2;
                u.B(1).BackgroundImage = u.Main.backGround.BackgroundImage = u.Main.globalImages.imgList[1];
                u.Edit();
                u.Unfold(8);
                u.Get<ListBox>("imgListBox").SelectedIndex = 1;
                u.Do("buttonRemoveImage");
                // Removing image 1 drops ids above it by one (2 becomes 1) and turns ids equal to
                // it into -1. Id 0 stays.
                Assert.Equal(new[] { 1, 0, -1, 1 }, new[] { l.imgID[0], l.hImgID[0], l.imgID[1], l.hImgID[1] });
                // A button or background showing the removed bitmap loses it.
                Assert.Null(u.B(1).BackgroundImage);
                Assert.Null(u.Main.backGround.BackgroundImage);
                Assert.Equal(new[] { "0.png", "2.png" }, u.Main.globalImages.FileName);
                // Each combo holds one more entry than the list, for "No Image".
                Assert.Equal(new[] { 2, 3, 3 }, new[] { u.Get<ListBox>("imgListBox").Items.Count, u.Get<ComboBox>("comboBox1").Items.Count,
                    u.Get<ComboBox>("comboBox3").Items.Count });
                // The work area keeps its image when one before it goes.
                u.Get<ComboBox>("comboBox3").SelectedIndex = 2;
                u.Get<ListBox>("imgListBox").SelectedIndex = 0;
                u.Do("buttonRemoveImage");
                Assert.Same(u.Main.globalImages.imgList[0], u.Main.backGround.BackgroundImage);
                Assert.Equal(new[] { "2.png" }, u.Main.globalImages.FileName);
            }
        }

        [Fact]
        public void ANewTransparencyColourIsMadeFromTheOriginalPixels()
        {
            using (Ui u = new Ui(1))
            {
                Bitmap bmp = new Bitmap(2, 1);
                bmp.SetPixel(0, 0, Color.Fuchsia);
                bmp.SetPixel(1, 0, Color.Lime);
                u.Main.globalImages.Add(bmp, "a.png", Color.Fuchsia);
                u.List.imgID[0] = 0;
                u.B(0).BackgroundImage = u.Main.backGround.BackgroundImage = u.Main.globalImages.imgList[0];
                // Adding with Fuchsia as the key makes that pixel fully transparent.
                Assert.Equal(0, u.Main.globalImages.imgList[0].GetPixel(0, 0).A);
                u.Edit();
                u.Unfold(8);
                u.Get<ListBox>("imgListBox").SelectedIndex = 0;
                u.Do("panelImgTrans", Color.Lime);
                Bitmap now = u.Main.globalImages.imgList[0];
                // The Fuchsia pixel is opaque again, so the new key is applied to the original
                // pixels, not to the keyed bitmap.
                Assert.Equal(new[] { Color.Fuchsia.ToArgb(), 0 }, new[] { now.GetPixel(0, 0).ToArgb(), now.GetPixel(1, 0).A });
                Assert.Same(now, u.B(0).BackgroundImage);
                // The new bitmap replaces the old one wherever it was shown.
                Assert.Same(now, u.Main.backGround.BackgroundImage);
                Assert.Equal(Color.Lime, u.Main.globalImages.TransColor[0]);
            }
        }

        // All that a layout file holds, read back from the overlay.
        static string Layout(main m)
        {
            List<object> l = new List<object> { m.Size, m.backGround.BackColor.ToArgb(), m.TransparencyKey.ToArgb(), m.backGround.Opacity,
                m.panel1.BackColor.ToArgb(), m.panel1.Width, m.globalImages.imgList.IndexOf((Bitmap)m.backGround.BackgroundImage),
                m.backGround.BackgroundImageLayout };
            for (int i = 0; i < m.globalImages.imgList.Count; i++)
                l.Add(m.globalImages.FileName[i] + m.globalImages.TransColor[i].ToArgb());
            for (int i = 0; i < m.btnList.lBtn.Count; i++)
                l.Add(string.Join(",", Look(m, i), m.btnList.lBtn[i].Text, m.btnList.lBtn[i].TextAlign, m.btnList.lBtn[i].Bounds, m.btnList.lKey[i]));
            return string.Join("|", l);
        }

        [Fact]
        public void ALayoutIsSavedAndLoadedBackWhole()
        {
            string file = Path.Combine(Dir, "whole.xml"), unlocked = Path.Combine(Dir, "unlocked.xml"), saved;
            using (Ui u = new Ui(2))
            {
                main m = u.Main;
                Dress(u, 1).Bounds = new Rectangle(30, 40, 70, 20);
                m.Size = new Size(500, 300);
                m.backGround.BackColor = Color.Navy;
                m.TransparencyKey = m.BackColor = Color.Lime;
                m.backGround.Opacity = 0.5;
                m.DrawBorder(Color.Pink, 3);
                m.backGround.BackgroundImage = m.globalImages.imgList[1];
                m.backGround.BackgroundImageLayout = ImageLayout.Stretch;
                m.SaveToFile(file);
                saved = Layout(m);
                // Save in the editor, unlocked with a button selected, writes the same and leaves the button as it was.
                u.Edit();
                u.Unfold(9);
                u.Do("btnLock");
                // Saving with the button selected must write its own look, not the highlight it
                // wears.
                ClickOn(u.B(1), 60, 10);
                u.Do("buttonSave", unlocked);
                // Both saves must give the same file text.
                Assert.Equal(File.ReadAllText(file), File.ReadAllText(unlocked));
                Assert.Equal(saved, Layout(m));
            }
            using (Ui u = new Ui(0, file))
                Assert.Equal(saved, Layout(u.Main));
        }

        [Fact]
        public void TheKeyFieldTakesTheWheel()
        {
            using (Ui u = new Ui(1))
            {
                u.Edit();
                ClickOn(u.B(0));
                u.Capture("click 4");
                Assert.Equal((Keys)5000, u.List.lKey[0]);
                Assert.Equal("MouseWheelUp", u.Get<TextBox>("txtKey").Text);
                ClickOn(u.Work, 400, 300);
                ClickOn(u.B(0));
                // The key's name survives deselecting and reselecting.
                Assert.Equal("MouseWheelUp", u.Get<TextBox>("txtKey").Text);
            }
        }

        [Fact]
        public void TheSideMenuShowsTheSectionsThatFitTheSelection()
        {
            using (Ui u = new Ui(2))
            {
                u.List.hSizeInc[0] = 2;
                u.List.hSizeInc[1] = 6;
                u.Edit();
                string seen = u.Sections;
                foreach (System.Action a in new System.Action[] { () => ClickOn(u.B(1)), () => u.Do("btnSelect"), () => u.Do("btnLock"),
                    () => ClickOn(u.B(0)), () => u.Do("btnSelect"), () => ClickOn(u.Work, 400, 300) })
                {
                    a();
                    seen += " " + u.Sections;
                }
                // One ten-digit group per state: first at the start, then after each action in
                // turn.
                Assert.Equal("0000011111 1111100011 0111100011 0000011111 0010000011 0010000011 0000011111", seen);
                // The fields that the selection fills write nothing back to it.
                Assert.Equal(new[] { 2, 6 }, u.List.hSizeInc);
            }
        }

        [Fact]
        public void TheOverlayLightsAButtonWhileItsKeyIsHeldAndPutsItBack()
        {
            using (Ui u = new Ui(2))
            {
                Button b = Dress(u, 0);
                // Sent to the back so the test can see that lighting brings the button to the
                // front.
                b.SendToBack();
                string unlit = Look(u.Main, 0) + b.Bounds;
                X("keydown a");
                Assert.True(Until(() => u.List.highlighted[0]));
                // hSizeInc 6 grows the 50 by 50 button at (20, 20) by 3 on each side, to (17, 17,
                // 56, 56).
                Assert.Equal(new Rectangle(17, 17, 56, 56), b.Bounds);
                // Lit, the highlight and background colours swap places, and the text and border
                // take their highlight colours.
                Assert.Equal(new[] { Color.Green, Color.Red, Color.Orange, Color.Yellow }, new[] { b.BackColor, b.FlatAppearance.MouseDownBackColor,
                    b.ForeColor, b.FlatAppearance.BorderColor });
                Assert.Same(u.Main.globalImages.imgList[1], b.BackgroundImage);
                Assert.Equal(0, u.Main.Controls.GetChildIndex(b));
                X("keyup a");
                Assert.True(Until(() => !u.List.highlighted[0]));
                // Releasing the key restores every part of the look and the bounds.
                Assert.Equal(unlit, Look(u.Main, 0) + b.Bounds);
                u.Edit();
                X("keydown a");
                Pump(150);
                // While the editor is open, a key lights nothing.
                Assert.False(u.List.highlighted[0]);
                X("keyup a");
                u.Do("panelButtonClose");
                X("keydown a");
                Assert.True(Until(() => u.List.highlighted[0]));
            }
        }
    }
}
