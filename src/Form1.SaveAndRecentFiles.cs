/*
 * Saves the list to .xlsx or .txt files, keeps a recent-files list in the registry and the File
 * menu, and handles several list and password-box events. For .xlsx, PrepareAndSaveExcelDocument
 * fills the shared sampleWorkbook with a header row and the two list columns and calls
 * FormatExcelDocument. It then hands off to SaveExcelDocument, which writes a temporary file and
 * swaps it in. Excel work is bracketed by CreateExcelApplication and DestroyExcelApplication, with
 * the workbook closed in between. The export and new-list commands then record the path with
 * SaveLastPath, which reorders the stored list and rebuilds the menu entries that lastPathClick
 * opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using MetroFramework.Forms;
using Microsoft.Win32;

namespace MelleLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Gives the range's four outer edges a continuous black line; the dividing lines between
        /// cells inside the range are left untouched.
        /// </summary>
        void AllBorders(Excel.Borders _borders)
        {
            _borders[Excel.XlBordersIndex.xlEdgeLeft].LineStyle = Excel.XlLineStyle.xlContinuous;
            _borders[Excel.XlBordersIndex.xlEdgeRight].LineStyle = Excel.XlLineStyle.xlContinuous;
            _borders[Excel.XlBordersIndex.xlEdgeTop].LineStyle = Excel.XlLineStyle.xlContinuous;
            _borders[Excel.XlBordersIndex.xlEdgeBottom].LineStyle = Excel.XlLineStyle.xlContinuous;
            _borders.Color = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Writes the list to path; an empty path means "save over the current file", so the
        /// extension is taken from current_filename instead. Only ".xlsx" and ".txt" do anything;
        /// any other extension still logs the file as saved. A failed save is thrown on to the
        /// caller, once Excel is shut down.
        /// </summary>
        private void PrepareAndSaveExcelDocument(string path)
        {
            // Path.GetExtension returns an empty string for an empty path, which is how the
            // save-over-current case is told apart here.
            string ext = System.IO.Path.GetExtension(path);
            if (ext == "")
            {
                ext = System.IO.Path.GetExtension(current_filename);
            }
            if (ext == ".xlsx")
            {
                // Each Excel step below sits in its own try block and logs a numbered code on
                // failure, so later steps still run; a step that fails may leave a null range or
                // sheet, and then the steps that use it fail and log too.
                Excel.Range dataRange = null;
                try
                {
                    CreateExcelApplication();
                }
                catch
                {
                    LogUpdate(-1, -1, "savexlsx 1", false, true);
                }
                try
                {
                    // Cells[1, 1] is A1, the anchor of the whole data block.
                    dataRange = sampleWorkbook.Worksheets[1].Cells[1, 1];
                }
                catch
                {
                    LogUpdate(-1, -1, "savexlsx 2", false, true);
                }

                try
                {
                    // Resize grows the block from A1 to one header row plus one row per item, by
                    // two columns; with 3 items it covers A1:B4.
                    dataRange = dataRange.Resize[GetItemsCount() + 1, 2];
                }
                catch
                {
                    LogUpdate(-1, -1, "savexlsx 3", false, true);
                }

                try
                {
                    // "@" is Excel's text format, so values are kept exactly as written instead of
                    // being turned into numbers; it is applied to the entire columns, not only the
                    // data rows.
                    dataRange.EntireColumn.NumberFormat = "@";
                    dataRange.EntireColumn.Font.Name = "Consolas";
                    dataRange.EntireColumn.Font.Size = 12;
                }
                catch {
                    LogUpdate(-1, -1, "savexlsx 4", false, true);
                }

                // The array has the same shape as dataRange, so one Value assignment writes every
                // cell in a single call; row 0 holds the two column titles and row i+1 holds item
                // i's number and name.
                object[,] items = new object[GetItemsCount() + 1, 2];
                items[0, 0] = "Номер";
                items[0, 1] = "Имя";
                for (int i = 0; i < GetItemsCount(); i++)
                {
                    // Sub-item 0 is the item's own text (the number), and sub-item 1 is the name.
                    items[i + 1, 0] = mainList.Items[i].SubItems[0].Text;
                    items[i + 1, 1] = mainList.Items[i].SubItems[1].Text;
                }
                try
                {
                    dataRange.Value = items;
                }
                catch
                {
                    LogUpdate(-1, -1, "savexlsx 5", false, true);
                }
                Excel.Worksheet excelSheet = null;
                try
                {
                    excelSheet = sampleWorkbook.Worksheets[1];
                }
                catch
                {
                    LogUpdate(-1, -1, "savexlsx 6", false, true);
                }
                try
                {
                    // Only the two header cells are centred here; FormatExcelDocument then centres
                    // the last column's data cells.
                    excelSheet.Cells[1, 1].HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                    excelSheet.Cells[1, 2].HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                }
                catch
                {
                    LogUpdate(-1, -1, "savexlsx 7", false, true);
                }
                FormatExcelDocument();

                // The save error is held instead of thrown at once, so the workbook is closed and
                // Excel is shut down first; it is thrown after that.
                Exception save_error = null;
                try
                {
                    SaveExcelDocument(path);
                }
                catch (Exception ex)
                {
                    LogUpdate(-1, -1, "savexlsx 8", false, true);
                    save_error = ex;
                }
                try
                {
                    sampleWorkbook.Close();
                }
                catch
                {
                    LogUpdate(-1, -1, "savexlsx 9", false, true);
                }
                DestroyExcelApplication();
                if (save_error != null)
                {
                    throw save_error;
                }
            }
            else if (ext == ".txt")
            {
                // Text saving goes straight to SaveExcelDocument without starting Excel; an empty
                // path there means current_filepath.
                SaveExcelDocument(path);
            }
            // The message names the file actually written: current_filename for a save-over,
            // otherwise the given path.
            if (path == "")
            {
                LogUpdate(-1, -1, "Файл " + current_filename + " сохранен!", false, false);
            }
            else
            {
                LogUpdate(-1, -1, "Файл " + path + " сохранен!", false, false);
            }
        }

        /// <summary>
        /// Moves path to the front of the recent-files list stored in the registry, then rebuilds
        /// the File menu entries from it. A single "-" entry stands for an empty list. A path
        /// already in the list is moved to the front, not added twice. A new path makes the list
        /// one longer until it holds five paths; after that, a new path pushes the oldest one out.
        /// </summary>
        void SaveLastPath(string path)
        {
            string[] new_paths = null;
            // The "-" default is returned when the value doesn't exist; the cast needs the stored
            // value to be a string array.
            var last_paths = (string[])Registry.GetValue("HKEY_CURRENT_USER\\Software\\RC-4000 Tool", "LastPaths", new string[] { "-" });
            if (last_paths == null || last_paths.Length == 0)
            {
                last_paths = new string[] { "-" };
            }

            if (last_paths.Length == 1)
            {
                if (last_paths[0] == "-")
                {
                    // Example: with nothing stored, saving "a.xlsx" stores just ["a.xlsx"].
                    new_paths = new string[] { path };
                }
                else if (path != last_paths[0])
                {
                    new_paths = new string[] { path, last_paths[0] };
                }
                else
                {
                    new_paths = last_paths;
                }
            }
            else if (last_paths.Length > 1 && last_paths.Length <= 4)
            {
                int found_index = Array.IndexOf(last_paths, path);
                if (found_index >= 0)
                {
                    string found_path = last_paths[found_index];
                    // Shifts the entries before found_index one slot right, over the found slot,
                    // and the saved path goes back in at slot 0; with [a, b, c] and path c this
                    // gives [c, a, b].
                    Array.Copy(last_paths, 0, last_paths, 1, found_index);
                    last_paths[0] = found_path;
                    new_paths = last_paths;
                }
                else
                {
                    // A new path makes the list one longer, so lists of two to four entries grow
                    // to at most five.
                    new_paths = new string[last_paths.Length + 1];
                    new_paths[0] = path;
                    for (int i = 0; i < last_paths.Length; i++)
                    {
                        new_paths[i + 1] = last_paths[i];
                    }
                }
            }
            else
            {
                // With five or more entries the length stays the same.
                int found_index = Array.IndexOf(last_paths, path);
                if (found_index >= 0)
                {
                    string found_path = last_paths[found_index];
                    for (int i = 0; i < found_index; i++)
                    {
                        // The same move-to-front as above, done with a loop from the found slot
                        // back towards slot 0.
                        last_paths[found_index - i] = last_paths[found_index - i - 1];
                    }
                    last_paths[0] = found_path;
                    new_paths = last_paths;
                }
                else
                {
                    // A new path goes first and the last entry is dropped: [a, b, c, d, e] plus f
                    // gives [f, a, b, c, d].
                    new_paths = new string[last_paths.Length];
                    new_paths[0] = path;
                    for (int i = 0; i < last_paths.Length - 1; i++)
                    {
                        new_paths[i + 1] = last_paths[i];
                    }
                }
            }

            // The new order is written to the registry before the menu is rebuilt.
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\RC-4000 Tool", "LastPaths", new_paths);

            ToolStripMenuItem[] item = new ToolStripMenuItem[new_paths.Length];
            for (int i = 0; i < new_paths.Length; i++)
            {
                ToolStripMenuItem item_temp = new ToolStripMenuItem();
                item_temp.Text = new_paths[i];
                // The "Fitem" tag marks recent-file entries, so the next rebuild can find and
                // remove them without touching the menu's fixed items.
                item_temp.Tag = "Fitem";
                item[i] = item_temp;
                // Each entry opens the path shown as its text when clicked.
                item[i].Click += lastPathClick;
            }

            for (int i = 0; i < fileMenuStrip.DropDownItems.Count; i++)
            {
                // After a removal, i is set back to 0, so the scan goes on from index 1 of the
                // shortened collection.
                if ((string)fileMenuStrip.DropDownItems[i].Tag == "Fitem")
                {
                    fileMenuStrip.DropDownItems.RemoveAt(i);
                    i = 0;
                }
            }

            // A separator has empty text, so this drops the separator left at the end once the old
            // recent entries are gone; the menu must still hold at least one item here.
            if (fileMenuStrip.DropDownItems[fileMenuStrip.DropDownItems.Count - 1].Text == "")
            {
                fileMenuStrip.DropDownItems.RemoveAt(fileMenuStrip.DropDownItems.Count - 1);
            }

            if (new_paths != null && new_paths.Length > 0)
            {
                // A new separator sets the recent entries apart from the fixed menu items.
                fileMenuStrip.DropDownItems.Add(new ToolStripSeparator());
            }
            for (int i = 0; i < new_paths.Length; i++)
            {
                fileMenuStrip.DropDownItems.Add(item[i]);
            }
        }

        /// <summary>
        /// Loads the recent-files list from the registry and rebuilds the File menu from it in the
        /// same way as SaveLastPath, without changing what is stored. With no stored value, or only
        /// the "-" placeholder, it only removes a trailing item with empty text, such as a
        /// separator, and adds nothing.
        /// </summary>
        void GetLastPaths()
        {
            var last_paths = (string[])Registry.GetValue("HKEY_CURRENT_USER\\Software\\RC-4000 Tool", "LastPaths", new string[] { "-" });
            if (last_paths == null || (last_paths.Length == 1 && last_paths[0] == "-"))
            {
                if (fileMenuStrip.DropDownItems[fileMenuStrip.DropDownItems.Count - 1].Text == "")
                {
                    fileMenuStrip.DropDownItems.RemoveAt(fileMenuStrip.DropDownItems.Count - 1);
                }
                return;
            }

            ToolStripMenuItem[] item = new ToolStripMenuItem[last_paths.Length];
            for (int i = 0; i < last_paths.Length; i++)
            {
                ToolStripMenuItem item_temp = new ToolStripMenuItem();
                item_temp.Text = last_paths[i];
                item_temp.Tag = "Fitem";
                item[i] = item_temp;
                item[i].Click += lastPathClick;
            }

            for (int i = 0; i < fileMenuStrip.DropDownItems.Count; i++)
            {
                if ((string)fileMenuStrip.DropDownItems[i].Tag == "Fitem")
                {
                    fileMenuStrip.DropDownItems.RemoveAt(i);
                    i = 0;
                }
            }

            if (fileMenuStrip.DropDownItems[fileMenuStrip.DropDownItems.Count - 1].Text == "")
            {
                fileMenuStrip.DropDownItems.RemoveAt(fileMenuStrip.DropDownItems.Count - 1);
            }

            if (last_paths != null && last_paths.Length > 0)
            {
                fileMenuStrip.DropDownItems.Add(new ToolStripSeparator());
            }
            for (int i = 0; i < last_paths.Length; i++)
            {
                fileMenuStrip.DropDownItems.Add(item[i]);
            }
        }


        /// <summary>
        /// The sender is the recent-file menu item, whose text is the full path.
        /// </summary>
        void lastPathClick(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(((ToolStripMenuItem)sender).Text))
            {
                ImportDocument(false, ((ToolStripMenuItem)sender).Text);
            }
            else
            {
                // A path that no longer exists only shows a message and stays in the recent list.
                MessageBox.Show("Файл " + ((ToolStripMenuItem)sender).Text + " не существует!");
            }
        }

        /// <summary>
        /// Save As: asks for a file, writes the list there, then makes it the current file and
        /// moves it to the front of the recent list. If the save throws, the method returns before
        /// these steps and before RefreshBehavior, so the current file and the editing flag stay as
        /// they were.
        /// </summary>
        private void экспортToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = saveFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    PrepareAndSaveExcelDocument(saveFileDialog1.FileName);
                }
                catch
                {
                    return;
                }
                RefreshCurrentFileName(saveFileDialog1.FileName);
                SaveLastPath(saveFileDialog1.FileName);
                // Clearing is_editing marks the list as saved, so the new-list command won't ask
                // to save these changes.
                is_editing = false;
            }

            // Also runs when the dialog is cancelled.
            RefreshBehavior();
        }

        /// <summary>
        /// Formats the first sheet after the data is written: autofits all used columns, widens
        /// each header cell's column by 3 and centres it, and centres every data cell of the last
        /// used column. Each Excel call is wrapped, so a failure is logged with a numbered code and
        /// formatting goes on.
        /// </summary>
        private void FormatExcelDocument()
        {
            string[] sheets = null;
            try
            {
                sheets = GetExcelSheetsNames();
            }
            catch {
                LogUpdate(-1, -1, "formatxlsx 1", false, true);
            }
                    
            Excel.Worksheet firstSheetFromString = null;
            Excel.Range usedRange = null;
            try
            {
                // Picks the first sheet by the name GetExcelSheetsNames returned; if that call
                // failed, sheets is null and this step fails and logs.
                firstSheetFromString = sampleWorkbook.Sheets[sheets[0]];
                usedRange = firstSheetFromString.UsedRange;
            }
            catch {
                LogUpdate(-1, -1, "formatxlsx 2", false, true);
            }

            int rows_count = 0;
            int cols_count = 0;
            try
            {
                // Both counts stay 0 if the used range couldn't be read, and then the formatting
                // loop below doesn't run.
                rows_count = usedRange.Rows.Count;
                cols_count = usedRange.Columns.Count;
            }
            catch {
                LogUpdate(-1, -1, "formatxlsx 3", false, true);
            }

            try
            {
                usedRange.Columns.AutoFit();
            }
            catch {
                LogUpdate(-1, -1, "formatxlsx 4", false, true);
            }

            Excel.Worksheet firstSheet = null;
                    
            try
            {
                firstSheet = sampleWorkbook.Worksheets[1];
            }
            catch {
                LogUpdate(-1, -1, "formatxlsx 5", false, true);
            }

            Excel.Range currentRange = null;

            for (int j = 0; j < cols_count; j++)
            {
                // Builds the cell address from the column index: j = 0 gives "A1" and j = 1 gives
                // "B1"; this letter arithmetic covers columns A to Z only.
                string cell_range = Convert.ToString(Convert.ToChar(j + Convert.ToInt16('A'))) + "1";
                try
                {
                    currentRange = firstSheet.get_Range(cell_range, Type.Missing);
                }
                catch {
                    LogUpdate(-1, -1, "formatxlsx 6", false, true);
                }

                try
                {
                    // Adding 3 to a single cell's ColumnWidth widens its whole column, on top of
                    // the AutoFit width.
                    currentRange.ColumnWidth += 3;
                    currentRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                }
                catch {
                    LogUpdate(-1, -1, "formatxlsx 7", false, true);
                }

                // Only the last used column gets its data rows centred; with 2 columns and 5 used
                // rows, that is B2 to B5.
                if (j == cols_count - 1)
                {
                    for (int i = 0; i < rows_count - 1; i++)
                    {
                        cell_range = Convert.ToString(Convert.ToChar(j + Convert.ToInt16('A'))) + Convert.ToString(i + 2);
                        try
                        {
                            currentRange = firstSheet.get_Range(cell_range, Type.Missing);
                            currentRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                        }
                        catch {
                            LogUpdate(-1, -1, "formatxlsx 8", false, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one header line, then one line per item with the number and name separated by two
        /// tabs; File.WriteAllLines creates the file at path or overwrites it.
        /// </summary>
        private void SavePNsAsTextDocument(string path)
        {
            string[] lines = new string[mainList.Items.Count + 1];
            lines[0] = "Номер\t\t\t\tИмя";
            for (int i = 0; i < mainList.Items.Count; i++)
            {
                lines[i + 1] = mainList.Items[i].SubItems[0].Text + "\t\t" + mainList.Items[i].SubItems[1].Text;
            }
            System.IO.File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// A non-empty filename saves there; otherwise the current file path is used. The list is
        /// written to a ".tmp" file beside it first (a new name, so SaveAs doesn't stop with an
        /// overwrite prompt), and only then replaces the existing file, so a failed save leaves
        /// that file as it was. A failure is logged and thrown on to the caller.
        /// </summary>
        private void SaveExcelDocument(string filename)
        {
            // Both branches save the same way, one to the given file and one to current_filepath;
            // only the second also records the path in the recent list, and only for .xlsx.
            if (filename != null && filename != "")
            {
                try
                {
                    // Example: "C:\lists\a.xlsx" becomes "C:\lists\a.tmp.xlsx", so the real
                    // extension stays last.
                    string temp_filename = Path.ChangeExtension(filename, ".tmp" + Path.GetExtension(filename));
                    if (Path.GetExtension(filename) == ".xlsx")
                    {
                        sampleWorkbook.SaveAs(temp_filename, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Excel.XlSaveAsAccessMode.xlNoChange,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value);
                    }
                    else if (Path.GetExtension(filename) == ".txt")
                    {
                        SavePNsAsTextDocument(temp_filename);
                    }
                    // The old file is deleted first because File.Move fails when the target
                    // already exists.
                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                    File.Move(temp_filename, filename);
                }
                catch
                {
                    // The error is logged and thrown again, so callers such as
                    // PrepareAndSaveExcelDocument see the failure.
                    LogUpdate(0, 0, "Ошибка при сохранении", true, true);
                    throw;
                }
            }
            else
            {
                try
                {
                    // Same temp naming as above, based on the current file's path.
                    string temp_filename = Path.ChangeExtension(current_filepath, ".tmp" + Path.GetExtension(current_filepath));
                    if (Path.GetExtension(current_filepath) == ".xlsx")
                    {
                        sampleWorkbook.SaveAs(temp_filename, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Excel.XlSaveAsAccessMode.xlNoChange,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value);
                        // Only .xlsx saves over the current file update the recent list here.
                        SaveLastPath(current_filepath);
                    }
                    else if (Path.GetExtension(current_filepath) == ".txt")
                    {
                        SavePNsAsTextDocument(temp_filename);
                    }
                    if (File.Exists(current_filepath))
                    {
                        try
                        {
                            // If the current file can't be deleted, for example because it is
                            // read-only or open elsewhere, the temp copy is removed, a message is
                            // logged and the error goes on.
                            File.Delete(current_filepath);
                        }
                        catch
                        {
                            File.Delete(temp_filename);
                            LogUpdate(-1, -1, "Файл " + current_filepath + " защищен от записи!", false, true);
                            throw;
                        }
                    }
                    File.Move(temp_filename, current_filepath);
                }
                catch
                {
                    LogUpdate(0, 0, "Ошибка при сохранении", false, true);
                    throw;
                }
            }
        }

        /// <summary>
        /// Records a snapshot of the list for undo. The work runs through Invoke on the form's UI
        /// thread, so the method can be called from other threads. The copied array holds the same
        /// ListViewItem objects as the list, not copies of them.
        /// </summary>
        private void PushUndoRedo(ListView.ListViewItemCollection coll, int selected_index)
        {
            Invoke((MethodInvoker)delegate
            {
                ListViewItem[] items = new ListViewItem[GetItemsCount()];
                coll.CopyTo(items, 0);
                // A selected index of 0 or less is stored as -1.
                if (selected_index > 0)
                {
                    undoRedo.Push(new UndoRedo.UndoRedoItem(items, selected_index));
                }
                else
                {
                    undoRedo.Push(new UndoRedo.UndoRedoItem(items, -1));
                }
                RefreshBehavior();
            });
        }
        
        /// <summary>
        /// Shows the add dialog until a number not yet in the list is entered, or the dialog is
        /// closed without OK. A duplicate shows its 1-based position and reopens the same form, so
        /// the entered text is still there. After a successful add, the search is reset and
        /// new_added_item holds the new row's index.
        /// </summary>
        void ProcessAddItemToList()
        {
            CreateTrimmedPNsList();
            EditItemForm eif = new EditItemForm("", "", "Добавить запись");
            while (true)
            {
                DialogResult dr = eif.ShowDialog();

                // The 4000-item limit is checked after the dialog closes, so at the limit the
                // dialog still opens, but OK then ends the loop without adding.
                if (dr == DialogResult.OK && GetItemsCount() < 4000)
                {
                    int find_result = FindPnAtList(eif.pnEdit.Text);
                    if (find_result == -1)
                    {
                        AddItem(eif.pnEdit.Text, eif.nameEdit.Text, true);
                        // The new last row is selected and scrolled into view only when item_added
                        // is true.
                        if (item_added)
                        {
                            mainList.Items[GetItemsCount() - 1].Selected = true;
                            mainList.Items[GetItemsCount() - 1].EnsureVisible();
                        }
                        // Pushes the list state with the last row as the selected index.
                        PushUndoRedo(mainList.Items, GetItemsCount() - 1);
                        text_to_search = "";
                        ResetSearch();
                        new_added_item = GetItemsCount() - 1;

                        if (ComAvailable)
                        {
                            SendGTCmd("GT+SVPN=" + eif.pnEdit.Text);
                        }
                        break;
                    }
                    else
                    {
                        MessageBox.Show("Номер телефона " + eif.pnEdit.Text + " уже есть в списке (" + (find_result + 1) + ") !", "Совпадение");
                    }
                }
                else
                {
                    break;
                }
            }
            // The dialog is disposed once, after the loop, because the same form is reused for
            // every retry.
            eif.Dispose();
        }

        private void addItemButton_Click(object sender, EventArgs e)
        {
            CreateTrimmedPNsList();
            ProcessAddItemToList();
            ResetSearch();
            Search(searchBox.Text, true);
            SelectMainList();
        }

        /// <summary>
        /// Holding the button down shows the password, since PasswordChar '\0' turns masking off;
        /// releasing it masks the text again with '*'.
        /// </summary>
        private void showPassButton_MouseDown(object sender, MouseEventArgs e)
        {
            passwordTB.PasswordChar = '\0';
        }

        private void showPassButton_Click(object sender, EventArgs e)
        {

        }

        private void showPassButton_MouseUp(object sender, MouseEventArgs e)
        {
            passwordTB.PasswordChar = '*';
        }

        private void passwordTB_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// A key is dropped (KeyChar set to 0) when it isn't a letter or digit, or when the box
        /// already holds 4 characters, unless the key is Backspace or some text is selected; with a
        /// selection, the typed key replaces it.
        /// </summary>
        private void passwordTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((!char.IsLetterOrDigit(e.KeyChar)) || passwordTB.Text.Length >= 4)
            {
                if (e.KeyChar != (char)Keys.Back && passwordTB.SelectedText.Length == 0)
                {
                    e.KeyChar = (char)0;
                }
            }
        }

        private void passwordTB_Validating(object sender, CancelEventArgs e)
        {

        }

        private void passwordTB_TextChanged(object sender, EventArgs e)
        {

        }

        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void mainList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            RefreshBehavior();
        }

        /// <summary>
        /// Double-clicking does nothing while reading or writing is under way; otherwise it edits
        /// the selection or, with nothing selected, opens the add dialog.
        /// </summary>
        private void mainList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!IsWriting && !IsReading)
            {
                if (mainList.SelectedItems.Count > 0)
                {
                    ChangeItem();
                }
                else
                {
                    ProcessAddItemToList();
                    ResetSearch();
                    Search(searchBox.Text, true);
                }
            }
        }

        /// <summary>
        /// With no current path the click does nothing. The empty argument makes
        /// PrepareAndSaveExcelDocument save over the current file; on failure, is_editing stays
        /// set.
        /// </summary>
        private void сохранитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (current_filepath != "" && current_filepath != null)
            {
                try
                {
                    PrepareAndSaveExcelDocument("");
                }
                catch
                {
                    return;
                }
                is_editing = false;
                RefreshBehavior();
            }
        }

        private void listMenu_Opening(object sender, CancelEventArgs e)
        {
            RefreshBehavior();
        }

        /// <summary>
        /// Asks about saving unsaved changes; Cancel, cancelling the file dialog, or a failed save
        /// stops everything. Then it asks for a new file, clears the list and saves the fresh empty
        /// list there.
        /// </summary>
        private void новыйСписокToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseExcelDocument();

            DialogResult result;
            if (is_editing)
            {
                result = MessageBox.Show("Сохранить список " + current_filename + "?", "Сохранение", MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    // With a current file, the changes are saved there directly; otherwise a file
                    // dialog asks where to save them.
                    if (current_filepath != null && current_filepath != "")
                    {
                        try
                        {
                            PrepareAndSaveExcelDocument(current_filepath);
                        }
                        catch
                        {
                            return;
                        }
                    }
                    else
                    {
                        result = saveFileDialog1.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            try
                            {
                                PrepareAndSaveExcelDocument(saveFileDialog1.FileName);
                            }
                            catch
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else if (result != DialogResult.No)
                {
                    return;
                }
            }
            result = saveFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Excel is restarted, so the new file is saved from a freshly created workbook,
                // not from the previous document's.
                DestroyExcelApplication();
                CreateExcelApplication();
                ClearList();
                try
                {
                    SaveExcelDocument(saveFileDialog1.FileName);
                }
                catch
                {
                    // No file for the new list: it stays without one.
                    RefreshCurrentFileName("");
                    RefreshBehavior();
                    return;
                }

                RefreshCurrentFileName(saveFileDialog1.FileName);
                SaveLastPath(saveFileDialog1.FileName);
                is_editing = false;
            }
            else
            {
                // Cancelling the second dialog leaves the list as it was and applies the current
                // path again, or an empty one if there is none.
                if (current_filepath != "" && current_filepath != null)
                {
                    RefreshCurrentFileName(current_filepath);
                }
                else
                {
                    RefreshCurrentFileName("");
                }
            }

            RefreshBehavior();
        }

        private void закрытьToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void выходToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies the selected rows as number, tab, name lines ending in CRLF, for example
        /// "123\tAnn\r\n". Clipboard.SetText can throw when another program holds the clipboard; in
        /// that case only a message is shown.
        /// </summary>
        private void copyMenu_Click(object sender, EventArgs e)
        {
            string selection = "";
            for (int i = 0; i < mainList.SelectedItems.Count; i++)
            {
                selection += mainList.SelectedItems[i].Text + "\t" + mainList.SelectedItems[i].SubItems[1].Text + "\r\n";
            }
            if (selection != "")
            {
                try
                {
                    Clipboard.SetText(selection);
                    RefreshActionLabel("Скопировано");
                }
                catch
                {
                    RefreshActionLabel("Буфер обмена занят");
                }
            }
        }

        /// <summary>
        /// Keeps the last 10 characters: "123456789012" becomes "3456789012", and strings of 10
        /// characters or fewer come back unchanged.
        /// </summary>
        string TrimPN(string pn)
        {
            if (pn.Length > 10)
            {
                return pn.Substring(pn.Length - 10, 10);
            }
            else
            {
                return pn;
            }
        }

        /// <summary>
        /// Builds trimmed_pns from each item's Tag in list order, so its indexes match list rows;
        /// every item needs a non-null Tag.
        /// </summary>
        void CreateTrimmedPNsList()
        {
            trimmed_pns = mainList.Items.Cast<ListViewItem>().Select(item => item.Tag.ToString()).ToArray();
        }

        /// <summary>
        /// Trims the query the same way and returns its index in trimmed_pns, or -1;
        /// CreateTrimmedPNsList must run first so the array matches the current list.
        /// </summary>
        int FindPnAtTrimmedList(string pn)
        {
            return Array.IndexOf(trimmed_pns, TrimPN(pn));
        }

        void AddItemToList(ListViewItem li)
        {
            mainList.Items.Add(li);
        }
    }
}
