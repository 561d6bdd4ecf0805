/*
 * Checks the main window's list editing, one job per test: adding, editing, deleting, clipboard,
 * duplicate removal, undo/redo, search, sorting, shortcuts, the log and the exit prompt. Rows come
 * either from Seed, which builds items the way an import does, or from Add, which answers the edit
 * dialog. Handlers are then called directly, or clicked or posted when they open a dialog that the
 * test must answer. Reset and Seed both rebuild the undo stack, so undo can never go back past the
 * starting or seeded list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// The main window's list jobs that need no device, each through the handler its control is
    /// wired to in Form1.Designer.cs, checked on what the user sees.
    /// </summary>
    [Collection("App")]
    public class ListTests : IDisposable
    {
        readonly App app;
        /// <summary>
        /// Fetched anew on every use, so it always names the window's current list control.
        /// </summary>
        ListView List { get { return app.Get<ListView>("mainList"); } }

        public ListTests(AppFixture f) { app = f.App; Reset(); }

        /// <summary>Leaves the shared window in that start state for the other test classes.</summary>
        public void Dispose() { Reset(); }

        /// <summary>
        /// A known start, as Form1_Load leaves it: an empty, unsorted, saved list, no trimmed
        /// number list yet, an empty search, log and clipboard, and an undo stack holding only the
        /// empty list.
        /// </summary>
        void Reset()
        {
            // Everything is cleared on the UI thread before the undo base is pushed, so that base
            // is the empty list.
            app.Ui(() =>
            {
                app.Get<TextBox>("searchBox").Text = "";
                List.ListViewItemSorter = null;
                List.Sorting = SortOrder.None;
                List.Items.Clear();
                // The stack is emptied so earlier tests' states can't be undone back into this
                // one.
                App.Invoke(app.Get<object>("undoRedo"), "ClearStack");
                app.Set("sortColumn", -1);
                app.Set("is_editing", false);
                // Null means no trimmed number list has been built yet, the state the F12 test
                // depends on.
                app.Set("trimmed_pns", null);
                app.Get<RichTextBox>("richTextBox1").Clear();
                Clipboard.Clear();
            });
            // The one entry left, the empty list, is why undo is disabled once every edit has been
            // undone.
            app.Call("PushUndoRedo", List.Items, -1);
            app.Call("ResetSearch");
        }

        // ---- helpers ----

        string[] Numbers { get { return app.Rows.Select(r => r[0]).ToArray(); } }
        string Label(string name) { return app.Ui(() => app.Get<ToolStripStatusLabel>(name).Text); }
        bool Enabled(string control) { return app.Ui(() => app.Get<Control>(control).Enabled); }
        /// <summary>
        /// Clipboard calls run on the window's thread because WinForms clipboard access needs an
        /// STA thread.
        /// </summary>
        string ClipboardText { get { return app.Ui(() => Clipboard.GetText()); } }
        void SetClipboard(string s) { app.Ui(() => Clipboard.SetText(s)); }

        /// <summary>Rows as ImportDocument brings a file in: the loaded list is the undo base.</summary>
        void Seed(params string[] pns)
        {
            // Each number gets the name "Имя " plus the number and the status "Нет"; the copy test
            // compares against these names.
            var items = pns.Select(p => (ListViewItem)app.Call("CreateItem", p, "Имя " + p, "Нет")).ToArray();
            app.Call("AddItemsRange", new object[] { items });
            // Clearing and then pushing makes the seeded rows the undo base, so no undo removes
            // them.
            app.Ui(() => App.Invoke(app.Get<object>("undoRedo"), "ClearStack"));
            app.Call("PushUndoRedo", List.Items, -1);
        }

        void Add(string pn, string name)
        {
            // The number passed in must be new: a listed one brings a warning box instead, and the
            // count never grows.
            int n = app.Rows.Length;
            app.Click("addItemButton_Click");
            app.AnswerEdit(pn, name);
            app.Wait(() => List.Items.Count == n + 1);
        }

        /// <summary>
        /// Called directly, so this is only used for keys whose jobs open no dialog; F12 is posted
        /// instead.
        /// </summary>
        void Key(Keys k) { app.Call("Form1_KeyDown", app.Form, new KeyEventArgs(k)); }

        void FocusList()
        {
            app.Ui(() => List.Focus());
            // The shortcuts that follow are pressed with the list focused, so the test waits until
            // focus has really moved.
            app.Wait(() => List.Focused);
        }

        // ---- one test per job ----

        [Fact]
        public void AddNumberThroughTheDialog()
        {
            app.Click("addItemButton_Click");
            Form d = app.Dialog("EditItemForm");
            var ok = App.Get<Button>(d, "okButton");
            // Seven digits leave OK disabled; a full "+7" number with ten more digits enables it.
            app.TypeNumber(d, "1234567");
            Assert.False(app.Ui(() => ok.Enabled));
            app.TypeNumber(d, "+79991234567");
            Assert.True(app.Ui(() => ok.Enabled));
            app.AnswerEdit("+79991234567", "Иван");
            app.Wait(() => List.Items.Count == 1);

            Assert.Equal(new[] { "+79991234567", "Иван", "Нет" }, app.Rows[0]);
            Assert.Equal("Номеров: 1", Label("itemsCountLabel"));
            Assert.EndsWith("*", app.Ui(() => app.Form.Text));
        }

        [Fact]
        public void AddingANumberAlreadyListedWarnsAndAsksAgain()
        {
            Add("+79991234567", "Иван");
            app.Click("addItemButton_Click");
            // 89991234567 and +79991234567 share their last ten digits, so this counts as the
            // number already in row 1.
            app.AnswerEdit("89991234567", "Пётр");
            Assert.Contains("уже есть в списке (1)", app.AnswerMessageBox(DialogResult.OK));
            Form again = app.Dialog("EditItemForm");
            // The edit dialog opens again after the warning; cancelling it leaves the list
            // unchanged.
            app.Ui(() => App.Get<Button>(again, "cancelButton").PerformClick());
            app.Wait(() => !again.Visible);
            Assert.Equal(new[] { "+79991234567" }, Numbers);
        }

        [Fact]
        public void EditChangesTheSelectedRowInPlace()
        {
            Seed("+79990000001", "+79990000002", "+79990000003");
            app.Select(1);
            app.Click("changeItemButton_Click");
            Form d = app.Dialog("EditItemForm");
            // The dialog opens filled with the selected row's number.
            Assert.Equal("+79990000002", app.Ui(() => App.Get<MaskedTextBox>(d, "pnEdit").Text));
            app.AnswerEdit("+79995555555", "Новое имя");
            app.Wait(() => app.Rows[1][0] == "+79995555555");

            Assert.Equal(new[] { "+79995555555", "Новое имя", "Нет" }, app.Rows[1]);
            Assert.Equal(new[] { "+79990000001", "+79995555555", "+79990000003" }, Numbers);
        }

        [Fact]
        public void DeleteRemovesEverySelectedRow()
        {
            Seed("+79990000001", "+79990000002", "+79990000003");
            // Rows 0 and 2 are selected together, and a single delete removes both.
            app.Select(0, 2);
            app.Call("deleteButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "+79990000002" }, Numbers);
            Assert.Equal("Номеров: 1", Label("itemsCountLabel"));
        }

        [Fact]
        public void ClearAllEmptiesTheListAndUndoBringsItBack()
        {
            Add("+79990000001", "А");
            Add("+79990000002", "Б");
            app.Call("clearAllButton_Click", null, EventArgs.Empty);
            Assert.Empty(app.Rows);
            Assert.Equal("Номеров: 0", Label("itemsCountLabel"));
            // With no rows left, the clear button turns off.
            Assert.False(Enabled("clearAllButton"));

            // Each Add pushed an undo state, so one undo restores both rows.
            app.Call("undoButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "+79990000001", "+79990000002" }, Numbers);
        }

        [Fact]
        public void CopyAndCutPutNumberTabNameLinesThatPasteBringsBack()
        {
            Seed("+79990000001", "+79990000002", "+79990000003");
            app.Select(0, 2);
            app.Call("copyMenu_Click", null, EventArgs.Empty);
            // One line per selected row: number, tab, name, CRLF, in list order.
            string lines = "+79990000001\tИмя +79990000001\r\n+79990000003\tИмя +79990000003\r\n";
            Assert.Equal(lines, ClipboardText);
            Assert.Equal("Скопировано", Label("actionStatus"));

            app.Call("cutMenu_Click", null, EventArgs.Empty);
            Assert.Equal(lines, ClipboardText);
            Assert.Equal(new[] { "+79990000002" }, Numbers);

            app.Call("pasteMenu_Click", null, EventArgs.Empty);
            // The pasted rows come back after the remaining row, with the names that were copied.
            Assert.Equal(new[] { "+79990000002", "+79990000001", "+79990000003" }, Numbers);
            Assert.Equal(new[] { "Имя +79990000001", "Имя +79990000003" }, app.Rows.Skip(1).Select(r => r[1]));
        }

        [Fact]
        public void PasteInsertsAfterTheSelectionSkippingBadAndListedNumbers()
        {
            Seed("+79990000001", "+79990000002");
            app.Select(0);
            // Four lines: a good number with a name, a malformed one, one already in row 2, and
            // one with no name.
            SetClipboard("+79991111111\tИван\r\n12-34-56\tплохой\r\n+79990000002\tуже есть\r\n89992222222\r\n");
            app.Call("pasteMenu_Click", null, EventArgs.Empty);

            // The pasted rows are inserted after selected row 0; the bad and already-listed lines
            // are skipped. The nameless number gets "Новый номер".
            Assert.Equal(new[] { "+79990000001", "+79991111111", "89992222222", "+79990000002" }, Numbers);
            Assert.Equal("Иван", app.Rows[1][1]);
            Assert.Equal("Новый номер", app.Rows[2][1]);
            Assert.Contains("Номер +79990000002 уже есть в списке (2)", app.Log);
            Assert.Equal("Номеров: 4", Label("itemsCountLabel"));

            // The whole paste is one undo step.
            app.Call("undoButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "+79990000001", "+79990000002" }, Numbers);
        }

        [Fact]
        public void SelectAllSelectsEveryRow()
        {
            Seed("+79990000001", "+79990000002", "+79990000003");
            app.Call("checkAllMenu_Click", null, EventArgs.Empty);
            Assert.Equal(3, app.Ui(() => List.SelectedItems.Count));
            // The status shows position 1 over a total of 3 rows.
            Assert.Equal("1/3", Label("selectedItemStatus"));
        }

        [Fact]
        public void RemoveDuplicatesMatchesTheLastTenDigitsAndKeepsOne()
        {
            // 89261234567 shares only its last 8 digits with the +7/8 pairs: a different number.
            Seed("+79161234567", "89161234567", "89261234567", "+79031112233", "89031112233");
            // "9161234567" and "9031112233" each occur twice in the last ten digits, so two rows
            // go and three stay, as the log reports.
            app.Call("найтиToolStripMenuItem1_Click", null, EventArgs.Empty);
            Assert.Equal(3, app.Rows.Length);
            Assert.Single(Numbers, n => n.EndsWith("9161234567"));
            Assert.Single(Numbers, n => n.EndsWith("9031112233"));
            Assert.Contains("89261234567", Numbers);
            Assert.Contains("Завершено. Удалено 2 дубликатов!", app.Log);
            app.Call("undoButton_Click", null, EventArgs.Empty);
            Assert.Equal(5, app.Rows.Length);

            // Numbers of exactly eight digits take the handler's other branch.
            app.Call("clearAllButton_Click", null, EventArgs.Empty);
            // The eight-digit pair is removed down to one. A second run finds nothing and logs
            // that no duplicates were found.
            Seed("12345678", "+79990000000", "12345678");
            app.Call("найтиToolStripMenuItem1_Click", null, EventArgs.Empty);
            Assert.Equal(2, app.Rows.Length);
            Assert.Single(Numbers, n => n == "12345678");
            app.Call("найтиToolStripMenuItem1_Click", null, EventArgs.Empty);
            Assert.EndsWith("Дубликатов не обнаружено!\n", app.Log.Replace("\r", ""));
        }

        [Fact]
        public void UndoAndRedoWalkTheEditsAndANewEditDropsTheRedos()
        {
            Add("+79990000001", "А");
            Add("+79990000002", "Б");
            app.Call("undoButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "+79990000001" }, Numbers);
            app.Call("undoButton_Click", null, EventArgs.Empty);
            Assert.Empty(app.Rows);
            // Only the empty base is left, so undo is disabled.
            Assert.False(Enabled("undoButton"));

            app.Call("redoButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "+79990000001" }, Numbers);
            Assert.True(Enabled("redoButton"));

            // A new edit empties the redo side, so the following redo changes nothing.
            Add("+79990000003", "В");
            Assert.False(Enabled("redoButton"));
            app.Call("redoButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "+79990000001", "+79990000003" }, Numbers);
            app.Call("undoButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "+79990000001" }, Numbers);
        }

        [Fact]
        public void SearchCountsMatchingRowsAndFindNextMovesTheSelectionThroughThem()
        {
            // "0001" appears in the numbers of rows 0 and 2. After the renames below, it also
            // appears in the names of rows 3 and 4, giving four matches; row 1 has none.
            Seed("+79991110001", "+79992220002", "+79990001333", "+79994440004", "+79995550005");
            app.Ui(() => List.Items[3].SubItems[1].Text = "Иван 0001");
            app.Ui(() => List.Items[4].SubItems[1].Text = "Пётр 0001");
            app.Ui(() => app.Get<TextBox>("searchBox").Text = "0001");
            Assert.Equal("Совпадений: 4", Label("matchesStatus"));
            Assert.Equal("1/1", Label("selectedItemStatus"));

            // Each step selects only the next match; past the last it wraps to the first.
            foreach (int row in new[] { 2, 3, 4, 0, 2 })
            {
                app.Call("найтиToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { row }, app.Ui(() => List.SelectedIndices.Cast<int>().ToArray()));
            }

            app.Ui(() => app.Get<TextBox>("searchBox").Text = "nothing");
            Assert.Equal("Совпадений: 0", Label("matchesStatus"));

            // Capitals step through their matches too; an emptied box has no matches left.
            app.Ui(() => app.Get<TextBox>("searchBox").Text = "Иван");
            // Only row 3's name contains "Иван" at this point.
            Assert.Equal("Совпадений: 1", Label("matchesStatus"));
            app.Ui(() => List.Items[1].SubItems[1].Text = "Иван 2");
            // The box is changed away and back so the matches are counted again after row 1's
            // rename.
            app.Ui(() => app.Get<TextBox>("searchBox").Text = "Иван 0001");
            app.Ui(() => app.Get<TextBox>("searchBox").Text = "Иван");
            foreach (int row in new[] { 1, 3 })
            {
                app.Call("найтиToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { row }, app.Ui(() => List.SelectedIndices.Cast<int>().ToArray()));
            }
            app.Ui(() => app.Get<TextBox>("searchBox").Text = "");
            Assert.Equal("Совпадений: 0", Label("matchesStatus"));
            Assert.Empty(app.Ui(() => List.SelectedIndices.Cast<int>().ToArray()));
        }

        [Fact]
        public void ColumnClickSortsAscendingThenDescending()
        {
            // A first click on a column sorts ascending and a second click on the same column
            // sorts descending.
            Seed("+79990000002", "+79990000003", "+79990000001");
            var byNumber = new ColumnClickEventArgs(0);
            app.Call("mainList_ColumnClick", List, byNumber);
            Assert.Equal(new[] { "+79990000001", "+79990000002", "+79990000003" }, Numbers);
            app.Call("mainList_ColumnClick", List, byNumber);
            Assert.Equal(new[] { "+79990000003", "+79990000002", "+79990000001" }, Numbers);

            app.Ui(() => List.Items[0].SubItems[1].Text = "Я");
            // Row 0 is renamed "Я", which sorts after every "Имя …" name, so it ends last when
            // sorted by name.
            app.Call("mainList_ColumnClick", List, new ColumnClickEventArgs(1));
            Assert.Equal("Я", app.Rows[2][1]);
        }

        [Fact]
        public void KeyboardShortcutsRunTheirJobs()
        {
            // F12 as the first add after start, before any list of trimmed numbers was made.
            app.Post("Form1_KeyDown", app.Form, new KeyEventArgs(Keys.F12));
            app.AnswerEdit("+79990000001", "А");
            app.Wait(() => List.Items.Count == 1);
            // Seed makes these four rows the undo base; "+79990000002" and "89990000002" form the
            // duplicate pair that Ctrl+D removes.
            Seed("+79990000002", "89990000002", "+79990000003");

            FocusList();
            Key(Keys.Control | Keys.A);
            Assert.Equal("1/4", Label("selectedItemStatus"));
            Key(Keys.Control | Keys.C);
            Assert.StartsWith("+79990000001\tА", ClipboardText);
            Key(Keys.Control | Keys.D);
            Assert.Equal(3, app.Rows.Length);

            app.Select(0);
            FocusList();
            Key(Keys.Control | Keys.X);
            Assert.Equal(2, app.Rows.Length);
            SetClipboard("+79990000009\tЯ\r\n");
            FocusList();
            Key(Keys.Control | Keys.V);
            Assert.Contains("+79990000009", Numbers);
            app.Select(0);
            FocusList();
            Key(Keys.Delete);
            Assert.Equal(2, app.Rows.Length);
            // Undo brings back the row removed by Delete, and redo removes it again.
            Key(Keys.Control | Keys.Z);
            Assert.Equal(3, app.Rows.Length);
            Key(Keys.Control | Keys.Y);
            Assert.Equal(2, app.Rows.Length);

            Key(Keys.Control | Keys.F);
            // Ctrl+F moves the focus to the search box, and the wait holds until it has arrived.
            app.Wait(() => app.Get<TextBox>("searchBox").Focused);
        }

        [Fact]
        public void LogCanBeCopiedAndCleared()
        {
            Seed("+79990000001", "+79990000002");
            // Two different numbers give the no-duplicates message, so the log has known text to
            // copy.
            app.Call("найтиToolStripMenuItem1_Click", null, EventArgs.Empty);
            string log = app.Log;
            Assert.Contains("Дубликатов не обнаружено!", log);

            app.Call("скопироватьToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(log, ClipboardText);
            // Clearing empties the log box.
            app.Call("очиститьToolStripMenuItem1_Click", null, EventArgs.Empty);
            Assert.Equal("", app.Log);
        }

        [Fact]
        public void ExitWithUnsavedEditsAsksToSaveAndCancelKeepsTheWindow()
        {
            Add("+79990000001", "А");
            app.Click("выходToolStripMenuItem_Click");
            Assert.StartsWith("Сохранить список", app.AnswerMessageBox(DialogResult.Cancel));
            // The message box must be gone before visibility is checked, so the window is seen
            // after the prompt has closed.
            app.Wait(() => !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"));
            Assert.True(app.Ui(() => app.Form.Visible));
            Assert.Equal(new[] { "+79990000001" }, Numbers);
        }
    }
}
