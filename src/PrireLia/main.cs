/*
 * Draws a borderless, see-through overlay of buttons. Each button lights up while its assigned key
 * or mouse-wheel direction is active. The overlay is paired with a second borderless form that
 * carries the background colour, image and opacity and follows the overlay's bounds. A 30 ms timer
 * polls each button's key and calls light to switch its look. The timer does nothing while the
 * layout editor is open, and in that mode the button mouse handlers select and drag buttons for
 * the editor instead. Button settings live in ButtonList's parallel lists and images in
 * GlobalImages, both indexed by position. SaveToFile and LoadFromFile turn them, plus the form
 * colours and border, into an XML LayoutFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using PrireLia.Properties;
using Selrivik;

namespace PrireLia
{
    // The key overlay: one button per key over the backGround form, which carries colour, image and opacity.
    public class main : Form
    {
        /// <summary>
        /// GetAsyncKeyState reports a key's state at the moment of the call, whatever window has
        /// focus; a negative result (top bit set) means the key is down now.
        /// </summary>
        [DllImport("user32.dll")]
        static extern short GetAsyncKeyState(Keys vKey);

        /// <summary>
        /// Every button the overlay shows, with its key, colours, images and growth stored at the
        /// same index in each of ButtonList's lists.
        /// </summary>
        public ButtonList btnList = new ButtonList();
        /// <summary>
        /// Images referenced by index from buttons and from the background, so positions must stay
        /// stable while anything refers to them.
        /// </summary>
        public GlobalImages globalImages = new GlobalImages();
        /// <summary>
        /// Opacity is set only on this form, so the buttons on the main form keep full opacity; its
        /// Bounds are kept equal to this form's by main_BoundsChanged.
        /// </summary>
        public Form backGround = new Form();
        public bool locked = true;
        public bool drawBorder = false;
        public bool OBS_MODE = false;
        /// <summary>
        /// Set by the hook callback and read then reset to None by each timer tick, so one wheel
        /// notch lights its button for a single tick.
        /// </summary>
        public MouseHook.MouseWheelStates mouseWheelState = MouseHook.MouseWheelStates.None;
        public Panel panel1 = new Panel();
        public Panel panel2 = new Panel();
        public Panel panel3 = new Panel();
        public Panel panel4 = new Panel();
        public ContextMenuStrip cMenu = new ContextMenuStrip();

        /// <summary>
        /// Non-null while the editor is open; timerKeys_Tick and the button mouse handlers check it
        /// to switch between lighting and editing.
        /// </summary>
        editor edit;
        Timer timerKeys = new Timer();
        /// <summary>
        /// dragPos holds the last screen cursor position seen during a drag, so each move applies
        /// only the change since the previous event.
        /// </summary>
        bool dragging = false;
        Point dragPos;

        public main()
        {
            LocationChanged += main_BoundsChanged;
            SizeChanged += main_BoundsChanged;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(100, 100);
            Size = new Size(640, 360);
            // Magenta is both the back colour and the transparency key, so the form's empty area
            // is see-through and only the buttons and border panels are drawn.
            BackColor = Color.Magenta;
            TransparencyKey = Color.Magenta;
            Text = "PrireLia";

            backGround.FormBorderStyle = FormBorderStyle.None;
            backGround.StartPosition = FormStartPosition.Manual;
            backGround.ShowInTaskbar = false;
            backGround.BackColor = Color.DimGray;
            backGround.TransparencyKey = Color.Magenta;

            panel1.Dock = DockStyle.Left;
            panel2.Dock = DockStyle.Top;
            panel3.Dock = DockStyle.Right;
            panel4.Dock = DockStyle.Bottom;
            Controls.AddRange(new Control[] { panel1, panel2, panel3, panel4 });
            // Starts with a zero-size border, which hides all four panels.
            DrawBorder(Color.Black, 0);

            cMenu.Items.Add("Edit Layout", null, editLayout_Click);
            cMenu.Items.Add("Exit", null, exit_Click);
            ContextMenuStrip = cMenu;

            timerKeys.Interval = 30;
            timerKeys.Tick += timerKeys_Tick;
            MouseHook.MouseWheel += onMouseWheel;
            Load += main_Load;
            VisibleChanged += main_VisibleChanged;
            FormClosing += main_FormClosing;

            // Runs before the form is shown, and only when the saved path is non-empty and the
            // file still exists; otherwise the overlay starts with no buttons.
            if (Settings.Default.CurrentLayout != "" && File.Exists(Settings.Default.CurrentLayout))
                LoadFromFile(Settings.Default.CurrentLayout);
        }

        void main_Load(object sender, EventArgs e)
        {
            // The background form is shown with the overlay, and key polling starts only from
            // here.
            backGround.Show();
            timerKeys.Enabled = true;
        }

        void main_BoundsChanged(object sender, EventArgs e)
        {
            // Keeps the background form exactly under the overlay when it is moved or resized,
            // including the Size set by LoadFromFile.
            backGround.Bounds = Bounds;
        }

        void main_VisibleChanged(object sender, EventArgs e)
        {
            // The global mouse hook is installed only while the overlay is visible, so wheel
            // events are not captured while it is hidden.
            if (Visible)
                MouseHook.SetHook();
            else
                MouseHook.UnHook();
        }

        void onMouseWheel(MouseHook.MouseWheelStates state)
        {
            mouseWheelState = state;
        }

        void main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops polling before unhooking, detaches the static MouseWheel handler so the hook
            // no longer calls into this closing form, then persists settings such as
            // CurrentLayout.
            timerKeys.Enabled = false;
            MouseHook.UnHook();
            MouseHook.MouseWheel -= onMouseWheel;
            Settings.Default.Save();
        }

        void editLayout_Click(object sender, EventArgs e)
        {
            // edit becomes non-null here, which pauses key lighting in timerKeys_Tick and makes
            // the button mouse handlers act for the editor.
            edit = new editor(this);
            edit.FormClosed += editor_FormClosed;
            edit.Show();
        }

        void editor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing edit resumes key lighting on the next tick; both forms are shown again.
            edit = null;
            backGround.Show();
            Show();
        }

        void exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Lighting
        void timerKeys_Tick(object sender, EventArgs e)
        {
            // Nothing is polled while editing or hidden, so buttons keep whatever look they had.
            if (edit != null || !Visible)
                return;
            // The wheel state is taken once and cleared before the loop, so every wheel-bound
            // button in this tick sees the same value and it counts for one tick only.
            MouseHook.MouseWheelStates wheel = mouseWheelState;
            mouseWheelState = MouseHook.MouseWheelStates.None;
            for (int i = 0; i < btnList.lBtn.Count; i++)
            {
                bool down;
                // Key values 5000 and 5001 are not polled from the keyboard: they light on a
                // wheel-up or wheel-down state from the hook.
                if (btnList.lKey[i] == (Keys)5000)
                    down = wheel == MouseHook.MouseWheelStates.MouseWheelUp;
                else if (btnList.lKey[i] == (Keys)5001)
                    down = wheel == MouseHook.MouseWheelStates.MouseWheelDown;
                else
                    down = GetAsyncKeyState(btnList.lKey[i]) < 0;
                // light runs only on a change of state, which keeps its swaps and size changes
                // paired, each on followed by an off.
                if (down != btnList.highlighted[i])
                    light(i, down);
            }
        }

        // The editor's highlightButton (on) and unHighlightButton (off) rules.
        void light(int i, bool on)
        {
            Button b = btnList.lBtn[i];
            // Growth is signed so the same code grows on and shrinks off: hSizeInc 10 turns a
            // 50x50 button at (20,20) into 60x60 at (15,15), and off turns it back.
            int inc = on ? btnList.hSizeInc[i] : -btnList.hSizeInc[i];
            // Back colour and MouseDownBackColor are swapped rather than set, so the highlight
            // colour sits in MouseDownBackColor while off and the normal colour while on; only the
            // opposite call undoes the swap.
            Color active = b.BackColor;
            b.BackColor = b.FlatAppearance.MouseDownBackColor;
            b.FlatAppearance.MouseDownBackColor = active;
            b.ForeColor = on ? btnList.hTColor[i] : btnList.tColor[i];
            b.FlatAppearance.BorderColor = on ? btnList.hBColor[i] : btnList.bColor[i];
            // Raised to the top when lit so the grown button draws over its neighbours.
            if (on)
                b.BringToFront();
            // With an odd increment the button still restores exactly: inc 5 moves the corner by
            // -2 and grows by 5 when on, then moves by +2 and shrinks by 5 when off, since -5/2 is
            // -2 in C#.
            b.Bounds = new Rectangle(b.Left - inc / 2, b.Top - inc / 2, b.Width + inc, b.Height + inc);
            int image = on ? btnList.hImgID[i] : btnList.imgID[i];
            // A negative image index means no image.
            b.BackgroundImage = image >= 0 ? globalImages.imgList[image] : null;
            btnList.highlighted[i] = on;
        }
        #endregion

        /// <summary>
        /// Docked left and right panels take their thickness from Width, top and bottom from
        /// Height, so setting both gives one thickness on every side; SaveToFile reads it back from
        /// panel1.Width. A size of 0 or less hides all four.
        /// </summary>
        public void DrawBorder(Color color, int size)
        {
            foreach (Panel p in new Panel[] { panel1, panel2, panel3, panel4 })
            {
                p.BackColor = color;
                p.Size = new Size(size, size);
                p.Visible = size > 0;
            }
        }

        /// <summary>
        /// Hides the border without changing its colour or size.
        /// </summary>
        public void DrawBorder()
        {
            foreach (Panel p in new Panel[] { panel1, panel2, panel3, panel4 })
                p.Visible = false;
        }

        #region Layout buttons
        public void addToList()
        {
            // New button: no key, black border and text normally, white when lit, no images, no
            // growth.
            btnList.add(newButton(), Keys.None, Color.Black, Color.White, Color.Black, Color.White, -1, -1, 0);
        }

        Button newButton()
        {
            Button b = new Button();
            b.FlatStyle = FlatStyle.Flat;
            b.TabStop = false;
            // Default look of a fresh button; LoadFromFile overwrites these from the layout.
            b.Size = new Size(50, 50);
            b.BackColor = Color.White;
            b.FlatAppearance.MouseDownBackColor = Color.SteelBlue;
            b.FlatAppearance.MouseOverBackColor = Color.SteelBlue;
            b.FlatAppearance.BorderColor = Color.Black;
            // Buttons share the form's menu, so right-clicking a button still offers Edit Layout
            // and Exit.
            b.ContextMenuStrip = cMenu;
            b.MouseDown += button_MouseDown;
            b.MouseMove += button_MouseMove;
            b.MouseUp += button_MouseUp;
            Controls.Add(b);
            // Brought to front so a new button is above the border panels and earlier buttons.
            b.BringToFront();
            return b;
        }

        void button_MouseDown(object sender, MouseEventArgs e)
        {
            Button b = (Button)sender;
            // Outside the editor a press on a button does nothing here.
            if (edit == null)
                return;
            // When the editor is placing a new button, the press only ends that mode and starts no
            // selection or drag.
            if (edit.addButton)
            {
                edit.addButton = false;
                return;
            }
            // Pressing an unselected button replaces the selection with it alone; pressing one
            // already selected keeps a multi-selection, so the whole group is dragged. selectedKey
            // holds the button's index in btnList.
            if (!edit.selectedButton.Contains(b))
            {
                edit.selectedButton.Clear();
                edit.selectedKey.Clear();
                edit.selectedButton.Add(b);
                edit.selectedKey.Add(btnList.lBtn.IndexOf(b));
            }
            edit.OnClick(b, e);
            // No drag starts when globalDontExecute is set after edit.OnClick has handled the
            // press.
            if (!edit.globalDontExecute)
            {
                dragging = true;
                // Screen coordinates are used so the delta is unaffected by the button moving
                // under the cursor.
                dragPos = Cursor.Position;
            }
        }

        void button_MouseMove(object sender, MouseEventArgs e)
        {
            Button b = (Button)sender;
            if (edit == null)
                return;
            if (edit.addButton)
                edit.MousePos = new Point(b.Left + e.X, b.Top + e.Y);
            else if (dragging)
            {
                Point pos = Cursor.Position;
                foreach (Button s in edit.selectedButton)
                    s.Location = new Point(s.Left + pos.X - dragPos.X, s.Top + pos.Y - dragPos.Y);
                dragPos = pos;
                // The editor is refreshed after each step of the drag.
                edit.updateBar();
            }
        }

        void button_MouseUp(object sender, MouseEventArgs e)
        {
            // Any release ends a drag, whichever button receives it.
            dragging = false;
        }
        #endregion

        #region Layout file
        /// <summary>
        /// Serialised by XmlSerializer, so its public fields form the file format; colours are
        /// stored as ARGB integers and images as indexes into Images, with -1 for none.
        /// </summary>
        public class LayoutFile
        {
            public int Width, Height, BackColor, TransparencyKey, BorderColor, BorderSize, BackgroundImage;
            public double Opacity;
            public bool Stretch;
            public List<LayoutImage> Images = new List<LayoutImage>();
            public List<LayoutButton> Buttons = new List<LayoutButton>();
        }

        public class LayoutImage
        {
            public string FileName;
            /// <summary>
            /// Colour made transparent when the image is loaded, as ARGB.
            /// </summary>
            public int TransColor;
        }

        public class LayoutButton
        {
            public string Text, FontName;
            public float FontSize;
            public FontStyle FontStyle;
            public ContentAlignment TextAlign;
            /// <summary>
            /// Key holds the Keys value as an integer, including 5000 and 5001 for the wheel.
            /// </summary>
            public int X, Y, Width, Height, Key, BorderSize, SizeIncrease, ImageID, HighlightImageID;
            public int BackColor, HighlightBackColor, FontColor, FontHighlightColor, BorderColor, BorderHighlightColor;
        }

        public void SaveToFile(string fileName)
        {
            LayoutFile l = new LayoutFile();
            l.Width = Width;
            l.Height = Height;
            // Background colour, opacity and image come from backGround; size and transparency key
            // come from this form.
            l.BackColor = backGround.BackColor.ToArgb();
            l.TransparencyKey = TransparencyKey.ToArgb();
            l.Opacity = backGround.Opacity;
            l.BorderColor = panel1.BackColor.ToArgb();
            // Border thickness is read back from the left panel, which DrawBorder gives the same
            // size as the others.
            l.BorderSize = panel1.Width;
            // IndexOf looks up the displayed transparent copy, which is the bitmap LoadFromFile
            // assigns as the background.
            l.BackgroundImage = backGround.BackgroundImage == null ? -1 : globalImages.imgList.IndexOf((Bitmap)backGround.BackgroundImage);
            l.Stretch = backGround.BackgroundImageLayout == ImageLayout.Stretch;
            for (int i = 0; i < globalImages.imgList.Count; i++)
                l.Images.Add(new LayoutImage { FileName = globalImages.FileName[i], TransColor = globalImages.TransColor[i].ToArgb() });
            // Normal and highlight text and border colours are taken from ButtonList; the button's
            // BackColor and MouseDownBackColor hold the normal and highlight back colours while it
            // is not lit.
            for (int i = 0; i < btnList.lBtn.Count; i++)
            {
                Button b = btnList.lBtn[i];
                l.Buttons.Add(new LayoutButton
                {
                    Text = b.Text, FontName = b.Font.FontFamily.Name, FontSize = b.Font.Size, FontStyle = b.Font.Style,
                    TextAlign = b.TextAlign, X = b.Left, Y = b.Top, Width = b.Width, Height = b.Height,
                    Key = (int)btnList.lKey[i], BorderSize = b.FlatAppearance.BorderSize, SizeIncrease = btnList.hSizeInc[i],
                    ImageID = btnList.imgID[i], HighlightImageID = btnList.hImgID[i], BackColor = b.BackColor.ToArgb(),
                    HighlightBackColor = b.FlatAppearance.MouseDownBackColor.ToArgb(), FontColor = btnList.tColor[i].ToArgb(),
                    FontHighlightColor = btnList.hTColor[i].ToArgb(), BorderColor = btnList.bColor[i].ToArgb(),
                    BorderHighlightColor = btnList.hBColor[i].ToArgb()
                });
            }
            // An existing file is overwritten.
            using (StreamWriter w = new StreamWriter(fileName))
                new XmlSerializer(typeof(LayoutFile)).Serialize(w, l);
        }

        public void LoadFromFile(string fileName)
        {
            LayoutFile l;
            // The file is read and deserialised before anything is cleared, so a file that fails
            // to parse leaves the current layout in place.
            using (StreamReader r = new StreamReader(fileName))
                l = (LayoutFile)new XmlSerializer(typeof(LayoutFile)).Deserialize(r);

            // Disposing a button also removes it from Controls; ClearSafe then empties the lists
            // that still refer to the disposed buttons.
            foreach (Button b in btnList.lBtn)
                b.Dispose();
            btnList.ClearSafe();
            // Each pass disposes the displayed copy at index 0 and lets RemoveAt dispose the kept
            // original, until both lists are empty.
            while (globalImages.imgList.Count > 0)
            {
                globalImages.imgList[0].Dispose();
                globalImages.RemoveAt(0);
            }

            Size = new Size(l.Width, l.Height);
            backGround.BackColor = Color.FromArgb(l.BackColor);
            backGround.TransparencyKey = Color.FromArgb(l.TransparencyKey);
            // The overlay's back colour and key are both set to the saved key, keeping its empty
            // area see-through as in the constructor.
            BackColor = Color.FromArgb(l.TransparencyKey);
            TransparencyKey = Color.FromArgb(l.TransparencyKey);
            backGround.Opacity = l.Opacity;
            DrawBorder(Color.FromArgb(l.BorderColor), l.BorderSize);
            foreach (LayoutImage i in l.Images)
                using (Image img = Image.FromFile(GlobalImages.path(i.FileName)))
                    globalImages.Add(new Bitmap(img), i.FileName, Color.FromArgb(i.TransColor));
            // Images are added in file order, so the saved indexes point at the same images again.
            backGround.BackgroundImage = l.BackgroundImage >= 0 ? globalImages.imgList[l.BackgroundImage] : null;
            backGround.BackgroundImageLayout = l.Stretch ? ImageLayout.Stretch : ImageLayout.None;

            foreach (LayoutButton lb in l.Buttons)
            {
                Button b = newButton();
                b.Text = lb.Text;
                b.Font = new Font(lb.FontName, lb.FontSize, lb.FontStyle);
                b.TextAlign = lb.TextAlign;
                b.Bounds = new Rectangle(lb.X, lb.Y, lb.Width, lb.Height);
                b.BackColor = Color.FromArgb(lb.BackColor);
                // The highlight back colour goes into both MouseDown and MouseOver colours, as in
                // newButton, and light later swaps MouseDownBackColor with BackColor.
                b.FlatAppearance.MouseDownBackColor = Color.FromArgb(lb.HighlightBackColor);
                b.FlatAppearance.MouseOverBackColor = Color.FromArgb(lb.HighlightBackColor);
                b.FlatAppearance.BorderColor = Color.FromArgb(lb.BorderColor);
                b.FlatAppearance.BorderSize = lb.BorderSize;
                b.ForeColor = Color.FromArgb(lb.FontColor);
                // Only the normal image is applied now; the highlight image index is kept in
                // ButtonList and used by light.
                b.BackgroundImage = lb.ImageID >= 0 ? globalImages.imgList[lb.ImageID] : null;
                btnList.add(b, (Keys)lb.Key, Color.FromArgb(lb.BorderColor), Color.FromArgb(lb.BorderHighlightColor),
                    Color.FromArgb(lb.FontColor), Color.FromArgb(lb.FontHighlightColor), lb.ImageID, lb.HighlightImageID, lb.SizeIncrease);
            }
        }
        #endregion

        /// <summary>
        /// Parallel lists: entry i of each list belongs to lBtn[i], so every change must add,
        /// remove or clear all ten lists together.
        /// </summary>
        public class ButtonList
        {
            public List<Button> lBtn = new List<Button>();
            public List<Keys> lKey = new List<Keys>();
            public List<Color> bColor = new List<Color>();
            public List<Color> hBColor = new List<Color>();
            public List<Color> tColor = new List<Color>();
            public List<Color> hTColor = new List<Color>();
            public List<int> imgID = new List<int>();
            public List<int> hImgID = new List<int>();
            public List<int> hSizeInc = new List<int>();
            public List<bool> highlighted = new List<bool>();

            /// <summary>
            /// Each new entry starts with highlighted false.
            /// </summary>
            public void add(Button b, Keys key, Color border, Color borderHigh, Color text, Color textHigh, int image, int highImage, int sizeInc)
            {
                lBtn.Add(b);
                lKey.Add(key);
                bColor.Add(border);
                hBColor.Add(borderHigh);
                tColor.Add(text);
                hTColor.Add(textHigh);
                imgID.Add(image);
                hImgID.Add(highImage);
                hSizeInc.Add(sizeInc);
                highlighted.Add(false);
            }

            /// <summary>
            /// Appends another list's entries after this one's, keeping their order and highlight
            /// state.
            /// </summary>
            public void Add(ButtonList list)
            {
                lBtn.AddRange(list.lBtn);
                lKey.AddRange(list.lKey);
                bColor.AddRange(list.bColor);
                hBColor.AddRange(list.hBColor);
                tColor.AddRange(list.tColor);
                hTColor.AddRange(list.hTColor);
                imgID.AddRange(list.imgID);
                hImgID.AddRange(list.hImgID);
                hSizeInc.AddRange(list.hSizeInc);
                highlighted.AddRange(list.highlighted);
            }

            /// <summary>
            /// Empties every list without disposing the buttons; LoadFromFile disposes them first.
            /// </summary>
            public void ClearSafe()
            {
                lBtn.Clear();
                lKey.Clear();
                bColor.Clear();
                hBColor.Clear();
                tColor.Clear();
                hTColor.Clear();
                imgID.Clear();
                hImgID.Clear();
                hSizeInc.Clear();
                highlighted.Clear();
            }

            /// <summary>
            /// Returns the entries at the given indexes, in the given order and with their
            /// highlight state, and removes them from this list.
            /// </summary>
            public ButtonList moveElements(List<int> indexes)
            {
                ButtonList moved = new ButtonList();
                foreach (int i in indexes)
                {
                    moved.add(lBtn[i], lKey[i], bColor[i], hBColor[i], tColor[i], hTColor[i], imgID[i], hImgID[i], hSizeInc[i]);
                    moved.highlighted[moved.highlighted.Count - 1] = highlighted[i];
                }
                // Removal goes from the highest index down so earlier removals do not shift the
                // ones still to go: for {1,3}, index 3 is removed before 1.
                List<int> sorted = new List<int>(indexes);
                sorted.Sort();
                for (int n = sorted.Count - 1; n >= 0; n--)
                {
                    int i = sorted[n];
                    lBtn.RemoveAt(i);
                    lKey.RemoveAt(i);
                    bColor.RemoveAt(i);
                    hBColor.RemoveAt(i);
                    tColor.RemoveAt(i);
                    hTColor.RemoveAt(i);
                    imgID.RemoveAt(i);
                    hImgID.RemoveAt(i);
                    hSizeInc.RemoveAt(i);
                    highlighted.RemoveAt(i);
                }
                return moved;
            }

            /// <summary>
            /// These two only add or remove the buttons as controls; the lists are left as they
            /// are.
            /// </summary>
            public void addToControls(Control.ControlCollection controls)
            {
                foreach (Button b in lBtn)
                    controls.Add(b);
            }

            public void removeFromControls(Control.ControlCollection controls)
            {
                foreach (Button b in lBtn)
                    controls.Remove(b);
            }
        }

        /// <summary>
        /// Keeps each loaded image twice, as the untouched original and as the displayed copy with
        /// its transparent colour applied, along with its file name and colour, all at the same
        /// index.
        /// </summary>
        public class GlobalImages
        {
            public List<Bitmap> imgList = new List<Bitmap>();
            public List<string> FileName = new List<string>();
            public List<Color> TransColor = new List<Color>();
            List<Bitmap> original = new List<Bitmap>();

            /// <summary>
            /// The bitmap passed in becomes the kept original; imgList gets a new copy.
            /// </summary>
            public void Add(Bitmap image, string fileName, Color transColor)
            {
                original.Add(image);
                FileName.Add(fileName);
                TransColor.Add(transColor);
                imgList.Add(transparent(image, transColor));
            }

            /// <summary>
            /// Disposes only the original; the displayed copy at imgList[index] is dropped from the
            /// list but must be disposed by the caller, as LoadFromFile does.
            /// </summary>
            public void RemoveAt(int index)
            {
                original[index].Dispose();
                original.RemoveAt(index);
                FileName.RemoveAt(index);
                TransColor.RemoveAt(index);
                imgList.RemoveAt(index);
            }

            public void setTransColorAt(int index, Color transColor)
            {
                TransColor[index] = transColor;
                // The copy is rebuilt from the original, so pixels made transparent by an earlier
                // colour come back.
                imgList[index] = transparent(original[index], transColor);
            }

            static Bitmap transparent(Bitmap image, Color transColor)
            {
                // Works on a copy so the original keeps its pixels.
                Bitmap b = new Bitmap(image);
                b.MakeTransparent(transColor);
                return b;
            }

            // ".\" starts a name relative to the program's folder; '\' is read as a separator.
            public static string path(string fileName)
            {
                // For example ".\img\k.png" becomes the program folder joined with "img\k.png",
                // and then every backslash becomes the platform separator; on Windows that
                // separator is a backslash, so only the prefix changes there.
                if (fileName.StartsWith(@".\"))
                    fileName = Path.Combine(Application.StartupPath, fileName.Substring(2));
                return fileName.Replace('\\', Path.DirectorySeparatorChar);
            }
        }
    }
}
