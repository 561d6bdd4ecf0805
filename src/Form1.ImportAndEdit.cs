/*
 * Imports phone-number lists from .xlsx or .txt files into mainList, edits, removes and clears
 * entries, and recomputes which controls are enabled. RefreshBehavior marshals to the UI thread
 * and derives each control's state from shared flags (IsReading, IsWriting, ComAvailable,
 * IsAuthentificated, is_editing), the item count and the current selection. Excel interop lives in
 * the excel_app and sampleWorkbook fields: ImportDocument opens a workbook through
 * OpenExcelDocument, reads the first sheet's used range, then closes the document and quits Excel.
 * When the port is available and authenticated, edits also send GT+ commands to the device, and a
 * number replacement runs on a background thread. LogUpdate writes to richTextBox1 and counts
 * file_errors, which the import summary reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;

using MetroFramework;
using MetroFramework.Forms;
using MetroFramework.Components;
using Microsoft.Office.Interop.Excel;

namespace MelleLor
{
    public partial class Form1 : Form
    {

        void SetSaveSettingsEnabled(bool e)
        {
            saveSettingsButton.Enabled = e;
        }

        void SetSendUSSDEnabled(bool e)
        {
            sendUSSDbutton.Enabled = e;
        }

        /// <summary>
        /// Enables or disables the toolbar button and the menu entry together, so both ways of
        /// opening a file always agree.
        /// </summary>
        void SetOpenFileEnabled(bool e)
        {
            openButton.Enabled = e;
            openMenu.Enabled = e;
        }

        void SetFirmwareUpgradeEnabled(bool e)
        {
            firmwareUpgradeMenu.Enabled = e;
        }

        void SetAuthEnabled(bool e)
        {
            authMenu.Enabled = e;
        }

        /// <summary>
        /// Recomputes the enabled state of every command from the current flags. The work runs in a
        /// delegate passed to Invoke, so worker threads may call this, and the caller blocks until
        /// the UI thread has run it. Several controls are set more than once below
        /// (delete-selected, add-item, the device commands); the last assignment is the one that
        /// counts. Any exception inside is swallowed, so a failure partway leaves the later
        /// controls in their previous state.
        /// </summary>
        void RefreshBehavior()
        {
            MethodInvoker del_refresh_behavior = delegate
            {
                try
                {
                    // While a transfer runs, disconnect, auth and reconnect are all off. Otherwise
                    // reconnect is always on, and auth and disconnect follow ComAvailable.
                    if (IsReading || IsWriting)
                    {
                        SetDisconnectEnabled(false);
                        SetAuthEnabled(false);
                        SetReconnectEnabled(false);
                    }
                    else
                    {
                        if (!ComAvailable)
                        {
                            SetAuthEnabled(false);
                            SetDisconnectEnabled(false);
                        }
                        else
                        {
                            SetAuthEnabled(true);
                            SetDisconnectEnabled(true);
                        }
                        SetReconnectEnabled(true);
                    }
                    // 4000 is the same ceiling ImportDocument enforces on data rows, so a list at
                    // the cap cannot grow by hand either.
                    if (GetItemsCount() > 4000)
                    {
                        SetAddItemEnabled(false);
                    }
                    else if (!IsWriting && !IsReading)
                    {
                        SetAddItemEnabled(true);
                    }
                    else
                    {
                        SetAddItemEnabled(false);
                    }
                    // Delete and change both act on the selection, so with nothing selected both
                    // are disabled.
                    if (mainList.SelectedItems.Count == 0)
                    {
                        SetDeleteSelectedEnabled(false);
                        SetChangeMenuEnabled(false);
                    }
                    else
                    {
                        SetDeleteSelectedEnabled(true);
                        SetChangeMenuEnabled(true);
                    }
                    if (GetItemsCount() == 0)
                    {
                        SetClearEnabled(false);
                    }
                    else
                    {
                        SetClearEnabled(true);
                    }
                    if (mainList.SelectedItems.Count > 0)
                    {
                        SetDeleteSelectedEnabled(true);
                    }
                    else
                    {
                        SetDeleteSelectedEnabled(false);
                    }
                    // Plain save is offered only when there are unsaved edits and the list already
                    // has a file path. A list that never had a file must go through save-as.
                    if (is_editing)
                    {
                        if ((current_filepath == "" || current_filepath == null))
                        {
                            SetSaveFileEnabled(false);
                        }
                        else
                        {
                            SetSaveFileEnabled(true);
                        }
                    }
                    else
                    {
                        SetSaveFileEnabled(false);
                    }
                    // Saving settings needs a chosen mode, a password of at least 4 characters and
                    // a passing LoadTimeValidate. For example, a three-character password keeps
                    // the button off whatever the other fields hold.
                    if ((modeSelector.SelectedIndex == -1) || (passwordTB.Text.Length < 4 || LoadTimeValidate() == false))
                    {
                        SetSaveSettingsEnabled(false);
                    }
                    else
                    {
                        SetSaveSettingsEnabled(true);
                    }
                    // A USSD request is sendable only when its text ends with '#'. For example,
                    // "*100#" enables the button, while "*100" or an empty box disables it.
                    if (ussdTB.Text.Length > 0)
                    {
                        if (ussdTB.Text[ussdTB.Text.Length - 1] == '#')
                        {
                            SetSendUSSDEnabled(true);
                        }
                        else
                        {
                            SetSendUSSDEnabled(false);
                        }
                    }
                    else
                    {
                        SetSendUSSDEnabled(false);
                    }
                    // Both transfer directions need an authenticated port and no running transfer.
                    // Download additionally needs at least one item in the list; upload does not.
                    if (ComAvailable && IsAuthentificated)
                    {
                        if (IsReading || IsWriting)
                        {
                            SetDownloadEnabled(false);
                            SetUploadEnabled(false);
                        }
                        else
                        {
                            if (GetItemsCount() > 0)
                            {
                                SetDownloadEnabled(true);
                            }
                            else
                            {
                                SetDownloadEnabled(false);
                            }
                            SetUploadEnabled(true);
                        }
                    }
                    else
                    {
                        SetDownloadEnabled(false);
                        SetUploadEnabled(false);
                    }
                    // This repeats the add-item rule above: adding is off while a read or write is
                    // running, and above 4000 items.
                    if (IsReading || IsWriting)
                    {
                        SetAddItemEnabled(false);
                    }
                    else
                    {
                        SetAddItemEnabled(GetItemsCount() <= 4000);
                    }
                    // Undo and redo simply mirror what the undoRedo stack reports.
                    if (undoRedo.CanRedo)
                    {
                        SetRedoEnabled(true);
                    }
                    else
                    {
                        SetRedoEnabled(false);
                    }
                    if (undoRedo.CanUndo)
                    {
                        SetUndoEnabled(true);
                    }
                    else
                    {
                        SetUndoEnabled(false);
                    }
                    if (IsReading || IsWriting)
                    {
                        SetOpenFileEnabled(false);
                    }
                    else
                    {
                        SetOpenFileEnabled(true);
                    }
                    if (IsWriting || IsReading)
                    {
                        searchBox.Enabled = false;
                    }
                    else
                    {
                        searchBox.Enabled = true;
                    }
                    if (GetItemsCount() == 0)
                    {
                        saveAsMenu.Enabled = false;
                    }
                    else
                    {
                        saveAsMenu.Enabled = true;
                    }
                    // This first pass gates the device commands on port and authentication only.
                    // The block further down repeats this check with the transfer flags added, and
                    // its result is the one that stays.
                    if (!ComAvailable)
                    {
                        SetClearMemoryEnabled(false);
                        SetDefaultSettingsEnabled(false);
                        SetRebootEnabled(false);
                        SetToggleLoadEnabled(false);
                    }
                    else
                    {
                        if (IsAuthentificated)
                        {
                            SetClearMemoryEnabled(true);
                            SetDefaultSettingsEnabled(true);
                            SetRebootEnabled(true);
                            SetToggleLoadEnabled(true);
                        }
                        else
                        {
                            SetClearMemoryEnabled(false);
                            SetDefaultSettingsEnabled(false);
                            SetRebootEnabled(false);
                            SetToggleLoadEnabled(false);
                        }
                    }
                    // The relay command's caption switches between two texts depending on LoadOn.
                    // The menu entry and the button always share the same text.
                    if (LoadOn)
                    {
                        toggleLoadMenu.Text = "Отключить реле";
                        relayButton.Text = toggleLoadMenu.Text;
                    }
                    else
                    {
                        toggleLoadMenu.Text = "Включить реле";
                        relayButton.Text = toggleLoadMenu.Text;
                    }
                    // This is the final decision for clear-memory, defaults, reboot and relay:
                    // they are off during a transfer, and otherwise on only with an available,
                    // authenticated port.
                    if (IsWriting || IsReading)
                    {
                        SetClearMemoryEnabled(false);
                        SetDefaultSettingsEnabled(false);
                        SetRebootEnabled(false);
                        SetToggleLoadEnabled(false);
                    }
                    else
                    {
                        if (ComAvailable)
                        {
                            if (IsAuthentificated)
                            {
                                SetClearMemoryEnabled(true);
                                SetDefaultSettingsEnabled(true);
                                SetRebootEnabled(true);
                                SetToggleLoadEnabled(true);
                            }
                            else
                            {
                                SetClearMemoryEnabled(false);
                                SetDefaultSettingsEnabled(false);
                                SetRebootEnabled(false);
                                SetToggleLoadEnabled(false);
                            }
                        }
                        else
                        {
                            SetClearMemoryEnabled(false);
                            SetDefaultSettingsEnabled(false);
                            SetRebootEnabled(false);
                            SetToggleLoadEnabled(false);
                        }
                    }
                    // SMS and calls need an idle, authenticated connection. The "to selected"
                    // variants additionally need at least one selected row.
                    if (!ComAvailable || !IsAuthentificated || IsReading || IsWriting)
                    {

                        SetSendSMSEnabled(false);
                        SetOriginateCallEnabled(false);
                        SetSendSMSToThisEnabled(false);
                        SetOriginateCallTOSelectedEnabled(false);
                    }
                    else
                    {
                        SetSendSMSEnabled(true);
                        SetOriginateCallEnabled(true);
                        if (mainList.SelectedItems.Count > 0)
                        {
                            SetSendSMSToThisEnabled(true);
                            SetOriginateCallTOSelectedEnabled(true);
                        }
                        else
                        {
                            SetSendSMSToThisEnabled(false);
                            SetOriginateCallTOSelectedEnabled(false);
                        }

                    }
                    if (IsWriting || IsReading)
                    {
                        SetFirmwareUpgradeEnabled(false);
                    }
                    else
                    {
                        SetFirmwareUpgradeEnabled(true);
                    }
                    
                    if (GetItemsCount() > 0)
                    {
                        SetFindEnabled(true);
                    }
                    else
                    {
                        SetFindEnabled(false);
                    }

                    // These refreshes run last so they see the enabled states just set above.
                    RefreshWindowText();
                    RefreshContextMenu();
                    RefreshPanels();
                    RefreshStatusBar();
                }
                catch
                {

                }
                
            };
            Invoke(del_refresh_behavior);
        }

        /// <summary>
        /// Returns the sheet names in the order the Worksheets collection enumerates them, with the
        /// array sized from its Count. ImportDocument reads only the first entry.
        /// </summary>
        string []GetExcelSheetsNames()
        {
            string[] names = new string[sampleWorkbook.Worksheets.Count];
            int counter = 0;
            foreach (Excel.Worksheet sheet in sampleWorkbook.Worksheets)
            {
                names[counter] = sheet.Name;
                counter++;
            }
            return names;
        }

        /// <summary>
        /// Quits any existing Excel instance first, ignoring errors such as excel_app being null or
        /// already closed. It then starts a hidden Excel instance and adds a blank workbook into
        /// sampleWorkbook. A startup failure is logged in red but is not counted in file_errors,
        /// because errors_calc is false.
        /// </summary>
        void CreateExcelApplication()
        {
            try
            {
                excel_app.Quit();
            }
            catch
            {

            }
            try
            {
                excel_app = new Excel.Application();
                excel_app.Visible = false;
                sampleWorkbook = excel_app.Workbooks.Add();
            }
            catch
            {
                LogUpdate(-1, -1, "Microsoft Excel не запускается или не установлен!", false, true);
            }
        }

        /// <summary>
        /// Asks Excel to quit and ignores any error. The excel_app reference itself is kept, so
        /// later Quit calls reach the same object inside their own try blocks.
        /// </summary>
        void DestroyExcelApplication()
        {
            try
            {
                excel_app.Quit();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Passes Missing.Value for all three optional Close arguments. Errors are ignored, so this
        /// can be called when no workbook is open, for example after a .txt import.
        /// </summary>
        void CloseExcelDocument()
        {
            try
            {
                sampleWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Tries to open the workbook and, on success, also stores its Sheets in the sheets field.
        /// After each failure it quits Excel, starts a fresh instance and counts the failure in n.
        /// Trace: the first failure sets n to 1 and retries, and a second failure sets n to 2 and
        /// returns false. Excel therefore gets at most two attempts.
        /// </summary>
        bool OpenExcelDocument(string filename)
        {
            int n = 0;
            while (true)
            {
                try
                {
                    sampleWorkbook = excel_app.Workbooks.Open(filename, Missing.Value, Missing.Value,
                     Missing.Value, Missing.Value, Missing.Value,
                     Missing.Value, Missing.Value, Missing.Value,
                     Missing.Value, Missing.Value, Missing.Value,
                     Missing.Value, Missing.Value, Missing.Value);

                    sheets = sampleWorkbook.Sheets;
                    return true;
                }
                catch
                {
                    try
                    {
                        excel_app.Quit();
                    }
                    catch
                    {

                    }
                    CreateExcelApplication();
                    n++;
                    if (n >= 2)
                    {
                        return false;
                    }

                }
            }
        }

        /// <summary>
        /// Keeps the full path and the bare file name in step. For example, a path ending in a.xlsx
        /// stores a.xlsx as current_filename.
        /// </summary>
        void RefreshCurrentFileName(string s)
        {
            current_filepath = s;
            current_filename = Path.GetFileName(s);
        }

        /// <summary>
        /// With open_dialog true the user picks a file; with false, path is used as if the dialog
        /// had returned OK. The flow is: refuse during a transfer, clear the log, offer to save an
        /// unsaved list, record the new file name, parse by extension, then run the shared
        /// finishing steps. Both the .xlsx and the .txt branch replace the current list and restart
        /// the undo history.
        /// </summary>
        void ImportDocument(bool open_dialog, string path)
        {
            if (IsReading || IsWriting)
            {
                MessageBox.Show("Невозможно открыть файл при записи или чтении!");
                return;
            }
            // Resets the dialog's file name before showing it, so the dialog opens without a name
            // filled in.
            openFileDialog1.FileName = "";
            // An empty message clears the log and zeroes file_errors, so the error count reported
            // at the end belongs to this file only.
            LogUpdate(0, 0, "", false, true);
            DialogResult dr;

            if (open_dialog)
            {
                dr = openFileDialog1.ShowDialog();
            }
            else
            {
                dr = DialogResult.OK;
                openFileDialog1.FileName = path;
            }
            if (dr == DialogResult.OK)
            {
                // Unsaved changes: Yes saves (asking for a path if there is none), No drops the
                // edit flag, and Cancel aborts the import. A save that throws shows a message and
                // aborts, leaving the current list as it was.
                if (is_editing)
                {
                    dr = MessageBox.Show("Сохранить список " + current_filename + "?", "Сохранение", MessageBoxButtons.YesNoCancel);
                    if (dr == DialogResult.Yes)
                    {
                        // An empty path means the list never had a file, so a save dialog asks for
                        // one first.
                        if (current_filepath == "")
                        {
                            dr = saveFileDialog1.ShowDialog();
                            if (dr == DialogResult.OK)
                            {
                                try
                                {
                                    PrepareAndSaveExcelDocument(saveFileDialog1.FileName);
                                }
                                catch
                                {
                                    MessageBox.Show("Нет доступа к файлу " + saveFileDialog1.FileName + " !");
                                    return;
                                }
                                is_editing = false;
                                RefreshBehavior();
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            try
                            {
                                PrepareAndSaveExcelDocument(current_filepath);
                            }
                            catch
                            {
                                MessageBox.Show("Нет доступа к файлу " + current_filepath + " !");
                                return;
                            }
                            is_editing = false;
                            RefreshBehavior();
                        }
                    }
                    else if (dr == DialogResult.No)
                    {
                        is_editing = false;
                        RefreshBehavior();
                    }
                    else
                    {
                        return;
                    }
                }
                // The new file name is recorded before the file is parsed, so it is set even if
                // opening or format checks below then fail.
                RefreshCurrentFileName(openFileDialog1.FileName);
                RefreshBehavior();
                // The extension comparison is exact and case-sensitive. A name that matches
                // neither ".xlsx" nor ".txt" skips both branches and goes straight to the
                // finishing steps.
                if (Path.GetExtension(openFileDialog1.FileName) == ".xlsx")
                {
                    if (OpenExcelDocument(openFileDialog1.FileName) == false)
                    {
                        LogUpdate(0, 0, "Ошибка при чтении файла!", true, true);
                        DestroyExcelApplication();
                        return;
                    }

                    // Only the first sheet is read; any other sheets in the workbook are ignored.
                    string[] sheets_names = GetExcelSheetsNames();
                    Excel.Worksheet current_ws = sampleWorkbook.Sheets[sheets_names[0]];
                    Excel.Range last = current_ws.UsedRange;
                    int lastUsedRow = last.Rows.Count;
                    int lastUsedColumn = last.Columns.Count;
                    // A 1×1 used range is treated as an empty sheet and goes through ClearList. On
                    // an authenticated port that also sends the erase-all command to the device.
                    if (lastUsedRow == 1 && lastUsedColumn == 1)
                    {
                        ClearList();
                    }
                    else
                    {
                        // The accepted layout is one column (number only) or two columns (number
                        // and name). Any other width aborts the import and shuts Excel down.
                        if (lastUsedColumn != 2 && lastUsedColumn != 1)
                        {
                            LogUpdate(0, 0, "Неверный формат файла!", true, true);
                            CloseExcelDocument();
                            DestroyExcelApplication();
                            return;
                        }

                        // The extra row allows for a header row: 4001 used rows (header plus 4000
                        // numbers) pass, while 4002 rows are rejected.
                        if (lastUsedRow > 4000 + 1)
                        {
                            LogUpdate(0, 0, "Число полей больше " + 4000.ToString() + " !", true, true);
                            CloseExcelDocument();
                            DestroyExcelApplication();
                            return;
                        }

                        // is_adding stays true for the whole bulk load and is reset after the
                        // outer if block, including on the paths that skip parsing.
                        is_adding = true;



                        ClearItems();
                        LogUpdate(-1, -1, "Проверка правильности данных...", false, false);

                        string pn;
                        string name;

                        ListViewItem[] items;
                        int item_added_counter = 0;

                        // For a one-row sheet the single row is read directly, and the loop below
                        // does not run because it starts at row 2. The item created here is put
                        // into items and counted in item_added_counter when its number is valid.
                        if (lastUsedRow == 1)
                        {
                            items = new ListViewItem[1];
                            if (IsCorrectPN(Convert.ToString((last.Cells[1, 1] as Excel.Range).Value2)) == false)
                            {
                                LogUpdate(1, 1, "Строка не содержит телефонного номера или формат номера не правильный", true, true);
                                pn = " ";
                            }
                            else
                            {
                                pn = Convert.ToString((last.Cells[1, 1] as Excel.Range).Value2);
                                item_added_counter++;
                            }
                            name = Convert.ToString((last.Cells[1, 2] as Excel.Range).Value2);

                            items[0] = CreateItem(pn, name, "Нет");
                        }
                        else
                        {
                            // With two or more rows, row 1 is the header and is skipped. The array
                            // and the progress bar are sized for every data row; for example, 11
                            // used rows give 10 slots.
                            items = new ListViewItem[(lastUsedRow - 1)];
                            SetProgressBar(0, lastUsedRow - 1);
                        }
                        // Paired with the EndUpdate in the shared finishing steps, so the list
                        // repaints once after all rows are added.
                        mainList.BeginUpdate();

                        // Reading Value2 of the whole range fetches every cell in one interop
                        // call. It returns a 1-based two-dimensional array, so arrayValues[i, 1]
                        // is sheet row i, column 1.
                        object[,] arrayValues = last.Cells.Value2;
                        for (int i = 2; i <= lastUsedRow; i++)
                        {
                            // An empty cell converts to an empty string, which IsCorrectPN rejects
                            // because it is shorter than 8 characters.
                            pn = Convert.ToString(arrayValues[i, 1]);

                            // Invalid rows are logged with their sheet row number (i) and left
                            // out. item_added_counter counts only valid rows, so items is shrunk to
                            // item_added_counter before it is added.
                            if (IsCorrectPN(pn) == false)
                            {
                                LogUpdate(i, 1, "Строка не содержит телефонного номера или формат номера не правильный", true, true);
                            }
                            else
                            {
                                // On a one-column sheet every valid number gets the default name.
                                if (lastUsedColumn >= 2)
                                {
                                    name = Convert.ToString(arrayValues[i, 2]);
                                }
                                else
                                {
                                    name = "Новый номер";
                                }
                                items[item_added_counter] = CreateItem(pn, name, "Нет");
                                item_added_counter++;
                            }
                            IncrementProgressBar();
                        }
                        // Array.Resize trims the slots left empty by rejected rows. In the one-row
                        // case a rejected number leaves the counter at 0, which drops the
                        // placeholder item. The undo history is then cleared and the imported list
                        // pushed as its base state with index -1.
                        if (items.Length > 0)
                        {
                            Array.Resize(ref items, item_added_counter);
                            AddItemsRange(items);
                            undoRedo.ClearStack();
                            PushUndoRedo(mainList.Items, -1);
                            SetProgressBar(0, 100);
                        }
                    }
                }
                else if (Path.GetExtension(openFileDialog1.FileName) == ".txt")
                {
                    // Each line holds a number, optionally followed by a tab and a name. Runs of
                    // tabs are collapsed first, so a line with the number, two tabs and a name
                    // still splits into exactly two fields.
                    string[] lines = File.ReadAllLines(openFileDialog1.FileName);
                    ClearItems();
                    string[] spl = null;
                    // An empty file is only noted in the log. The item array then has length 0,
                    // the add block below is skipped, and the list stays cleared.
                    if (lines.Length == 0)
                    {
                        LogUpdate(-1, -1, "Файл " + openFileDialog1.FileName + " пуст!", false, true);
                    }
                    ListViewItem[] items = new ListViewItem[lines.Length];
                    SetProgressBar(0, lines.Length);

                    string pn = "";
                    int item_added_counter = 0;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        lines[i] = Regex.Replace(lines[i], @"\t+", "\t");
                        spl = lines[i].Split('\t');
                        // Split always returns at least one element, so this branch is taken for
                        // every line, including blank ones.
                        if (spl.Length >= 1)
                        {
                            // An invalid first line is skipped silently, which allows a header
                            // line. Later invalid lines are logged with their 1-based line number,
                            // i + 1.
                            if (IsCorrectPN(spl[0]))
                            {
                                pn = spl[0];
                            }
                            else if (i > 0)
                            {
                                LogUpdate(i + 1, 1, "Строка не содержит телефонного номера или формат номера не правильный", true, true);
                                pn = "";
                            }
                            else
                            {
                                pn = "";
                            }
                            string name = "";
                            if (spl.Length > 1)
                            {
                                name = spl[1];
                            }
                            else
                            {
                                name = "Новый номер";
                            }
                            // Only lines with a valid number become items; item_added_counter then
                            // marks how much of the array is filled.
                            if (pn != "")
                            {
                                is_adding = true;
                                ListViewItem item = CreateItem(pn, name, "Нет");
                                items[item_added_counter++] = item;
                            }
                        }
                        IncrementProgressBar();
                    }
                    if (items.Length > 0)
                    {
                        Array.Resize(ref items, item_added_counter);
                        AddItemsRange(items);
                        undoRedo.ClearStack();
                        PushUndoRedo(mainList.Items, -1);
                        SetProgressBar(0, 100);
                    }
                }
                // The summary line is written only when at least one error was counted;
                // file_errors is incremented by LogUpdate calls that pass errors_calc as true.
                if (file_errors > 0)
                {
                    LogUpdate(-1, -1, "Завершено. Файл " + Path.GetFileName(openFileDialog1.FileName) + " импортирован. Ошибок - " + file_errors + ".", false, false);
                }
                RefreshActionLabel("Файл импортирован");
                SaveLastPath(current_filepath);
                // Excel is closed and quit after both branches. For a .txt import these calls just
                // hit their own catch blocks.
                CloseExcelDocument();
                DestroyExcelApplication();
                SetProgressBar(0, 100);

                // The search state is reset and the current search text applied again, so any
                // active filter reflects the new list.
                ResetSearch();
                Search(searchBox.Text, true);
                mainList.EndUpdate();
            }
            // These steps also run when the dialog was cancelled, leaving is_adding false and the
            // controls refreshed.
            is_adding = false;
            RefreshBehavior();
            PreparePnTextArray();
        }

        private void импортToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportDocument(true, "");
            
        }

        /// <summary>
        /// Builds a row with three columns (number, name, added flag) and stores TrimPN(pn) in Tag.
        /// The flag "Нет" is the not-added marker, which ChangeItemAdded also writes, and such rows
        /// get gray_color. Any other flag gives a white background applied to the subitems as well.
        /// </summary>
        ListViewItem CreateItem(string pn, string name, string added)
        {
            ListViewItem item = new ListViewItem();
            item.Text = pn;
            item.SubItems.Add(name);
            item.SubItems.Add(added);
            item.Tag = TrimPN(pn);
            if (added == "Нет")
            {
                item.BackColor = gray_color;
            }
            else
            {
                item.UseItemStyleForSubItems = true;
                item.BackColor = Color.FromArgb(255, 255, 255);
            }
            return item;
        }
        
        /// <summary>
        /// Offers to save an unsaved list before closing. Cancel at either prompt, or a save that
        /// throws, sets e.Cancel so the form stays open, while No closes without saving. In both
        /// branches Yes opens the save dialog; they differ only in whether the prompt shows
        /// current_filename.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
                if (is_editing)
                {
                    if (current_filename == "")
                    {
                        DialogResult dr = MessageBox.Show("Сохранить список?", "Список не сохранен", MessageBoxButtons.YesNoCancel);
                        if (dr == DialogResult.Yes)
                        {
                            dr = saveFileDialog1.ShowDialog();
                            if (dr == DialogResult.OK)
                            {
                                try
                                {
                                    PrepareAndSaveExcelDocument(saveFileDialog1.FileName);
                                }
                                catch
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            else if (dr == DialogResult.Cancel)
                            {
                                // Dismissing the save dialog keeps the form open rather than
                                // closing without saving.
                                e.Cancel = true;
                                return;
                            }
                        }
                        else if (dr == DialogResult.No)
                        {

                        }
                        else if (dr == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        DialogResult dr = MessageBox.Show("Сохранить список " + current_filename + "?", "Список не сохранен", MessageBoxButtons.YesNoCancel);
                        if (dr == DialogResult.Yes)
                        {
                            dr = saveFileDialog1.ShowDialog();
                            if (dr == DialogResult.OK)
                            {
                                try
                                {
                                    PrepareAndSaveExcelDocument(saveFileDialog1.FileName);
                                }
                                catch
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            else if (dr == DialogResult.Cancel)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                        else if (dr == DialogResult.No)
                        {

                        }
                        else if (dr == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                // Every close that is not cancelled ends by closing the workbook and quitting
                // Excel, so no hidden instance is left behind.
                CloseExcelDocument();
                DestroyExcelApplication();
        }

        /// <summary>
        /// A number is valid when it has at least 8 characters, all digits except an optional '+'
        /// in the first position. For example, "+79001234" (9 characters) passes, "8900123" (7)
        /// fails, and "+7900+1234" fails because its second '+' is not at index 0. Char.IsDigit
        /// also accepts non-ASCII Unicode decimal digits.
        /// </summary>
        bool IsCorrectPN(string pn)
        {
            if (pn == null || pn.Length < 8)
            {
                return false;
            }
            for (int i = 0; i < pn.Length; i++)
            {
                if ((pn[i] == '+' && i == 0) == false)
                {
                    if (!Char.IsDigit(pn[i]))
                    {
                        return false;
                    }
                }
            }
            if (pn == "+")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends one line to the log through Invoke, so worker threads may call it. An empty
        /// message is the reset signal: it clears the box and zeroes file_errors. For example,
        /// LogUpdate(5, 1, msg) writes "[5, 1] msg" followed by a newline. errors_calc adds one to
        /// file_errors, and the view always scrolls to the end.
        /// </summary>
        void LogUpdate(int row, int col, string s, bool errors_calc = false, bool is_error = false)
        {

            MethodInvoker del_log_update = delegate
            {
                if (s == "")
                {
                    richTextBox1.Clear();
                    file_errors = 0;
                }
                else
                {
                    // Moving the caret to the end before setting SelectionColor makes the red
                    // apply to the text appended next; the color is restored afterwards.
                    if (is_error)
                    {
                        richTextBox1.SelectionStart = richTextBox1.TextLength;
                        richTextBox1.SelectionLength = 0;

                        richTextBox1.SelectionColor = Color.Red;
                    }

                    // Both coordinates must be real for the position prefix; passing -1 in either
                    // one omits it.
                    if (row != -1 && col != -1)
                    {
                        richTextBox1.AppendText("[" + row + ", " + col + "] ");
                    }

                    richTextBox1.AppendText(s);
                    richTextBox1.AppendText(Environment.NewLine);
                    if (is_error)
                    {
                        richTextBox1.SelectionColor = richTextBox1.ForeColor;
                    }
                    if (errors_calc)
                    {
                        file_errors++;
                    }
                }
                richTextBox1.SelectionStart = richTextBox1.Text.Length;
                richTextBox1.ScrollToCaret();
            };
            Invoke(del_log_update);
        }

        /// <summary>
        /// Removes every selected row on the UI thread. The first selected index is captured before
        /// removal and passed as the undo position. An undo state is pushed only if something was
        /// actually removed, while is_editing is set either way.
        /// </summary>
        void RemoveCheckedItems()
        {
            MethodInvoker del_ = delegate
            {
                is_removing = true;
                int firstIndex = -1;
                if (mainList.SelectedIndices.Count > 0)
                {
                    firstIndex = mainList.SelectedIndices[0];
                }
                bool removed = false;
                mainList.BeginUpdate();
                foreach (ListViewItem item in mainList.SelectedItems)
                {
                    removed = true;
                    mainList.Items.Remove(item);
                }
                mainList.EndUpdate();
                RefreshStatusBar();
                if (removed)
                {
                    PushUndoRedo(mainList.Items, firstIndex);
                }
                is_editing = true;
                is_removing = false;
                RefreshBehavior();
            };
            Invoke(del_);
        }

        /// <summary>
        /// On an authenticated port the selected rows are first marked not added. The counters and
        /// flags for timer-driven deletion are then set, IsWriting is raised and the
        /// TimerDeleteNextPNs action is started with 50; the rows are removed on the device side by
        /// that timer action. Without a connection the rows are simply removed from the list.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {

            if (ComAvailable && IsAuthentificated)
            {
                mainList.BeginUpdate();
                // The item count is read once, before the loop that marks the selected rows.
                int listCount = GetItemsCount();
                for (int i = 0; i < listCount; i++)
                {
                    if (mainList.Items[i].Selected)
                    {
                        ChangeItemAdded(i, false);
                    }
                }
                mainList.EndUpdate();

                pn_deleted_count = 0;
                pns_to_delete = mainList.SelectedItems.Count;
                delete_checked_after = true;
                RefreshActionLabel("Удаление номеров...");
                IsWriting = true;
                delete_from_list = 0;
                SetProgressBar(0, mainList.SelectedItems.Count);
                // Pushes the list as it stands before deletion, with position 0.
                PushUndoRedo(mainList.Items, 0);
                StartActionTimer(TimerActions.TimerDeleteNextPNs, 50);
            }
            else
            {
                RemoveCheckedItems();
            }
        }

        /// <summary>
        /// The index refers to mainList.Items, not to the selection. The update goes through Invoke
        /// because it is also called from the exchange thread.
        /// </summary>
        void ChangeItemAdded(int index, bool added)
        {
            MethodInvoker del_ = delegate
            {
                if (added)
                {
                    mainList.Items[index].SubItems[(int)Columns.ADDED].Text = "Да";
                }
                else
                {
                    mainList.Items[index].SubItems[(int)Columns.ADDED].Text = "Нет";
                }
            };
            Invoke(del_);
        }

        /// <summary>
        /// Setting OK triggers ExchangedPNOkEvent, so the background thread's final assignment
        /// marks the row added and stops the timer. Unknown and False only store the value.
        /// </summary>
        public ExchPNResult ExchResult
        {
            get { return exch_result; }
            set
            {
                exch_result = value;
                if (value == ExchPNResult.OK)
                {
                    ExchangedPNOkEvent();
                }
            }
        }

        /// <summary>
        /// Marks the row recorded in index_to_pn_exch as added, then stops threadTimer.
        /// </summary>
        void ExchangedPNOkEvent()
        {
            ChangeItemAdded(index_to_pn_exch, true);
            threadTimer.Stop();
            threadTimer.Enabled = false;
        }

        /// <summary>
        /// A new thread is created for each exchange. The timer is enabled before the thread starts
        /// and is stopped only through the OK path of ExchResult.
        /// </summary>
        void ExchPnBackStart()
        {
            backPnExchangeThread = new Thread(new ThreadStart(ExchangePNBackground));
            threadTimer.Enabled = true;
            threadTimer.Start();
            backPnExchangeThread.Start();

        }

        /// <summary>
        /// Replaces a number on the device: it deletes pn_source, waits until awaiting_delete_reply
        /// becomes false, then saves pn_destination. The wait spins at full CPU and never ends if nothing
        /// clears the flag.
        /// </summary>
        void ExchangePNBackground()
        {
            try
            {
                // The result starts as Unknown. It becomes OK once the save command has been sent,
                // or False if either send throws.
                ExchResult = ExchPNResult.Unknown;
                awaiting_delete_reply = true;
                SendGTCmd("GT+DELPN=" + pn_source);
                do
                {
                } while (awaiting_delete_reply);
                // Waits 100 ms between the delete reply and the save command.
                Thread.Sleep(100);
                SendGTCmd("GT+SVPN=" + pn_destination);
                ExchResult = ExchPNResult.OK;
            }
            catch
            {
                ExchResult = ExchPNResult.False;
            }

        }

        /// <summary>
        /// Edits the first selected row in EditItemForm, prefilled with its number and name. On OK
        /// an undo state is pushed before any change. A new number also starts the device exchange
        /// when connected, and the row is rebuilt as not added. A name-only change keeps the row's
        /// added flag. The row is replaced by remove and insert at the same index, reselected, and
        /// pushed to undo again.
        /// </summary>
        void ChangeItem()
        {
            if (mainList.SelectedItems.Count > 0)
            {
                EditItemForm edit_form = new EditItemForm(mainList.SelectedItems[0].SubItems[(int)Columns.PHONE_NUMBER].Text, mainList.SelectedItems[0].SubItems[1].Text, "Редактировать запись");

                DialogResult dr = edit_form.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    PushUndoRedo(mainList.Items, mainList.SelectedIndices[0]);
                    if (edit_form.pnEdit.Text != mainList.SelectedItems[0].SubItems[(int)Columns.PHONE_NUMBER].Text)
                    {
                        if (ComAvailable && IsAuthentificated)
                        {

                            // The index and both numbers are stored in fields because
                            // ExchangePNBackground and ExchangedPNOkEvent read them from another
                            // thread.
                            index_to_pn_exch = mainList.SelectedIndices[0];
                            pn_source = mainList.SelectedItems[0].SubItems[(int)Columns.PHONE_NUMBER].Text;
                            pn_destination = edit_form.pnEdit.Text;
                            ExchPnBackStart();
                        }
                        ListViewItem new_item = CreateItem(edit_form.pnEdit.Text, edit_form.nameEdit.Text, "Нет");
                        int index_to_change = mainList.SelectedItems[0].Index;
                        RemoveItem(index_to_change);
                        InsertItem(index_to_change, new_item);
                        mainList.Items[index_to_change].Selected = true;
                        // The three subitem backgrounds are set to gray_color explicitly after the
                        // row is reinserted.
                        mainList.SelectedItems[0].SubItems[0].BackColor = gray_color;
                        mainList.SelectedItems[0].SubItems[1].BackColor = gray_color;
                        mainList.SelectedItems[0].SubItems[2].BackColor = gray_color;
                        PushUndoRedo(mainList.Items, index_to_change);
                    }
                    else if (edit_form.nameEdit.Text != mainList.SelectedItems[0].SubItems[1].Text)
                    {
                        ListViewItem new_item = CreateItem(edit_form.pnEdit.Text, edit_form.nameEdit.Text, mainList.SelectedItems[0].SubItems[(int)Columns.ADDED].Text);
                        int index_to_change = mainList.SelectedItems[0].Index;
                        RemoveItem(index_to_change);
                        InsertItem(index_to_change, new_item);
                        mainList.Items[index_to_change].Selected = true;
                        mainList.SelectedItems[0].SubItems[0].BackColor = gray_color;
                        mainList.SelectedItems[0].SubItems[1].BackColor = gray_color;
                        mainList.SelectedItems[0].SubItems[2].BackColor = gray_color;
                        PushUndoRedo(mainList.Items, index_to_change);
                    }
                    // The search state is reset and run with false, then run again with true only
                    // when there is search text.
                    ResetSearch();
                    Search(searchBox.Text, false);
                    if (searchBox.Text.Length != 0)
                    {
                        Search(searchBox.Text, true);
                    }
                    // The list is marked edited after any OK, even when neither field changed.
                    is_editing = true;
                    RefreshBehavior();
                    SelectMainList();
                }
            }
        }

        /// <summary>
        /// Puts the search text, the first-search flag and both position fields back to their
        /// starting values.
        /// </summary>
        void ResetSearch()
        {
            text_to_search = "";
            first_search = true;
            last_search_index = 0;
            last_search_item_index = 0;
        }

        private void changeItemButton_Click(object sender, EventArgs e)
        {
            ChangeItem();
        }

        /// <summary>
        /// Does nothing on an empty list. On an authenticated port every row is first marked not
        /// added, IsWriting is raised and the erase-all command is sent. The local list is then
        /// cleared, marked edited and pushed to undo as empty. GetItemsCount is read again on every
        /// loop pass.
        /// </summary>
        void ClearList()
        {
            if (GetItemsCount() > 0)
            {
                if (ComAvailable && IsAuthentificated)
                {
                    for (int i = 0; i < GetItemsCount(); i++)
                    {
                        ChangeItemAdded(i, false);
                    }
                    IsWriting = true;
                    SendGTCmd("GT+ERALL");
                }
                ClearItems();
                is_editing = true;
                RefreshBehavior();
                PushUndoRedo(mainList.Items, -1);
            }
        }

        private void clearAllButton_Click(object sender, EventArgs e)
        {
            ClearList();
        }

        private void myProgressBar1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes data to the first worksheet at an A1-style address built from a column letter and
        /// a row number; for example, ('B', 3) gives "B3". The whole column gets the "@" text
        /// format, so a value such as "+79001234567" is kept as typed rather than turned into a
        /// number. Because the column is a single char, only columns A to Z can be addressed.
        /// </summary>
        void WriteToExcelCell(char x, int y, string data)
        {
            Excel.Worksheet worksheet = sampleWorkbook.Worksheets[1];

            string number = Convert.ToString(x) + Convert.ToString(y);

            Excel.Range range = worksheet.Range[number];
            range.EntireColumn.NumberFormat = "@";
            range.EntireColumn.Font.Name = "Consolas";
            range.EntireColumn.Font.Size = 12;
            range.Value2 = data;

        }
    }
}
