/*
 * Drives the program's number-list jobs through their click handlers and checks both sides: the
 * window's rows and log, and what the device received, sent and now holds. Each test starts with
 * Connect, which settles the connection, erases the device, stores the test's numbers on it,
 * empties the list and log, and then marks the device so Received sees only the test's own
 * traffic. Seed puts rows into the list without touching the device, so a test can set list
 * contents apart from device contents. The constructor removes any search text and sorting so rows
 * stay in the order they were added, and Dispose disconnects so the next test starts disconnected.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// The number list's device jobs (read, write, add, change, delete, clear, a number saved by
    /// the device itself), each through the handler its control is wired to, against the stand-in.
    /// </summary>
    [Collection("App")]
    public class NumbersOnDeviceTests : IDisposable
    {
        /// <summary>
        /// Comes from the fixture shared by every class in the App collection, so whatever a test
        /// leaves on the window or device is seen by the next one; xUnit runs a collection's tests
        /// one at a time.
        /// </summary>
        readonly App app;
        readonly Device device;
        ListView List { get { return app.Get<ListView>("mainList"); } }

        public NumbersOnDeviceTests(AppFixture f)
        {
            app = f.App; device = f.Device;
            // Runs on the window's thread; with no search text and no sorter, Column returns every
            // row in the order it was added, which the order checks below rely on.
            app.Ui(() =>
            {
                app.Get<TextBox>("searchBox").Text = "";
                List.ListViewItemSorter = null;
                List.Sorting = SortOrder.None;
            });
        }

        public void Dispose() { app.Disconnect(); }

        // ---- helpers ----

        /// <summary>
        /// Connects and waits until the program has read the device's settings (and ended a first
        /// start's auto-sync, if the settings hold one for this device); then empties the device
        /// through the program's clear-memory job, stores the given numbers on it and starts with
        /// an empty list and log.
        /// </summary>
        void Connect(params string[] onDevice)
        {
            // Must come first, because the erase below is a device job and needs the connection.
            app.ConnectSettled();
            Erase();
            // A single 'add' command carries all the numbers, separated by spaces; it is skipped
            // when there are none. The count check that follows also shows that Erase left zero.
            if (onDevice.Length > 0) device.Send("add " + string.Join(" ", onDevice));
            Assert.Equal(onDevice.Length, Numbers());
            app.Ui(() =>
            {
                // The rows are cleared directly, not through the clear-all job, because that job
                // also erases the device, as ClearAllWhileConnectedErasesTheDevice shows.
                List.Items.Clear();
                app.Set("is_editing", false);
                app.Get<RichTextBox>("richTextBox1").Clear();
            });
            // Everything before this point, the erase and the add, falls outside Since, so
            // Received returns only the commands sent by the test body.
            device.Mark();
        }

        /// <summary>The program's clear-memory job (Подключение > Очистить память номеров).</summary>
        void Erase()
        {
            // The mark is set first so that Sent below waits for this erase's reply and not an
            // older one.
            device.Mark();
            app.Click("очиститьПамятьНомеровToolStripMenuItem_Click");
            // The job asks for confirmation, and only Yes lets it erase.
            app.AnswerMessageBox(DialogResult.Yes);
            device.Sent("TX \\r\\n+INFO:");
            // is_writing going false marks the end of the job, and the next step must not start
            // while the job is still writing.
            app.Wait(() => !app.Get<bool>("is_writing"));
        }

        string[] Received(string prefix)
        {
            // Since lines start with 'RX ' for what the device received and 'TX ' for what it
            // sent; the first three characters are cut, so 'RX GT+ERALL' comes back as 'GT+ERALL',
            // in the order received.
            return device.Since.Where(l => l.StartsWith("RX " + prefix)).Select(l => l.Substring(3)).ToArray();
        }

        /// <summary>How many numbers the device holds.</summary>
        int Numbers() { return int.Parse(device.State().Split(' ').First(w => w.StartsWith("numbers=")).Substring(8)); }

        void Seed(params string[] pns)
        {
            // CreateItem builds each row with the name 'Имя ' plus the number and 'Нет' in the
            // third column, meaning not on the device; one AddItemsRange adds them all, and
            // nothing is sent to the device.
            var items = pns.Select(p => (ListViewItem)app.Call("CreateItem", p, "Имя " + p, "Нет")).ToArray();
            app.Call("AddItemsRange", new object[] { items });
        }

        /// <summary>Presses the download button and answers its dialog with the named button.</summary>
        void Download(string button)
        {
            // Click returns with the dialog open. Waiting for the dialog to hide makes sure the
            // chosen button has been handled before the test goes on.
            app.Click("downloadButton_Click");
            Form d = app.Dialog("DatabaseWriteActionSelector");
            app.Ui(() => App.Get<Button>(d, button).PerformClick());
            app.Wait(() => !d.Visible);
        }

        void WaitLog(string text) { app.Wait(() => app.Log.Contains(text)); }
        string[] Column(int c) { return app.Rows.Select(r => r[c]).ToArray(); }
        /// <summary>
        /// Numbers start at 1 with four zero-padded digits: Pns(12, "8903111") gives 89031110001
        /// through 89031110012.
        /// </summary>
        static string[] Pns(int n, string prefix) { return Enumerable.Range(1, n).Select(i => prefix + i.ToString("D4")).ToArray(); }

        // ---- one test per job ----

        [Fact]
        public void ReadingTakesTheDevicesNumbersInBatchesOfTenAndMarksThemAdded()
        {
            string[] pns = Pns(12, "8903111");
            Connect(pns);
            // One row is a number already on the device and one is not, so only the other 11 are
            // added, and the listed one turns Да while the extra row stays Нет.
            Seed(pns[3], "89990000000");

            app.Click("uploadButton_Click");
            WaitLog("Прочитано 12 номеров, добавлено - 11");
            // The read ends by sending LOCKSIMCOM=0, so once that command is seen, every GETPN is
            // already in Since.
            device.Sent("RX GT+LOCKSIMCOM=0");

            // Twelve numbers take two requests of up to ten each: the first from 0, the second
            // from 80, ten entries further on.
            Assert.Equal(new[] { "GT+GETPN=0,10", "GT+GETPN=80,10" }, Received("GT+GETPN"));
            // Rows already in the list keep their places, and the numbers read follow in device
            // order, leaving out the one that was already listed.
            Assert.Equal(new[] { pns[3], "89990000000" }.Concat(pns.Where((p, i) => i != 3)), Column(0));
            Assert.Equal(new[] { "Да", "Нет" }.Concat(Enumerable.Repeat("Да", 11)), Column(2));
            Assert.Equal("Чтение завершено", app.Status("actionStatus"));
        }

        [Fact]
        public void ReadingAnEmptyDeviceSaysItsMemoryIsEmpty()
        {
            Connect();
            app.Click("uploadButton_Click");
            WaitLog("Память устройства пуста");
            device.Sent("RX GT+LOCKSIMCOM=0");
            // An empty device gets no GETPN request at all.
            Assert.Empty(Received("GT+GETPN"));
            Assert.Empty(app.Rows);
        }

        [Fact]
        public void RewriteErasesTheDeviceAndWritesTheListInBatchesOfSix()
        {
            string[] pns = Pns(7, "8916222");
            Connect("89990000001", "89990000002");
            Seed(pns);

            // Cancel is pressed first; the exact ERALL and WRPN lists asserted below show that it
            // sent nothing.
            Download("cancelButton");               // Cancel writes nothing
            Download("rewriteButton");
            WaitLog("Запись завершена. Записано номеров: 7");
            device.Sent("RX GT+LOCKSIMCOM=0");

            // One erase comes before writing. The seven numbers go as a batch of six from 0 and
            // then one from 48, six entries further on, with the count as the second field.
            Assert.Equal(new[] { "GT+ERALL" }, Received("GT+ERALL"));
            Assert.Equal(new[] { "GT+WRPN=0,6,0," + string.Join(",", pns.Take(6)), "GT+WRPN=48,1,0," + pns[6] },
                Received("GT+WRPN"));
            Assert.Equal(7, Numbers());
            Assert.All(Column(2), a => Assert.Equal("Да", a));
        }

        [Fact]
        public void AppendSavesEachNumberAndCountsOutThoseAlreadyThere()
        {
            Connect("89031110001");
            Seed("89031110002", "89031110001", "89031110003");

            // SVPN is sent for every listed number in order, including the one already on the
            // device; the device refuses that one, so the log names it and only 2 of the 3 are
            // counted as written.
            Download("appendButton");
            WaitLog("Запись завершена. Записано номеров: 2");

            Assert.Contains("Номер 89031110001 уже существует!", app.Log);
            Assert.Equal(new[] { "GT+SVPN=89031110002", "GT+SVPN=89031110001", "GT+SVPN=89031110003" }, Received("GT+SVPN"));
            Assert.Empty(Received("GT+ERALL"));
            // Three numbers in all, because the duplicate was not stored a second time.
            Assert.Equal(3, Numbers());
            Assert.All(Column(2), a => Assert.Equal("Да", a));
        }

        [Fact]
        public void AddingWhileConnectedSavesTheNumberOnTheDevice()
        {
            Connect();
            app.Click("addItemButton_Click");
            // AnswerEdit fills in and confirms the edit dialog. The row turns Да only after the
            // device's '+SVPN: OK' reply, which Sent waits for.
            app.AnswerEdit("+79161234567", "Иван");
            device.Sent("TX +SVPN: OK");
            app.Wait(() => app.Rows.Length == 1 && app.Rows[0][2] == "Да");
            Assert.Equal(new[] { "+79161234567", "Иван", "Да" }, app.Rows[0]);
            Assert.Equal(new[] { "GT+SVPN=+79161234567" }, Received("GT+SVPN"));
        }

        [Fact]
        public void ChangingANumberWhileConnectedDeletesTheOldAndSavesTheNew()
        {
            Connect("89031110001", "89031110002");
            Seed("89031110001", "89031110002");
            // Row 1 is selected so that the change applies to 89031110002.
            app.Select(1);
            app.Click("changeItemButton_Click");
            app.AnswerEdit("89031110009", "Пётр");
            device.Sent("TX +SVPN: OK");
            app.Wait(() => app.Rows[1][2] == "Да");

            Assert.Equal(new[] { "89031110009", "Пётр", "Да" }, app.Rows[1]);
            // A change is a delete of the old number followed by a save of the new one, each
            // answered before the next is sent; the device keeps two numbers.
            Assert.Equal(new[] { "RX GT+DELPN=89031110002", "TX +DELPN: 1\\r\\n", "RX GT+SVPN=89031110009", "TX +SVPN: OK\\r\\n" },
                device.Since.Where(l => l.Contains("DELPN") || l.Contains("SVPN")));
            Assert.Equal(2, Numbers());
        }

        [Fact]
        public void DeletingSelectedNumbersDeletesEachOnTheDeviceThenFromTheList()
        {
            Connect("+79031110001", "89031110002", "89031110003");
            Seed("+79031110001", "89031110002", "89031110003", "89031110004");
            app.Select(0, 2, 3);                        // the last is not on the device

            app.Click("deleteButton_Click");
            // Only two of the three selected numbers were on the device, yet a DELPN is still sent
            // for the third.
            WaitLog("Удалено 2 из 3 номеров");

            // The first number goes without its '+' (TimerDeleteNextPNs), and the device takes it so.
            Assert.Equal(new[] { "GT+DELPN=79031110001", "GT+DELPN=89031110003", "GT+DELPN=89031110004" }, Received("GT+DELPN"));
            // Rows leave the list after the device commands, so the test waits for that
            // separately.
            app.Wait(() => app.Rows.Length == 1);
            Assert.Equal(new[] { "89031110002" }, Column(0));
            Assert.Equal(1, Numbers());
        }

        [Fact]
        public void ClearAllWhileConnectedErasesTheDevice()
        {
            Connect("89031110001", "89031110002");
            Seed("89031110001", "89031110002");
            app.Click("clearAllButton_Click");
            WaitLog("Память телефонных номеров очищена!");
            // While connected, clear-all sends a single ERALL as well as emptying the list.
            Assert.Equal(new[] { "GT+ERALL" }, Received("GT+ERALL"));
            Assert.Empty(app.Rows);
            Assert.Equal(0, Numbers());
        }

        [Fact]
        public void OpeningATxtListWhileConnectedLeavesTheDevicesNumbers()
        {
            Connect("89031110001", "89031110002");
            Seed("89031110001", "89031110002");
            string path = Path.Combine(Path.GetTempPath(), "mellelor-connected.txt");
            File.WriteAllLines(path, new[] { "89031110003\tИван" });

            // The document replaces the list's rows, but no ERALL is sent, so the device keeps its
            // two numbers and the title shows the file without '*'.
            app.Post("ImportDocument", false, path);
            app.Wait(() => app.Form.Text.Contains(" - mellelor-connected.txt") && app.Rows.Length == 1);
            Assert.Equal(new[] { "89031110003" }, Column(0));
            Assert.False(app.Ui(() => app.Form.Text.EndsWith("*")));
            Assert.Empty(Received("GT+ERALL"));
            Assert.Equal(2, Numbers());
            File.Delete(path);
        }

        [Fact]
        public void ANumberSavedOnTheDeviceByItselfAppearsInTheList()
        {
            // Read from the device, then cleared: the number saved afterwards was listed before.
            Connect("89037770077");
            Seed("89037770077");
            app.Click("uploadButton_Click");
            WaitLog("Прочитано 1 номеров");
            app.Click("clearAllButton_Click");
            WaitLog("Память телефонных номеров очищена!");

            // The device reports a number it saved on its own; the program adds it with the name
            // 'Новый номер'.
            device.Send("save 89037770077");
            WaitLog("Номер 89037770077 сохранен");
            app.Wait(() => app.Rows.Length == 1);
            Assert.Equal(new[] { "89037770077", "Новый номер" }, app.Rows[0].Take(2));
        }

        [Fact]
        public void AppendPastTheMemoryLimitAsksFirstAndStopsWhenTheDeviceIsFull()
        {
            // 3999 numbers on the device plus two listed makes 4001, which is past the 4000 the
            // prompt names.
            Connect(Pns(3999, "8900000"));
            Seed("89031110001", "89031110002");

            Download("appendButton");
            // Answering No stops the job before any SVPN is sent.
            Assert.Contains("превышает 4000! Продолжить?", app.AnswerMessageBox(DialogResult.No));
            app.Wait(() => !app.Get<bool>("is_writing"));
            Assert.Empty(Received("GT+SVPN"));

            Download("appendButton");
            // With Yes, the first save fills the device to 4000 and the second is refused with
            // 'Память заполнена!', so only the first row turns Да.
            app.AnswerMessageBox(DialogResult.Yes);
            WaitLog("Память заполнена!");
            Assert.Equal(new[] { "GT+SVPN=89031110001", "GT+SVPN=89031110002" }, Received("GT+SVPN"));
            Assert.Equal(new[] { "Да", "Нет" }, Column(2));
            Assert.Equal(4000, Numbers());
            Erase();                                // no full device left for other tests
        }
    }
}
