/*
 * Builds the editor's collapsible settings menu inside menuPanel, and does so only once.
 * InitMenuItems creates a MyMenu, then ten MyMenuElement sections, each with a styled header
 * button and a body. Existing form controls such as text boxes, labels, colour panels, combo boxes
 * and buttons are moved into each body and placed with fixed pixel coordinates. The sections are
 * added in order: button key/caption, button colour, button dimensions, button image, button font,
 * workarea colour, workarea dimensions, workarea image, image settings and save/load. After all
 * sections are added, scrollCheck is attached to every element's OnClick and to the menu's
 * OnUpdate, and then Menu.Initialize is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selrivik;

namespace PrireLia {
    public partial class editor : Form {
        /// <summary>
        /// Lays out the whole menu in one pass. The single tmp variable is reused for every
        /// section: each block configures a fresh MyMenuElement, fills it and hands it to Menu.Add
        /// before tmp points to the next one.
        /// </summary>
        private void InitMenuItems() {
            // MenuExecuteOnce is set to true only at the very end, so every later call skips the
            // body. Running it again would create a second MyMenu and subscribe the event handlers
            // below a second time.
            if(MenuExecuteOnce == false) {
                MyMenuElement tmp = new MyMenuElement();

                // The menu is hosted in menuPanel and shifted one pixel left of the panel's
                // origin.
                Menu = new MyMenu(menuPanel);
                Menu.Location = new Point(-1,0);

                #region buttonControlls

                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                // The header height comes from the ButtonBlank image. It is one pixel shorter
                // here, the middle sections use the full height, and the Save/Load section adds
                // one pixel.
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height - 1;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.TopButton.BackColor = Color.Transparent;
                // Every section ends up 196 pixels wide. The body layouts below, such as combo
                // boxes ending at x=191 and swatches at x=174, are sized to fit inside this width.
                tmp.Width = 196;
                tmp.BottomPanel.BackColor = Color.White;
                // Height is chosen per section to hold its body. Here that is two rows of 21-pixel
                // text boxes at y=5 and y=30.
                tmp.Height = 80;
                tmp.Maximized = true;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                // The caption is left-aligned, so the leading spaces indent the text from the left
                // edge of the header image.
                tmp.Text = "       Button  -  Key/Caption";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;


                // label2, label3, txtCap and txtKey are existing fields of the form. Adding a
                // WinForms control to another Controls collection removes it from its previous
                // parent, so these controls move into this section. Labels sit at x=5 and their
                // boxes at x=55, on the same rows.
                tmp.BottomPanel.Controls.Add(label2); label2.Location = new Point(5,5);
                tmp.BottomPanel.Controls.Add(label3); label3.Location = new Point(5,30);

                tmp.BottomPanel.Controls.Add(txtCap); txtCap.Location = new Point(55,5);
                txtCap.Size = new Size(140,21);
                txtCap.BackColor = Color.FromArgb(235,235,235);

                tmp.BottomPanel.Controls.Add(txtKey); txtKey.Location = new Point(55,30);
                txtKey.Size = new Size(136,21);
                txtKey.BackColor = Color.FromArgb(235,235,235);

                Menu.Add(tmp);
                #endregion control

                #region buttonColor

                // The colour section has six label rows on a 21-pixel pitch (y = 4, 25, 46, 67,
                // 88, 109), each paired with a panel at x=174 one pixel higher.
                tmp = new MyMenuElement();

                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                // The pressed and hover colours are set equal to the normal back colour so the
                // header keeps one shade under the mouse whenever the button draws with its flat
                // appearance.
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 152;
                tmp.Maximized = true;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Button  -  Color";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;
                

                tmp.BottomPanel.Controls.Add(label5); label5.Location = new Point(6,4);
                tmp.BottomPanel.Controls.Add(label6); label6.Location = new Point(6,25);
                // Every second label gets the light grey 235,235,235 so that it blends into the
                // grey stripe drawn behind its row.
                label6.BackColor = Color.FromArgb(235,235,235);
                tmp.BottomPanel.Controls.Add(label7); label7.Location = new Point(6,46);
                tmp.BottomPanel.Controls.Add(label8); label8.Location = new Point(6,67);
                label8.BackColor = Color.FromArgb(235,235,235);
                tmp.BottomPanel.Controls.Add(label9); label9.Location = new Point(6,88);
                tmp.BottomPanel.Controls.Add(label10); label10.Location = new Point(6,109);
                label10.BackColor = Color.FromArgb(235,235,235);

                // The six panels are placed at x=174 on the same rows as the six labels, e.g.
                // BGpanel at y=3 beside label5 at y=4.
                tmp.BottomPanel.Controls.Add(BGpanel); BGpanel.Location = new Point(174,3);
                tmp.BottomPanel.Controls.Add(BGHpanel); BGHpanel.Location = new Point(174,24);
                tmp.BottomPanel.Controls.Add(Fpanel); Fpanel.Location = new Point(174,45);
                tmp.BottomPanel.Controls.Add(FHpanel); FHpanel.Location = new Point(174,66);
                tmp.BottomPanel.Controls.Add(BrdCpanel); BrdCpanel.Location = new Point(174,87);
                tmp.BottomPanel.Controls.Add(BrdHpanel); BrdHpanel.Location = new Point(174,108);

                // The stripes built next alternate white and grey at y = 0, 21, 42, 63, 84, 105.
                // For example, label6 at y=25 sits on the grey stripe that spans y=21 to 42, and
                // its matching grey back colour makes it look continuous. SendToBack puts each
                // stripe behind the labels and panels already added, so the stripes act as row
                // backgrounds.
                Panel pan = new Panel();
                pan.Location = new Point(0,0);
                pan.Size = new Size(20, 21);
                pan.BackColor = Color.White;
                pan.BorderStyle = BorderStyle.None;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();

                pan = new Panel();
                pan.Location = new Point(0,21);
                pan.Size = new Size(200, 22);
                pan.BackColor = Color.FromArgb(235,235,235);
                pan.BorderStyle = BorderStyle.None;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();
                pan = new Panel();

                pan.Location = new Point(0,42);
                pan.Size = new Size(200, 22);
                pan.BackColor = Color.White;
                pan.BorderStyle = BorderStyle.None;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();

                pan = new Panel();
                pan.Location = new Point(0,63);
                pan.Size = new Size(200, 22);
                pan.BackColor = Color.FromArgb(235,235,235);
                pan.BorderStyle = BorderStyle.None;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();

                pan = new Panel();
                pan.Location = new Point(0,84);
                pan.Size = new Size(200, 22);
                pan.BackColor = Color.White;
                pan.BorderStyle = BorderStyle.None;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();

                pan = new Panel();
                pan.Location = new Point(0,105);
                pan.Size = new Size(200, 22);
                pan.BackColor = Color.FromArgb(235,235,235);
                pan.BorderStyle = BorderStyle.None;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();

                Menu.Add(tmp);
            #endregion

                // The dimensions section holds six rows. Labels are at y = 8, 30, 52, 74, 96 and
                // 115, and text boxes sit about three pixels higher at x=131 so that the text
                // lines up.
                tmp = new MyMenuElement();
            #region buttonDimensions
                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 170;
                // Maximized is true for the key/caption, button colour, workarea colour and
                // workarea dimensions sections, and false for the other six.
                tmp.Maximized = false;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Button  -  Dimensions";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;
                


                tmp.BottomPanel.Controls.Add(label4); label4.Location = new Point(5,8);
                tmp.BottomPanel.Controls.Add(label18); label18.Location = new Point(5,30);
                tmp.BottomPanel.Controls.Add(label19); label19.Location = new Point(5,52);
                tmp.BottomPanel.Controls.Add(label20); label20.Location = new Point(5,74);
                tmp.BottomPanel.Controls.Add(label11); label11.Location = new Point(5,96);
                tmp.BottomPanel.Controls.Add(label12); label12.Location = new Point(5,115);


                tmp.BottomPanel.Controls.Add(txtWidth); txtWidth.Location = new Point(131,5);
                txtWidth.Size = new Size(60,21);
                txtWidth.BackColor = Color.FromArgb(235,235,235);
                // MaxLength only caps how many characters can be typed: four for width, height, X
                // and Y (up to 9999), and three for the two size fields below (up to 999). It does
                // not restrict the input to digits.
                txtWidth.MaxLength = 4;
                
                tmp.BottomPanel.Controls.Add(txtHeight); txtHeight.Location = new Point(131,27);
                txtHeight.Size = new Size(60,21);
                txtHeight.BackColor = Color.FromArgb(235,235,235);
                txtHeight.MaxLength = 4;

                tmp.BottomPanel.Controls.Add(txtX); txtX.Location = new Point(131,49);
                txtX.Size = new Size(60,21);
                txtX.BackColor = Color.FromArgb(235,235,235);
                txtX.MaxLength = 4;

                tmp.BottomPanel.Controls.Add(txtY); txtY.Location = new Point(131,71);
                txtY.Size = new Size(60,21);
                txtY.BackColor = Color.FromArgb(235,235,235);
                txtY.MaxLength = 4;

                tmp.BottomPanel.Controls.Add(txtBtnSize); txtBtnSize.Location = new Point(131,93);
                txtBtnSize.Size = new Size(60,21);
                txtBtnSize.BackColor = Color.FromArgb(235,235,235);
                txtBtnSize.MaxLength = 3;

                tmp.BottomPanel.Controls.Add(txtHighSizeInc); txtHighSizeInc.Location = new Point(131,115);
                txtHighSizeInc.Size = new Size(60,21);
                txtHighSizeInc.BackColor = Color.FromArgb(235,235,235);
                txtHighSizeInc.MaxLength = 3;
                // The dimensions section is added with the six text boxes placed in the x=131
                // column.
                Menu.Add(tmp);
                #endregion

            #region Image
                tmp = new MyMenuElement();
                            
                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 104;
                tmp.Maximized = false;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Button  -  Image";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;
                

                // Both image combo boxes start at x=65 and are 126 wide, ending at x=191 inside
                // the 196-pixel section. Their labels sit three pixels lower at x=5.
                tmp.BottomPanel.Controls.Add(comboBox1); comboBox1.Location = new Point(65,5);
                comboBox1.Width = 126;
                comboBox1.BackColor = Color.FromArgb(235,235,235);

                tmp.BottomPanel.Controls.Add(comboBox2); comboBox2.Location = new Point(65,30);
                comboBox2.Width = 126;
                comboBox2.BackColor = Color.FromArgb(235,235,235);

                tmp.BottomPanel.Controls.Add(label13); label13.Location = new Point(5,8);
                tmp.BottomPanel.Controls.Add(label14); label14.Location = new Point(5,33);

                // checkBox1 goes below the two combo boxes at y=53.
                tmp.BottomPanel.Controls.Add(checkBox1); checkBox1.Location = new Point(10, 53);

                Menu.Add(tmp);
                #endregion

            #region Font element

                tmp = new MyMenuElement();

                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 83;
                tmp.Maximized = false;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Button  -  Font";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;
                

                // In the font section, controls are added to the element's own Controls collection
                // rather than to BottomPanel, so these coordinates are relative to the element
                // itself.
                tmp.Controls.Add(txtFont); txtFont.Location = new Point(5,5);
                txtFont.Width = 112;
                txtFont.BackColor = Color.FromArgb(235,235,235);

                tmp.Controls.Add(buttonSelectFont); buttonSelectFont.Location = new Point(121,4);
                buttonSelectFont.BackColor = Color.FromArgb(235,235,235);

                tmp.Controls.Add(txtFontSize); txtFontSize.Location = new Point(140,30);
                txtFontSize.Width = 40;
                txtFontSize.BackColor = Color.FromArgb(235,235,235);
                // txtFontSize is placed and styled but hidden.
                txtFontSize.Visible = false;

                // This label is created here rather than taken from the form, and it exists only
                // inside this section.
                Label lab = new Label();
                tmp.Controls.Add(lab);
                lab.Text = "Text Align:";
                lab.Size = new Size(60, 21);
                lab.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                lab.Location = new Point(5,36);
                lab.ForeColor = Color.Black;

                cBoxTxtAlign.Width = 122;
                cBoxTxtAlign.Location = new Point(70,33);
                cBoxTxtAlign.FlatStyle = FlatStyle.Flat;
                cBoxTxtAlign.BackColor = Color.FromArgb(235,235,235);

                // Enum.GetValues returns the ContentAlignment members sorted by their underlying
                // value, so the list runs from TopLeft to BottomRight and index 0 is TopLeft. The
                // combo box stores the names as strings, not the enum values.
                foreach(ContentAlignment tca in Enum.GetValues(typeof(ContentAlignment))) {
                    cBoxTxtAlign.Items.Add(tca.ToString());
                }
                // The first entry is selected before the handler below is attached. This means the
                // initial selection does not raise cBoxTxtAlign_SelectedIndexChanged while the
                // menu is still being built.
                cBoxTxtAlign.SelectedIndex = 0;

                // The handler is attached only inside the one-time block, so each change of
                // selection invokes it exactly once.
                cBoxTxtAlign.SelectedIndexChanged += new EventHandler(cBoxTxtAlign_SelectedIndexChanged);
                tmp.Controls.Add(cBoxTxtAlign);

                Menu.Add(tmp);

                #endregion
            #region Workarea background
                tmp = new MyMenuElement();
                
                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 132;
                tmp.Maximized = true;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Workarea  -  Color";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;
                

                // The workarea colour rows follow the same pattern as the button colour section.
                // Labels are at x=5 and panels at x=174 on rows y = 3, 24 and 45, with label17
                // grey to match the middle stripe.
                tmp.BottomPanel.Controls.Add(label16); label16.Location = new Point(5,3);
                tmp.BottomPanel.Controls.Add(label17); label17.Location = new Point(5,24);
                label17.BackColor = Color.FromArgb(235,235,235);
                

                tmp.BottomPanel.Controls.Add(mainBGCpanel); mainBGCpanel.Location = new Point(174,2);
                tmp.BottomPanel.Controls.Add(mainTKeyPanel); mainTKeyPanel.Location = new Point(174,23);

                // The preview checkbox sits below the three colour rows and the opacity row.
                tmp.BottomPanel.Controls.Add(checkBoxPreviewBGColor); checkBoxPreviewBGColor.Location = new Point(7,88);

                tmp.BottomPanel.Controls.Add(label21); label21.Location = new Point(5,45);
                tmp.BottomPanel.Controls.Add(panelMainBrdColor); panelMainBrdColor.Location = new Point(174,44);
                // label23 and txtOpacity are added to the element itself, not to BottomPanel, so
                // their y values of 68 and 65 are measured from the element's top.
                tmp.Controls.Add(label23); label23.Location = new Point(5, 68);
                tmp.Controls.Add(txtOpacity); txtOpacity.Location = new Point(118, 65);
                txtOpacity.BackColor = Color.FromArgb(235, 235, 235);

                // These three stripes have a single-pixel border, start at x=-1 and are 210 wide,
                // so their left edge lies just outside the body. Each stripe is 22 tall but they
                // start 21 apart (y = -1, 20, 41). For example, the first covers y=-1 to 20 and
                // the second starts at 20, so neighbouring borders share one line.
                pan = new Panel();
                pan.Location = new Point(-1,-1);
                pan.Size = new Size(210, 22);
                pan.BackColor = Color.White;
                pan.BorderStyle = BorderStyle.FixedSingle;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();

                pan = new Panel();
                pan.Location = new Point(-1,20);
                pan.Size = new Size(210, 22);
                pan.BackColor = Color.FromArgb(235,235,235);
                pan.BorderStyle = BorderStyle.FixedSingle;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();
                pan = new Panel();

                pan.Location = new Point(-1,41);
                pan.Size = new Size(210, 22);
                pan.BackColor = Color.White;
                pan.BorderStyle = BorderStyle.FixedSingle;
                tmp.BottomPanel.Controls.Add(pan);
                pan.SendToBack();

                Menu.Add(tmp);

                #endregion

            #region Workarea Dimensions
                // The workarea dimensions section holds width, height and border size boxes at
                // x=118, a change-size button and a hidden checkbox.
                tmp = new MyMenuElement();
                
                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 127;
                tmp.Maximized = true;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Workarea  -  Dimensions";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;
                

                tmp.BottomPanel.Controls.Add(label1); label1.Location = new Point(5,8);
                tmp.BottomPanel.Controls.Add(label15); label15.Location = new Point(5,30);

                // Each of these two lines adds one box and positions the other. The resulting
                // layout is txtMainWidth at y=5 beside label1 and txtMainHeight at y=27 beside
                // label15, with both boxes added to the body.
                tmp.BottomPanel.Controls.Add(txtMainHeight); txtMainWidth.Location = new Point(118,5);
                txtMainWidth.BackColor = Color.FromArgb(235, 235, 235);
                tmp.BottomPanel.Controls.Add(txtMainWidth); txtMainHeight.Location = new Point(118,27);
                txtMainHeight.BackColor = Color.FromArgb(235, 235, 235);

                tmp.BottomPanel.Controls.Add(txtMainBorderSize); txtMainBorderSize.Location = new Point(118,49);
                txtMainBorderSize.BackColor = Color.FromArgb(235, 235, 235);

                tmp.BottomPanel.Controls.Add(buttonChangeSize); buttonChangeSize.Location = new Point(105,75);
                buttonChangeSize.BackColor = Color.FromArgb(235, 235, 235);

                // checkBoxDrawBorder is placed but hidden. Its slot near y=58 lies just below the
                // border-size row that labelBorderSize introduces at y=52.
                tmp.BottomPanel.Controls.Add(checkBoxDrawBorder); checkBoxDrawBorder.Location = new Point(10,58);
                checkBoxDrawBorder.Visible = false;

                Label labelBorderSize = new Label();
                labelBorderSize.Location = new Point(5,52);
                labelBorderSize.Text = "Border Size:";
                // The label reuses label1's font so that it matches the other labels in this
                // section.
                labelBorderSize.Font = label1.Font;
                tmp.BottomPanel.Controls.Add(labelBorderSize);

                Menu.Add(tmp);
                #endregion

            #region Workarea Image
                tmp = new MyMenuElement();
                
                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 75;
                tmp.Maximized = false;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Workarea  -  Image";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;
                

                // comboBox3 spans nearly the full body width (x=5 to 192), with the stretch
                // checkbox beneath it.
                tmp.BottomPanel.Controls.Add(comboBox3); comboBox3.Location = new Point(5,5);
                comboBox3.BackColor = Color.FromArgb(235,235,235);
                comboBox3.Width = 187;

                tmp.BottomPanel.Controls.Add(checkBoxStretch); checkBoxStretch.Location = new Point(10,30);

                Menu.Add(tmp);
                #endregion

            #region Image element
                tmp = new MyMenuElement();

                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 172;
                tmp.Maximized = false;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Image  -  Settings";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;

                // The image settings section stacks imgListBox at the top (100 tall from y=-1), a
                // grey transparency-key row at y=90 to 112, and the remove and add buttons at
                // y=117. The label here is added to the element itself, while the grey stripe and
                // the key panel go into BottomPanel.
                Label labelImgTrans = new Label();
                labelImgTrans.Text = "Image Transparency Key";
                labelImgTrans.Width = 160;
                labelImgTrans.Height = 16;
                labelImgTrans.Location = new Point(5, 94);
                labelImgTrans.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                labelImgTrans.BackColor = Color.FromArgb(235,235,235);
                tmp.Controls.Add(labelImgTrans);

                panelImgTrans.Location = new Point(174, 93);
                panelImgTrans.Size = new Size(16, 16);
                panelImgTrans.BackColor = Color.White;
                panelImgTrans.BorderStyle = BorderStyle.FixedSingle;
                // Clicking the 16x16 key panel runs panelImgTrans_Click. As with every
                // subscription in this method, the one-time guard keeps the handler from being
                // attached twice.
                panelImgTrans.Click += new EventHandler(panelImgTrans_Click);
                tmp.BottomPanel.Controls.Add(panelImgTrans);
                
                pan = new Panel();
                pan.Location = new Point(-1,90);
                pan.Size = new Size(210, 22);
                pan.BackColor = Color.FromArgb(235,235,235);
                pan.BorderStyle = BorderStyle.FixedSingle;
                tmp.BottomPanel.Controls.Add(pan);
                // SendToBack puts the grey stripe behind panelImgTrans, which was added earlier to
                // the same BottomPanel.
                pan.SendToBack();
                
                imgListBox.Size = new Size(198, 100);
                imgListBox.Location = new Point(-1,-1);
                imgListBox.BorderStyle = BorderStyle.FixedSingle;
                imgListBox.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                // imgListBox is added to the element itself, starting at x=-1 and y=-1 so that its
                // single-pixel border sits on the edge.
                tmp.Controls.Add(imgListBox);

                // The add button is 91 wide, starting at x=100 and ending at x=191. The remove
                // button keeps its own width at x=5 on the same row.
                buttonAddImage.Location = new Point(100,117);
                buttonAddImage.Width = 91;
                buttonAddImage.BackColor = Color.FromArgb(235,235,235);

                buttonRemoveImage.Location = new Point(5,117);
                buttonRemoveImage.BackColor = Color.FromArgb(235,235,235);

                tmp.BottomPanel.Controls.Add(buttonRemoveImage);
                tmp.BottomPanel.Controls.Add(buttonAddImage);

                Menu.Add(tmp);

            #endregion
              
            #region saveLoad
            tmp = new MyMenuElement();
                tmp.TopButton.Image = Properties.Resources.ButtonBlank;
                // The last header is one pixel taller than the ButtonBlank image.
                tmp.ButtonHeight = Properties.Resources.ButtonBlank.Height + 1;
                tmp.Width = Properties.Resources.ButtonBlank.Width;
                tmp.Width = 196;
                tmp.TopButton.BackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(079, 095, 123);
                tmp.TopButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(079, 095, 123);
                tmp.BottomPanel.BackColor = Color.White;
                tmp.Height = 59;
                tmp.Maximized = false;
                tmp.TopButton.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                tmp.TopButton.ForeColor = Color.FromArgb(80, 80, 80);
                tmp.Text = "       Save/Load";
                tmp.TopButton.TextAlign = ContentAlignment.MiddleLeft;

                // Load and save sit side by side on one row at x=5 and x=106.
                tmp.BottomPanel.Controls.Add(buttonLoad); buttonLoad.Location = new Point(5,5);
                buttonLoad.BackColor = Color.FromArgb(235,235,235);

                tmp.BottomPanel.Controls.Add(buttonSave); buttonSave.Location = new Point(106,5);
                buttonSave.BackColor = Color.FromArgb(235,235,235);

                Menu.Add(tmp);
            #endregion

                // This loop runs after the last Menu.Add, so every element in Menu.menuItems gets
                // scrollCheck on its OnClick. An element added after this point would not receive
                // the handler.
                foreach(MyMenuElement it in Menu.menuItems) {
                    it.OnClick += new EventHandler(scrollCheck);
                }

                // scrollCheck also runs whenever the menu raises OnUpdate, so the same check
                // covers both a header click and a menu update.
                Menu.OnUpdate += new EventHandler(scrollCheck);
                // Initialize is called only after all sections are added and every handler is
                // attached. If it raises OnUpdate or element clicks, scrollCheck already receives
                // them.
                Menu.Initialize();

                // The flag is set last, so the guard at the top blocks every later call to
                // InitMenuItems.
                MenuExecuteOnce = true;
            }
        }
    }
}
