/*
 * Event handlers for an editor form in which the user places buttons on the preview panel panel1
 * and edits their look, together with the background settings of mainForm. Per-button settings
 * live in parallel lists on mainForm.btnList, indexed by the keys in selectedKey, while the
 * matching Button controls sit at the same positions in selectedButton, so code finds a button's
 * key as selectedKey[selectedButton.IndexOf(b)]. Menu items copy and paste a button's appearance,
 * make buttons transparent, lock editing and undo removals, and combo and check boxes push image,
 * alignment, border and stretch choices onto the selected buttons or onto mainForm.backGround. A
 * timer polls key states to nudge, select, undo and delete, and getKey runs a DoEvents loop to
 * capture a single key or wheel move. Several change handlers share the dontExecute and
 * dontExecuteToolBar flags: when the flag is set, the handler does nothing except clear it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Threading;
using Selrivik;

namespace PrireLia {
    public partial class editor : Form {
        #region Menu Events
        /// <summary>
        /// Toggles mainForm.locked and keeps both menu check marks and the btnLock image in step
        /// with it. panel4 takes focus first. When dontExecuteToolBar is set, the click is used up
        /// only to clear that flag. Comparing sender with btnLock picks which of the two image
        /// variants is shown. Unlocking also runs panel1_Click with the same arguments before the
        /// image changes, and both branches end with OnClick(this, e).
        /// </summary>
        private void lockedToolStripMenuItem_Click(object sender, EventArgs e) {
            this.panel4.Focus();
            if (!dontExecuteToolBar) {
                if (!mainForm.locked) {
                    globalDontExecute = true;
                    lockedToolStripMenuItem.Checked = true;
                    toolStripMenuItem7.Checked = true;
                    mainForm.locked = true;
                    if (sender == btnLock) {
                        btnLock.BackgroundImage = global::PrireLia.Properties.Resources.UnlockButtonsh;
                    } else {
                        btnLock.BackgroundImage = global::PrireLia.Properties.Resources.UnlockButtons;
                    }
                    OnClick(this, e);
                } else if (mainForm.locked) {
                    globalDontExecute = false;
                    lockedToolStripMenuItem.Checked = false;
                    toolStripMenuItem7.Checked = false;
                    mainForm.locked = false;
                    panel1_Click(sender, e);
                    if (sender == btnLock) {
                        btnLock.BackgroundImage = global::PrireLia.Properties.Resources.LockButtonsh;
                    } else {
                        btnLock.BackgroundImage = global::PrireLia.Properties.Resources.LockButtons;
                    }
                    OnClick(this, e);
                }
            } else
                dontExecuteToolBar = false;

        }

        /// <summary>
        /// Saves the first selected button's normal and pressed back colours into transButtonAppeal
        /// so that unticking checkBox1 can restore them, then makes every selected button and both
        /// colour preview panels transparent. It needs at least one selected button, because index
        /// 0 is read. Setting checkBox1.Checked in code does not raise its Click event, so
        /// checkBox1_Click does not run again here.
        /// </summary>
        private void backgroundTransparentToolStripMenuItem_Click(object sender, EventArgs e) {
            transButtonAppeal.BackColor = this.selectedButton[0].BackColor;
            transButtonAppeal.BackHighColor = this.selectedButton[0].FlatAppearance.MouseDownBackColor;
            foreach (Button b in selectedButton) {
                b.FlatAppearance.MouseDownBackColor = Color.Transparent;
                b.BackColor = Color.Transparent;
            }
            BGpanel.BackColor = Color.Transparent;
            BGHpanel.BackColor = Color.Transparent;
            checkBox1.Checked = true;
        }

        /// <summary>
        /// Snapshot of one button's look. Its fields match what copy and paste move between
        /// buttons: control colours plus the colours, image ids and size increase that are kept in
        /// mainForm.btnList.
        /// </summary>
        private class ButtonAppeal {
            public Color BackColor;
            public Color BackHighColor;
            public Color BorderColor;
            public Color BorderHighColor;
            public Color FontColor;
            public Color FontHighColor;
            public int BorderSize;
            public int SizeHighInc;
            public int imageID;
            public int hImageID;
            /// <summary>
            /// Stays null until a copy fills it.
            /// </summary>
            public Font font;
            /// <summary>
            /// Everything starts black with zero border and size increase. imageID starts at -1,
            /// which the &gt;= 0 checks treat as no image, while hImageID starts at 0, which those
            /// checks treat as the first entry of globalImages.imgList.
            /// </summary>
            public ButtonAppeal() {
                BackColor = Color.Black;
                BackHighColor = Color.Black;
                BorderColor = Color.Black;
                BorderHighColor = Color.Black;
                FontColor = Color.Black;
                FontHighColor = Color.Black;
                BorderSize = 0;
                SizeHighInc = 0;
                imageID = -1;
                hImageID = 0;
            }
        }
        /// <summary>
        /// Copies the first selected button's look into cpyButtonAppeal and enables Paste. The
        /// colours shown on the control come from the control itself. The colours for the other
        /// state, the image ids and hSizeInc come from btnList at selectedKey[0].
        /// </summary>
        private void copyButtonAppearanceToolStripMenuItem_Click(object sender, EventArgs e) {
            pasteButtonAppearanceToolStripMenuItem.Enabled = true;
            cpyButtonAppeal.BackColor = this.selectedButton[0].BackColor;
            cpyButtonAppeal.BackHighColor = this.selectedButton[0].FlatAppearance.MouseDownBackColor;
            cpyButtonAppeal.BorderColor = this.selectedButton[0].FlatAppearance.BorderColor;
            // The border and font colours for the other state are not on the control, so they are
            // read from btnList.bColor and btnList.tColor.
            cpyButtonAppeal.BorderHighColor = mainForm.btnList.bColor[selectedKey[0]];
            cpyButtonAppeal.BorderSize = this.selectedButton[0].FlatAppearance.BorderSize;
            cpyButtonAppeal.FontColor = this.selectedButton[0].ForeColor;
            cpyButtonAppeal.FontHighColor = mainForm.btnList.tColor[selectedKey[0]];
            cpyButtonAppeal.font = this.selectedButton[0].Font;
            cpyButtonAppeal.hImageID = mainForm.btnList.hImgID[selectedKey[0]];
            cpyButtonAppeal.imageID = mainForm.btnList.imgID[selectedKey[0]];
            cpyButtonAppeal.SizeHighInc = mainForm.btnList.hSizeInc[selectedKey[0]];

            
        }

        /// <summary>
        /// Applies cpyButtonAppeal to every selected button. The old hSizeInc is undone first so
        /// the new one can be applied around the same centre. For example, a 100x40 button at
        /// (50,20) with an old increase of 10 shrinks to 90x30 at (55,25), and a pasted increase of
        /// 4 then grows it to 94x34 at (53,23). With odd increases, integer halving can move the
        /// button by one pixel.
        /// </summary>
        private void pasteButtonAppearanceToolStripMenuItem_Click(object sender, EventArgs e) {
            foreach (Button b in selectedButton) {
                // The btnList key is found by the button's position in selectedButton, so the two
                // selection lists must stay in the same order.
                b.Height -= mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]];
                b.Width -= mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]];
                b.Location = new Point(b.Location.X + mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]] / 2, b.Location.Y + mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]] / 2);

                b.BackColor = cpyButtonAppeal.BackColor;
                b.FlatAppearance.MouseDownBackColor = cpyButtonAppeal.BackHighColor;
                b.FlatAppearance.BorderColor = cpyButtonAppeal.BorderColor;
                // Hover and press both take the copied high colour.
                b.FlatAppearance.MouseOverBackColor = cpyButtonAppeal.BackHighColor;
                // Paste writes BorderHighColor into bColor and the source control's border colour
                // into hBColor, which matches how copy read them. The font colours are handled the
                // same way.
                mainForm.btnList.bColor[selectedKey[selectedButton.IndexOf(b)]] = cpyButtonAppeal.BorderHighColor;
                mainForm.btnList.hBColor[selectedKey[selectedButton.IndexOf(b)]] = cpyButtonAppeal.BorderColor;

                b.FlatAppearance.BorderSize = cpyButtonAppeal.BorderSize;
                b.ForeColor = cpyButtonAppeal.FontColor;
                mainForm.btnList.tColor[selectedKey[selectedButton.IndexOf(b)]] = cpyButtonAppeal.FontHighColor;
                mainForm.btnList.hTColor[selectedKey[selectedButton.IndexOf(b)]] = cpyButtonAppeal.FontColor;
                mainForm.btnList.hImgID[selectedKey[selectedButton.IndexOf(b)]] = cpyButtonAppeal.hImageID;
                b.Font = cpyButtonAppeal.font;
                mainForm.btnList.imgID[selectedKey[selectedButton.IndexOf(b)]] = cpyButtonAppeal.imageID;
                mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]] = cpyButtonAppeal.SizeHighInc;
                // The image shown while editing comes from hImgID, and a negative id clears it.
                if (mainForm.btnList.hImgID[selectedKey[selectedButton.IndexOf(b)]] >= 0) {
                    b.BackgroundImage = mainForm.globalImages.imgList[mainForm.btnList.hImgID[selectedKey[selectedButton.IndexOf(b)]]];
                } else {
                    b.BackgroundImage = null;
                }
                b.Height += mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]];
                b.Width += mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]];
                b.Location = new Point(b.Location.X - mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]] / 2, b.Location.Y - mainForm.btnList.hSizeInc[selectedKey[selectedButton.IndexOf(b)]] / 2);
                
                // OnClick runs once for each pasted button, inside the loop.
                OnClick(sender, e);
            }
        }

        /// <summary>
        /// Restores the buttons saved in undoList. Their entries are merged back into btnList, each
        /// control is added to panel1 again, and then the holder is emptied. Both undo menu items
        /// are disabled afterwards. This runs from the menu and also from Ctrl+Z in
        /// timerKeyHits_Tick.
        /// </summary>
        private void undoRemoveToolStripMenuItem_Click(object sender, EventArgs e) {
            mainForm.btnList.Add(undoList);
            foreach (Button b in undoList.lBtn) {
                panel1.Controls.Add(b);
            }
            undoList.ClearSafe();
            undoRemoveToolStripMenuItem.Enabled = false;
            undoRemoveToolStripMenuItem1.Enabled = false;
            OnClick(sender, e);
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Shows or hides the tool box panel3, and the menu text always names the opposite action.
        /// </summary>
        private void hideToolBoxToolStripMenuItem_Click(object sender, EventArgs e) {
            if (panel3.Visible) {
                hideToolBoxToolStripMenuItem.Text = "Show ToolBox";
                panel3.Visible = false;
            } else {
                hideToolBoxToolStripMenuItem.Text = "Hide ToolBox";
                panel3.Visible = true;
            }
        }
        #endregion
        #region UI Events

        /// <summary>
        /// Item 0 of comboBox1 is "No Image", so SelectedIndex - 1 gives the image index, or -1 for
        /// none. For example, index 3 stores imgID 2, which is globalImages.imgList[2]. Only the
        /// stored id changes here, and the control's image is left as it is.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {
            if (!dontExecute) {
                foreach (int i in selectedKey) {
                    mainForm.btnList.imgID[i] = comboBox1.SelectedIndex - 1;
                }
            } else {
                dontExecute = false;
            }
        }

        /// <summary>
        /// Uses the same offset as comboBox1, but it also shows the image on each selected button
        /// straight away. Index 0 stores -1 and removes the image.
        /// </summary>
        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e) {
            if (!dontExecute) {
                foreach (int i in selectedKey) {
                    if (comboBox2.SelectedIndex > 0) {
                        mainForm.btnList.hImgID[i] = comboBox2.SelectedIndex - 1;
                        mainForm.btnList.lBtn[i].BackgroundImage = mainForm.globalImages.imgList[mainForm.btnList.hImgID[i]];
                    } else {
                        mainForm.btnList.hImgID[i] = -1;
                        mainForm.btnList.lBtn[i].BackgroundImage = null;
                    }
                }
            } else {
                dontExecute = false;
            }
        }

        /// <summary>
        /// Sets or clears mainForm's background image, using the same "No Image" offset.
        /// </summary>
        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e) {
            if (!dontExecute) {
                if (comboBox3.SelectedIndex > 0)
                    mainForm.backGround.BackgroundImage = mainForm.globalImages.imgList[comboBox3.SelectedIndex - 1];
                else
                    mainForm.backGround.BackgroundImage = null;
            } else {
                dontExecute = false;
            }
        }

        /// <summary>
        /// Finds the ContentAlignment whose name matches the selected text and uses MiddleCenter if
        /// none matches. When dontExecute is set, this handler leaves the flag as it is.
        /// </summary>
        private void cBoxTxtAlign_SelectedIndexChanged(object sender, EventArgs e) {
            if (!dontExecute) {
                ContentAlignment align = ContentAlignment.MiddleCenter;
                foreach (ContentAlignment a in Enum.GetValues(typeof(ContentAlignment))) {
                    if (a.ToString() == cBoxTxtAlign.SelectedItem.ToString()) {
                        align = a;
                        break;
                    }
                }
                foreach (Button b in selectedButton)
                    b.TextAlign = align;
            }
        }

        /// <summary>
        /// Does nothing when no button is selected. Ticking the box saves the first button's
        /// colours and then makes everything transparent. Unticking it gives every selected button
        /// those saved colours, so all of them take the first button's colours even if they
        /// differed before.
        /// </summary>
        private void checkBox1_Click(object sender, EventArgs e) {
            if (selectedButton.Count != 0) {
                if (checkBox1.Checked) {
                    transButtonAppeal.BackColor = this.selectedButton[0].BackColor;
                    transButtonAppeal.BackHighColor = this.selectedButton[0].FlatAppearance.MouseDownBackColor;
                    foreach (Button b in selectedButton) {
                        b.FlatAppearance.MouseDownBackColor = Color.Transparent;
                        b.BackColor = Color.Transparent;
                    }
                    BGpanel.BackColor = Color.Transparent;
                    BGHpanel.BackColor = Color.Transparent;
                } else {
                    foreach (Button b in selectedButton) {
                        b.FlatAppearance.MouseDownBackColor = transButtonAppeal.BackHighColor;
                        b.BackColor = transButtonAppeal.BackColor;
                    }
                    BGpanel.BackColor = transButtonAppeal.BackHighColor;
                    BGHpanel.BackColor = transButtonAppeal.BackColor;
                }
            }
        }

        /// <summary>
        /// Previews the real background colour on the edit panel, or a neutral grey when the box is
        /// unticked.
        /// </summary>
        private void checkBoxPreviewBGColor_CheckedChanged(object sender, EventArgs e) {
            if (checkBoxPreviewBGColor.Checked) {
                panel1.BackColor = mainForm.backGround.BackColor;
            } else {
                panel1.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// The drawBorder flag is stored on mainForm so that updateControls can set this box to
        /// match it again later.
        /// </summary>
        private void checkBoxDrawBorder_CheckedChanged(object sender, EventArgs e) {
            if (checkBoxDrawBorder.Checked) {
                mainForm.DrawBorder(Color.Black, 1);
                mainForm.drawBorder = true;
            } else {
                mainForm.DrawBorder();
                mainForm.drawBorder = false;
            }
        }

        /// <summary>
        /// Switches the background image of mainForm between stretched and unscaled.
        /// </summary>
        private void checkBoxStretch_CheckedChanged(object sender, EventArgs e) {
            if (checkBoxStretch.Checked) {
                mainForm.backGround.BackgroundImageLayout = ImageLayout.Stretch;
            } else {
                mainForm.backGround.BackgroundImageLayout = ImageLayout.None;
            }
        }
        /// <summary>
        /// Polls the keyboard on each tick. A negative GetAsyncKeyState result means the key is
        /// down now. This only runs while the editor is the active form and keysCanMove is set.
        /// While an arrow key is held, each selected button moves 1 pixel per tick, so the speed
        /// depends on the timer interval. Each button is bounds-checked on its own, so a group can
        /// lose its shape at an edge.
        /// </summary>
        private void timerKeyHits_Tick(object sender, EventArgs e) {

            // Only the left Ctrl key is checked. A held Ctrl+A repeats selectAll on every tick.
            if (this == Form.ActiveForm && keysCanMove) {
                if (GetAsyncKeyState(Keys.LControlKey) < 0)
                    if (GetAsyncKeyState(Keys.A) < 0) {
                        selectAll(sender, e);
                    }
                if (GetAsyncKeyState(Keys.Up) < 0) {
                    foreach (Button b in selectedButton) {
                        if (b.Top > 0) {
                            b.Top -= 1;
                            updateBar();
                        }
                    }
                }
                if (GetAsyncKeyState(Keys.Down) < 0) {
                    foreach (Button b in selectedButton) {
                        // The bottom limit is panel1.Height - b.Height - 1. For example, with a
                        // 300 px panel and a 40 px button, the button moves down only while Top <
                        // 259.
                        if (b.Top < panel1.Height - b.Height - 1) {
                            b.Top += 1;
                            updateBar();
                        }
                    }
                }
                if (GetAsyncKeyState(Keys.Left) < 0) {
                    foreach (Button b in selectedButton) {
                        if (b.Left > 0) {
                            b.Left -= 1;
                            updateBar();
                        }
                    }
                }
                if (GetAsyncKeyState(Keys.Right) < 0) {
                    foreach (Button b in selectedButton) {
                        if (b.Left < panel1.Width - b.Width - 1) {
                            b.Left += 1;
                            updateBar();
                        }
                    }
                }
                // A held Ctrl+Z is level-triggered and repeats the undo on every tick.
                if (GetAsyncKeyState(Keys.Z) < 0) {
                    if (GetAsyncKeyState(Keys.LControlKey) < 0) {
                        undoRemoveToolStripMenuItem_Click(sender, e);
                    }
                }
                // The hitDelete latch makes Delete remove only once per press. The latch is
                // cleared only on a tick where the key is up.
                if (GetAsyncKeyState(Keys.Delete) < 0) {
                    if (!hitDelete) {
                        removeToolStripMenuItem_Click(sender, e);
                        hitDelete = true;
                    }
                } else {
                    hitDelete = false;
                }
            }
        }

        /// <summary>
        /// Waits for one input and writes its name into txtKey. The loop pumps messages, sleeps 10
        /// ms, and stops when any Keys value reports down or when mainForm.mouseWheelState changes.
        /// mouseWheelState is reset to None first so that an earlier wheel move is not counted.
        /// Keys also includes the mouse buttons, so a click is captured too. If several keys are
        /// down, the last one in enumeration order wins.
        /// </summary>
        private void getKey(object sender, EventArgs e) {
            run = true;
            this.txtKey.Focus();
            mainForm.mouseWheelState = Selrivik.MouseHook.MouseWheelStates.None;
            while (run) {

                Application.DoEvents();
                Thread.Sleep(10);
                foreach (Keys key in Enum.GetValues(typeof(Keys))) {
                    if (GetAsyncKeyState(key) < 0) {
                        sKey = key;
                        run = false;
                    }
                }
                // The wheel check runs after the key scan, so a wheel move overrides any key found
                // on the same pass.
                if (mainForm.mouseWheelState == Selrivik.MouseHook.MouseWheelStates.MouseWheelUp) {
                    // Values 5000 and 5001 are used here as markers for wheel up and wheel down.
                    sKey = (Keys)5000;
                    run = false;
                } else if (mainForm.mouseWheelState == Selrivik.MouseHook.MouseWheelStates.MouseWheelDown) {
                    sKey = (Keys)5001;
                    run = false;
                }
            }


            // Waits until the key is released before the text is written.
            while (GetAsyncKeyState(sKey) < 0) {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            if (sKey == (Keys)5000) {
                txtKey.Text = Selrivik.MouseHook.MouseWheelStates.MouseWheelUp.ToString();
            } else if (sKey == (Keys)5001) {
                txtKey.Text = Selrivik.MouseHook.MouseWheelStates.MouseWheelDown.ToString();
            } else {
                txtKey.Text = sKey.ToString();
            }
        }

        /// <summary>
        /// Switches a button to its highlight look. Colours come from the h lists, BackColor is
        /// swapped with MouseDownBackColor, the image comes from hImgID, and the button grows by
        /// hSizeInc around its centre. For example, an increase of 6 moves it by (-3,-3) and adds 6
        /// to both sides. unHighlightButton reverses each step, so calls must alternate, and
        /// btnList.highlighted records the current state.
        /// </summary>
        private void highlightButton(Button b, int ButtonID) {
            Color active = b.BackColor;
            b.ForeColor = mainForm.btnList.hTColor[ButtonID];
            b.FlatAppearance.BorderColor = mainForm.btnList.hBColor[ButtonID];
            b.BackColor = b.FlatAppearance.MouseDownBackColor;
            b.FlatAppearance.MouseDownBackColor = active;
            b.BringToFront();
            b.Location = new Point(b.Location.X - mainForm.btnList.hSizeInc[ButtonID] / 2, b.Location.Y - mainForm.btnList.hSizeInc[ButtonID] / 2);
            b.Size = new Size(b.Size.Width + mainForm.btnList.hSizeInc[ButtonID], b.Size.Height + mainForm.btnList.hSizeInc[ButtonID]);
            if (mainForm.btnList.hImgID[ButtonID] >= 0) {
                b.BackgroundImage = mainForm.globalImages.imgList[mainForm.btnList.hImgID[ButtonID]];
            } else {
                b.BackgroundImage = null;
            }
            mainForm.btnList.highlighted[ButtonID] = true;
        }
        /// <summary>
        /// Reverses highlightButton: it restores the normal colours, swaps the back colours back,
        /// shrinks the button by hSizeInc around the same centre and takes the image from imgID.
        /// </summary>
        private void unHighlightButton(Button b, int ButtonID) {
            Color active = b.BackColor;
            b.ForeColor = mainForm.btnList.tColor[ButtonID];
            b.FlatAppearance.BorderColor = mainForm.btnList.bColor[ButtonID];
            b.BackColor = b.FlatAppearance.MouseDownBackColor;
            b.FlatAppearance.MouseDownBackColor = active;
            b.Location = new Point(b.Location.X + mainForm.btnList.hSizeInc[ButtonID] / 2, b.Location.Y + mainForm.btnList.hSizeInc[ButtonID] / 2);
            b.Size = new Size(b.Size.Width - mainForm.btnList.hSizeInc[ButtonID], b.Size.Height - mainForm.btnList.hSizeInc[ButtonID]);
            if (mainForm.btnList.imgID[ButtonID] >= 0) {
                b.BackgroundImage = mainForm.globalImages.imgList[mainForm.btnList.imgID[ButtonID]];
            } else {
                b.BackgroundImage = null;
            }
            mainForm.btnList.highlighted[ButtonID] = false;
        }
        /// <summary>
        /// Rebuilds both selection lists from btnList.lBtn in list order, so each key equals the
        /// button's index. A pending dontExecuteToolBar makes the call only clear that flag.
        /// </summary>
        private void selectAll(object sender, EventArgs e) {
            if (!dontExecuteToolBar) {
                selectedButton.Clear();
                selectedKey.Clear();
                foreach (Button b in mainForm.btnList.lBtn) {
                    selectedButton.Add(b);
                    selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                }
                OnClick(this, e);
                panel4.Focus();
            } else {
                dontExecuteToolBar = false;
            }
        }

        /// <summary>
        /// Sends focus to panel1 whenever this handler fires.
        /// </summary>
        private void onFocus(object sender, EventArgs e) {
            panel1.Focus();
        }

        /// <summary>
        /// Shows the first selected button's size and position, but only while menu element 2 is
        /// maximized. The position includes panel1's scroll offsets, so with Location.X 20 and a
        /// horizontal scroll of 100 the X box shows 120. dontExecute is set around the text writes.
        /// </summary>
        public void updateBar() {
            if (Menu.menuItems[2].Maximized && selectedButton.Count > 0) {
                dontExecute = true;
                txtHeight.Text = selectedButton[0].Height.ToString();
                txtWidth.Text = selectedButton[0].Width.ToString();
                txtX.Text = (selectedButton[0].Location.X + panel1.HorizontalScroll.Value).ToString();
                txtY.Text = (selectedButton[0].Location.Y + panel1.VerticalScroll.Value).ToString();
                dontExecute = false;
            }
        }
        /// <summary>
        /// Reloads the editor from mainForm. It clears the selection, locks editing, and refills
        /// the three combo boxes with "No Image" first, so each combo index is the image index + 1.
        /// imgListBox gets no such entry, so its index equals the image index directly. Opacity is
        /// shown as a percentage, so 0.5 becomes 50.
        /// </summary>
        private void updateControls() {
            selectedButton.Clear();
            selectedKey.Clear();
            globalDontExecute = true;
            lockedToolStripMenuItem.Checked = true;
            mainForm.locked = true;
            txtOpacity.Text = (mainForm.backGround.Opacity * 100).ToString();
            comboBox1.Items.Clear();
            comboBox2.Items.Clear();
            comboBox3.Items.Clear();
            imgListBox.Items.Clear();
            comboBox1.Items.Add("No Image");
            comboBox2.Items.Add("No Image");
            comboBox3.Items.Add("No Image");
            foreach (string s in mainForm.globalImages.FileName) {
                string fString = Path.GetFileName(s);
                comboBox1.Items.Add(fString);
                comboBox2.Items.Add(fString);
                comboBox3.Items.Add(fString);
                imgListBox.Items.Add(fString);
            }
            txtMainWidth.Text = mainForm.Width.ToString();
            txtMainHeight.Text = mainForm.Height.ToString();
            if (checkBoxPreviewBGColor.Checked) {
                panel1.BackColor = mainForm.backGround.BackColor;
            }
            mainBGCpanel.BackColor = mainForm.backGround.BackColor;
            mainTKeyPanel.BackColor = mainForm.backGround.TransparencyKey;
            panelMainBrdColor.BackColor = mainForm.panel1.BackColor;
            checkBoxDrawBorder.Checked = mainForm.drawBorder;
            if (mainForm.backGround.BackgroundImageLayout == ImageLayout.Stretch) {
                checkBoxStretch.Checked = true;
            } else {
                checkBoxStretch.Checked = false;
            }
            bool found = false;
            // Finds the current background image in the list and selects it without running the
            // combo handler. The loop does not break, so the last match wins.
            foreach (Bitmap b in mainForm.globalImages.imgList) {
                if (b.Equals(mainForm.backGround.BackgroundImage)) {
                    dontExecute = true;
                    comboBox3.SelectedIndex = mainForm.globalImages.imgList.IndexOf(b) + 1;
                    dontExecute = false;
                    found = true;
                }
            }
            // Items.Clear left comboBox3 with no selection, so selecting index 0 here without the
            // flag runs comboBox3_SelectedIndexChanged, and that handler clears mainForm's
            // background image.
            if (!found) {
                comboBox3.SelectedIndex = 0;
            }
            // The border size box shows the width of mainForm.panel1.
            txtMainBorderSize.Text = mainForm.panel1.Width.ToString();
            editor_Resize();
        }

        /// <summary>
        /// Adds up the heights of the visible menu elements, using the full height when an element
        /// is maximized and only its button height when it is collapsed. The scrollbar and the 22
        /// px strip for it are shown only when this total exceeds menuPanel. Width changes happen
        /// only on a visibility change, so repeated calls do not keep growing or shrinking the
        /// form. dontResize stays set while the widths change.
        /// </summary>
        private void scrollCheck(object sender, EventArgs e) {
            this.dontResize = true;
            int Length = 0;
            foreach (MyMenuElement me in Menu.menuItems) {
                if (me.Visible) {
                    if (me.Maximized) {
                        Length += me.Height;
                    } else {
                        Length += me.ButtonHeight;
                    }
                }
            }
            if (Length <= menuPanel.Height) {
                if (vScrollBar1.Visible) {
                    vScrollBar1.Visible = false;
                    vScrollBar1.Value = 0;
                    vScrollBar1.Maximum = 0;
                    vScrollBar1.Update();
                    menuPanel.Width -= 22;
                    panelMenuBody.Width -= 22;
                    this.Width -= 22;
                    panelMenuBottom.Width -= 22;
                    panel2.Width -= 22;
                    panel2.BackgroundImage = global::PrireLia.Properties.Resources.MenuTop;
                    panelMenuBody.BackgroundImage = global::PrireLia.Properties.Resources.MenuBody;
                    panelMenuBottom.BackgroundImage = global::PrireLia.Properties.Resources.MenuBot;
                }
            } else {
                if (!vScrollBar1.Visible) {
                    panel2.BackgroundImage = global::PrireLia.Properties.Resources.MenuTopL;
                    panelMenuBody.BackgroundImage = global::PrireLia.Properties.Resources.MenuBodyL;
                    panelMenuBottom.BackgroundImage = global::PrireLia.Properties.Resources.MenuBotL;
                    menuPanel.Width += 22;
                    panelMenuBody.Width += 22;
                    panelMenuBottom.Width += 22;
                    panel2.Width += 22;
                    this.Refresh();
                    this.Width += 22;
                    vScrollBar1.Refresh();
                    vScrollBar1.Visible = true;
                }
                // The scroll range is the overflow plus 10. For example, a length of 600 in a 500
                // px panel gives a Maximum of 110.
                vScrollBar1.Maximum = Length + 10 - menuPanel.Height;
            }
            this.dontResize = false;
        }

        /// <summary>
        /// Returns true when the button's rectangle overlaps the box from (x1,y1) to (x2,y2), and
        /// touching edges count. For example, a button at Left 10 with Width 20 spans 10 to 30, so
        /// a box starting at x1 = 30 still includes it. The test assumes x1 &lt;= x2 and y1 &lt;=
        /// y2.
        /// </summary>
        private bool isInsideSelection(Button b, int x1, int y1, int x2, int y2) {
            if (b.Left + b.Width >= x1 && b.Top + b.Height >= y1 && b.Left <= x2 && b.Top <= y2) {
                return true;
            } else {
                return false;
            }
        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e) {

        }

        /// <summary>
        /// Scrolls the menu by moving it up by the scrollbar value.
        /// </summary>
        private void vScrollBar1_ValueChanged(object sender, EventArgs e) {
            this.menuPanel.Refresh();
            Menu.Location = new Point(Menu.Location.X, -vScrollBar1.Value);
        }

        /// <summary>
        /// Passes focus on to menuPanel, so the scrollbar does not keep focus.
        /// </summary>
        private void vScrollBar1_GotFocus(object sender, EventArgs e) {
            menuPanel.Focus();
        }
        #endregion

        /// <summary>
        /// The imgListBox index maps straight into TransColor, because that list has no "No Image"
        /// entry.
        /// </summary>
        private void OnIndexChange(object sender, EventArgs e) {
            if (imgListBox.SelectedIndex != -1)
                panelImgTrans.BackColor = mainForm.globalImages.TransColor[imgListBox.SelectedIndex];
        }

        /// <summary>
        /// Runs on a BackgroundWorker thread. Every 10 ms it moves the last button in btnList to
        /// MousePos until addButton becomes false. The move is passed through Invoke because the
        /// control can only be changed on its UI thread. btnList.lBtn must hold at least one button
        /// while this loop runs.
        /// </summary>
        private void bWorkerAddButtonMouseMove(object sender, DoWorkEventArgs e) {

            while (this.addButton) {
                Thread.Sleep(10);
                mainForm.btnList.lBtn.Last().Invoke((Action)(() => mainForm.btnList.lBtn.Last().Location = new Point(MousePos.X, MousePos.Y)));
            }
        }
    }
}
