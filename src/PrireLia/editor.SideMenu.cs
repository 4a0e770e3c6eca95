/*
 * Event handlers for the editor's side menu and toolbar. They edit the buttons selected on panel1
 * and write the values into the parallel lists of mainForm.btnList. Two lists are kept in step:
 * selectedButton[i] is a button on panel1, and selectedKey[i] is that button's index into every
 * btnList list. OnClick runs after each change of selection: it applies or removes highlighting,
 * then fills the textboxes from the first selected button. While it fills them, dontExecute is set
 * so the TextChanged handlers do not write those values back. In locked mode, highlighted buttons
 * are enlarged by hSizeInc and shifted up and left by half of it, so the size and position fields
 * convert between that shown geometry and the base geometry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using PrireLia.Properties;

namespace PrireLia
{
    public partial class editor : Form
    {

        #region Keys

        /// <summary>
        /// Captures a key for the first selected button. It installs the mouse hook, disables the
        /// textbox and shows a prompt, moves focus away, pauses 100 ms, then runs getKey. The key
        /// read into sKey is stored in lKey, and the hook is removed only after that. keysCanMove
        /// stays false for the whole capture.
        /// </summary>
        private void txtKey_Enter(object sender, EventArgs e)// this function executes if the 'Key' textbox receives user focus.
        {
            Selrivik.MouseHook.SetHook();
            keysCanMove = false;
            txtKey.Enabled = false;
            txtKey.Text = "Press any Key";
            // Focus must leave txtKey, because a disabled control cannot keep it.
            panel1.Focus();

            System.Threading.Thread.Sleep(100);

            getKey(sender, e);

            // Only the first selected button gets the captured key, even when several are
            // selected.
            mainForm.btnList.lKey[selectedKey[0]] = sKey;
            // Enabled after the click that entered txtKey is done, and its mouse capture let go: Mono would hand the focus back
            // and enter txtKey again, and keep the capture, as the button was released while txtKey was disabled.
            BeginInvoke((Action)(() => { txtKey.Enabled = true; txtKey.Capture = false; }));
            Selrivik.MouseHook.UnHook();
            keysCanMove = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Changes the highlight size increase of every selected button. In locked mode the buttons
        /// are currently grown by the old increase, so the old increase is undone, the new value is
        /// stored, and the new increase is applied. Example: a 50x50 button at (100,100) with an
        /// old increase of 10 becomes 40x40 at (105,105), then with 6 becomes 46x46 at (102,102).
        /// Integer halving is used both ways, so an odd increase still comes back to the same base
        /// position.
        /// </summary>
        private void txtHighSizeInc_TextChanged(object sender, EventArgs e)
        {
            if (!dontExecute && txtHighSizeInc.Text != "")
            {
                // count indexes selectedKey in step with the foreach over selectedButton.
                int count = 0;
                foreach (Button btn in selectedButton)
                {
                    if (mainForm.locked) // if mode = locked
                    {
                        btn.Size = new Size((btn.Size.Width - mainForm.btnList.hSizeInc[selectedKey[count]]), (btn.Size.Height - mainForm.btnList.hSizeInc[selectedKey[count]]));
                        btn.Location = new Point((btn.Location.X) + (mainForm.btnList.hSizeInc[selectedKey[count]] / 2), (btn.Location.Y) + (mainForm.btnList.hSizeInc[selectedKey[count]] / 2));

                        // Convert.ToInt16 throws OverflowException for text above 32767.
                        mainForm.btnList.hSizeInc[selectedKey[count]] = Convert.ToInt16(txtHighSizeInc.Text);

                        btn.Size = new Size((btn.Size.Width + mainForm.btnList.hSizeInc[selectedKey[count]]), (btn.Size.Height + mainForm.btnList.hSizeInc[selectedKey[count]]));
                        btn.Location = new Point((btn.Location.X) - (mainForm.btnList.hSizeInc[selectedKey[count]] / 2), (btn.Location.Y) - (mainForm.btnList.hSizeInc[selectedKey[count]] / 2));
                    }
                    else
                    {
                        // In unlocked mode nothing is highlighted, so only the stored value
                        // changes, and it takes effect the next time the button is highlighted.
                        mainForm.btnList.hSizeInc[selectedKey[count]] = Convert.ToInt16(txtHighSizeInc.Text);
                    }

                    count++;
                }
            }
        }

        /// <summary>
        /// Border width is set directly on each selected button's FlatAppearance and is not copied
        /// into btnList.
        /// </summary>
        private void txtBtnSize_TextChanged(object sender, EventArgs e)
        {
            if (!dontExecute)
            {
                if (txtBtnSize.Text != "")
                {
                    foreach (Button btn in selectedButton)
                        btn.FlatAppearance.BorderSize = Convert.ToInt16(txtBtnSize.Text);
                }
            }
        }
        #endregion

        #region Position

        /// <summary>
        /// KeyPress filter for the number fields. Control characters such as backspace pass
        /// through, and every other non-digit keystroke is swallowed.
        /// </summary>
        private void txtOnlyNumbers(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar)) e.Handled = true;

        }

        /// <summary>
        /// The caption goes to the first selected button only. No dontExecute check is needed to
        /// keep its value, because OnClick fills txtCap with that same button's text.
        /// </summary>
        private void txtCap_TextChanged(object sender, EventArgs e)
        {
            selectedButton[0].Text = txtCap.Text;
        }

        /// <summary>
        /// The field holds the base width. A highlighted button is drawn wider by its hSizeInc, so
        /// text 40 with an increase of 10 gives a width of 50. IndexOf finds the button's slot in
        /// selectedButton, which gives its key index.
        /// </summary>
        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!dontExecute)
            {
                if (txtWidth.Text != "")
                {
                    foreach (Button btn in selectedButton)
                    {
                        if (mainForm.btnList.highlighted[selectedKey[selectedButton.IndexOf(btn)]])
                        {
                            btn.Width = Convert.ToInt16(txtWidth.Text) + mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(btn)]];
                        }
                        else
                        {
                            btn.Width = Convert.ToInt16(txtWidth.Text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the width handler, applied to height: highlighted buttons get their hSizeInc
        /// added to the base value.
        /// </summary>
        private void txtHeight_TextChanged(object sender, EventArgs e)
        {
            if (!dontExecute)
            {
                if (txtHeight.Text != "")
                {
                    foreach (Button btn in selectedButton)
                    {
                        if (mainForm.btnList.highlighted[selectedKey[selectedButton.IndexOf(btn)]])
                        {
                            btn.Height = Convert.ToInt16(txtHeight.Text) + mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(btn)]];
                        }
                        else
                        {
                            btn.Height = Convert.ToInt16(txtHeight.Text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the first selected button horizontally. The field holds the base X, so a
        /// highlighted button is placed hSizeInc/2 further left. Any value outside the allowed
        /// range is replaced by the right-most allowed X, and that assignment raises TextChanged
        /// again with the new value. Example: panel 400 wide, button 50 wide gives 349.
        /// </summary>
        private void txtX_TextChanged(object sender, EventArgs e)
        {
            if (!dontExecute)
            {
                if (txtX.Text != "")
                {
                    if (mainForm.btnList.highlighted[selectedKey[0]])
                    {
                        // Example: typed 100 with an increase of 10 puts the enlarged button's
                        // left edge at 95.
                        int tempX = Convert.ToInt16(txtX.Text) - (mainForm.btnList.hSizeInc[selectedKey[0]] / 2);
                        if (tempX >= 0 && tempX <= panel1.Width - selectedButton[0].Width - 1)
                            selectedButton[0].Location = new Point(Convert.ToInt16(txtX.Text) - (mainForm.btnList.hSizeInc[selectedKey[0]] / 2), selectedButton[0].Location.Y);
                        else
                            txtX.Text = (panel1.Width - selectedButton[0].Width - 1).ToString();
                    }
                    else
                    {
                        int tempX = Convert.ToInt16(txtX.Text);
                        if (tempX >= 0 && tempX <= panel1.Width - selectedButton[0].Width)
                            selectedButton[0].Location = new Point(Convert.ToInt16(txtX.Text), selectedButton[0].Location.Y);
                        else
                            txtX.Text = (panel1.Width - selectedButton[0].Width - 1).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of txtX_TextChanged. Both branches accept 0 up to panel height
        /// minus button height minus 1, and any other value is replaced by that maximum.
        /// </summary>
        private void txtY_TextChanged(object sender, EventArgs e)
        {
            if (!dontExecute)
            {
                if (txtY.Text != "")
                {
                    if (mainForm.btnList.highlighted[selectedKey[0]])
                    {
                        int tempY = Convert.ToInt16(txtY.Text) - (mainForm.btnList.hSizeInc[selectedKey[0]] / 2);
                        if (tempY >= 0 && tempY <= panel1.Height - selectedButton[0].Height - 1)
                            selectedButton[0].Location = new Point(selectedButton[0].Location.X, Convert.ToInt16(txtY.Text) - (mainForm.btnList.hSizeInc[selectedKey[0]] / 2));
                        else
                            txtY.Text = (panel1.Height - selectedButton[0].Height - 1).ToString();
                    }
                    else
                    {
                        int tempY = Convert.ToInt16(txtY.Text);
                        if (tempY >= 0 && tempY <= panel1.Height - selectedButton[0].Height - 1)
                            selectedButton[0].Location = new Point(selectedButton[0].Location.X, Convert.ToInt16(txtY.Text));
                        else
                            txtY.Text = (panel1.Height - selectedButton[0].Height - 1).ToString();
                    }
                }
            }
        }
        #endregion

        #region Font  Settings

        /// <summary>
        /// Rebuilds each selected button's font with the same family and the new size. The style is
        /// not passed, so it falls back to the constructor's default.
        /// </summary>
        private void txtFontSize_TextChanged(object sender, EventArgs e)
        {
            if (!dontExecute)
            {
                if (txtFontSize.Text != "")
                {
                    foreach (Button btn in selectedButton)
                        btn.Font = new Font(btn.Font.FontFamily, Convert.ToInt16(txtFontSize.Text));
                }
            }
        }

        /// <summary>
        /// The field is a percentage: 75 becomes an Opacity of 0.75 on the background form.
        /// </summary>
        private void txtOpacity_TextChanged(object sender, EventArgs e)
        {
            if (!(dontExecute || txtOpacity.Text == ""))
            {
                mainForm.backGround.Opacity = Convert.ToDouble(txtOpacity.Text) / 100;
            }
        }

        /// <summary>
        /// Shared focus handlers for text inputs: keysCanMove is off while one of them has focus
        /// and back on when it leaves.
        /// </summary>
        private void OnEnter(object sender, EventArgs e)
        {
            keysCanMove = false;
        }

        private void OnLeave(object sender, EventArgs e)
        {
            keysCanMove = true;
        }
        #endregion

        #region Side Menu Buttons

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Loads a layout file. The selection is cleared first so that no stale indexes point into
        /// the new lists. Locked mode is forced on, with the matching toolbar image. The old
        /// buttons leave the panel before loading, and the new ones are added after it.
        /// </summary>
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                draggingLines = false;

                selectedButton.Clear();      // deselect all Buttons
                selectedKey.Clear();
                mainForm.locked = true;

                btnLock.BackgroundImage = Resources.UnlockButtons;

                // Must run before LoadFromFile replaces the button list, while btnList still
                // refers to the buttons currently on the panel.
                mainForm.btnList.removeFromControls(panel1.Controls);   // remove all keys in order to remove click handlers

                mainForm.LoadFromFile(openFileDialog1.FileName);

                panel1.Controls.Clear();                     // remove old panel keys
                mainForm.btnList.addToControls(panel1.Controls);  // add new panel keys

                // Each loaded button gets the context menu. Highlight is applied and then removed,
                // which runs both routines on the button and leaves it unhighlighted.
                foreach (Button btn in mainForm.btnList.lBtn)
                {
                    btn.ContextMenuStrip = cMenu2;
                    highlightButton(btn, mainForm.btnList.lBtn.IndexOf(btn));
                    unHighlightButton(btn, mainForm.btnList.lBtn.IndexOf(btn));
                }

                menuPanel.Focus();
                updateControls();

                // Shifts the three recent-layout entries down: 2 moves to 3, 1 moves to 2, the new
                // file becomes 1, and the old third entry is dropped.
                Settings.Default.CurrentLayout = openFileDialog1.FileName;
                Settings.Default.RecentLayout3 = Settings.Default.RecentLayout2;
                Settings.Default.RecentLayout2 = Settings.Default.RecentLayout1;
                Settings.Default.RecentLayout1 = openFileDialog1.FileName;

                // Resets the selection and menu state through the normal deselect path, which also
                // calls OnClick.
                panel1_Click(sender, e);
            }
        }

        /// <summary>
        /// Saves the layout. In locked mode the selected buttons are highlighted, so they are
        /// unhighlighted for the save and highlighted again afterwards. The selection lists are
        /// left untouched, so the same buttons stay selected.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            draggingLines = false;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                int count = 0;
                if (mainForm.locked)
                    foreach (Button btn in selectedButton)    // remove light blue coloring of Buttons. buttons keys remain!
                    {
                        unHighlightButton(btn, selectedKey[count]);
                        count++;
                    }
                mainForm.SaveToFile(saveFileDialog1.FileName);
                count = 0;
                if (mainForm.locked)
                    foreach (Button btn in selectedButton)
                    {
                        highlightButton(btn, selectedKey[count]);
                        count++;
                    }


            }
        }

        /// <summary>
        /// Unlike most color handlers, this applies the border color to all buttons, not just the
        /// selected ones. count walks lKey, bColor and lBtn as parallel lists.
        /// </summary>
        private void buttonBorderColor_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() != DialogResult.OK)          // shows up color Dialog for border color
                return;

            // set the new border color
            int count = 0;
            foreach (Keys k in mainForm.btnList.lKey)
            {
                mainForm.btnList.bColor[count] = colorDialog1.Color;
                mainForm.btnList.lBtn[count].FlatAppearance.BorderColor = colorDialog1.Color;
                count++;
            }
        }

        /// <summary>
        /// Adds an image to globalImages and to the three combo boxes and imgListBox, keeping all
        /// of them in the same order. Files under the startup folder are stored under a relative
        /// key: "...\App\img\a.png" becomes "img\a.png" and then ".\img\a.png". Other files keep
        /// their full path. The lists show only the file name.
        /// </summary>
        private void buttonAddImage_Click(object sender, EventArgs e)
        {
            if (openFileDialog2.ShowDialog() == DialogResult.OK)
            {
                string key;
                if (openFileDialog2.FileName.StartsWith(Application.StartupPath))
                {
                    key = openFileDialog2.FileName;
                    key = key.Substring(Application.StartupPath.Length + 1);
                    key = key.Insert(0, @".\");
                    // new Bitmap copies the pixels, so disposing the image loaded by
                    // Image.FromFile releases its lock on the file.
                    using (Image img = Image.FromFile(openFileDialog2.FileName))
                        mainForm.globalImages.Add(
                                new Bitmap(img),
                                key, Color.Fuchsia);
                    key = System.IO.Path.GetFileName(openFileDialog2.FileName);
                    comboBox1.Items.Add(key);
                    comboBox2.Items.Add(key);
                    comboBox3.Items.Add(key);
                    imgListBox.Items.Add(key);
                }
                else
                {
                    using (Image img = Image.FromFile(openFileDialog2.FileName))
                        mainForm.globalImages.Add(
                                new Bitmap(img),
                                openFileDialog2.FileName, Color.Fuchsia);
                    key = System.IO.Path.GetFileName(openFileDialog2.FileName);
                    comboBox1.Items.Add(key);
                    comboBox2.Items.Add(key);
                    comboBox3.Items.Add(key);
                    imgListBox.Items.Add(key);
                }

                // Selects the entry that was just added.
                imgListBox.SelectedIndex = imgListBox.Items.Count - 1;
            }
        }

        /// <summary>
        /// Resizes the main form and its background form from the three fields, redraws the border
        /// with the given width, then runs the editor's own resize handling.
        /// </summary>
        private void buttonChangeSize_Click(object sender, EventArgs e)
        {
            mainForm.Size = new Size(Convert.ToInt16(txtMainWidth.Text), Convert.ToInt16(txtMainHeight.Text));
            mainForm.backGround.Size = mainForm.Size;
            mainForm.DrawBorder(mainForm.panel1.BackColor, Convert.ToInt16(txtMainBorderSize.Text));
            editor_Resize();
            mainForm.Refresh();
        }

        /// <summary>
        /// The dialog starts with the first selected button's font. If the dialog throws, an error
        /// message is shown and the buttons keep their font. txtFont is refreshed in both cases.
        /// </summary>
        private void buttonSelectFont_Click(object sender, EventArgs e)
        {
            fontDialog1.Font = selectedButton[0].Font;
            try
            {
                if (fontDialog1.ShowDialog() == DialogResult.OK)
                {
                    foreach (Button btn in selectedButton)
                    {
                        btn.Font = fontDialog1.Font;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Couldnt load Font, make sure the Font you choose is TrueType", "Error");
            }
            txtFont.Text = selectedButton[0].Font.FontFamily.Name;

        }
        #endregion

        /// <summary>
        /// Syncs highlighting and the side menu with the current selection. In locked mode selected
        /// buttons are highlighted; in unlocked mode they are unhighlighted. Any highlighted button
        /// outside the selection is always unhighlighted. Menu items and fields are then shown by
        /// selection count (one, none, several). Finally, when anything is selected, fonts, colors
        /// and sizes are read from the first selected button.
        /// </summary>
        public void OnClick(object sender, EventArgs e)
        {
            #region Highlight selected
            int count = 0;
            foreach (Button btn in selectedButton)
            {

                if (btn != null)
                {
                    if (!mainForm.btnList.highlighted[selectedKey[count]] && mainForm.locked)        // if not already highlighted, then highlight
                    {
                        highlightButton(btn, selectedKey[count]);

                    }
                    else if (mainForm.btnList.highlighted[selectedKey[count]] && !mainForm.locked) // else if highlighted, then unhighlight
                    {
                        unHighlightButton(btn, selectedKey[count]);
                    }
                    count++;
                }
            }
            #endregion

            #region UnHighlight not selected
            // IndexOf gives the button's position in lBtn, which is its index into the other
            // btnList lists.
            foreach (Button btn in mainForm.btnList.lBtn)
            {
                if (mainForm.btnList.highlighted[mainForm.btnList.lBtn.IndexOf(btn)] && !selectedButton.Contains(btn))
                {
                    unHighlightButton(btn, mainForm.btnList.lBtn.IndexOf(btn));
                }
            }
            #endregion

            #region Selected one Button
            if (selectedButton.Count == 1)
            {
                Menu.menuItems[2].Visible = true;
                txtKey.Enabled = true;
                txtCap.Enabled = true;
                txtX.Enabled = true;
                txtY.Enabled = true;
                txtCap.Text = selectedButton[0].Text;

                // Key values 5000 and 5001 are shown by the mouse wheel state names. Keys.ToString
                // would otherwise print them as plain numbers.
                if (mainForm.btnList.lKey[selectedKey[0]] == (Keys)5000)
                {
                    txtKey.Text = Selrivik.MouseHook.MouseWheelStates.MouseWheelUp.ToString();
                }
                else if (mainForm.btnList.lKey[selectedKey[0]] == (Keys)5001)
                {
                    txtKey.Text = Selrivik.MouseHook.MouseWheelStates.MouseWheelDown.ToString();
                }
                else
                    txtKey.Text = mainForm.btnList.lKey[selectedKey[0]].ToString();

                // Unlocked: no enlargement is applied, so raw size is shown. The scroll offsets
                // are added so X and Y refer to the panel's scrolled content rather than its
                // visible corner.
                if (!mainForm.locked)
                {
                    // dontExecute keeps the handlers for these fields from resizing or moving
                    // buttons while they are filled.
                    dontExecute = true;
                    Menu.DontUpdate = true;
                    Menu.menuItems[0].Visible = false;
                    Menu.menuItems[1].Visible = false;
                    Menu.menuItems[3].Visible = false;
                    Menu.menuItems[4].Visible = false;
                    Menu.menuItems[5].Visible = false;
                    Menu.menuItems[6].Visible = false;
                    Menu.menuItems[7].Visible = false;
                    Menu.DontUpdate = false;
                    Menu.update();
                    txtHeight.Text = selectedButton[0].Height.ToString();                      // fill the setting txtboxes 
                    txtWidth.Text = selectedButton[0].Width.ToString();
                    txtX.Text = (selectedButton[0].Location.X + panel1.HorizontalScroll.Value).ToString();
                    txtY.Text = (selectedButton[0].Location.Y + panel1.VerticalScroll.Value).ToString();
                    dontExecute = false;
                }
                else                                                        // if in 'locked' mode
                {
                    dontExecute = true;
                    Menu.DontUpdate = true;
                    Menu.menuItems[4].Visible = true;
                    Menu.menuItems[1].Visible = true;
                    Menu.menuItems[3].Visible = true;
                    Menu.menuItems[5].Visible = false;
                    Menu.menuItems[6].Visible = false;
                    Menu.menuItems[7].Visible = false;
                    Menu.DontUpdate = false;
                    if (!Menu.menuItems[0].Visible)
                    {
                        Menu.menuItems[0].Visible = true;
                        Menu.update();
                    }
                    // Locked: the button is drawn larger by hSizeInc and shifted by half of it, so
                    // both are taken off to show base values. Example: width 60 with an increase
                    // of 10 shows 50, and X 95 shows 100.
                    txtHeight.Text = (selectedButton[0].Height - mainForm.btnList.hSizeInc[selectedKey[0]]).ToString();                      // fill the setting txtboxes 
                    txtWidth.Text = (selectedButton[0].Width - mainForm.btnList.hSizeInc[selectedKey[0]]).ToString();
                    txtX.Text = (selectedButton[0].Location.X + panel1.HorizontalScroll.Value + mainForm.btnList.hSizeInc[selectedKey[0]] / 2).ToString();
                    txtY.Text = (selectedButton[0].Location.Y + panel1.VerticalScroll.Value + mainForm.btnList.hSizeInc[selectedKey[0]] / 2).ToString();
                    dontExecute = false;
                }

                if (mainForm.btnList.hImgID[0] < -1)
                {
                    mainForm.btnList.hImgID[0] = -1;
                }
                dontExecute = true;
                // Combo index is the image id plus 1, because index 0 stands for no image. imgID 2
                // selects index 3, and a negative id selects 0.
                if (mainForm.btnList.imgID[selectedKey[0]] >= 0)
                {
                    dontExecute = true;
                    comboBox1.SelectedIndex = mainForm.btnList.imgID[selectedKey[0]] + 1;
                    dontExecute = false;
                }
                else
                {
                    dontExecute = true;
                    comboBox1.SelectedIndex = 0;
                    dontExecute = false;
                }
                dontExecute = true;
                if (mainForm.btnList.hImgID[selectedKey[0]] >= 0)
                {
                    dontExecute = true;
                    comboBox2.SelectedIndex = mainForm.btnList.hImgID[selectedKey[0]] + 1;
                    dontExecute = false;
                }
                else
                {
                    dontExecute = true;
                    comboBox2.SelectedIndex = 0;
                    dontExecute = false;
                }

            }
            else if (selectedButton.Count == 0)
            {
                if (Menu.menuItems[0].Visible)      // set specific menu options invisible
                {
                    Menu.menuItems[0].Visible = false;
                    Menu.update();
                }

                txtKey.Enabled = false;
                txtCap.Enabled = false;
                txtX.Enabled = false;
                txtY.Enabled = false;
            }

            else if (selectedButton.Count > 1)      // selected more than 1 Button
            {
                txtX.Enabled = false;       //  cant change X for multiple Buttons
                txtY.Enabled = false;       //  cant change Y for multiple Buttons
                Menu.DontUpdate = true;
                Menu.menuItems[4].Visible = true;
                Menu.menuItems[1].Visible = true;
                Menu.menuItems[2].Visible = true;
                Menu.menuItems[3].Visible = true;
                Menu.menuItems[5].Visible = false;
                Menu.menuItems[6].Visible = false;
                Menu.menuItems[7].Visible = false;
                Menu.DontUpdate = false;
                Menu.menuItems[0].Visible = false;
                Menu.update();
            }

            // Fields shared by every non-empty selection, all read from the first selected button
            // and filled under dontExecute.
            if (selectedButton.Count > 0)
            {
                if (!mainForm.locked)
                {
                    dontExecute = true;
                    Menu.DontUpdate = true;
                    Menu.menuItems[0].Visible = false;
                    Menu.menuItems[1].Visible = false;
                    Menu.menuItems[3].Visible = false;
                    Menu.menuItems[4].Visible = false;
                    Menu.menuItems[5].Visible = false;
                    Menu.menuItems[6].Visible = false;
                    Menu.menuItems[7].Visible = false;
                    Menu.DontUpdate = false;
                    Menu.update();
                    txtHeight.Text = selectedButton[0].Height.ToString();                      // fill the setting txtboxes 
                    txtWidth.Text = selectedButton[0].Width.ToString();
                    txtX.Text = (selectedButton[0].Location.X + panel1.HorizontalScroll.Value).ToString();
                    txtY.Text = (selectedButton[0].Location.Y + panel1.VerticalScroll.Value).ToString();
                    dontExecute = false;
                }
                dontExecute = true;
                txtFontSize.Text = Convert.ToInt16(selectedButton[0].Font.Size).ToString();    // set font size in textbox
                txtFont.Text = selectedButton[0].Font.FontFamily.Name;                          // set font name in textbox

                // sKey starts as the first selected button's key.
                sKey = mainForm.btnList.lKey[selectedKey[0]];
                // Each color panel takes its value either from the btnList lists for that key or
                // from the button's own current appearance.
                BGpanel.BackColor = selectedButton[0].FlatAppearance.MouseDownBackColor;
                BGHpanel.BackColor = selectedButton[0].BackColor;
                Fpanel.BackColor = mainForm.btnList.tColor[selectedKey[0]];
                FHpanel.BackColor = selectedButton[0].ForeColor;
                BrdCpanel.BackColor = mainForm.btnList.bColor[selectedKey[0]];
                BrdHpanel.BackColor = selectedButton[0].FlatAppearance.BorderColor;
                txtHighSizeInc.Text = Convert.ToString(mainForm.btnList.hSizeInc[selectedKey[0]]);
                txtBtnSize.Text = Convert.ToString(selectedButton[0].FlatAppearance.BorderSize);
                cBoxTxtAlign.SelectedIndex = cBoxTxtAlign.FindStringExact(selectedButton[0].TextAlign.ToString());
                dontExecute = false;

                // Colors are compared by ARGB because Color equality also compares the named-color
                // state.
                if (selectedButton[0].BackColor.ToArgb() == Color.Transparent.ToArgb())
                {
                    checkBox1.Checked = true;
                }
                else
                {
                    checkBox1.Checked = false;
                }

            }
        }
        #endregion

        #region Image_Picker
        /// <summary>
        /// Removes the selected image and renumbers the references to it. A button that uses the
        /// removed image gets id -1, and its shown image is cleared if that slot is the one
        /// currently displayed (hImgID when highlighted, imgID when not). Ids above the removed
        /// index drop by one to stay aligned after RemoveAt. Example: removing index 1 turns id 3
        /// into 2.
        /// </summary>
        private void buttonRemoveImage_Click(object sender, EventArgs e)
        {
            int count;
            if (imgListBox.SelectedIndex > -1)
            {
                count = 0;
                foreach (Button btn in mainForm.btnList.lBtn)
                {
                    if (mainForm.btnList.hImgID[count] == imgListBox.SelectedIndex)
                    {
                        if (mainForm.btnList.highlighted[count])
                            btn.BackgroundImage = null;
                        mainForm.btnList.hImgID[count] = -1;
                    }
                    else if (mainForm.btnList.hImgID[count] > imgListBox.SelectedIndex)
                        mainForm.btnList.hImgID[count]--;

                    if (mainForm.btnList.imgID[count] == imgListBox.SelectedIndex)
                    {
                        if (!mainForm.btnList.highlighted[count])
                            btn.BackgroundImage = null;
                        mainForm.btnList.imgID[count] = -1;
                    }
                    else if (mainForm.btnList.imgID[count] > imgListBox.SelectedIndex)
                        mainForm.btnList.imgID[count]--;

                    count++;
                }

                // Compares references: the background loses its image only if it shows this exact
                // list entry.
                if (mainForm.backGround.BackgroundImage == mainForm.globalImages.imgList[imgListBox.SelectedIndex])
                    mainForm.backGround.BackgroundImage = null;


                mainForm.globalImages.RemoveAt(imgListBox.SelectedIndex);
                // The combo boxes are one ahead because their index 0 is the no-image entry.
                comboBox1.Items.RemoveAt(imgListBox.SelectedIndex + 1);
                comboBox2.Items.RemoveAt(imgListBox.SelectedIndex + 1);
                comboBox3.Items.RemoveAt(imgListBox.SelectedIndex + 1);
                try
                {
                    imgListBox.Items.RemoveAt(imgListBox.SelectedIndex);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                // After removal, the first remaining image is selected if any is left.
                if (imgListBox.Items.Count != 0)
                    imgListBox.SelectedIndex = 0;
            }
        }
        #endregion

        #region Highlight new Buttons
        /// <summary>
        /// Hover images. The lock button's image depends on mainForm.locked, so it toggles between
        /// two hover variants.
        /// </summary>
        private void btnToolBar_MouseEnter(object sender, EventArgs e)
        {
            if (sender == btnLock)
            {
                if (mainForm.locked)
                {
                    btnLock.BackgroundImage = Resources.UnlockButtonsh;
                }
                else
                {
                    btnLock.BackgroundImage = Resources.LockButtonsh;
                }
            }
            else if (sender == btnAdd)
                btnAdd.BackgroundImage = Resources.AddButtonh;
            else if (sender == btnRemove)
                btnRemove.BackgroundImage = Resources.RemoveButtonh;
            else if (sender == btnSelect)
                btnSelect.BackgroundImage = Resources.SelectAllh;
        }

        /// <summary>
        /// Restores the normal images. The lock button again picks its image from mainForm.locked.
        /// </summary>
        private void btnToolBar_MouseLeave(object sender, EventArgs e)
        {
            if (sender == btnLock)
            {
                if (mainForm.locked)
                {
                    btnLock.BackgroundImage = Resources.UnlockButtons;
                }
                else
                {
                    btnLock.BackgroundImage = Resources.LockButtons;
                }
            }
            else if (sender == btnAdd)
                btnAdd.BackgroundImage = Resources.AddButton;
            else if (sender == btnRemove)
                btnRemove.BackgroundImage = Resources.RemoveButton;
            else if (sender == btnSelect)
                btnSelect.BackgroundImage = Resources.SelectAll;

        }
        #endregion

        #region Color
        /// <summary>
        /// Stores the new color in tColor for each selected key only. Unlike FHpanel_Click, no
        /// button is repainted here.
        /// </summary>
        private void Fpanel_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = Fpanel.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)           // if OK button is clicked
            {
                foreach (int i in selectedKey)  // change the color of the Button (when the key is pressed)
                {
                    mainForm.btnList.tColor[i] = colorDialog1.Color;
                }
                // change color in the panel
                Fpanel.BackColor = colorDialog1.Color;
            }
        }

        /// <summary>
        /// Stores the color in hTColor and also sets it as ForeColor on each selected button right
        /// away.
        /// </summary>
        private void FHpanel_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = FHpanel.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)           // if OK button is clicked
            {
                foreach (int i in selectedKey)  // change the color of the Button (when the key is pressed)
                {
                    mainForm.btnList.hTColor[i] = colorDialog1.Color;
                }

                foreach (Button btn in selectedButton)
                {
                    btn.ForeColor = colorDialog1.Color;
                }
                // change color in the panel
                FHpanel.BackColor = colorDialog1.Color;
            }
        }

        #endregion

        #region Remove Selection
        /// <summary>
        /// Clears the selection and shows only menu items 5 to 7. Menu.update runs only when
        /// DontUpdate is false, and DontUpdate is then set, so repeated deselects skip it until
        /// OnClick clears the flag. OnClick then runs with an empty selection and unhighlights
        /// every button.
        /// </summary>
        private void panel1_Click(object sender, EventArgs e)
        {
            selectedButton.Clear();
            selectedKey.Clear();
            Menu.menuItems[0].Visible = false;
            Menu.menuItems[1].Visible = false;
            Menu.menuItems[2].Visible = false;
            Menu.menuItems[3].Visible = false;
            Menu.menuItems[4].Visible = false;
            Menu.menuItems[5].Visible = true;
            Menu.menuItems[6].Visible = true;
            Menu.menuItems[7].Visible = true;
            if (!Menu.DontUpdate)
            {
                Menu.update();
                Menu.DontUpdate = true;
            }
            menuPanel.Focus();
            OnClick(sender, e);
        }
        #endregion

        #region Bakckground Settings
        /// <summary>
        /// Redraws the main form's border in the chosen color through DrawBorder and updates the
        /// swatch.
        /// </summary>
        private void panelMainBorderColor_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = panelMainBrdColor.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                mainForm.DrawBorder(colorDialog1.Color, mainForm.panel1.Width);
                panelMainBrdColor.BackColor = colorDialog1.Color;
            }
        }

        /// <summary>
        /// Sets the background form's color. When the preview box is checked, the editor panel
        /// takes the same color.
        /// </summary>
        private void mainBGCpanel_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = mainBGCpanel.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                mainForm.backGround.BackColor = colorDialog1.Color;
                mainBGCpanel.BackColor = colorDialog1.Color;

                if (checkBoxPreviewBGColor.Checked)
                {
                    panel1.BackColor = colorDialog1.Color;
                }

            }
        }
        #endregion
    }
}
