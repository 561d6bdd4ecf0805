/*
 * Drives the call and SMS dialogs of the running app through the App helper, and checks each step
 * in the simulated Device's log and state and in the dialog's title. Every test connects and opens
 * its dialog through a menu handler. It then waits for the dialog's own port, types into the boxes
 * and presses the buttons. Finally it closes the dialog and waits until the main window's port is
 * open again. Presses are queued on the dialog's thread, so the test answers any message box
 * itself and reads progress from the title. Device words changed for one test are set back in
 * finally blocks, because all tests of the "App" collection share one app and one device.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// Calls and SMS through the device: the menus of Form1.SearchAndFirmware.cs open MakeCallForm
    /// and SendSMSForm, which talk to the modem behind GT+AT={...} on their own port.
    /// </summary>
    [Collection("App")]
    public class CallSmsTests : IDisposable
    {
        readonly App app;
        readonly Device device;
        /// <summary>
        /// Both come from the fixture of the "App" collection, and xUnit runs the tests of one
        /// collection one after another, so every test here meets the same window and device.
        /// </summary>
        public CallSmsTests(AppFixture f) { app = f.App; device = f.Device; }
        /// <summary>
        /// Runs after every test, so each test starts disconnected and connects for itself with
        /// ConnectSettled.
        /// </summary>
        public void Dispose() { app.Disconnect(); }

        // ---- helpers ----

        /// <summary>Clicks a menu's handler and waits for its dialog to have its own port open.</summary>
        Form Open(string handler, string dialog)
        {
            app.Click(handler);
            Form d = app.Dialog(dialog);
            // Returning only after the dialog's own port is open means the first press in a test
            // reaches a dialog that can already talk to the device.
            app.Wait(() => App.Get<SerialPort>(d, "sp").IsOpen);
            return d;
        }

        /// <summary>Presses a button without waiting for it: a failing one opens a message box.</summary>
        void Press(Form d, string button) { d.BeginInvoke((Action)(() => App.Get<Button>(d, button).PerformClick())); }
        TextBox Box(Form d, string name) { return App.Get<TextBox>(d, name); }
        void WaitTitle(Form d, string text) { app.Wait(() => d.Text == text); }

        /// <summary>Closes the dialog; the window takes its port back.</summary>
        void Close(Form d)
        {
            Press(d, "cancelButton");
            // The test goes on only when the dialog is hidden and the main window's port is open
            // again, so the next step or Dispose finds the window holding the port.
            app.Wait(() => !d.Visible && app.Get<SerialPort>("sp").IsOpen);
        }

        /// <summary>One row in the list, selected, for the row menus.</summary>
        void SelectRow(string pn)
        {
            // The list is emptied first, so the row added next is always Items[0].
            app.Ui(() => app.Get<ListView>("mainList").Items.Clear());
            // The row is built by the form's own CreateItem, with "Нет" in its third column, and
            // added through AddItemsRange as the form would add it.
            app.Call("AddItemsRange", new object[] { new[] { (ListViewItem)app.Call("CreateItem", pn, "Имя", "Нет") } });
            app.Ui(() => { app.Get<ListView>("mainList").Items[0].Selected = true; app.Set("is_editing", false); });
        }

        /// <summary>Types the number (unless null) and the text, presses Send, waits for the title.</summary>
        void Send(Form d, string pn, string text, string expectedTitle)
        {
            // A null number leaves pnEdit as the dialog filled it, which the selected-row test
            // relies on to send to the row's number.
            app.Ui(() => { if (pn != null) Box(d, "pnEdit").Text = pn; Box(d, "smsBox").Text = text; });
            Press(d, "sendButton");
            WaitTitle(d, expectedTitle);
        }

        // ---- calls ----

        [Fact]
        public void CallingATypedNumberDialsItAndHangingUpEndsTheCall()
        {
            app.ConnectSettled();
            Form d = Open("исходящийВызовToolStripMenuItem_Click", "MakeCallForm");
            app.Ui(() => Box(d, "pnEdit").Text = "+79160000701");
            Press(d, "callButton");
            // The assertion compares the whole line WaitLog gives back, so extra text after the
            // number would fail it.
            Assert.Equal("DIAL +79160000701", device.WaitLog("DIAL +79160000701"));
            WaitTitle(d, "Ответ модема: OK");
            // The device's state, not only its log, has to show the call as up.
            Assert.Contains("call=+79160000701", device.State());

            Press(d, "rejectButton");
            device.WaitLog("HANGUP +79160000701");
            WaitTitle(d, "Вызов завершен");
            // After the hang-up the state shows "call=-", so the call is gone on the device too.
            Assert.Contains("call=-", device.State());
            Close(d);
        }

        [Fact]
        public void CallingTheSelectedRowDialsItsNumberAndClosingHangsUp()
        {
            app.ConnectSettled();
            SelectRow("+79160000702");
            Form d = Open("callThisMenu_Click", "MakeCallForm");
            // The dialog opened from the row menu comes with the selected row's number already
            // typed.
            Assert.Equal("+79160000702", app.Ui(() => Box(d, "pnEdit").Text));
            Press(d, "callButton");
            device.WaitLog("DIAL +79160000702");
            WaitTitle(d, "Ответ модема: OK");

            // Closing while the call goes on hangs it up first.
            Close(d);
            device.WaitLog("HANGUP +79160000702");
        }

        [Fact]
        public void ARefusedDialShowsTheModemsError()
        {
            app.ConnectSettled();
            device.Send("call +79160000703");       // a call already going on: the modem refuses
            Form d = Open("исходящийВызовToolStripMenuItem_Click", "MakeCallForm");
            app.Ui(() => Box(d, "pnEdit").Text = "+79160000704");
            Press(d, "callButton");
            device.WaitLog("DIAL REFUSED +79160000704");
            WaitTitle(d, "Ответ модема: error");

            // The other side ends the call: the title tells it.
            device.Send("hangup");
            WaitTitle(d, "Вызов завершен");
            Close(d);
        }

        // ---- SMS ----

        [Fact]
        public void AnSmsToATypedNumberReachesTheDevice()
        {
            app.ConnectSettled();
            Form d = Open("sendSMSMenu_Click", "SendSMSForm");
            // The punctuation and the percent sign check that the text reaches the device
            // unchanged.
            Send(d, "+79160000705", "Test 1: on/off, 100%!", "SMS отправлено!");
            Assert.Equal("SMS +79160000705 Test 1: on/off, 100%!", device.WaitLog("SMS +79160000705"));
            Close(d);
        }

        [Fact]
        public void AnAnswerInPiecesIsStillReadAndAFailureAfterTheTextIsShown()
        {
            app.ConnectSettled();
            Form d = Open("sendSMSMenu_Click", "SendSMSForm");
            // Splitting the answers is switched on only around this one send and set back to
            // "chunk 0" in finally, so a failing wait cannot leave it on for later tests.
            device.Send("chunk 4");
            try { Send(d, "+79160000708", "in pieces", "SMS отправлено!"); }
            finally { device.Send("chunk 0"); }
            device.WaitLog("SMS +79160000708 in pieces");

            // No money: the modem refuses once the text is written, and Send comes back on.
            device.Send("balance 0");
            // As with chunk, the balance goes back to 100 in finally even when the wait for the
            // failure title times out.
            try { Send(d, "+79160000709", "no money", "SMS не отправлено"); }
            finally { device.Send("balance 100"); }
            device.WaitLog("SMS FAILED +79160000709");
            // After the refusal the Send button must come back on, so the user can try again.
            app.Wait(() => App.Get<Button>(d, "sendButton").Enabled);
            Close(d);
        }

        [Fact]
        public void AnSmsToTheSelectedRowGoesToItsNumber()
        {
            app.ConnectSettled();
            SelectRow("+79160000706");
            Form d = Open("отправитьSMSToolStripMenuItem_Click", "SendSMSForm");
            Assert.Equal("+79160000706", app.Ui(() => Box(d, "pnEdit").Text));
            Send(d, null, "Hello-row", "SMS отправлено!");
            Assert.Equal("SMS +79160000706 Hello-row", device.WaitLog("SMS +79160000706"));
            Close(d);
        }

        [Fact]
        public void CyrillicTextIsRefusedBeforeAnythingIsSent()
        {
            app.ConnectSettled();
            Form d = Open("sendSMSMenu_Click", "SendSMSForm");
            // The mark makes device.Since hold only the lines from here on, so the check below
            // sees just this attempt.
            device.Mark();
            app.Ui(() => { Box(d, "pnEdit").Text = "+79160000707"; Box(d, "smsBox").Text = "Привет"; });
            Press(d, "sendButton");
            // AnswerMessageBox presses OK on the box and gives back its text, which must be the
            // Cyrillic warning.
            Assert.Equal("Сообщение не должно содержать кириллицы и символов переноса!", app.AnswerMessageBox(DialogResult.OK));
            // No CMGS line means the dialog stopped before starting the SMS command on the modem.
            Assert.DoesNotContain(device.Since, l => l.Contains("CMGS"));
            Close(d);
        }

        [Fact]
        public void AnSmsToANumberTheModemRefusesIsNotSent()
        {
            app.ConnectSettled();
            Form d = Open("sendSMSMenu_Click", "SendSMSForm");
            device.Mark();
            // The modem refuses the number "12", so the title must report the failure.
            Send(d, "12", "never-sent", "SMS не отправлено");
            device.WaitLog("SMS REFUSED 12");
            // The text itself never reaches the device when the number is refused.
            Assert.DoesNotContain(device.Since, l => l.Contains("never-sent"));
            Assert.True(app.Ui(() => App.Get<Button>(d, "sendButton").Enabled));
            Close(d);
        }

        [Fact]
        public void AnEmptyNumberKeepsSendOff()
        {
            app.ConnectSettled();
            Form d = Open("sendSMSMenu_Click", "SendSMSForm");
            // Setting the number and reading the button in one UI call shows the button's state
            // right after that text change.
            Func<string, bool> sendOn = pn => app.Ui(() =>
            {
                Box(d, "pnEdit").Text = pn;
                return App.Get<Button>(d, "sendButton").Enabled;
            });
            // Before anything is typed, Send is off.
            Assert.False(app.Ui(() => App.Get<Button>(d, "sendButton").Enabled));
            // "+7916" turns Send on, while "+" alone and an empty box both keep it off.
            Assert.True(sendOn("+7916"));
            Assert.False(sendOn("+"));
            Assert.False(sendOn(""));
            Close(d);
        }
    }
}
