/*
 * Drives the phone-list window: a case-insensitive search that greys non-matching cells and steps
 * through matching rows, duplicate removal, deletion, undo and redo, keyboard shortcuts, sorting
 * and file drops onto the list. Search keeps its state in found_indexes, text_to_search and
 * last_search_index, which Search rebuilds and searchBox_TextChanged and the search buttons then
 * read. Device handling shares the serial port sp with ComAvailable and IsAuthentificated. The
 * call, SMS and firmware dialogs get the port closed first and reopen it after they close, and
 * authentication waits, through can_auth, is_activated and reAuthTimer, until the window is
 * active. A firmware file is decrypted with RC4 in three chunks from one continuing key stream and
 * accepted only if each 128-byte block matches its CRC8 byte.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;

namespace MelleLor
{
    public partial class Form1 : Form
    {
        #region SearchLogic

        /// <summary>
        /// Marks or steps through matches in the first two columns. A new, non-empty text, or
        /// rebuild set to true, rebuilds found_indexes and greys out the cells that do not match.
        /// Repeating the same text moves the selection to the next match after the current
        /// selection, and wraps to the first match once past the last. Empty text restores the
        /// default item style and leaves no matches. Everything runs through Invoke, so calls from
        /// worker threads reach the list on the UI thread.
        /// </summary>
        private void Search(string text, bool rebuild)
        {
            MethodInvoker method = new MethodInvoker(() =>
            {
                // The lowered text is only used for comparing with text_to_search and for storing
                // it; the cell tests below ignore case on their own through
                // CurrentCultureIgnoreCase.
                text = text.ToLower();
                // A forced rebuild with empty text also lands here: every cell then takes the else
                // branches below and turns black, and found_indexes stays empty.
                if ((text_to_search != text && text != "") || rebuild)
                {
                    found_indexes = new List<int[]>();

                    // Reset for every row, so a row that matches in both columns gets one entry in
                    // found_indexes, not two.
                    bool is_already_found = false;

                    for (var n = 0; n < GetItemsCount(); n++)
                    {
                        is_already_found = false;
                        // Rows are scanned in ascending order, so found_indexes comes out sorted
                        // by row; the stepping branch below depends on that order when it looks
                        // for the first match below the current selection.
                        if (mainList.Items[n].SubItems[0].Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) != -1 && GetItemsCount() > 0 && text != "")
                        {
                            int[] match = new int[2];
                            match[0] = n;
                            match[1] = 0;

                            // The item's own back colour is copied onto the cells because, once
                            // item style is switched off for the subitems, each cell is painted
                            // with its own colours instead.
                            var def_back_color = mainList.Items[n].BackColor;

                            // Without this the subitems take the item's colours, and the per-cell
                            // black and grey text set below would not show.
                            mainList.Items[n].UseItemStyleForSubItems = false;

                            mainList.Items[n].SubItems[0].ForeColor = Color.Black;

                            mainList.Items[n].SubItems[0].BackColor = def_back_color;
                            mainList.Items[n].SubItems[1].BackColor = def_back_color;
                            mainList.Items[n].SubItems[2].BackColor = def_back_color;

                            found_indexes.Add(match);

                            is_already_found = true;

                            // Only the first match found while first_search is set clears the
                            // selection and restarts stepping at the first entry; later matches in
                            // the same scan leave both alone.
                            if (first_search)
                            {
                                mainList.SelectedIndices.Clear();
                                last_search_index = 0;
                                first_search = false;
                            }
                        }
                        else
                        {
                            if (text == "")
                            {
                                mainList.Items[n].SubItems[0].ForeColor = Color.Black;
                            }
                            else
                            {
                                // While a search is active, non-matching text in column 0 is drawn
                                // with RGB 192,192,192; empty text returns it to black.
                                mainList.Items[n].SubItems[0].ForeColor = Color.FromArgb(
                                0,
                                192,
                                192,
                                192);
                            }

                        }

                        // Column 1 is tested on its own. Example: if row 4 matches in both
                        // columns, column 0 already added {4,0}, so {4,1} is skipped and the row
                        // appears once; if only column 1 matches, the entry is {4,1}.
                        if (mainList.Items[n].SubItems[1].Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) != -1 && GetItemsCount() > 0 && text != "")
                        {
                            int[] match = new int[2];
                            match[0] = n;
                            match[1] = 1;

                            var def_back_color = mainList.Items[n].BackColor;

                            mainList.Items[n].UseItemStyleForSubItems = false;

                            mainList.Items[n].SubItems[1].ForeColor = Color.Black;

                            mainList.Items[n].SubItems[1].BackColor = def_back_color;
                            mainList.Items[n].SubItems[2].BackColor = def_back_color;

                            if (!is_already_found)
                            {
                                found_indexes.Add(match);
                            }

                            if (first_search)
                            {
                                mainList.SelectedIndices.Clear();
                                last_search_index = 0;
                                first_search = false;
                            }
                        }
                        else
                        {
                            if (text == "")
                            {
                                mainList.Items[n].SubItems[1].ForeColor = Color.Black;
                            }
                            else
                            {
                                mainList.Items[n].SubItems[1].ForeColor = Color.FromArgb(
                                0,
                                192,
                                192,
                                192);
                            }
                        }
                    }
                    // The lowered text is stored, so the same text typed with capitals is
                    // recognised next time and steps to the next match.
                    text_to_search = text;
                }
                else
                {
                    // Empty text without a forced rebuild comes here: the stored text and the
                    // matches are cleared, and each item goes back to drawing its cells in its own
                    // style with black text.
                    if (text == "")
                    {
                        text_to_search = "";
                        found_indexes = new List<int[]>();
                        for (int i = 0; i < GetItemsCount(); i++)
                        {
                            mainList.Items[i].UseItemStyleForSubItems = true;
                            mainList.Items[i].ForeColor = Color.Black;
                        }
                    }
                    else
                    {
                        // skipped_count counts matches skipped in this call. Once it reaches the
                        // total, or the index runs past the end, the search wraps around.
                        var skipped_count = 0;
                        // Steps from last_search_index, which keeps its value between calls.
                        // Example with matches at rows 2, 5 and 9, row 5 selected and
                        // last_search_index 1: entry 1 (row 5) is not below the selection, so the
                        // index moves to 2; row 9 is, so it is selected and the loop stops with
                        // the index still 2.
                        while (last_search_index < found_indexes.Count)
                        {
                            // With no selection, the entry at last_search_index is selected as it
                            // stands.
                            if (mainList.SelectedIndices.Count == 0)
                            {
                                last_search_item_index = found_indexes[last_search_index][0];
                                mainList.EnsureVisible(last_search_item_index);
                                mainList.Items[last_search_item_index].Selected = true;
                                mainList.Select();
                                break;
                            }

                            // The index is not advanced on a hit, so the next call first meets
                            // this same entry, finds it equal to the selection and moves past it.
                            if (found_indexes[last_search_index][0] > mainList.SelectedIndices[0])
                            {
                                last_search_item_index = found_indexes[last_search_index][0];
                                mainList.EnsureVisible(last_search_item_index);

                                mainList.SelectedIndices.Clear();
                                mainList.Items[last_search_item_index].Selected = true;
                                mainList.Select();
                                break;
                            }

                            last_search_index++;
                            skipped_count++;
                        }
                        // Continuing the example: with row 9 selected, the next call moves the
                        // index to 3, which is past the last entry, so this wrap selects row 2.
                        if (skipped_count >= found_indexes.Count || last_search_index >= found_indexes.Count)
                        {
                            if (found_indexes.Count > 0)
                            {
                                // The index ends at 1 after the first match is selected, so the
                                // next step begins at the second entry; in the example that
                                // selects row 5.
                                last_search_index = 0;

                                last_search_item_index = found_indexes[last_search_index][0];
                                last_search_index++;

                                mainList.EnsureVisible(last_search_item_index);

                                mainList.SelectedIndices.Clear();
                                mainList.Items[last_search_item_index].Selected = true;
                            }

                            // Runs after a wrap even when there are no matches at all.
                            SelectMainList();
                        }
                    }
                }
                mainList.Refresh();
                searchBox.Refresh();
            });
            // Invoke blocks until the UI thread has run the whole search, so found_indexes is
            // complete when Search returns; searchBox_TextChanged reads its count right after the
            // call.
            Invoke(method);
        }

        /// <summary>
        /// The button passes the box text unchanged, so pressing it again with the same text steps
        /// to the next match instead of rebuilding.
        /// </summary>
        private void searchBox_ButtonClick(object sender, EventArgs e)
        {
            Search(searchBox.Text, false);
        }

        private void найтиToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Menu variant of the search button; it does nothing while the box is empty or
            // disabled.
            if (searchBox.Text.Length != 0 && searchBox.Enabled == true)
            {
                Search(searchBox.Text, false);
            }
        }
        private void найтиToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Moves focus to the search box with its text selected, so typing replaces the old
            // search text.
            if (searchBox.Enabled == true)
            {
                searchBox.SelectAll();
                searchBox.Focus();
            }
        }

        #endregion

        /// <summary>
        /// Removes duplicate numbers. Rows are compared by TrimPN of column 0, its last 10 digits.
        /// After a descending sort, equal numbers sit next to each other. In each equal pair, one
        /// row is checked, and the checked rows are removed afterwards. An undo step is pushed only
        /// when something was removed.
        /// </summary>
        private void найтиToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int removed_count = 0;
            // is_adding stays true for the whole pass and is cleared at the end, also when the
            // list is empty.
            is_adding = true;
            if (GetItemsCount() > 0)
            {
                List<LItem> rows = new List<LItem>();
                for (int i = 0; i < GetItemsCount(); i++)
                {
                    // Index keeps each row's position in mainList, because the sort below reorders
                    // rows and the check marks must land on the original items. Items[i].Text is
                    // the same text as column 0.
                    rows.Add(new LItem() { Name = mainList.Items[i].SubItems[1].Text, TrimmedNumber = TrimPN(mainList.Items[i].Text), PhoneNumber = mainList.Items[i].Text, Index = i });
                }
                // Comparing b with a reverses LItem's own order, which gives the descending sort.
                rows.Sort(delegate (LItem a, LItem b) { return b.CompareTo(a); });
                // rows has at least one element here, since the list was checked to be non-empty.
                string prev_number = rows[0].TrimmedNumber;

                // All existing check marks are cleared first, so only the rows marked as
                // duplicates below are removed.
                for (int i = 0; i < GetItemsCount(); i++)
                {
                    mainList.Items[i].Checked = false;
                }
                // Example: if TrimPN gives "0123456789" for both "000123456789" (12 characters)
                // and "0123456789" (10 characters), then when the 10-character row comes second it
                // is marked itself, and when the 12-character row comes second the row before it
                // is marked.
                for (int i = 1; i < GetItemsCount(); i++)
                {
                    if (rows[i].TrimmedNumber == prev_number)
                    {
                        // When the compared full text is no longer than the 10-digit key, the
                        // current row is the one marked. Otherwise the earlier row of the pair is
                        // marked. Either way prev_number keeps the same key, so a third equal row
                        // is compared against it too.
                        if (rows[i].PhoneNumber.Length <= prev_number.Length)
                        {
                            rows[i].TrimmedNumber = "";
                            mainList.Items[rows[i].Index].Checked = true;
                            removed_count++;
                        }
                        else
                        {
                            rows[i - 1].TrimmedNumber = "";
                            mainList.Items[rows[i - 1].Index].Checked = true;
                            removed_count++;
                        }
                        continue;
                    }
                    prev_number = rows[i].TrimmedNumber;
                }

                mainList.BeginUpdate();

                // Goes from the last row up, so each removal leaves the rows still to be read
                // where they were.
                for (int i = GetItemsCount() - 1; i >= 0; i--)
                {
                    // Checked is read back from the list itself, so the marks set above decide
                    // which rows go.
                    if (mainList.Items[i].Checked) RemoveItem(i);
                }


                mainList.EndUpdate();

                rows.Clear();

                // The undo snapshot is pushed only after the removals, with index -1, which
                // undoButton_Click and redoButton_Click treat as selecting the first row.
                if (removed_count > 0)
                {
                    LogUpdate(-1, -1, "Завершено. Удалено " + removed_count + " дубликатов!", false);
                    PushUndoRedo(mainList.Items, -1);
                    is_editing = true;
                }
                else
                {
                    LogUpdate(-1, -1, "Дубликатов не обнаружено!", false, true);
                }

            }

            is_adding = false;
            // RefreshBehavior runs whether or not anything was removed, after is_adding has been
            // cleared.
            RefreshBehavior();
        }

        private void RemoveSelectedItem()
        {
            // Removes only the first selected row, then selects a neighbour. Example with five
            // rows: removing row 4 leaves four, so the new last row 3 is selected; removing row 2
            // selects row 1; removing row 0 selects the new row 0.
            if (mainList.SelectedItems.Count > 0)
            {
                // The index is saved before removal because SelectedIndices changes once the row
                // is gone.
                int sel_ind = mainList.SelectedIndices[0];
                RemoveItem(mainList.SelectedIndices[0]);
                is_editing = true;
                RefreshBehavior();

                if (GetItemsCount() != 0)
                {
                    if (GetItemsCount() <= sel_ind)
                    {
                        mainList.Items[GetItemsCount() - 1].EnsureVisible();
                        mainList.Items[GetItemsCount() - 1].Selected = true;
                    }
                    else
                    {
                        if (sel_ind == 0)
                        {
                            mainList.Items[0].EnsureVisible();
                            mainList.Items[0].Selected = true;
                        }
                        else
                        {
                            mainList.Items[sel_ind - 1].EnsureVisible();
                            mainList.Items[sel_ind - 1].Selected = true;
                        }
                    }

                }

                // The undo step is pushed after the removal with the removed row's index, so
                // restoring it selects that position when the list is long enough.
                PushUndoRedo(mainList.Items, sel_ind);
            }
        }

       private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // Shortcuts are ignored entirely while the device is read or written. F12 adds an
            // item; Enter, Delete, Space and every Ctrl shortcut except Ctrl+F act only while the
            // list has focus. SuppressKeyPress keeps a handled key from raising a KeyPress event
            // afterwards.
            if (!IsReading && !IsWriting)
            {
                if (e.KeyCode == Keys.F12)
                {
                    ProcessAddItemToList();
                    e.SuppressKeyPress = true;
                }
                else
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        if (mainList.Focused == true)
                        {
                            ChangeItem();
                            e.SuppressKeyPress = true;
                        }
                    }
                    else
                    {
                        if (e.KeyCode == Keys.Delete)
                        {
                            if (mainList.Focused == true)
                            {
                                // Delete removes the checked rows, not the selected one.
                                RemoveCheckedItems();
                                e.SuppressKeyPress = true;
                            }
                        }
                        else
                        {
                            if (e.KeyCode == Keys.Space)
                            {
                                if (mainList.Focused == true)
                                {
                                    // Space is explicitly let through to the list.
                                    e.SuppressKeyPress = false;
                                }
                            }
                            else
                            {
                                if (e.Control == true)
                                {
                                    if (e.KeyCode == Keys.V)
                                    {
                                        if (mainList.Focused == true)
                                        {
                                            // Menu states are recomputed first, so each shortcut
                                            // follows the same enabled rules as its context-menu
                                            // item.
                                            RefreshContextMenu();
                                            if (pasteMenu.Enabled == true)
                                            {
                                                pasteMenu.PerformClick();
                                            }
                                            e.SuppressKeyPress = true;
                                        }
                                    }
                                    else if (e.KeyCode == Keys.C)
                                    {
                                        if (mainList.Focused == true)
                                        {
                                            RefreshContextMenu();
                                            if (copyMenu.Enabled == true)
                                            {
                                                copyMenu.PerformClick();
                                            }
                                            e.SuppressKeyPress = true;
                                        }
                                    }
                                    else
                                    {

                                        if (e.KeyCode == Keys.X)
                                        {
                                            if (mainList.Focused == true)
                                            {
                                                RefreshContextMenu();
                                                if (cutMenu.Enabled == true)
                                                {
                                                    cutMenu.PerformClick();
                                                }
                                                e.SuppressKeyPress = true;
                                            }
                                        }
                                        else
                                        {
                                            if (e.KeyCode == Keys.A)
                                            {
                                                if (mainList.Focused == true)
                                                {
                                                    RefreshContextMenu();
                                                    if (checkAllMenu.Enabled == true)
                                                    {
                                                        checkAllMenu.PerformClick();
                                                    }
                                                    e.SuppressKeyPress = true;
                                                }
                                            }
                                            else
                                            {
                                                if (e.KeyCode == Keys.D)
                                                {
                                                    if (mainList.Focused == true)
                                                    {
                                                        RefreshContextMenu();

                                                        if (removeDupsMenu.Enabled == true)
                                                        {
                                                            removeDupsMenu.PerformClick();
                                                        }
                                                        e.SuppressKeyPress = true;
                                                    }
                                                }
                                                else if (e.KeyCode == Keys.Z)
                                                {
                                                    // Undo and redo go through the toolbar buttons and
                                                    // do not suppress the key.
                                                    if (mainList.Focused == true && undoRedo.CanUndo == true)
                                                    {
                                                        undoButton.PerformClick();
                                                    }
                                                }
                                                else if (e.KeyCode == Keys.Y)
                                                {
                                                    if (mainList.Focused == true && undoRedo.CanRedo == true)
                                                    {
                                                        redoButton.PerformClick();
                                                    }
                                                }
                                                else if (e.KeyCode == Keys.F)
                                                {
                                                    // Ctrl+F works whichever control has focus.
                                                    searchBox.Focus();
                                                    searchBox.SelectAll();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void mainList_DragEnter(object sender, DragEventArgs e)
        {
            // Starts from no drop effect, so anything not accepted below is refused. One file is
            // accepted while no reading or writing runs and the open button is enabled: .xlsx or
            // .txt when excel_app exists, only .txt otherwise. The extension comparison is exact,
            // so upper-case extensions are refused.
            e.Effect = DragDropEffects.None;
            if (!IsWriting && !IsReading && openButton.Enabled == true)
            {
                string[] droppedFilePaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                if (droppedFilePaths != null)
                {
                    if (droppedFilePaths.Length == 1)
                    {
                        if (excel_app != null)
                        {
                            if (Path.GetExtension(droppedFilePaths[0]) == ".xlsx" || Path.GetExtension(droppedFilePaths[0]) == ".txt")
                            {
                                e.Effect = DragDropEffects.All;
                                RefreshActionLabel(Path.GetFileName(droppedFilePaths[0]) + "...");
                            }
                        }
                        else
                        {
                            if (Path.GetExtension(droppedFilePaths[0]) == ".txt")
                            {
                                e.Effect = DragDropEffects.All;
                                RefreshActionLabel(Path.GetFileName(droppedFilePaths[0]) + "...");
                            }
                        }
                    }
                    else
                    {
                        RefreshActionLabel("Более 2-х файлов!");
                        e.Effect = DragDropEffects.None;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        private void mainList_DragDrop(object sender, DragEventArgs e)
        {

            // Windows Forms raises DragDrop only when DragEnter left an effect other than None, so
            // the first path is the single file accepted there.
            string[] droppedFilePaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            ImportDocument(false, droppedFilePaths[0]);
        }

        private void очиститьToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
        }

        private void скопироватьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on empty text or when the clipboard is held elsewhere;
            // either failure is dropped without a message.
            try
            {
                Clipboard.SetText(richTextBox1.Text, TextDataFormat.UnicodeText);
            }
            catch
            {

            }
        }

        private void undoButton_Click(object sender, EventArgs e)
        {
            // undoRedo steps back, and the list is rebuilt from the snapshot GetLastOperation then
            // returns. Index -1 selects row 0, and a non-negative index inside the restored list
            // selects that row. Any exception in the selection block skips setting is_editing.
            if (undoRedo.CanUndo)
            {
                undoRedo.Undo();
                // The list is cleared before the snapshot is checked, so a null snapshot leaves
                // the list empty.
                ClearItems();

                UndoRedo.UndoRedoItem item = undoRedo.GetLastOperation();

                if (item != null)
                {
                    AddItemsRange(item.item);
                    try
                    {
                        if (GetItemsCount() > item.Index)
                        {
                            if (item.Index != -1)
                            {
                                if (item.Index >= 0)
                                {
                                    mainList.Items[item.Index].Selected = true;
                                    mainList.Items[item.Index].EnsureVisible();
                                    mainList.Select();
                                }
                            }
                            else
                            {
                                mainList.Items[0].Selected = true;
                                mainList.Items[0].EnsureVisible();
                                mainList.Select();
                            }
                        }
                        is_editing = true;
                    }
                    catch
                    {
                    }

                }
                RefreshBehavior();
                SelectMainList();
            }

        }

        private void redoButton_Click(object sender, EventArgs e)
        {
            // Mirrors undoButton_Click after stepping undoRedo forward, with the same rebuild and
            // selection rules.
            if (undoRedo.CanRedo)
            {
                undoRedo.Redo();
                ClearItems();

                UndoRedo.UndoRedoItem item = undoRedo.GetLastOperation();

                if (item != null)
                {
                    AddItemsRange(item.item);
                    try
                    {
                        if (GetItemsCount() > item.Index)
                        {
                            if (item.Index != -1)
                            {
                                if (item.Index >= 0)
                                {
                                    mainList.Items[item.Index].Selected = true;
                                    mainList.Items[item.Index].EnsureVisible();
                                    mainList.Select();
                                }
                            }
                            else
                            {
                                mainList.Items[0].Selected = true;
                                mainList.Items[0].EnsureVisible();
                                mainList.Select();
                            }
                        }
                        is_editing = true;
                    }
                    catch
                    {
                    }
                }
                RefreshBehavior();
                SelectMainList();
            }
        }

        private void deleteButton_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click on the button runs the same action as a left click.
            if (e.Button == MouseButtons.Right)
            {
                deleteButton.PerformClick();
            }
        }

        private void uploadButton_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click runs the upload just like a left click.
            if (e.Button == MouseButtons.Right)
            {
                uploadButton.PerformClick();
            }
        }

        private void ussdTB_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void refreshMenuTimer_Tick(object sender, EventArgs e)
        {
            // Recomputes the context-menu states on every tick; the Ctrl shortcuts in
            // Form1_KeyDown also read those states.
            RefreshContextMenu();
        }

        private void passwordTB_KeyDown_1(object sender, KeyEventArgs e)
        {

        }

        private void ReAuthentificate()
        {
            // Runs authMenu's click on the UI thread, so timers and other threads can start
            // authentication the same way the menu does.
            MethodInvoker method = new MethodInvoker(() =>
            {
                authMenu.PerformClick();
            });
            Invoke(method);
        }

        private void authMenu_Click(object sender, EventArgs e)
        {
            // Authentication runs only while the window is active. Otherwise can_auth is set and
            // reAuthTimer started; reAuthTimer_Tick and Form1_Activated keep the retry going until
            // the window is active, when this handler clears can_auth. Results other than AuthOK
            // and AuthWrong are not logged.
            if (is_activated)
            {
                can_auth = false;
                RC4000_AuthResult res = Authentificate();
                if (res == RC4000_AuthResult.AuthOK)
                {
                    LogUpdate(-1, -1, "Пароль правильный");
                }
                else
                {
                    if (res == RC4000_AuthResult.AuthWrong)
                    {
                        LogUpdate(-1, -1, "Пароль неправильный", false, true);
                    }
                }

            }
            else
            {
                can_auth = true;
                reAuthTimer.Enabled = true;
                reAuthTimer.Start();
            }
        }

        private void authTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer stops itself before re-authenticating, so each tick gives one
            // attempt.
            authTimer.Stop();
            authTimer.Enabled = false;
            ReAuthentificate();
        }

        private void подключениеToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void ReadRegSettings()
        {
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            
            // The first connection attempt starts once the window has been shown.
            Reconnect();
        }

        private void reconnectTimer_Tick(object sender, EventArgs e)
        {
            // ComAvailable is read before Disconnect runs, and the port is reopened at 115200 baud
            // only if it had been available; otherwise com_name is cleared. The port name is taken
            // from devsel_form on each tick. A failed Open leaves ComAvailable false and skips
            // authentication.
            bool was_com_ok = ComAvailable;
            reconnectTimer.Stop();
            reconnectTimer.Enabled = false;

            Disconnect();
            com_name = devsel_form.com_name;

            if (was_com_ok == true)
            {
                sp.PortName = com_name;
                sp.BaudRate = 115200;
                try
                {
                    sp.Open();
                    ComAvailable = true;
                }
                catch
                {
                    ComAvailable = false;
                }
            }
            else
            {
                com_name = "";
            }

            if (ComAvailable == true)
            {
                RC4000_AuthResult res = Authentificate();
                if (res == RC4000_AuthResult.AuthOK)
                {
                    LogUpdate(-1, -1, "Пароль правильный");
                }
                else
                {
                    if (res == RC4000_AuthResult.AuthWrong)
                    {
                        LogUpdate(-1, -1, "Пароль неправильный", false, true);
                        StartSynchronization(false);
                    }
                }
            }
        }

        private void StartSynchronization(bool reading)
        {
            // Syncing can happen only while first_start is true, and the flag is cleared at the
            // end of every call, so later calls return without syncing even when the checks
            // failed. Paths and IMEIs from the settings are paired by position; each path whose
            // IMEI equals current_imei is imported, and with reading true the upload button is
            // clicked after each import. imeis must be at least as long as paths.
            if (ComAvailable && IsAuthentificated && first_start)
            {
                ApplicationSettings sett = new ApplicationSettings();
                if (sett.GetAutoSync())
                {
                    string[] paths = sett.GetAutoSyncPaths();
                    string[] imeis = sett.GetAutoSyncIMEIs();

                    if (paths != null)
                    {
                        for (int i = 0; i < paths.Length; i++)
                        {
                            if (imeis[i] == current_imei)
                            {
                                is_editing = false;
                                ImportDocument(false, paths[i]);
                                LogUpdate(-1, -1, "Синхронизация списка " + Path.GetFileName(paths[i]) + "...");
                                if (reading == true)
                                {
                                    uploadButton.PerformClick();
                                }
                            }
                        }
                    }
                }
            }
            first_start = false;
        }

        private void reAuthTimer_Tick(object sender, EventArgs e)
        {
            // Retries until the window is active: while inactive the timer is restarted, and once
            // active one authentication runs and the timer stops.
            if (is_activated == true)
            {
                ReAuthentificate();
                reAuthTimer.Stop();
            }
            else
            {
                reAuthTimer.Start();
            }
        }

        private void Form1_Leave(object sender, EventArgs e)
        {
        }

        private void Form1_Enter(object sender, EventArgs e)
        {
        }

        private void Form1_Activated(object sender, EventArgs e)
        {
            // Activation resumes a pending retry when can_auth was set while the window was
            // inactive, and is_activated lets authMenu_Click authenticate at once.
            if (can_auth == true)
            {
                reAuthTimer.Start();
            }
            is_activated = true;
        }

        private void Form1_Deactivate(object sender, EventArgs e)
        {
            is_activated = false;
        }

        /// <summary>
        /// The upgrade form needs the port, so an open port is closed first and reopened after the
        /// form shows. The sleeps give the port time to be released and taken back. A bad checksum,
        /// or a file that can't be read or is too short, stops the upgrade before the port is
        /// touched.
        /// </summary>
        private void firmwareUpgradeMenu_Click(object sender, EventArgs e)
        {
            // Clearing FileName keeps the previous file from being offered again.
            firmDialog.FileName = "";
            if (firmDialog.ShowDialog() == DialogResult.OK)
            {
                firm_data data = new firm_data();
                try
                {
                    // ReadFirmwareFile also stores the raw file bytes in firm_file; those bytes,
                    // with the decrypted CRC table, are what the upgrade form receives.
                    data = ReadFirmwareFile(firmDialog.FileName);
                }
                catch
                {
                    // An unreadable or short file is damaged too: hex stays null.
                }
                if (data.hex == null)
                {
                    MessageBox.Show("Файл " + firmDialog.FileName + " поврежден!");
                    return;
                }
                // With the port open, the form gets com_name; otherwise SelectComPort must pick a
                // port first, the form gets sp.PortName, and authentication is requested again
                // after the upgrade.
                if (ComAvailable == true)
                {
                    sp.Close();
                    Thread.Sleep(200);

                    FirmwareUpgradeForm form = new FirmwareUpgradeForm(com_name, firm_file, data.crc);
                    form.ShowDialog();
                    Thread.Sleep(200);
                    sp.Open();
                }
                else
                {
                    if (SelectComPort())
                    {
                        FirmwareUpgradeForm form = new FirmwareUpgradeForm(sp.PortName, firm_file, data.crc);
                        form.ShowDialog();
                        ReAuthentificate();
                    }
                }
            }
        }

        private void исходящийВызовToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The port is closed before the call dialog gets sp and reopened after the dialog
            // closes; the sleeps space out the close and the reopen. Nothing happens without an
            // available port.
            if (ComAvailable == true)
            {
                sp.Close();
                Thread.Sleep(100);
                MakeCallForm form = new MakeCallForm(sp);
                form.ShowDialog();
                Thread.Sleep(50);
                sp.Open();
            }
        }

        private void callThisMenu_Click(object sender, EventArgs e)
        {
            // Same as the plain call dialog, preset with the phone number column of the first
            // selected row, so a row must be selected.
            if (ComAvailable == true)
            {
                sp.Close();
                Thread.Sleep(100);
                MakeCallForm form = new MakeCallForm(sp, mainList.SelectedItems[0].SubItems[(int)Columns.PHONE_NUMBER].Text);
                form.ShowDialog();
                Thread.Sleep(50);
                sp.Open();
            }
        }

        private void sendSMSMenu_Click(object sender, EventArgs e)
        {
            // Same close, dialog, reopen pattern as the call dialogs, for SMS.
            if (ComAvailable == true)
            {
                sp.Close();
                Thread.Sleep(100);
                SendSMSForm form = new SendSMSForm(sp);
                form.ShowDialog();
                Thread.Sleep(50);
                sp.Open();
            }
        }

        private void отправитьSMSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SMS dialog preset with the phone number of the first selected row, which must exist.
            if (ComAvailable == true)
            {
                sp.Close();
                Thread.Sleep(100);
                SendSMSForm form = new SendSMSForm(sp, mainList.SelectedItems[0].SubItems[(int)Columns.PHONE_NUMBER].Text);
                form.ShowDialog();
                Thread.Sleep(50);
                sp.Open();
            }
        }

        private void richTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void настройкаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The settings form is given current_imei.
            SettingsForm form = new SettingsForm(current_imei);
            form.ShowDialog();
        }

        private void threadTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: stops itself, aborts backPnExchangeThread and blocks the UI thread in Join
            // until that thread has ended.
            threadTimer.Enabled = false;
            threadTimer.Stop();
            backPnExchangeThread.Abort();
            backPnExchangeThread.Join();
        }

        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            // Each text change runs Search, and a changed text rebuilds the matches. If the
            // selected row is already a match it stays selected; otherwise the first match is
            // selected and scrolled into view, and focus returns to the search box so typing can
            // go on.
            Search(searchBox.Text, false);
            matchesStatus.Text = "Совпадений: " + found_indexes.Count.ToString();
            if (found_indexes.Count == 0)
            {
                // With no matches, nothing is left selected.
                mainList.SelectedIndices.Clear();
                return;
            }
            if (mainList.SelectedIndices.Count > 0)
            {
                for (int i = 0; i < found_indexes.Count; i++)
                {
                    if (mainList.SelectedIndices[0] == found_indexes[i][0])
                    {
                        return;
                    }
                }
            }
            if (found_indexes.Count > 0)
            {
                mainList.Items[found_indexes[0][0]].Selected = true;
                mainList.EnsureVisible(found_indexes[0][0]);
                mainList.Items[found_indexes[0][0]].EnsureVisible();
                searchBox.Focus();
            }
        }

        private byte CRC8_Calc(byte data, byte crc)
        {
            // Processes the eight bits of data lowest first: when the low bit of crc XOR data is
            // 1, crc is XORed with CRC8POLY, shifted right and given a top bit of 1; otherwise it
            // is only shifted right. The result is fed back as crc for the next byte.
            byte i = 8;
            do
            {
                byte DataCRCLSB = (byte)((crc ^ data) & 0x01);
                if (DataCRCLSB == 1)
                {
                    crc ^= CRC8POLY;
                }
                crc = (byte)((crc >> 1) & 0x7F);
                if (DataCRCLSB == 1)
                {
                    crc |= 0x80;
                }
                data >>= 1;
                i--;
            } while (i > 0);

            return (crc);
        }

        public unsafe void swap_byte(byte* x, byte* y)
        {
            // Exchanges two bytes through pointers; prepare_key and rc4 use it on entries of the
            // key state.
            byte z = *x;
            *x = *y;
            *y = z;
        }

        /// <summary>
        /// RC4 key schedule: fills the key's state from the key_data bytes.
        /// </summary>
        unsafe void prepare_key(byte[] key_data, int key_data_len, rc4_key* key)
        {
            // index2 is a byte, so its sum wraps modulo 256 and always stays a valid state index;
            // index1 cycles through the key bytes, running 0 to 31 eight times over the 256 steps
            // with a 32-byte key.
            byte index1 = 0;
            byte index2 = 0;
            byte* state = key->state;
            for (int counter = 0; counter < 256; counter++)
                state[counter] = (byte)counter;
            // x and y start at 0 so rc4 begins with the first byte of the key stream.
            key->x = 0;
            key->y = 0;
            for (int counter = 0; counter < 256; counter++)
            {
                index2 = (byte)(key_data[index1] + state[counter] + index2);
                swap_byte(&state[counter], &state[index2]);
                index1 = (byte)((index1 + 1) % key_data_len);
            }
        }

        /// <summary>
        /// RC4 stream: XORs the first buffer_len bytes of buffer in place, carrying the key's
        /// state on, and returns the same buffer.
        /// </summary>
        unsafe byte[] rc4(byte[] buffer, int buffer_len, rc4_key* key)
        {
            byte x = key->x;
            byte y = key->y;
            byte* state = key->state;
            for (int counter = 0; counter < buffer_len; counter++)
            {
                x = (byte)(x + 1);
                y = (byte)(state[x] + y);
                swap_byte(&state[x], &state[y]);
                byte xorIndex = (byte)(state[x] + state[y]);
                buffer[counter] ^= state[xorIndex];
            }
            // Storing x and y back lets the next call carry on the same key stream;
            // ReadFirmwareFile depends on this across its three chunks. Encrypting and decrypting
            // are the same XOR.
            key->x = x;
            key->y = y;
            return buffer;
        }

        private byte CalculateCRC8ToPart(byte[] buffer, int start, int length)
        {
            // Resets the shared field crc8 to 0, so each block's CRC is independent of earlier
            // blocks; the field holds the last block's value afterwards.
            crc8 = 0;
            for (int i = 0; i < length; i++)
            {
                crc8 = CRC8_Calc(buffer[i + start], crc8);
            }
            return crc8;
        }

        private byte Str2ToHex(char str1, char str2)
        {
            // Two hex characters become one byte, the first as the high nibble. Example: 'A','F'
            // gives (10 << 4) | 15 = 0xAF, and '3','C' gives 0x3C. Only digits and upper-case
            // letters give these values.
            byte out_byte = 0;
            if (str1 >= 'A') out_byte = (byte)(((str1 - 'A') + 10) << 4);
            else out_byte = (byte)(((str1 - '0')) << 4);

            if (str2 >= 'A') out_byte |= (byte)((str2 - 'A') + 10);
            else out_byte |= (byte)((str2 - '0'));

            return out_byte;
        }

        private byte[] StrHexToBinArray(string str)
        {
            // Reads a line that begins with ':' as hex pairs. The first pass counts pairs,
            // rounding an odd count up, and the buffer is one byte longer, so its last byte stays
            // 0. Example: ":10AB" gives 0x10, 0xAB, 0x00. Text without a leading colon yields one
            // zero byte; an empty string throws on str[0].
            byte c = 0;
            byte i = 0;
            byte out_array_len = 0;

            if (str[i] == ':')
            {
                i++;
                for (; i < str.Length; i++)
                {
                    if ((c & 0x1) == 0) out_array_len++;
                    c++;
                }
            }

            byte[] buffer = new byte[out_array_len + 1];
            c = 1;
            i = 0;
            int buf_i = 0;
            if (str[i] == ':')
            {
                i++;
                for (; i < str.Length; i++)
                {

                    // Odd positions after the colon set the high nibble, even ones add the low
                    // nibble and move on; with ":1AB" the trailing 'B' leaves 0xB0 in the second
                    // byte.
                    if ((c & 0x1) != 0)
                    {
                        if (str[i] >= 'A') buffer[buf_i] = (byte)((((str[i] - 'A') + 10) << 4) & 0xF0);
                        else buffer[buf_i] = (byte)(((str[i] - '0')) << 4 & 0xF0);
                    }
                    else
                    {
                        if (str[i] >= 'A') buffer[buf_i] |= (byte)(((str[i] - 'A') + 10) & 0x0F);
                        else buffer[buf_i] |= (byte)(((str[i] - '0')) & 0x0F);
                        buf_i++;
                    }
                    c++;
                }
            }
            return buffer;
        }

        unsafe firm_data ReadFirmwareFile(string path)
        {
            // The file is split at fixed offsets: bytes 0 to 1023 and the run from 1152 form the
            // 60928-byte image, bytes 1024 to 1055 are the RC4 key, and 477 bytes from 61056 are
            // the CRC table. The offsets fit only a 61533-byte file (1024 + 128 + 59904 + 477);
            // any other length makes a copy throw, which the caller treats as a damaged file.
            rc4_key key;
            firm_data data = new firm_data();
            byte[] buffer = File.ReadAllBytes(path);
            // firm_file keeps the raw, still encrypted file bytes.
            firm_file = buffer;
            byte[] firm = new byte[60928];
            byte[] tmp_buf = new byte[128];
            byte[] seed_buf = new byte[32];
            byte[] crc_enc = new byte[477];
            for (int i = 0; i < 32; i++)
            {
                seed_buf[i] = buffer[1024 + i];
            }
            // One key is prepared, then three rc4 calls run in file order: first 1024 bytes,
            // middle run, CRC table. The key stream continues between them, so that order must be
            // kept.
            prepare_key(seed_buf, 32, &key);
            int cur = 0;
            tmp_buf = new byte[1024];
            Array.Copy(buffer, 0, tmp_buf, 0, 1024);
            tmp_buf = rc4(tmp_buf, tmp_buf.Length, &key);
            Array.Copy(tmp_buf, 0, firm, cur, tmp_buf.Length);
            tmp_buf = new byte[buffer.Length - crc_enc.Length - 128 - 1024];
            Array.Copy(buffer, 1152, tmp_buf, 0, buffer.Length - crc_enc.Length - 128 - 1024);
            tmp_buf = rc4(tmp_buf, tmp_buf.Length, &key);
            Array.Copy(tmp_buf, 0, firm, 1024, tmp_buf.Length);
            Array.Copy(buffer, 61056, crc_enc, 0, crc_enc.Length);
            crc_enc = rc4(crc_enc, crc_enc.Length, &key);
            cur = 0;
                
            // Each of the 476 blocks of 128 bytes (476 × 128 = 60928) is compared with one table
            // byte. When p reaches 8 it jumps to 9, so crc_enc[8] is never used: blocks 0 to 7 use
            // entries 0 to 7, and block k from 8 on uses entry k + 1, ending with block 475 and
            // entry 476.
            for (int p = 0; p < crc_enc.Length; p++)
            {
                if (p == 8)
                {
                    p = 9;
                }
                if (CalculateCRC8ToPart(firm, cur, 128) != crc_enc[p])
                {

                    // The first mismatch returns with hex null, which firmwareUpgradeMenu_Click
                    // checks for.
                    data.hex = null;
                    return data;
                }
                cur += 128;
            }
            data.hex = firm;
            data.seed = seed_buf;
            data.crc = crc_enc;

            return data;
        }

        private void mainList_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Letters, digits and punctuation typed in the focused list without Ctrl or Alt are
            // appended to the search box with the caret at the end; the resulting TextChanged runs
            // the search.
            if (Char.IsLetterOrDigit(e.KeyChar) || char.IsPunctuation(e.KeyChar))
            {
                if ((mainList.Focused == true) && searchBox.Enabled == true && !Control.ModifierKeys.HasFlag(Keys.Control) && !Control.ModifierKeys.HasFlag(Keys.Alt))
                {
                    searchBox.Text += e.KeyChar;
                    searchBox.Focus();
                    searchBox.SelectionStart = searchBox.Text.Length;
                    searchBox.SelectionLength = 0;
                }
            }
        }

        private void mainList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Sorting is refused while reading or writing. A new column sorts ascending, and
            // clicking the same column again flips the order; a new comparer with the column and
            // order is installed before each sort.
            if (IsWriting == false && IsReading == false)
            {
                if (e.Column != sortColumn)
                {
                    sortColumn = e.Column;
                    mainList.Sorting = SortOrder.Ascending;
                }
                else
                {
                    if (mainList.Sorting == SortOrder.Ascending)
                    {
                        mainList.Sorting = SortOrder.Descending;
                    }
                    else
                    {
                        mainList.Sorting = SortOrder.Ascending;
                    }
                }
                mainList.ListViewItemSorter = new ListViewItemComparer(e.Column, mainList.Sorting);
                mainList.BeginUpdate();
                mainList.Sort();
                mainList.EndUpdate();
            }
        }

        private void infoDeviceGroup_MouseHover(object sender, EventArgs e)
        {
            // While refreshInfoTimer runs, hovering sends nothing, which limits how often requests
            // go out. The three commands go out in one SendGTCmd call, separated by CRLF; a send
            // error shows a message and marks the port and authentication as lost. The group stays
            // disabled with a status text until the timer ticks.
            if (refreshInfoTimer.Enabled == false)
            {
                if (IsAuthentificated == true && IsReading == false && IsWriting == false)
                {
                    if (sp != null)
                    {
                        try
                        {
                            SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
                        }
                        catch
                        {
                            MessageBox.Show("Порт " + com_name + " недоступен!");
                            ComAvailable = false;
                            IsAuthentificated = false;
                        }
                    }
                    refreshInfoTimer.Enabled = true;
                    RefreshInfoGroupStatus("Обновление...", false);
                }
            }
        }
        private void refreshInfoTimer_Tick(object sender, EventArgs e)
        {
            // Re-enables the group only if authentication still holds.
            refreshInfoTimer.Enabled = false;
            if (IsAuthentificated == true)
            {
                RefreshInfoGroupStatus("Информация", true);
            }
            else
            {
                RefreshInfoGroupStatus("Информация", false);
            }

        }

        private void RefreshInfoGroupStatus(string text, bool enabled)
        {
            // Runs through Invoke, so it can be called from any thread.
            MethodInvoker method = new MethodInvoker(() =>
            {
                infoDeviceGroup.Text = text;
                infoDeviceGroup.Enabled = enabled;
            });
            Invoke(method);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
