/*
 * Handles the editor window's mouse input and menu commands for laying out on-screen key buttons.
 * Mouse handlers move the editor form, slide the toolbar panel3 inside panel4, scroll vScrollBar1
 * by wheel, and draw a rubber-band rectangle from four selectionPanels whose release fills
 * selectedButton and selectedKey. Menu handlers then read those two parallel selections: global
 * commands write per-index style lists in mainForm.btnList and repaint unselected buttons, while
 * selection commands touch only the chosen buttons. The dragging, draggingLines, offset and
 * dontExecuteToolBar fields carry state between MouseDown, MouseMove, MouseUp and the Click that
 * follows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PrireLia
{
    public partial class editor : System.Windows.Forms.Form
    {
        #region LoadGlobalData
        /// <summary>
        /// Lets the user pick the colour used as the main form's transparency key, where pixels
        /// painted in exactly that colour become see-through. Both forms' keys and the main form's
        /// BackColor are set together, and the swatch panel shows the choice. The dialog opens on
        /// the swatch's current colour.
        /// </summary>
        private void mainTKeyPanel_Click(object sender, EventArgs e)
        {
            // With mainForm.OBS_MODE set the key cannot be changed; the user only gets a message.
            if (!mainForm.OBS_MODE)
            {
                colorDialog1.Color = this.mainTKeyPanel.BackColor;
                if (colorDialog1.ShowDialog() == DialogResult.OK)
                {
                    mainForm.backGround.TransparencyKey = colorDialog1.Color;
                    mainForm.BackColor = colorDialog1.Color;
                    mainForm.TransparencyKey = colorDialog1.Color;
                    mainTKeyPanel.BackColor = colorDialog1.Color;
                }
            }
            else {
                MessageBox.Show("Not avaible in OBS-Compatibility Mode");
            }
        }
        #endregion

        #region undoRemove

        /// <summary>
        /// Changes the transparent colour of the image selected in imgListBox and refreshes every
        /// surface showing it. Nothing happens with no selection (index -1) or when the dialog is
        /// cancelled.
        /// </summary>
        private void panelImgTrans_Click(object sender, EventArgs e)
        {
            if (imgListBox.SelectedIndex != -1)
            {
                colorDialog1.Color = this.panelImgTrans.BackColor;
                if (colorDialog1.ShowDialog() == DialogResult.OK)
                {

                    // The reference comparison runs before setTransColorAt, so it still matches
                    // the entry the background was showing. The background is then reassigned from
                    // the list to pick up the updated entry.
                    if (mainForm.backGround.BackgroundImage == mainForm.globalImages.imgList[imgListBox.SelectedIndex])
                    {
                        mainForm.globalImages.setTransColorAt(imgListBox.SelectedIndex, colorDialog1.Color);
                        mainForm.backGround.BackgroundImage = mainForm.globalImages.imgList[imgListBox.SelectedIndex];
                    }
                    else
                    {
                        mainForm.globalImages.setTransColorAt(imgListBox.SelectedIndex, colorDialog1.Color);
                    }
                    {
                        int i = 0;
                        // Each button shows hImgID[i] while highlighted and imgID[i] otherwise, so
                        // only a button whose currently active image ID equals the edited index is
                        // reassigned. i follows the button's position in lBtn, which these
                        // per-index lists share.
                        foreach (Button b in mainForm.btnList.lBtn)
                        {
                            if (mainForm.btnList.highlighted[i] && mainForm.btnList.hImgID[i] == imgListBox.SelectedIndex)
                            {
                                b.BackgroundImage = mainForm.globalImages.imgList[imgListBox.SelectedIndex];
                            }
                            if (!mainForm.btnList.highlighted[i] && mainForm.btnList.imgID[i] == imgListBox.SelectedIndex)
                            {

                                b.BackgroundImage = mainForm.globalImages.imgList[imgListBox.SelectedIndex];
                            }
                            i++;
                        }
                    }
                    this.panelImgTrans.BackColor = colorDialog1.Color;
                }
            }
        }

        /// <summary>
        /// Scrolls vScrollBar1 by a fixed 20 per wheel event, whatever the size of Delta, clamped
        /// to 0..Maximum. With Maximum 100 and Value 90, scrolling down gives 100 instead of 110;
        /// with Value 15, scrolling up gives 0. A Delta of 0 does nothing.
        /// </summary>
        private void OnMouseWheel(Object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                if (vScrollBar1.Value <= vScrollBar1.Maximum - 20)
                {
                    vScrollBar1.Value = vScrollBar1.Value + 20;
                }
                else
                {
                    vScrollBar1.Value = vScrollBar1.Maximum;
                }
                if (vScrollBar1.Value > vScrollBar1.Maximum) vScrollBar1.Value = vScrollBar1.Maximum;
                vScrollBar1.Update();
            }

            else if (e.Delta > 0)
            {


                if (vScrollBar1.Value >= 20)
                {
                    vScrollBar1.Value = vScrollBar1.Value - 20;
                }
                else
                {
                    vScrollBar1.Value = 0;
                }
                vScrollBar1.Update();

            }
        }

        /// <summary>
        /// Starts a toolbar drag. offset is the grab point within the control that received the
        /// press, and dragging is the same flag the title-bar handlers use.
        /// </summary>
        private void ToolBarMouseDown(object sender, MouseEventArgs e)
        {
            dragging = true;
            offset = new Point(e.X, e.Y);
        }

        private void ToolBarMouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {

                // e.Location is relative to the sender, so currentScreenPos.Y - offset.Y is how
                // far the pointer has moved since the press.
                Point currentScreenPos = e.Location;

                // Keep the toolbar inside its container while moving it.
                if (panel3.Location.Y < 0)
                {
                    panel3.Top = 0;
                }
                else if (panel3.Location.Y > (panel4.Height - panel3.Height))
                {
                    panel3.Top = panel4.Height - panel3.Height;
                }
                else
                {
                    // Clamping happens before the move, so one event can push panel3 past a limit
                    // and the next event snaps it back. With panel4.Height 500 and panel3.Height
                    // 100 the limit is 400: at Top 400 only upward movement applies, and at Top
                    // 395 a move of +20 gives 415, which the next event resets to 400.
                    if (panel3.Location.Y == 0 && currentScreenPos.Y - offset.Y > 0)
                    {
                        panel3.Top = panel3.Location.Y + currentScreenPos.Y - offset.Y;
                    }
                    else if ((panel3.Location.Y == (panel4.Height - panel3.Height)) && (currentScreenPos.Y - offset.Y < 0))
                    {
                        panel3.Top = panel3.Location.Y + currentScreenPos.Y - offset.Y;
                    }
                    else if (panel3.Location.Y > 0 && (panel3.Location.Y < (panel4.Height - panel3.Height)))
                    {
                        panel3.Top = panel3.Location.Y + currentScreenPos.Y - offset.Y;
                    }
                }
                // Marks that a drag occurred, so toolbar Click handlers that check this flag skip
                // the click that ends it.
                this.dontExecuteToolBar = true;
            }
        }

        /// <summary>
        /// Only a release on panel3 itself clears dontExecuteToolBar. A release reported by another
        /// control leaves it set, and the next guarded Click handler resets it instead of running.
        /// Focus goes back to panel4.
        /// </summary>
        private void ToolBarMouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
            if (sender == panel3)
                this.dontExecuteToolBar = false;
            panel4.Focus();
        }
        #endregion

        /// <summary>
        /// Starts moving the whole editor window from the top frame strip, storing the grab point
        /// in offset.
        /// </summary>
        private void panelFrameTopMiddle_MouseDown(object sender, MouseEventArgs e)
        {

            this.dragging = true;
            this.offset = new Point(e.X, e.Y);

        }

        private void panelFrameTopMiddle_MouseMove(object sender, MouseEventArgs e)
        {

            if (dragging)
            {
                // The pointer is converted to screen coordinates and the grab offset is
                // subtracted, so the point first pressed stays under the cursor as the form moves.
                Point currentScreenPos = this.PointToScreen(e.Location);
                this.Location = new Point(currentScreenPos.X - offset.X,
                                         currentScreenPos.Y - offset.Y);
            }
        }

        private void panelFrameTopMiddle_MouseUp(object sender, MouseEventArgs e)
        {
            this.dragging = false;

        }

        private void panelButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Starts a rubber-band selection. offset keeps the press point in the sender's
        /// coordinates, and every edge panel is shown at that point and brought above the buttons.
        /// </summary>
        private void panelMouseDown(object sender, MouseEventArgs e)
        {
            draggingLines = true;
            offset = new Point(e.X, e.Y);
            for (int i = 0; i < selectionPanels.Length; i++)
            {
                selectionPanels[i].Visible = true;
                selectionPanels[i].Location = offset;
                selectionPanels[i].BringToFront();
            }
        }
        /// <summary>
        /// Resizes the four edge panels to the rectangle between offset and the pointer. Index 0 is
        /// the top edge and 3 the bottom, both given the width; 1 is the left and 2 the right, both
        /// given the height. Each axis is handled separately, so dragging left or up keeps width
        /// and height positive.
        /// </summary>
        private void panelMouseMove(object sender, MouseEventArgs e)
        {

            if (draggingLines)
            {
                if (sender == panel4)
                {
                    if (offset.X - e.X > 0)
                    {
                        selectionPanels[0].Left = e.X;
                        selectionPanels[3].Left = e.X;
                        selectionPanels[1].Left = e.X;
                        selectionPanels[2].Left = offset.X;
                        selectionPanels[0].Width = (offset.X - e.X);
                        selectionPanels[3].Width = (offset.X - e.X);
                    }
                    else
                    {
                        selectionPanels[0].Left = offset.X;
                        selectionPanels[3].Left = offset.X;
                        selectionPanels[1].Left = offset.X;
                        selectionPanels[0].Width = (e.X - offset.X);
                        selectionPanels[3].Width = (e.X - offset.X);
                        selectionPanels[2].Left = e.X;
                    }
                    if (offset.Y - e.Y > 0)
                    {
                        selectionPanels[0].Top = e.Y;
                        selectionPanels[1].Top = e.Y;
                        selectionPanels[2].Top = e.Y;
                        selectionPanels[3].Top = offset.Y;
                        selectionPanels[1].Height = (offset.Y - e.Y);
                        selectionPanels[2].Height = (offset.Y - e.Y);
                    }
                    else
                    {
                        selectionPanels[0].Top = offset.Y;
                        selectionPanels[1].Top = offset.Y;
                        selectionPanels[2].Top = offset.Y;
                        selectionPanels[1].Height = (e.Y - offset.Y);
                        selectionPanels[2].Height = (e.Y - offset.Y);
                        selectionPanels[3].Top = e.Y;
                    }
                }
                else if (sender == panel1)
                {
                    // Presses on panel1 are in panel1's coordinates, so panel1.Left and panel1.Top
                    // are added to place the edges the same way the panel4 branch does. With
                    // panel1.Left 30, offset.X 50 and e.X 20, the left edges sit at 50 with width
                    // 30 and the right edge at 80.
                    if (offset.X - e.X > 0)
                    {
                        selectionPanels[0].Left = e.X + panel1.Left;
                        selectionPanels[3].Left = e.X + panel1.Left;
                        selectionPanels[1].Left = e.X + panel1.Left;
                        selectionPanels[2].Left = offset.X + panel1.Left;
                        selectionPanels[0].Width = (offset.X - e.X);
                        selectionPanels[3].Width = (offset.X - e.X);
                    }
                    else
                    {
                        selectionPanels[0].Left = offset.X + panel1.Left;
                        selectionPanels[3].Left = offset.X + panel1.Left;
                        selectionPanels[1].Left = offset.X + panel1.Left;
                        selectionPanels[0].Width = (e.X - offset.X);
                        selectionPanels[3].Width = (e.X - offset.X);
                        selectionPanels[2].Left = e.X + panel1.Left;
                    }
                    if (offset.Y - e.Y > 0)
                    {
                        selectionPanels[0].Top = e.Y + panel1.Top;
                        selectionPanels[1].Top = e.Y + panel1.Top;
                        selectionPanels[2].Top = e.Y + panel1.Top;
                        selectionPanels[3].Top = offset.Y + panel1.Top;
                        selectionPanels[1].Height = (offset.Y - e.Y);
                        selectionPanels[2].Height = (offset.Y - e.Y);
                    }
                    else
                    {
                        selectionPanels[0].Top = offset.Y + panel1.Top;
                        selectionPanels[1].Top = offset.Y + panel1.Top;
                        selectionPanels[2].Top = offset.Y + panel1.Top;
                        selectionPanels[1].Height = (e.Y - offset.Y);
                        selectionPanels[2].Height = (e.Y - offset.Y);
                        selectionPanels[3].Top = e.Y + panel1.Top;
                    }
                }
                // Pauses the UI thread 5 ms per move, then forces each edge to repaint immediately
                // rather than waiting for the message queue.
                Thread.Sleep(5);
                for (int i = 0; i < selectionPanels.Length; i++)
                {
                    selectionPanels[i].Refresh();
                }
            }
            // While a new button is being placed, pointer moves over panel1 update MousePos, the
            // value addButtonToolStripMenuItem_Click initialises before starting its worker.
            if (addButton)
            {
                if (sender == panel1)
                    MousePos = new Point(e.X, e.Y);
            }
        }

        /// <summary>
        /// Finishes the rubber band: rebuilds the selection from scratch, then hides the edges and
        /// resets them to 1x1 for the next drag.
        /// </summary>
        private void panelMouseUp(object sender, MouseEventArgs e)
        {
            selectedKey.Clear();
            selectedButton.Clear();
            // Buttons live in panel1, so a drag on panel4 subtracts panel1.Left and panel1.Top to
            // convert the corners into panel1 coordinates.
            if (sender == panel4)
            {
                foreach (Button b in panel1.Controls)
                {
                    // The four branches cover the four drag directions, and each passes the
                    // corners ordered as left, top, right, bottom. A drag with no horizontal or no
                    // vertical extent matches none, so nothing is selected. selectedKey gets each
                    // button's index in lBtn, kept in step with selectedButton.
                    if (offset.X < e.X && offset.Y < e.Y && isInsideSelection(b, offset.X - panel1.Left, offset.Y - panel1.Top, e.X - panel1.Left, e.Y - panel1.Top))
                    {
                        selectedButton.Add(b);
                        selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                    }
                    else if (offset.X > e.X && offset.Y < e.Y && isInsideSelection(b, e.X - panel1.Left, offset.Y - panel1.Top, offset.X - panel1.Left, e.Y - panel1.Top))
                    {
                        selectedButton.Add(b);
                        selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                    }
                    else if (offset.X > e.X && offset.Y > e.Y && isInsideSelection(b, e.X - panel1.Left, e.Y - panel1.Top, offset.X - panel1.Left, offset.Y - panel1.Top))
                    {
                        selectedButton.Add(b);
                        selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                    }
                    else if (offset.X < e.X && offset.Y > e.Y && isInsideSelection(b, offset.X - panel1.Left, e.Y - panel1.Top, e.X - panel1.Left, offset.Y - panel1.Top))
                    {
                        selectedButton.Add(b);
                        selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                    }
                }
            }
            else if (sender == panel1)
            {
                foreach (Button b in panel1.Controls)
                {
                    if (offset.X < e.X && offset.Y < e.Y && isInsideSelection(b, offset.X, offset.Y, e.X, e.Y))
                    {
                        selectedButton.Add(b);
                        selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                    }
                    else if (offset.X > e.X && offset.Y < e.Y && isInsideSelection(b, e.X, offset.Y, offset.X, e.Y))
                    {
                        selectedButton.Add(b);
                        selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                    }
                    else if (offset.X > e.X && offset.Y > e.Y && isInsideSelection(b, e.X, e.Y, offset.X, offset.Y))
                    {
                        selectedButton.Add(b);
                        selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                    }
                    else if (offset.X < e.X && offset.Y > e.Y && isInsideSelection(b, offset.X, e.Y, e.X, offset.Y))
                    {
                        selectedButton.Add(b);
                        selectedKey.Add(mainForm.btnList.lBtn.IndexOf(b));
                    }
                }
            }
            // Any selection goes through OnClick and an empty one through panel1_Click, both with
            // null arguments.
            if (this.selectedButton.Count > 0)
            {
                this.OnClick(null, null);
            }
            else
            {
                this.panel1_Click(null, null);
            }
            
            for (int i = 0; i < selectionPanels.Length; i++)
            {
                selectionPanels[i].Visible = false;
                selectionPanels[i].Width = 1;
                selectionPanels[i].Height = 1;
            }
            draggingLines = false;
            this.panel4.Focus();
        }
        #region Stuff
        /// <summary>
        /// Removes the selected buttons. The previous undo list is cleared and replaced by what
        /// moveElements returns for selectedKey, which must still hold the indices, so the
        /// selection is cleared only afterwards. Both undo menu entries are enabled.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!dontExecuteToolBar)
            {
                if (this.selectedButton.Count > 0)
                {
                    this.undoList.ClearSafe();
                    this.undoList = mainForm.btnList.moveElements(this.selectedKey);
                    this.undoRemoveToolStripMenuItem.Enabled = true;
                    this.undoRemoveToolStripMenuItem1.Enabled = true;
                    foreach (Button b in this.selectedButton)
                    {
                        // Only the controls are removed from panel1 here; changing the lists is
                        // left to moveElements.
                        this.panel1.Controls.Remove(b);
                    }
                    this.selectedKey.Clear();
                    this.selectedButton.Clear();
                    this.panel1_Click(sender, e);
                }
                else
                {
                    MessageBox.Show("No Buttons selected");
                }
            }
            else
                this.dontExecuteToolBar = false;
        }

        /// <summary>
        /// Adds a new key button. The last entry of lBtn after mainForm.addToList is treated as the
        /// new one: it gets cMenu2 as its context menu, is put on panel1 above the others, and add
        /// mode is switched on.
        /// </summary>
        private void addButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!dontExecuteToolBar)
            {
                mainForm.addToList();

                mainForm.btnList.lBtn.Last().ContextMenuStrip = cMenu2;
                this.panel1.Controls.Add(mainForm.btnList.lBtn.Last());
                mainForm.btnList.lBtn.Last().BringToFront();
                this.addButton = true;
                // MousePos starts at panel1's centre, for example (300, 200) for a 600 x 400
                // panel, until panelMouseMove reports the pointer.
                this.MousePos = new Point(this.panel1.Width / 2, this.panel1.Height / 2);
                using (BackgroundWorker bWorker = new BackgroundWorker())
                {
                    // bWorkerAddButtonMouseMove runs on a thread-pool thread with this click's
                    // EventArgs as its argument.
                    bWorker.DoWork += new DoWorkEventHandler(bWorkerAddButtonMouseMove);
                    bWorker.RunWorkerAsync(e);
                }
            }
            else
                this.dontExecuteToolBar = false;
        }

        /// <summary>
        /// Thickens every button border by one, with no upper bound. The loop walks lKey but
        /// indexes lBtn, so it relies on the two lists having matching positions.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            int i = 0;
            foreach (Keys Key in mainForm.btnList.lKey)
            {
                mainForm.btnList.lBtn[i].FlatAppearance.BorderSize += 1;
                i++;
            }
        }

        private void smallerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int i = 0;
            foreach (Keys Key in mainForm.btnList.lKey)
            {
                // The check keeps BorderSize from going negative, which FlatAppearance.BorderSize
                // rejects; a button already at 0 is left as it is.
                if (mainForm.btnList.lBtn[i].FlatAppearance.BorderSize != 0)
                {
                    mainForm.btnList.lBtn[i].FlatAppearance.BorderSize -= 1;
                }
                i++;
            }
        }

        /// <summary>
        /// Sets the normal border colour for all buttons. bColor changes at every index, but
        /// selected buttons keep the border they show now; only unselected buttons are repainted.
        /// The swatch BrdCpanel mirrors the choice.
        /// </summary>
        private void pickBorderColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                int i = 0;
                foreach (Button k in mainForm.btnList.lBtn)
                {
                    bool isselected = false;
                    foreach (Button b in this.selectedButton)
                    {
                        if (k.Equals(b))
                        {
                            isselected = true;
                            break;
                        }
                    }
                    if (!isselected)
                    {
                        k.FlatAppearance.BorderColor = this.colorDialog1.Color;
                    }
                    mainForm.btnList.bColor[i] = this.colorDialog1.Color;
                    i++;
                }
                this.BrdCpanel.BackColor = this.colorDialog1.Color;
            }
        }

        /// <summary>
        /// Stores the highlight border colour for every index, but repaints only buttons whose
        /// highlighted flag is set.
        /// </summary>
        private void pickHighlightColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                int i = 0;
                foreach (Keys Key in mainForm.btnList.lKey)
                {
                    mainForm.btnList.hBColor[i] = this.colorDialog1.Color;
                    if (mainForm.btnList.highlighted[i])
                        mainForm.btnList.lBtn[i].FlatAppearance.BorderColor = this.colorDialog1.Color;
                    i++;
                }
                this.BrdHpanel.BackColor = this.colorDialog1.Color;
            }
        }

        /// <summary>
        /// Stores the normal text colour for every index and repaints only unselected buttons;
        /// selected ones keep their current ForeColor.
        /// </summary>
        private void setFontColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                int i = 0;
                foreach (Button k in mainForm.btnList.lBtn)
                {
                    mainForm.btnList.tColor[i] = this.colorDialog1.Color;
                    bool isselected = false;
                    foreach (Button b in this.selectedButton)
                    {
                        if (k.Equals(b))
                        {
                            isselected = true;
                            break;
                        }
                    }
                    if (!isselected)
                    {
                        k.ForeColor = this.colorDialog1.Color;
                    }
                    i++;
                }
                this.Fpanel.BackColor = this.colorDialog1.Color;
            }
        }

        /// <summary>
        /// Stores the highlight text colour for every index and applies it at once to the selected
        /// buttons only.
        /// </summary>
        private void setFontHighlightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                int i = 0;
                foreach (Keys Key in mainForm.btnList.lKey)
                {
                    mainForm.btnList.hTColor[i] = this.colorDialog1.Color;
                    i++;
                }
                foreach (Button b in this.selectedButton)
                {

                    b.ForeColor = this.colorDialog1.Color;
                }
                this.FHpanel.BackColor = this.colorDialog1.Color;
            }
        }

        /// <summary>
        /// The dialog starts from the first button's font when any button exists. On OK every
        /// button gets the same font. An exception from ShowDialog shows the error box and leaves
        /// all fonts unchanged.
        /// </summary>
        private void setFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mainForm.btnList.lBtn.Count > 0)
                this.fontDialog1.Font = mainForm.btnList.lBtn[0].Font;
            try
            {
                if (this.fontDialog1.ShowDialog() == DialogResult.OK)
                {
                    foreach (Button k in mainForm.btnList.lBtn)
                    {
                        k.Font = this.fontDialog1.Font;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Couldnt load Font, make sure the Font us choose is TrueType", "Error");
            }
        }

        /// <summary>
        /// Sets the normal background for all buttons. Unselected buttons get it as BackColor.
        /// Selected buttons get it in MouseDownBackColor instead, the same slot
        /// backgroundColorToolStripMenuItem_Click writes for a selection, and their BackColor is
        /// left alone.
        /// </summary>
        private void setColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                foreach (Button k in mainForm.btnList.lBtn)
                {
                    bool isselected = false;
                    foreach (Button b in this.selectedButton)
                    {
                        if (k.Equals(b))
                        {
                            b.FlatAppearance.MouseDownBackColor = this.colorDialog1.Color;
                            isselected = true;
                            break;
                        }
                    }
                    if (!isselected)
                    {
                        k.BackColor = this.colorDialog1.Color;
                    }
                }
                this.BGpanel.BackColor = this.colorDialog1.Color;
            }
        }

        /// <summary>
        /// Sets the highlight background for all buttons. Unselected buttons store it in
        /// MouseDownBackColor and MouseOverBackColor, while selected buttons show it directly as
        /// BackColor. k and lBtn[i] are the same button, since i counts positions in lBtn.
        /// </summary>
        private void setHighlightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                int i = 0;
                foreach (Button k in mainForm.btnList.lBtn)
                {
                    bool isselected = false;
                    foreach (Button b in this.selectedButton)
                    {
                        if (k.Equals(b))
                        {
                            isselected = true;
                            break;
                        }
                    }
                    if (!isselected)
                    {
                        k.FlatAppearance.MouseDownBackColor = this.colorDialog1.Color;
                        mainForm.btnList.lBtn[i].FlatAppearance.MouseOverBackColor = this.colorDialog1.Color;
                    }
                    else
                    {
                        mainForm.btnList.lBtn[i].BackColor = this.colorDialog1.Color;
                        mainForm.btnList.lBtn[i].FlatAppearance.MouseOverBackColor = this.colorDialog1.Color;
                    }
                    i++;
                }
                this.BGHpanel.BackColor = this.colorDialog1.Color;
            }
        }
        #endregion

        #region selectMenu

        /// <summary>
        /// Thickens only the selected buttons' borders, one step per click.
        /// </summary>
        private void biggerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Button Key in this.selectedButton)
            {
                Key.FlatAppearance.BorderSize += 1;
            }
        }
        /// <summary>
        /// Thins the selected buttons' borders one step, stopping at 0.
        /// </summary>
        private void smallerToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            foreach (Button Key in this.selectedButton)
            {
                if (Key.FlatAppearance.BorderSize != 0)
                {
                    Key.FlatAppearance.BorderSize -= 1;
                }
            }
        }
        /// <summary>
        /// Opens on the current background swatch and stores the choice in each selected button's
        /// MouseDownBackColor, leaving BackColor as it is.
        /// </summary>
        private void backgroundColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.colorDialog1.Color = this.BGpanel.BackColor;
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                foreach (Button k in this.selectedButton)
                {
                    k.FlatAppearance.MouseDownBackColor = this.colorDialog1.Color;
                }
                this.BGpanel.BackColor = this.colorDialog1.Color;
            }
        }
        /// <summary>
        /// Applies the highlight background to the selection both as BackColor, which shows
        /// immediately, and as MouseOverBackColor.
        /// </summary>
        private void setHighlightToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.colorDialog1.Color = this.BGHpanel.BackColor;
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                foreach (Button k in this.selectedButton)
                {
                    k.BackColor = this.colorDialog1.Color;
                    k.FlatAppearance.MouseOverBackColor = this.colorDialog1.Color;
                }
                this.BGHpanel.BackColor = this.colorDialog1.Color;
            }
        }
        /// <summary>
        /// Sends each selected button to the back of panel1's z-order in selection order, so the
        /// last one processed ends up backmost.
        /// </summary>
        private void sendToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Button k in this.selectedButton)
            {
                k.SendToBack();
            }
        }
        /// <summary>
        /// Stores the border colour only in bColor at the selected indices; the buttons' visible
        /// borders are not changed here.
        /// </summary>
        private void borderColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.colorDialog1.Color = this.BrdCpanel.BackColor;
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                foreach (int k in this.selectedKey)
                {
                    mainForm.btnList.bColor[k] = this.colorDialog1.Color;
                }
                this.BrdCpanel.BackColor = this.colorDialog1.Color;
            }
        }

        /// <summary>
        /// Stores the highlight border colour at the selected indices and paints it on the selected
        /// buttons at once.
        /// </summary>
        private void highlightColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.colorDialog1.Color = this.BrdHpanel.BackColor;
            if (this.colorDialog1.ShowDialog() == DialogResult.OK)
            {
                foreach (int k in this.selectedKey)
                {
                    mainForm.btnList.hBColor[k] = this.colorDialog1.Color;
                }
                foreach (Button k in this.selectedButton)
                {
                    k.FlatAppearance.BorderColor = this.colorDialog1.Color;
                }
                this.BrdHpanel.BackColor = this.colorDialog1.Color;
            }
        }


        /// <summary>
        /// Gives each selected button the first global image with transparent back colours. With no
        /// images loaded it returns before touching any button.
        /// </summary>
        private void testImage2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mainForm.globalImages.imgList.Count == 0)
                return;
            foreach (Button k in this.selectedButton)
            {
                k.BackgroundImage = mainForm.globalImages.imgList[0];
                k.BackColor = Color.Transparent;
                k.FlatAppearance.MouseDownBackColor = Color.Transparent;
            }
        }
        #endregion
    }
}
