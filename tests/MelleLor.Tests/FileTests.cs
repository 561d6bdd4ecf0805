/*
 * Drives the shared main window through its file jobs and checks what the user would see. Each
 * test writes its input files into its own temp folder with Txt or Xlsx. It opens them through a
 * menu handler and the file dialog, a recent-files entry, a drop, or a direct ImportDocument call.
 * It then checks the title, the rows, the log and the recent-files menu. Reset returns the window
 * to its start state before and after every test, and SetRecent keeps the registry value and the
 * File menu in step.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Microsoft.Win32;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>The list files: open, save, save as, new list, recent files, drop, exit prompt.</summary>
    [Collection("App")]
    public class FileTests : IDisposable
    {
        /// <summary>
        /// Registry key whose LastPaths value holds the recent-file list. SetRecent writes it, and
        /// the recent-files tests read it back to compare with the menu.
        /// </summary>
        const string Key = @"HKEY_CURRENT_USER\Software\RC-4000 Tool";
        /// <summary>
        /// Log text the program writes for each rejected row, after a "[row, column]" prefix.
        /// </summary>
        const string BadRow = "Строка не содержит телефонного номера или формат номера не правильный";
        readonly App app;
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets a fresh folder with a
        /// unique name.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "mellelor-files-" + Guid.NewGuid().ToString("N"));

        public FileTests(AppFixture f)
        {
            // The window comes from the fixture and is shared by every class in the "App"
            // collection, which xUnit runs one test at a time.
            app = f.App;
            Directory.CreateDirectory(dir);
            Reset();
        }

        // The folder stays: Mono's file dialogs remember it (~/.mono/mwf_config) and, when the
        // remembered folder is gone, fall back to ~/Desktop and refuse OK if that is missing too.
        public void Dispose()
        {
            Reset();
            foreach (string file in Directory.GetFiles(dir)) File.Delete(file);
        }

        // ---- the jobs ----

        [Fact]
        public void OpenTxtListLoadsNumbersAndCountsBadLinesWithTheirRow()
        {
            // The header line counts as row 1, so the five-digit line and the hyphenated line are
            // rows 3 and 6, which gives the two logged errors. The empty fields before Пётр still
            // leave Пётр as the name, and a number with no name gets "Новый номер".
            string path = Txt("list.txt", "Номер\tИмя", "+79991234567\tИван", "12345\tКороткий",
                              "89991234567\t\t\tПётр", "+70001112233", "7999-123-45\tДефис");
            app.Click("импортToolStripMenuItem_Click");
            app.PickFile(path);
            // The title gaining " - list.txt" marks the end of loading; the test asserts only
            // after it.
            app.Wait(() => Title.EndsWith(" - list.txt"));

            // Each row reads number|name|status as joined by Shown; the header line and the two
            // bad lines are absent.
            Assert.Equal(new[] { "+79991234567|Иван|Нет", "89991234567|Пётр|Нет", "+70001112233|Новый номер|Нет" }, Shown);
            string log = app.Log;
            Assert.Contains("[3, 1] " + BadRow, log);
            Assert.Contains("[6, 1] " + BadRow, log);
            Assert.Contains("Завершено. Файл list.txt импортирован. Ошибок - 2.", log);
            // The opened file is put first in the recent-files menu.
            Assert.Equal(path, Recent[0]);
        }

        [Fact]
        public void OpenXlsxListSkipsTheHeaderAndLogsBadRowsByTheirSheetRow()
        {
            // Row 3 holds the number as a numeric cell, 89991234567d, yet it still shows as plain
            // digits. Row 4 ("abc") is the only bad row. The last row's missing name stays empty,
            // unlike a txt line, which gets "Новый номер".
            string path = Xlsx("list.xlsx", new object[] { "Номер", "Имя" }, new object[] { "+79991234567", "Иван" },
                               new object[] { 89991234567d, "Пётр" }, new object[] { "abc", "Плохой" }, new object[] { "+70001112233", null });
            app.Click("импортToolStripMenuItem_Click");
            app.PickFile(path);
            // The row count is waited for as well as the title, so the asserts see the whole list.
            app.Wait(() => Title.EndsWith(" - list.xlsx") && app.Rows.Length == 3);

            Assert.Equal(new[] { "+79991234567|Иван|Нет", "89991234567|Пётр|Нет", "+70001112233||Нет" }, Shown);
            Assert.Contains("[4, 1] " + BadRow, app.Log);
            Assert.Contains("Ошибок - 1.", app.Log);

            // A sheet of one row holds no header: that row is the list.
            Open(Xlsx("one.xlsx", new object[] { "+79161234567", "Анна" }), 1);
            Assert.Equal(new[] { "+79161234567|Анна|Нет" }, Shown);
        }

        [Fact]
        public void SaveWritesTheEditedListOverTheCurrentFile()
        {
            string path = Xlsx("list.xlsx", new object[] { "Номер", "Имя" }, new object[] { "+79991234567", "Иван" },
                               new object[] { "+70001112233", "Пётр" });
            // After the deletion the title gains "*", the unsaved mark that saving must remove.
            Open(path, 2);
            DeleteFirstRow();
            Assert.EndsWith(" - list.xlsx*", Title);

            app.Click("сохранитьToolStripMenuItem_Click");
            app.Wait(() => app.Log.Contains("Файл list.xlsx сохранен!"));

            Assert.EndsWith(" - list.xlsx", Title);
            using (var book = new XLWorkbook(path))
            {
                var ws = book.Worksheet(1);
                // Header plus the single remaining row gives A1:B2. The number is written as a
                // text cell, so its leading "+" survives.
                Assert.Equal("A1:B2", ws.RangeUsed().RangeAddress.ToString());
                Assert.Equal("Номер", ws.Cell(1, 1).GetString());
                Assert.Equal(XLDataType.Text, ws.Cell(2, 1).DataType);
                Assert.Equal("+70001112233", ws.Cell(2, 1).GetString());
                Assert.Equal("Пётр", ws.Cell(2, 2).GetString());
            }
        }

        [Fact]
        public void ASaveThatFailsLeavesTheListUnsaved()
        {
            // The file sits in a subfolder that is deleted after opening, so writing it back has
            // to fail.
            string gone = Path.Combine(dir, "gone");
            Directory.CreateDirectory(gone);
            string path = Path.Combine(gone, "list.txt");
            File.WriteAllLines(path, new[] { "+79991234567\tИван", "+70001112233\tПётр" });
            Open(path, 2);
            DeleteFirstRow();
            Directory.Delete(gone, true);

            app.Click("сохранитьToolStripMenuItem_Click");
            app.Wait(() => app.Log.Contains("Ошибка при сохранении"));
            // Neither success text appears, and the "*" stays, so the list is still marked
            // unsaved.
            Assert.DoesNotContain("сохранен!", app.Log);
            Assert.EndsWith(" - list.txt*", Title);
        }

        [Fact]
        public void SaveAsTxtAndXlsxWritesFilesThatOpenAgainWithTheSameNumbersAndNames()
        {
            // Three rows, one without a name, are saved first as txt and then as xlsx. Each copy
            // is reopened and must show the same rows.
            Open(Txt("list.txt", "+79991234567\tИван Петров", "89991234567\tПётр", "+70001112233"), 3);
            string[] before = Shown;
            foreach (string name in new[] { "copy.txt", "copy.xlsx" })
            {
                string path = Path.Combine(dir, name);
                app.Click("экспортToolStripMenuItem_Click");
                app.PickFile(path);
                // Save As logs the full path, unlike Save, which logs only the file name.
                app.Wait(() => app.Log.Contains("Файл " + path + " сохранен!"));
                Assert.EndsWith(" - " + name, Title);
                Assert.Equal(path, Recent[0]);

                // Emptying the window between saving and reopening means the equal rows can only
                // come from the saved file.
                Reset();
                app.Click("импортToolStripMenuItem_Click");
                app.PickFile(path);
                app.Wait(() => Title.EndsWith(" - " + name) && app.Rows.Length == 3);
                Assert.Equal(before, Shown);
            }
            Assert.Equal("+79991234567\t\tИван Петров", File.ReadAllLines(Path.Combine(dir, "copy.txt"))[1]);
        }

        [Fact]
        public void NewListAsksToSaveUnsavedEditsThenCreatesTheFile()
        {
            string path = Xlsx("list.xlsx", new object[] { "Номер", "Имя" }, new object[] { "+79991234567", "Иван" },
                               new object[] { "+70001112233", "Пётр" });
            Open(path, 2);

            // Cancel in the file dialog changes nothing.
            app.Click("новыйСписокToolStripMenuItem_Click");
            // The file dialog is dismissed through its own Cancel button; the title and both rows
            // stay as they were.
            Cancel();
            Assert.EndsWith(" - list.xlsx", Title);
            Assert.Equal(2, app.Rows.Length);

            DeleteFirstRow();
            app.Click("новыйСписокToolStripMenuItem_Click");
            // Answering Yes saves the edited list over list.xlsx before the dialog asks where to
            // create the new list.
            Assert.Equal("Сохранить список list.xlsx?", app.AnswerMessageBox(DialogResult.Yes));
            string created = Path.Combine(dir, "new.txt");
            app.PickFile(created);
            app.Wait(() => Title.EndsWith(" - new.txt"));

            using (var book = new XLWorkbook(path))
            {
                var ws = book.Worksheet(1);
                Assert.Equal("A1:B2", ws.RangeUsed().RangeAddress.ToString());
                Assert.Equal("+70001112233", ws.Cell(2, 1).GetString());
                Assert.Equal("Пётр", ws.Cell(2, 2).GetString());
            }
            // The new file holds only the header line, with four tabs between the two column
            // names, and the window shows an empty list.
            Assert.Equal(new[] { "Номер\t\t\t\tИмя" }, File.ReadAllLines(created));
            Assert.Empty(app.Rows);
            Assert.Equal(created, Recent[0]);
        }

        [Fact]
        public void RecentFileEntryInTheFileMenuOpensThatFile()
        {
            string txt = Txt("a.txt", "+79991234567\tИван");
            string xlsx = Xlsx("b.xlsx", new object[] { "Номер", "Имя" }, new object[] { "+70001112233", "Пётр" });
            // The stored order is the menu order: first entry first.
            SetRecent(txt, xlsx);
            Assert.Equal(new[] { txt, xlsx }, Recent);

            // Opening from the menu moves that file to the front, and the registry value follows
            // the same order.
            ClickRecent(xlsx);
            app.Wait(() => Title.EndsWith(" - b.xlsx") && app.Rows.Length == 1);
            Assert.Equal(new[] { "+70001112233|Пётр|Нет" }, Shown);
            Assert.Equal(new[] { xlsx, txt }, Recent);
            Assert.Equal(new[] { xlsx, txt }, (string[])Registry.GetValue(Key, "LastPaths", null));
        }

        [Fact]
        public void DroppedTxtOrXlsxFileIsOpened()
        {
            string txt = Txt("drop.txt", "+79991234567\tИван");
            string xlsx = Xlsx("drop.xlsx", new object[] { "Номер", "Имя" }, new object[] { "+70001112233", "Пётр" });
            // A .doc path is refused at DragEnter with effect None. With drop false, nothing is
            // posted.
            Assert.Equal(DragDropEffects.None, Drop(Path.Combine(dir, "drop.doc"), false));

            // An accepted txt or xlsx path leaves the effect at All, and the drop is then posted.
            Assert.Equal(DragDropEffects.All, Drop(txt, true));
            app.Wait(() => Title.EndsWith(" - drop.txt") && app.Rows.Length == 1);
            Assert.Equal(new[] { "+79991234567|Иван|Нет" }, Shown);

            Assert.Equal(DragDropEffects.All, Drop(xlsx, true));
            app.Wait(() => Title.EndsWith(" - drop.xlsx"));
            Assert.Equal(new[] { "+70001112233|Пётр|Нет" }, Shown);
        }

        [Fact]
        public void ExitAsksToSaveTheUnsavedListAndSavesWhereTheUserPicks()
        {
            string path = Txt("list.txt", "+79991234567\tИван", "+70001112233\tПётр");
            Open(path, 2);
            DeleteFirstRow();

            // Cancel keeps the window open.
            app.Click("выходToolStripMenuItem_Click");
            // Cancel in the save prompt stops the exit, so the form must be neither disposed nor
            // hidden and the "*" stays.
            Assert.Equal("Сохранить список list.txt?", app.AnswerMessageBox(DialogResult.Cancel));
            app.Wait(() => !app.Form.IsDisposed && app.Form.Visible && Title.EndsWith(" - list.txt*"));

            // Yes asks where to save and saves there; closing then goes ahead (the handler is called
            // directly so the shared window stays).
            var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            app.Post("Form1_FormClosing", app.Form, closing);
            Assert.Equal("Сохранить список list.txt?", app.AnswerMessageBox(DialogResult.Yes));
            string chosen = Path.Combine(dir, "exit.txt");
            app.PickFile(chosen);
            app.Wait(() => app.Log.Contains("сохранен!"));
            // Cancel is read on the UI thread after the save: false means the close was allowed to
            // go ahead.
            Assert.False(app.Ui(() => closing.Cancel));
            Assert.True(File.Exists(chosen), app.Log);
            // The saved txt holds the header line and the one remaining row, number and name
            // separated by two tabs.
            Assert.Equal(new[] { "Номер\t\t\t\tИмя", "+70001112233\t\tПётр" }, File.ReadAllLines(chosen));
        }

        // ---- the rules and branches under them ----

        [Fact]
        public void XlsxSheetsOfMoreThan4001RowsOrMoreThanTwoColumnsAreRefused()
        {
            // A one-row list is opened first, so each refused sheet can be seen to leave it in
            // place.
            string kept = Txt("kept.txt", "+79991234567\tИван");
            Open(kept, 1);

            // Three columns are refused with a "[0, 0]" log entry, and the previous row stays
            // shown.
            Open(Xlsx("wide.xlsx", new object[] { "Номер", "Имя", "Ещё" }, new object[] { "+70001112233", "Пётр", "x" }), 1);
            Assert.Contains("[0, 0] Неверный формат файла!", app.Log);
            Assert.Equal(new[] { "+79991234567|Иван|Нет" }, Shown);

            // Numbers(4001) writes the header plus 4001 rows; that is refused with the over-4000
            // message.
            Open(Numbers("long.xlsx", 4001), 1);
            Assert.Contains("[0, 0] Число полей больше 4000 !", app.Log);
            Assert.Equal(new[] { "+79991234567|Иван|Нет" }, Shown);

            // 4000 rows plus the header, 4001 sheet rows in all, load fully; no "!" in the log
            // means no refusal message.
            Open(Numbers("full.xlsx", 4000), 4000);
            Assert.DoesNotContain("!", app.Log);
        }

        [Fact]
        public void MissingRecentFileIsReportedAndNothingIsOpened()
        {
            // The missing file is listed ahead of the present one, so clicking it must not fall
            // through to another entry.
            string here = Txt("here.txt", "+79991234567\tИван");
            Open(here, 1);
            string gone = Path.Combine(dir, "gone.txt");
            SetRecent(gone, here);

            ClickRecent(gone);
            // The click shows a message box naming the missing path. After OK, the title and rows
            // still belong to here.txt.
            Assert.Equal("Файл " + gone + " не существует!", app.AnswerMessageBox(DialogResult.OK));
            Assert.EndsWith(" - here.txt", Title);
            Assert.Equal(new[] { "+79991234567|Иван|Нет" }, Shown);
        }

        [Fact]
        public void RecentFilesKeepFiveMostRecentFirst()
        {
            // Each file i holds one number ending in i and the name Ni, e.g. 3.txt holds
            // "+79991234563\tN3".
            string[] p = Enumerable.Range(1, 6).Select(i => Txt(i + ".txt", "+7999123456" + i + "\tN" + i)).ToArray();
            SetRecent(p[0], p[1], p[2], p[3], p[4]);

            Open(p[5], 1);
            // Opening a sixth file puts it first and drops the oldest, p[4], keeping five entries.
            Assert.Equal(new[] { p[5], p[0], p[1], p[2], p[3] }, Recent);

            ClickRecent(p[2]);
            app.Wait(() => Shown.SequenceEqual(new[] { "+79991234563|N3|Нет" }));
            // Picking an entry already in the list moves it to the front; the others keep their
            // order.
            Assert.Equal(new[] { p[2], p[5], p[0], p[1], p[3] }, Recent);
            Assert.Equal(Recent, (string[])Registry.GetValue(Key, "LastPaths", null));
            Assert.Equal(6 + 1 + 5, app.Ui(() => FileMenu.DropDownItems.Count));   // the menu's own items, one separator, five files
        }

        [Fact]
        public void OpeningOverAnUnsavedNewListSavesItWhereTheUserPicks()
        {
            Open(Txt("list.txt", "+79991234567\tИван", "+70001112233\tПётр"), 2);
            DeleteFirstRow();
            app.Call("RefreshCurrentFileName", "");   // the edited list has no file yet
            string other = Txt("other.txt", "89991234567\tДругой");

            app.Click("импортToolStripMenuItem_Click");
            app.PickFile(other);
            // With no current file name, the prompt has nothing between "список" and "?".
            Assert.Equal("Сохранить список ?", app.AnswerMessageBox(DialogResult.Yes));
            string saved = Path.Combine(dir, "saved.txt");
            app.PickFile(saved);
            app.Wait(() => Title.EndsWith(" - other.txt"));

            Assert.Equal(new[] { "89991234567|Другой|Нет" }, Shown);
            Assert.True(File.Exists(saved), app.Log);
            // The edited list went to the chosen file before other.txt was loaded over it.
            Assert.Equal(new[] { "Номер\t\t\t\tИмя", "+70001112233\t\tПётр" }, File.ReadAllLines(saved));
        }

        // ---- helpers ----

        /// <summary>Empty list, no file, clean log, no recent files: the window as it starts.</summary>
        void Reset()
        {
            // Any modal dialog still open from an earlier test is cancelled first, and the state
            // is reset only once none is visible.
            app.Ui(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f != app.Form && f.Visible && f.Modal) f.DialogResult = DialogResult.Cancel;
            });
            app.Wait(() => Application.OpenForms.Cast<Form>().All(f => f == app.Form || !f.Visible || !f.Modal));
            app.Ui(() =>
            {
                app.Call("ClearItems");
                app.Set("is_editing", false);
                app.Call("RefreshCurrentFileName", "");
                app.Call("LogUpdate", 0, 0, "", false, false);
                app.Call("RefreshBehavior");
                // Both dialogs start in this test's folder, so PickFile paths and dialog folders
                // agree.
                app.Get<OpenFileDialog>("openFileDialog1").InitialDirectory = dir;   // see Dispose
                app.Get<SaveFileDialog>("saveFileDialog1").InitialDirectory = dir;
            });
            // A single "-" entry replaces the stored list, and the menu is rebuilt from it.
            SetRecent("-");
        }

        ToolStripMenuItem FileMenu { get { return app.Get<ToolStripMenuItem>("fileMenuStrip"); } }

        /// <summary>Stores the recent files as the program keeps them and rebuilds the File menu.</summary>
        void SetRecent(params string[] paths)
        {
            // A string array goes into the registry as a multi-string value, the form Recent and
            // the tests compare with.
            Registry.SetValue(Key, "LastPaths", paths);
            app.Ui(() =>
            {
                // Menu items tagged "Fitem" are the recent-file entries. They are removed first,
                // so the rebuild by GetLastPaths starts from a menu without any.
                foreach (var item in FileMenu.DropDownItems.Cast<ToolStripItem>().Where(i => (i.Tag as string) == "Fitem").ToArray())
                    FileMenu.DropDownItems.Remove(item);
                app.Call("GetLastPaths");
            });
        }

        string[] Recent
        {
            // Texts of the "Fitem" items in menu order, so index 0 is the most recent file.
            get { return app.Ui(() => FileMenu.DropDownItems.Cast<ToolStripItem>().Where(i => (i.Tag as string) == "Fitem").Select(i => i.Text).ToArray()); }
        }

        void ClickRecent(string path)
        {
            var item = app.Ui(() => FileMenu.DropDownItems.Cast<ToolStripItem>().First(i => (i.Tag as string) == "Fitem" && i.Text == path));
            // The click is queued rather than run, so the test thread stays free to answer a
            // message box that the handler shows, as for a missing file.
            app.Form.BeginInvoke((Action)(() => item.PerformClick()));
        }

        string Title { get { return app.Ui(() => app.Form.Text); } }

        /// <summary>
        /// Each row's cells joined with "|", e.g. "+79991234567|Иван|Нет".
        /// </summary>
        string[] Shown { get { return app.Rows.Select(r => string.Join("|", r)).ToArray(); } }

        void Cancel()
        {
            // Presses the file dialog's Cancel button and waits until it has closed.
            Form dialog = app.Dialog("DialogForm");
            app.Ui(() => ((Button)dialog.CancelButton).PerformClick());
            app.Wait(() => !dialog.Visible);
        }

        /// <summary>Opens a file as the recent-files entries and drops do, and waits for it.</summary>
        void Open(string path, int rows)
        {
            // Posted so the test can wait; loading counts as done once the title names the file
            // and the row count matches.
            app.Post("ImportDocument", false, path);
            app.Wait(() => Title.EndsWith(" - " + Path.GetFileName(path)) && app.Rows.Length == rows);
        }

        /// <summary>Selects the first row and deletes it with the Delete button (offline: the list only).</summary>
        void DeleteFirstRow()
        {
            // Selection and the delete handler both run on the window's thread; the "*" in the
            // title shows that the edit has been recorded.
            app.Ui(() => app.Get<ListView>("mainList").Items[0].Selected = true);
            app.Call("deleteButton_Click", null, EventArgs.Empty);
            app.Wait(() => Title.EndsWith("*"));
        }

        /// <summary>Drags the file over the list; when drop is set and it is accepted, drops it.</summary>
        DragDropEffects Drop(string path, bool drop)
        {
            var list = app.Get<ListView>("mainList");
            // A FileDrop payload holding the one path, allowing All, with the effect starting at
            // None. The effect is what DragEnter changes.
            var e = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 10, 10, DragDropEffects.All, DragDropEffects.None);
            app.Call("mainList_DragEnter", list, e);
            // Only an accepted drag is dropped, and the drop is posted so the load runs on the
            // window's thread while the test waits.
            if (drop && e.Effect != DragDropEffects.None) app.Post("mainList_DragDrop", list, e);
            return e.Effect;
        }

        string Txt(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            // File.WriteAllLines writes UTF-8 without a byte-order mark, one line per argument.
            File.WriteAllLines(path, lines);
            return path;
        }

        string Xlsx(string name, params object[][] rows)
        {
            string path = Path.Combine(dir, name);
            using (var book = new XLWorkbook())
            {
                var ws = book.AddWorksheet("Лист1");
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        var cell = ws.Cell(r + 1, c + 1);
                        // Strings are stored as text cells so that "+7…" and "8…" numbers stay
                        // text. Other values become numeric cells, and null leaves the cell empty.
                        if (rows[r][c] is string s) { cell.SetValue(s); cell.DataType = XLDataType.Text; }
                        else if (rows[r][c] != null) cell.SetValue(Convert.ToDouble(rows[r][c]));
                    }
                book.SaveAs(path);
            }
            return path;
        }

        /// <summary>A header row and then that many numbered rows.</summary>
        string Numbers(string name, int count)
        {
            // Row i holds "+7900" and i padded to seven digits, e.g. i = 42 gives "+79000000042"
            // and the name "N42".
            return Xlsx(name, new[] { new object[] { "Номер", "Имя" } }
                .Concat(Enumerable.Range(0, count).Select(i => new object[] { "+7900" + i.ToString("D7"), "N" + i })).ToArray());
        }
    }
}
