/*
 * While open, this form takes over the button controls of the main form, lets them be edited, and
 * hands them back when it closes. On load it hides the main form and moves each button in
 * mainForm.btnList.lBtn into panel1, giving it the editor's context menu. It then lays out the
 * window and creates four hidden selection panels. editor_Resize sizes the window from the main
 * form's size, and editor_OnResize reruns the same layout when the user resizes. Both are guarded
 * by the dontResize flag, because their own size changes raise further resize events. On closing,
 * the buttons go back to the main form, offset by panel1's scroll position, and the main form is
 * locked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;

namespace PrireLia
{
    public partial class editor : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Win32 call that reports whether a key is down at the moment of the call, whatever window
        /// has focus.
        /// </summary>
        [DllImport("user32.dll")]
        static extern short GetAsyncKeyState(Keys vKey);

        /// <summary>
        /// Set in the constructor; Load, Resize and FormClosing all read the main form's buttons,
        /// size and menus through it.
        /// </summary>
        main mainForm;
        Point offset;
        Keys sKey;
        bool run;
        bool MenuExecuteOnce = false;
        new Selrivik.MyMenu Menu;

        //global Variables

        //layout variables
        bool hitDelete = false;
        bool dragging = false;
        bool draggingLines = false;
        bool dontExecute = false;

        //class reaching variables
        public bool globalDontExecute=false;
        bool keysCanMove = true;
        /// <summary>
        /// Starts true, so resize events raised before Load finishes are ignored; the layout code
        /// sets it around its own size changes.
        /// </summary>
        bool dontResize = true;

        public bool addButton = false;
        bool dontExecuteToolBar = false;

        //globals
        //graphical positions
        public Point MousePos = new Point(0,0);

        //selection variables
        public List<Button> selectedButton = new List<Button>();
        public List<int> selectedKey = new List<int>();
        

        //Undo variables
        main.ButtonList undoList = new main.ButtonList();

        //Copy Properties
        ButtonAppeal cpyButtonAppeal = new ButtonAppeal();
        ButtonAppeal transButtonAppeal = new ButtonAppeal();

        //selection
        Panel[] selectionPanels = new Panel[4]; //lt,rt,ld,rd
	
        /// <summary>
        /// mainForm is stored before InitializeComponent, so it is already set when Load runs.
        /// </summary>
        public editor(main callingForm)
        {
            mainForm = callingForm;
            InitializeComponent();
        }

        private void editor_Load(object sender, EventArgs e)
        {
            dontResize = true;
            mainForm.Hide();
            mainForm.backGround.Hide();
            run = false;

            openFileDialog1.InitialDirectory = Application.StartupPath + "\\Layouts";
            openFileDialog2.InitialDirectory = Application.StartupPath + "\\Images";
            saveFileDialog1.InitialDirectory = Application.StartupPath + "\\Layouts";
            
            // A WinForms control has one parent, so adding each button to panel1 takes it off the
            // main form.
            foreach(Button b in mainForm.btnList.lBtn)
            {
                panel1.Controls.Add(b);
                b.ContextMenuStrip = this.cMenu2;
                // Reads the highlighted flag at the button's index in lBtn, so the two lists must
                // stay in step.
                if (mainForm.btnList.highlighted[mainForm.btnList.lBtn.IndexOf(b)])
                    unHighlightButton(b, mainForm.btnList.lBtn.IndexOf(b));
            }

            vScrollBar1.LargeChange = 20;

            InitMenuItems();
            selectedButton.Clear();
            selectedKey.Clear();
            updateControls();
            timerKeyHits.Enabled = true;
            btnLock.BackgroundImage = Properties.Resources.UnlockButtons;
            // Runs before the selection panels are created and while dontResize is still true.
            editor_Resize();

            //selection
            for (int i = 0; i < selectionPanels.Length; i++)
            {
                selectionPanels[i] = new Panel();
                selectionPanels[i].BackColor = Color.Black;
                selectionPanels[i].Visible = false;
                panel4.Controls.Add(selectionPanels[i]);
                selectionPanels[i].Size = new Size(1,1);
            }
            // Cleared only here, so resize events raised by editor_Resize setting Size during load
            // do not reach editor_OnResize.
            dontResize = false;
        }
		
        /// <summary>
        /// Runs panel1_Click as though the empty canvas had been clicked, then makes LightPink
        /// pixels of the form transparent.
        /// </summary>
        private void editor_Shown(object sender, EventArgs e)
        {
            panel1_Click(sender, e);
            TransparencyKey = Color.LightPink;
        }

        /// <summary>
        /// Example: a main form of 500x300 and a panel2 width of 220 give a sum of 720, over 600,
        /// so the minimum width is 820. panel1 becomes 501x301 and the form 821x401.
        /// </summary>
        void editor_Resize()
        {
            dontResize = true;
            Size MinSize = new Size(600,450);
            if (mainForm.Width + panel2.Width > MinSize.Width) MinSize.Width = mainForm.Width + panel2.Width + 100;
            this.MinimumSize = MinSize;
            panel1.Size = mainForm.Size + new Size(1, 1);

            if (panel1.Height > panel2.Height)
            {
                this.Size = new Size(panel1.Width + panel2.Width + 100, panel1.Height + 100);
            }
            else this.Size = new Size(panel1.Width + panel2.Width + 100, panel1.Height + 100);

            // panel2 is pinned to the right edge. When the scroll bar is visible, panel2 moves
            // further left by the scroll bar's width, less 11.
            if (this.Width == this.MinimumSize.Width)
            {
                if (vScrollBar1.Visible)
                {
                    panel2.Location = new Point(this.Width - panel2.Width - vScrollBar1.Width + 11, 2);
                    vScrollBar1.Left = panel2.Left + panel2.Width - 4;
                }
                else
                {
                    panel2.Location = new Point(this.Width - panel2.Width - 8, 2);
                    vScrollBar1.Left = panel2.Left + panel2.Width - 4;
                }
            }
            else
            {
                if (vScrollBar1.Visible)
                {
                    panel2.Location = new Point(this.Width - panel2.Width - vScrollBar1.Width + 11, 2);
                    vScrollBar1.Left = panel2.Left + panel2.Width - 4;
                }
                else
                {
                    panel2.Location = new Point(this.Width - panel2.Width - 8, 2);
                    vScrollBar1.Left = panel2.Left + panel2.Width - 4;
                }
            }
            
            panel2.Height = this.Height - 20;
            vScrollBar1.Top = 1;
            vScrollBar1.Left = 201;
            
            // panel4 fills the space left of panel2, with a 10-pixel gap, below a 24-pixel top
            // strip.
            panel4.Top = 24;
            panel4.Left = 3;
            panel4.Height = this.Height-50;
            panel4.Width = panel2.Left-10;

            // Sent to the back so the frame panels around it draw on top.
            panel4.SendToBack();

            panelFrameRight.Height = panel4.Height;
            panelFrameLeft.Height = panel4.Height;

            // The frame pieces follow panel4's bottom and right edges, so they must be placed
            // after panel4 is sized.
            panelFrameBottomLeft.Top = panel4.Top + panel4.Height;
            panelFrameBottomRight.Top = panel4.Top + panel4.Height;
            panelFrameBottomMiddle.Top = panel4.Top + panel4.Height;

            panelFrameRight.Left = panel4.Left + panel4.Width;
            panelFrameBottomRight.Left = panel4.Left + panel4.Width;
            panelFrameTopRight.Left = panel4.Left + panel4.Width-panelFrameTopRight.Width + 3;

            panelFrameTopMiddle.Width = panel4.Width - panel4.Left - panelFrameTopRight.Width;
            panelFrameBottomMiddle.Width = panel4.Width;
            
            panelButtonClose.Left = panelFrameTopMiddle.Width-16;

            // panel1 is centred in panel4. With a form height of 401 and a panel1 height of 301,
            // Top is 200 - 150 - 24 = 26.
            panel1.Top = (this.Height / 2) - (panel1.Height / 2) - 24;
            panel1.Left = (panel4.Width / 2) - (panel1.Width / 2);

            // The menu body takes panel2's height minus 22 and the bottom strip, and the bottom
            // strip sits right under it.
            panelMenuBody.Height = panel2.Height - 22 - panelMenuBottom.Height;
            panelMenuBottom.Top = panelMenuBody.Top + panelMenuBody.Height;
            menuPanel.Height = panelMenuBody.Height;
            vScrollBar1.Height = menuPanel.Height - 1;

            scrollCheck(null, null);
            dontResize = false;
        }
		
        /// <summary>
        /// Each button goes back to the main form with the main form's context menu. Its location
        /// is shifted by panel1's scroll values, so a button at X 10 with a horizontal scroll of 40
        /// returns at X 50.
        /// </summary>
        private void editor_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Hide();
            foreach (Button b in mainForm.btnList.lBtn)
            {
                timerKeyHits.Enabled = false;
                this.Controls.Remove(b);
                b.Location = new Point(b.Location.X + panel1.HorizontalScroll.Value,
                    b.Location.Y + panel1.VerticalScroll.Value);
                mainForm.Controls.Add(b);
                b.ContextMenuStrip = mainForm.cMenu;
            }
            // The main form is locked, and the lock menu item shows that state.
            mainForm.locked = true;
            lockedToolStripMenuItem.Checked = true;
        }

        /// <summary>
        /// Same layout as editor_Resize, but it works from panel1's current size and never sets
        /// this.Size. Setting MinimumSize can resize the form and fire this handler again; the
        /// dontResize flag stops that recursion.
        /// </summary>
        private void editor_OnResize(object sender, EventArgs e)
        {
            if (!dontResize)
            {
                dontResize = true;
                Size MinSize = new Size(600, 450);
                if (panel1.Width + panel2.Width > MinSize.Width) MinSize.Width = panel1.Width + panel2.Width + 100;
                this.MinimumSize = MinSize;
                if (this.Width == this.MinimumSize.Width)
                {
                    if (vScrollBar1.Visible)
                    {
                        panel2.Location = new Point(this.Width - panel2.Width - vScrollBar1.Width + 11, 2);
                        vScrollBar1.Left = panel2.Left + panel2.Width - 4;
                    }
                    else
                    {
                        panel2.Location = new Point(this.Width - panel2.Width - 8, 2);
                        vScrollBar1.Left = panel2.Left + panel2.Width - 4;
                    }
                }
                else
                {
                    if (vScrollBar1.Visible)
                    {
                        panel2.Location = new Point(this.Width - panel2.Width - vScrollBar1.Width + 11, 2);
                        vScrollBar1.Left = panel2.Left + panel2.Width - 4;
                    }
                    else
                    {
                        panel2.Location = new Point(this.Width - panel2.Width - 8, 2);
                        vScrollBar1.Left = panel2.Left + panel2.Width - 4;
                    }
                }

                panel2.Height = this.Height - 20;
                vScrollBar1.Top = 1;
                vScrollBar1.Height = menuPanel.Height - 1;
                vScrollBar1.Left = 200;

                panel4.Top = 24;
                panel4.Left = 3;
                panel4.Height = this.Height - 50;
                panel4.Width = panel2.Left - 10;

                panel4.SendToBack();

                panelFrameRight.Height = panel4.Height;
                panelFrameLeft.Height = panel4.Height;

                panelFrameBottomLeft.Top = panel4.Top + panel4.Height;
                panelFrameBottomRight.Top = panel4.Top + panel4.Height;
                panelFrameBottomMiddle.Top = panel4.Top + panel4.Height;

                panelFrameRight.Left = panel4.Left + panel4.Width;
                panelFrameBottomRight.Left = panel4.Left + panel4.Width;
                panelFrameTopRight.Left = panel4.Left + panel4.Width - panelFrameTopRight.Width + 3;

                panelFrameTopMiddle.Width = panel4.Width - panel4.Left - panelFrameTopRight.Width;
                panelFrameBottomMiddle.Width = panel4.Width;

                panelButtonClose.Left = panelFrameTopMiddle.Width - 16;

                // Centred with a 12-pixel upward offset here, against 24 in editor_Resize.
                panel1.Top = (this.Height / 2) - (panel1.Height / 2) - 12;
                panel1.Left = (panel4.Width / 2) - (panel1.Width / 2);

                panelMenuBody.Height = panel2.Height - 22 - panelMenuBottom.Height;
                panelMenuBottom.Top = panelMenuBody.Top + panelMenuBody.Height;
                menuPanel.Height = panelMenuBody.Height;
                scrollCheck(this, e);
                dontResize = false;
            }
        }

        /// <summary>
        /// WS_EX_COMPOSITED makes Windows paint the form and all its child controls bottom to top
        /// with double buffering. This cuts flicker when the many panels are moved together.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;   // Turn on WS_EX_COMPOSITED            
                return cp;
            }
        }
    }
}
