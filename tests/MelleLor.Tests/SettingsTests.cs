/*
 * Tests the settings dialog and the auto-sync on connecting, setting up and checking each case
 * through the program's registry values. The constructor saves the three auto-sync values and the
 * recent-paths value. Dispose cancels any modal dialog still open, disconnects, and restores those
 * values, deleting the ones that did not exist before. Buttons are pressed either with Press,
 * which queues the click so the test thread can answer the dialog it opens, or with Close, which
 * waits for the dialog to hide. Store writes the switch and two parallel arrays, IMEIs and paths,
 * which are paired by index.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// The settings dialog (Подключение → Настройка...): IMEI/list-file pairs and the auto-sync
    /// switch kept in the registry; and the auto-sync itself on connecting.
    /// </summary>
    [Collection("App")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Registry.GetValue and SetValue take the full path with the hive, while CreateSubKey in
        /// Dispose takes only the part below HKEY_CURRENT_USER.
        /// </summary>
        const string Key = @"HKEY_CURRENT_USER\Software\RC-4000 Tool";
        const string DeviceImei = "861234567890123";      // device.py --imei default
        /// <summary>
        /// These are the values a test may overwrite; saved holds their old contents in the same
        /// order.
        /// </summary>
        static readonly string[] Names = { "AutoSync", "AutoSyncIMEIs", "AutoSyncPaths" };
        readonly App app;
        readonly Device device;
        readonly object[] saved;
        /// <summary>
        /// Read each time a test instance is created, before its test connects, and written back in
        /// Dispose only if it existed.
        /// </summary>
        readonly object recent = Registry.GetValue(Key, "LastPaths", null);   // the auto-sync opens a file
        // Kept between runs: Mono's file dialogs remember the last folder and refuse OK when it is gone.
        readonly string dir = Path.Combine(Path.GetTempPath(), "mellelor-settings");
        readonly string fileA, fileB;

        public SettingsTests(AppFixture f)
        {
            app = f.App; device = f.Device;
            // A value that does not exist yet is saved as null, and Dispose turns that into a
            // delete.
            saved = Names.Select(n => Registry.GetValue(Key, n, null)).ToArray();
            Directory.CreateDirectory(dir);
            fileA = Txt("a.txt", "+79035550001\tАнна");
            fileB = Txt("b.txt", "+79035550002\tБорис");
        }

        public void Dispose()
        {
            // Any modal dialog a test left open is cancelled first.
            CloseDialogs();
            app.Disconnect();
            using (var k = Registry.CurrentUser.CreateSubKey(@"Software\RC-4000 Tool"))
                for (int i = 0; i < Names.Length; i++)
                    if (saved[i] == null) k.DeleteValue(Names[i], false);
                    else Registry.SetValue(Key, Names[i], saved[i]);
            if (recent != null) Registry.SetValue(Key, "LastPaths", recent);
        }

        // ---- the jobs ----

        [Fact]
        public void AddImeiWithItsListFile()
        {
            // With the switch off and no pairs, the dialog opens empty.
            Store(false);
            Form s = OpenSettings();
            Press(s, "addButton");
            Form imei = app.Dialog("ImeiEditForm");
            Assert.False(Type(imei, "86123456789012"));              // 14 digits: OK stays off
            Assert.True(Type(imei, "861234567890124"));
            Press(imei, "okButton");
            // OK on the IMEI opens a file dialog, and the row appears only after a file is picked,
            // shown as IMEI|path.
            app.PickFile(fileA);
            app.Wait(() => Rows(s).Length == 1);
            Assert.Equal(new[] { "861234567890124|" + fileA }, Rows(s));

            // Cancelling the file dialog drops the IMEI just entered.
            Press(s, "addButton");
            imei = app.Dialog("ImeiEditForm");
            Type(imei, "861234567890125");
            Press(imei, "okButton");
            // The file dialog is found by its type name and cancelled through its CancelButton.
            Form files = app.Dialog("DialogForm");
            app.Ui(() => ((Button)files.CancelButton).PerformClick());
            app.Wait(() => !files.Visible);
            Assert.Equal(new[] { "861234567890124|" + fileA }, Rows(s));
        }

        [Fact]
        public void AddTheConnectedDevicesImeiOnlyWithAFifteenDigitImei()
        {
            Store(false);
            app.Disconnect();
            app.Set("current_imei", "");                             // as the program starts
            Form s = OpenSettings();
            // No IMEI is known, so the button for the connected device is off.
            Assert.False(app.Ui(() => Btn(s, "addThisButton").Enabled));
            Close(s, "metroButton1");

            app.Connect();
            // Waiting for the label makes sure the program has the device's IMEI before the dialog
            // opens.
            app.Wait(() => app.Get<Label>("imeiLabel").Text == "IMEI: " + DeviceImei);
            s = OpenSettings();
            Assert.True(app.Ui(() => Btn(s, "addThisButton").Enabled));
            Press(s, "addThisButton");
            app.PickFile(fileA);
            app.Wait(() => Rows(s).Length == 1);
            Assert.Equal(new[] { DeviceImei + "|" + fileA }, Rows(s));

            Press(s, "addThisButton");                               // the same device again
            // AnswerMessageBox returns the box's text after answering it.
            Assert.Equal("IMEI " + DeviceImei + " уже существует!", app.AnswerMessageBox(DialogResult.OK));
            Assert.Single(Rows(s));
        }

        [Fact]
        public void EditAndRemoveARow()
        {
            Store(false, "861234567890201|" + fileA, "861234567890202|" + fileA);
            Form s = OpenSettings();
            Select(s, 0);
            // Selecting a row turns the add button into 'Изменить' and enables Remove; pressing it
            // fills the IMEI box with the selected row.
            Assert.Equal("Изменить", app.Ui(() => Btn(s, "addButton").Text));
            Assert.True(app.Ui(() => Btn(s, "removeButton").Enabled));
            Press(s, "addButton");
            Form imei = app.Dialog("ImeiEditForm");
            Assert.Equal("861234567890201", app.Ui(() => App.Get<TextBox>(imei, "metroTextBox1").Text));
            Type(imei, "861234567890209");
            Press(imei, "okButton");
            app.PickFile(fileB);
            app.Wait(() => Rows(s)[0] == "861234567890209|" + fileB);

            Select(s, 1);
            Press(s, "removeButton");
            app.Wait(() => Rows(s).Length == 1);
            Assert.Equal(new[] { "861234567890209|" + fileB }, Rows(s));
            // After the removal no row is selected, so both buttons return to their starting
            // state.
            Assert.Equal("Добавить", app.Ui(() => Btn(s, "addButton").Text));
            Assert.False(app.Ui(() => Btn(s, "removeButton").Enabled));
        }

        [Fact]
        public void DuplicateImeiAndEleventhRowAreRefused()
        {
            // The IMEIs run from 861234567890300 to 861234567890309, which fills the ten rows
            // allowed.
            var ten = Enumerable.Range(0, 10).Select(i => "86123456789030" + i + "|" + fileA).ToArray();
            Store(false, ten);
            Form s = OpenSettings();
            Assert.Equal(ten, Rows(s));

            Press(s, "addButton");
            Form imei = app.Dialog("ImeiEditForm");
            // The list is full, yet 861234567890305 gets the duplicate message, so the duplicate
            // check comes before the limit check.
            Type(imei, "861234567890305");
            Press(imei, "okButton");
            Assert.Equal("IMEI 861234567890305 уже существует!", app.AnswerMessageBox(DialogResult.OK));

            Press(s, "addButton");
            imei = app.Dialog("ImeiEditForm");
            Type(imei, "861234567890399");
            Press(imei, "okButton");
            Assert.Equal("Максимальное количество - 10 записей", app.AnswerMessageBox(DialogResult.OK));
            Assert.Equal(ten, Rows(s));
        }

        [Fact]
        public void SavedRowsAndSwitchComeBackAndCancelSavesNothing()
        {
            Store(false, "861234567890401|" + fileA);
            Form s = OpenSettings();
            Assert.False(app.Ui(() => Toggle(s).Checked));
            app.Ui(() => Toggle(s).Checked = true);
            Press(s, "addButton");
            Form imei = app.Dialog("ImeiEditForm");
            Type(imei, "861234567890402");
            Press(imei, "okButton");
            app.PickFile(fileB);
            app.Wait(() => Rows(s).Length == 2);
            Close(s, "metroButton3");                                // OK saves

            // The switch is stored as a DWORD, so GetValue returns a boxed int 1.
            Assert.Equal(1, Registry.GetValue(Key, "AutoSync", null));
            s = OpenSettings();
            Assert.True(app.Ui(() => Toggle(s).Checked));
            Assert.Equal(new[] { "861234567890401|" + fileA, "861234567890402|" + fileB }, Rows(s));

            app.Ui(() => Toggle(s).Checked = false);
            Select(s, 0);
            Press(s, "removeButton");
            app.Wait(() => Rows(s).Length == 1);
            Close(s, "metroButton1");                                // Отмена keeps what was saved
            s = OpenSettings();
            Assert.True(app.Ui(() => Toggle(s).Checked));
            Assert.Equal(2, Rows(s).Length);
        }

        [Fact]
        public void StoredPairsLoadOnlyWhenTheyMatchAndAtMostTen()
        {
            // Two IMEIs but only one path: arrays of different lengths load no rows at all.
            Registry.SetValue(Key, "AutoSyncIMEIs", new[] { "861234567890501", "861234567890502" });
            Registry.SetValue(Key, "AutoSyncPaths", new[] { fileA });
            Form s = OpenSettings();
            Assert.Empty(Rows(s));
            Close(s, "metroButton1");

            // Twelve pairs, 861234567890510 to 861234567890521; only the first ten load, ending
            // with 861234567890519.
            Store(false, Enumerable.Range(10, 12).Select(i => "8612345678905" + i + "|" + fileA).ToArray());
            s = OpenSettings();
            Assert.Equal(10, Rows(s).Length);
            Assert.Equal("861234567890519|" + fileA, Rows(s)[9]);
        }

        [Fact]
        public void AutoSyncOnFirstConnectOpensThePairedFileAndReadsTheDevice()
        {
            device.Send("add +79035551111 +79035552222");
            // The count is taken from the device, because it may still hold numbers from earlier
            // tests.
            int onDevice = int.Parse(device.State().Split(' ').First(w => w.StartsWith("numbers=")).Substring(8));
            // The device's IMEI is paired with fileA, so the other pair's fileB must not be
            // opened.
            Store(true, "861234567890601|" + fileB, DeviceImei + "|" + fileA);
            FreshStart();

            app.Connect();
            app.Wait(() => app.Log.Contains("Прочитано " + onDevice + " номеров"), ms: 60000);
            Assert.Contains("Синхронизация списка a.txt...", app.Log);
            // The trailing '*' shows that the read changed the list opened from the file.
            Assert.EndsWith(" - a.txt*", app.Ui(() => app.Form.Text));
            string[] rows = app.Rows.Select(r => string.Join("|", r)).ToArray();
            // One row comes from a.txt and the rest are every device number. The file's number is
            // not on the device, so it stays Нет.
            Assert.Equal(1 + onDevice, rows.Length);
            Assert.Equal("+79035550001|Анна|Нет", rows[0]);
            Assert.Contains("+79035551111|Новый номер|Да", rows);
            Assert.Contains("+79035552222|Новый номер|Да", rows);
            Assert.DoesNotContain(rows, r => r.StartsWith("+79035550002"));   // the other IMEI's file
        }

        [Fact]
        public void NoAutoSyncWithTheSwitchOffNorOnALaterConnect()
        {
            Store(false, DeviceImei + "|" + fileA);
            FreshStart();
            ConnectAndSettle();
            string title = app.Ui(() => app.Form.Text);
            app.Disconnect();

            // first_start was cleared by the earlier connect, so the switch alone must not start a
            // sync.
            Store(true, DeviceImei + "|" + fileA);                   // on, but no longer the first start
            ConnectAndSettle();
            Assert.DoesNotContain("Синхронизация", app.Log);
            Assert.Empty(app.Rows);
            Assert.Equal(title, app.Ui(() => app.Form.Text));
            Assert.DoesNotContain("a.txt", title);
        }

        // ---- helpers ----

        /// <summary>The switch and the IMEI|file pairs as SettingsForm saves them.</summary>
        void Store(bool sync, params string[] pairs)
        {
            // A DWORD value makes the program read an integer, and string arrays are stored as
            // multi-string values.
            Registry.SetValue(Key, "AutoSync", sync ? 1 : 0, RegistryValueKind.DWord);
            // Each 'IMEI|path' pair is split at '|', so both arrays keep the same index for a
            // pair.
            Registry.SetValue(Key, "AutoSyncIMEIs", pairs.Select(p => p.Split('|')[0]).ToArray());
            Registry.SetValue(Key, "AutoSyncPaths", pairs.Select(p => p.Split('|')[1]).ToArray());
        }

        /// <summary>Disconnected, an empty new list and a clean log, first_start set: the window as the program starts.</summary>
        void FreshStart()
        {
            app.Disconnect();
            app.Ui(() =>
            {
                app.Call("ClearItems");
                app.Set("is_editing", false);
                app.Call("RefreshCurrentFileName", "");
                app.Call("LogUpdate", 0, 0, "", false, false);
                // first_start is set so that the next connect counts as the program's first.
                app.Set("first_start", true);
                app.Call("RefreshBehavior");
            });
        }

        /// <summary>Connects and waits until the password reply is shown and what it started (a sync) has run.</summary>
        void ConnectAndSettle()
        {
            // The box is cleared first, so the wait below sees this connect's reply and not an
            // older one.
            app.Ui(() => app.Get<TextBoxBase>("passwordTB").Text = "");
            app.Connect();
            app.Wait(() => app.Get<TextBoxBase>("passwordTB").Text == "1111");
            System.Threading.Thread.Sleep(400);                      // the sync starts 300 ms after that reply
            // Once actionTimer is off, any sync it started has finished.
            app.Wait(() => !app.Get<Timer>("actionTimer").Enabled);
        }

        Form OpenSettings()
        {
            app.Click("настройкаToolStripMenuItem_Click");
            Form s = app.Dialog("SettingsForm");
            // Once the handle exists, the dialog's controls are ready to be read.
            app.Wait(() => s.IsHandleCreated);
            return s;
        }

        static Button Btn(Form f, string name) { return App.Get<Button>(f, name); }
        static CheckBox Toggle(Form s) { return App.Get<CheckBox>(s, "syncToggle"); }

        /// <summary>Clicks a button without waiting for the dialog it may open.</summary>
        void Press(Form f, string button)
        {
            // BeginInvoke returns at once; a modal dialog opened by the click would otherwise keep
            // a waiting UI call from returning.
            app.Form.BeginInvoke((Action)(() => Btn(f, button).PerformClick()));
        }

        void Close(Form f, string button)
        {
            app.Ui(() => Btn(f, button).PerformClick());
            app.Wait(() => !f.Visible);
        }

        /// <summary>Types into the IMEI box; returns whether OK is then enabled.</summary>
        bool Type(Form imei, string text)
        {
            // The text is set and OK is read in the same UI call, so Enabled already reflects the
            // new text.
            return app.Ui(() => { App.Get<TextBox>(imei, "metroTextBox1").Text = text; return Btn(imei, "okButton").Enabled; });
        }

        void Select(Form s, int row)
        {
            app.Ui(() =>
            {
                var list = App.Get<ListView>(s, "nyListView1");
                // The selection is cleared first so that only the given row is selected.
                list.SelectedItems.Clear();
                list.Items[row].Selected = true;
            });
        }

        string[] Rows(Form s)
        {
            // Each row is built from its first two columns as 'IMEI|path', the same form Store
            // takes.
            return app.Ui(() => App.Get<ListView>(s, "nyListView1").Items.Cast<ListViewItem>()
                .Select(i => i.SubItems[0].Text + "|" + i.SubItems[1].Text).ToArray());
        }

        void CloseDialogs()
        {
            app.Ui(() =>
            {
                // Newer dialogs are cancelled first. Setting DialogResult on a modal form closes
                // it.
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                    if (f != app.Form && f.Visible && f.Modal) f.DialogResult = DialogResult.Cancel;
            });
            app.Wait(() => Application.OpenForms.Cast<Form>().All(f => f == app.Form || !f.Visible || !f.Modal));
        }

        string Txt(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            // The file is rewritten for every test, so its content is always the line given.
            File.WriteAllLines(path, lines);
            return path;
        }
    }
}
