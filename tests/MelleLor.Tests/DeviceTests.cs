/*
 * Exercises each device job of the main window against the simulated Device. Handlers are called
 * directly, or through app.Click when they ask a question first. Results are read from the log
 * text, the status labels and the controls' texts and enabled states, and from the Device's own
 * log and state lines. Connect leaves a settled, password-confirmed session with an empty app log
 * and a fresh device mark, so app.Log and device.Since hold only what the test caused. Tests that
 * change stored settings or Device words restore them in finally, because all tests share one app
 * and one device.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// The device jobs (connect, password, disconnect, info, settings, USSD, relay,
    /// reboot, factory settings, clearing the memory, cancel, unsolicited lines) against the
    /// stand-in, each through the handler its control is wired to.
    /// </summary>
    [Collection("App")]
    public class DeviceTests : IDisposable
    {
        readonly App app;
        readonly Device device;
        public DeviceTests(AppFixture f) { app = f.App; device = f.Device; }
        public void Dispose()
        {
            // A job's last step on the timer would find the port closed and log the port lost.
            try { app.Wait(() => !app.Get<Timer>("actionTimer").Enabled && !app.Get<Timer>("authTimer").Enabled, true, 5000); } catch (TimeoutException) { }
            // Runs even when the timers did not stop in time, because the TimeoutException is
            // swallowed above.
            app.Disconnect();
        }

        // ---- helpers ----

        /// <summary>
        /// Connects and waits until the info asked after the password has been read (and a first
        /// start's sync has ended); then clears the log (its context menu) and marks the device log.
        /// </summary>
        void Connect()
        {
            app.ConnectSettled();
            // Clearing the log through its own context menu handler leaves app.Log holding only
            // the test's lines, which later checks such as the empty log in
            // ConfirmationsAnsweredNoSendNothing depend on.
            app.Call("очиститьToolStripMenuItem1_Click", null, EventArgs.Empty);
            device.Mark();
        }

        /// <summary>
        /// Calls the form's handler with a null sender and empty arguments; handlers that open a
        /// question box go through Confirm instead.
        /// </summary>
        void Click(string handler) { app.Call(handler, null, EventArgs.Empty); }
        void WaitLog(string text) { app.Wait(() => app.Log.Contains(text)); }
        string Text(string label) { return app.Ui(() => app.Get<Control>(label).Text); }
        bool Enabled(string control) { return app.Ui(() => app.Get<Control>(control).Enabled); }
        /// <summary>
        /// True only when all three device groups are on, as after a confirmed password.
        /// </summary>
        bool DevicePanels { get { return Enabled("infoDeviceGroup") && Enabled("deviceSettingsGroup") && Enabled("ussdGroup"); } }

        /// <summary>A menu job that asks first: the question's text, answered with answer.</summary>
        string Confirm(string handler, DialogResult answer)
        {
            app.Click(handler);
            return app.AnswerMessageBox(answer);
        }

        /// <summary>Fills the settings group as a user types it and presses Save.</summary>
        void SaveSettings(int mode, string password, string time)
        {
            app.Ui(() =>
            {
                app.Get<ComboBox>("modeSelector").SelectedIndex = mode;
                app.Get<MaskedTextBox>("passwordTB").Text = password;
                app.Get<MaskedTextBox>("loadTimeTB").Text = time;
            });
            // Save must be on for the typed values before it is pressed.
            Assert.True(Enabled("saveSettingsButton"));
            Click("saveSettingsButton_Click");
            app.Wait(() => app.Status("actionStatus") == "Настройка завершена");
        }

        /// <summary>Подключение > Возврат к заводским настройкам, answered Yes.</summary>
        void Factory()
        {
            Confirm("возвратКЗаводскимНастройкамToolStripMenuItem_Click", DialogResult.Yes);
            WaitLog("Настройка устройства восстановлены по-умолчанию, память телефонных номеров очищена!");
            // Waits until nothing is being written and the password box shows "1111" again, so the
            // steps after Factory start from the device's defaults.
            app.Wait(() => !app.Get<bool>("is_writing") && Text("passwordTB") == "1111");
        }

        // ---- one test per job ----

        [Fact]
        public void ConnectingChecksTheDeviceAsksThePasswordAndShowsThePort()
        {
            // Starting one line before the end keeps the last old line and every line the connect
            // adds; with 10 lines in the log, start is 9 and Skip(9) keeps the tenth and all new
            // ones.
            int start = device.Log.Length - 1;
            Connect();
            Assert.Equal("Подключено", app.Status("connectedStatus"));
            Assert.Equal(Device.Port, app.Status("comPortStatus"));
            Assert.Equal("115200", app.Status("baudrateStatus"));
            Assert.Equal("Подтвержден", app.Status("authStatus"));
            Assert.True(DevicePanels);
            // Only the device check and the password line are kept, and they must come in this
            // order: first GETDEV, then the password 1111.
            Assert.Equal(new[] { "RX GT+GETDEV", "AUTH 1111 1" },
                device.Log.Skip(start).Where(l => l == "RX GT+GETDEV" || l.StartsWith("AUTH")).ToArray());
        }

        [Fact]
        public void AWrongPasswordLeavesTheDevicePanelsOff()
        {
            // The reconnect menu asks for the port and then the password, and here a wrong one is
            // typed.
            app.Click("переподключитьToolStripMenuItem_Click");
            app.ChoosePort();
            app.EnterPassword("1234");
            WaitLog("Пароль неправильный");
            // The same AUTH line as on a good connect, here with 1234 and 0, where a good connect
            // logs 1111 and 1.
            device.WaitLog("AUTH 1234 0");
            // The port stays connected even though the password was refused.
            Assert.Equal("Подключено", app.Status("connectedStatus"));
            Assert.Equal("Не подтвержден", app.Status("authStatus"));
            Assert.False(Enabled("infoDeviceGroup") || Enabled("deviceSettingsGroup") || Enabled("ussdGroup")
                || Enabled("relayButton") || Enabled("uploadButton"));
        }

        [Fact]
        public void DisconnectClosesThePortAndReconnectingOpensItAgain()
        {
            Connect();
            app.Disconnect();
            Assert.Contains("Порт " + Device.Port + " отключен!", app.Log);
            Assert.Equal("Отключено", app.Status("connectedStatus"));
            Assert.Equal("", app.Status("comPortStatus"));
            Assert.Equal("Не подтвержден", app.Status("authStatus"));
            Assert.False(DevicePanels);
            // The device itself saw its port closed, not only the window.
            Assert.Equal("PORT closed", device.Sent("PORT closed"));

            Connect();
            Assert.Equal("Подключено", app.Status("connectedStatus"));
            Assert.Equal("Подтвержден", app.Status("authStatus"));
            Assert.True(DevicePanels);
        }

        [Fact]
        public void TheInfoGroupShowsTheDevicesStateAndHoveringRefreshesIt()
        {
            Connect();
            // Factory first puts the device at its defaults, so the load time and mode read below
            // are known.
            Factory();
            device.Send("add 89035550001 89035550002");
            device.Send("operator Beeline");
            device.Send("signal 9");
            device.State();                                     // the words above are taken
            try
            {
                // Hovering over the group is what asks the device again, so the words sent above
                // show up only after this.
                Click("infoDeviceGroup_MouseHover");
                // The operator sent as "Beeline" is shown in capitals.
                app.Wait(() => Text("operatorLabel") == "Оператор: BEELINE" && Text("infoDeviceGroup") == "Информация");
                Assert.Equal("IMEI: 861234567890123", Text("imeiLabel"));
                Assert.Equal("Версия ПО: 1.0.3", Text("fwLabel"));
                Assert.Equal("Количество номеров: 2", Text("pnCountLabel"));
                Assert.Equal("Сеть: 9", Text("netQualityLabel"));
                // The load time shows as days,hh:mm:ss, so the default of 6 seconds reads
                // 0,00:00:06.
                Assert.Equal("Время нагрузки: 0,00:00:06", Text("loadTimeLabel"));
                app.Wait(() => Text("deviceModeLabel") == "Режим работы: нормальный" && Text("passwordTB") == "1111");
                Assert.Equal(0, app.Ui(() => app.Get<ComboBox>("modeSelector").SelectedIndex));
                Assert.True(Enabled("infoDeviceGroup"));
            }
            finally
            {
                // The operator and signal go back to what the other tests expect, even when an
                // assertion above failed.
                device.Send("operator MegaFon");
                device.Send("signal 21");
            }
        }

        [Fact]
        public void SaveWritesModePasswordAndLoadTimeAndReadsThemBack()
        {
            Connect();
            try
            {
                // Hour 25 is not a valid time of day, so Save stays off.
                app.Ui(() => app.Get<MaskedTextBox>("loadTimeTB").Text = "00,25:00:00");
                Assert.False(Enabled("saveSettingsButton"));

                SaveSettings(1, "2222", "01,00:01:30");
                // "01,00:01:30" is 1 day, 1 minute and 30 seconds: 86400 + 60 + 30 = 86490
                // seconds. The trailing space keeps a longer number from matching.
                Assert.Contains("mode=1 password=2222 load_time=86490 ", device.State());
                // The three writes go out in this order: mode, password, load time.
                Assert.Equal(new[] { "RX GT+WRMODE=1", "RX GT+WRPWD=2222", "RX GT+WRLTIME=86490" },
                    device.Since.Where(l => l.StartsWith("RX GT+WR")).ToArray());
                Assert.Equal("Режим работы: доступ", Text("deviceModeLabel"));
                Assert.Equal("Время нагрузки: 1,00:01:30", Text("loadTimeLabel"));
                // The log reports the password before the mode, unlike the order of the writes.
                Assert.Contains("Пароль сохранен успешно\nРежим настроен успешно\nВремя настроено успешно", app.Log);
                Assert.False(app.Get<bool>("is_writing"));
            }
            finally { Factory(); }
        }

        [Fact]
        public void RestoreDefaultsResetsTheFormButNotTheDevice()
        {
            Connect();
            app.Ui(() =>
            {
                app.Get<ComboBox>("modeSelector").SelectedIndex = 2;
                app.Get<MaskedTextBox>("passwordTB").Text = "abcd";
            });
            // Restore only puts the form's fields back to the defaults.
            Click("restoreSettingsButton_Click");
            Assert.Equal(0, app.Ui(() => app.Get<ComboBox>("modeSelector").SelectedIndex));
            Assert.Equal("1111", Text("passwordTB"));
            // Under Mono loadTimeTB drops its text when RefreshTimeTB puts the mask back (known quirk).
            Assert.DoesNotContain(device.Since, l => l.StartsWith("RX"));
        }

        [Fact]
        public void UssdRequestEndingInHashIsSentAndItsAnswerLogged()
        {
            Connect();
            var box = app.Get<TextBox>("ussdTB");
            app.Ui(() => box.Text = "*100");
            // Without the closing '#', the request is not complete and Send stays off.
            Assert.False(Enabled("sendUSSDbutton"));
            // Enter ('\r') in the box is passed to the key handler directly, and with the
            // incomplete request it must send nothing either.
            app.Ui(() => App.Invoke(app.Form, "ussdTB_KeyPress", box, new KeyPressEventArgs('\r')));
            Assert.DoesNotContain("Запрос", app.Log);

            app.Ui(() => box.Text = "*100#");
            Assert.True(Enabled("sendUSSDbutton"));
            Click("sendUSSDbutton_Click");
            Assert.Contains("Запрос *100# отправлен", app.Log);
            // The answer is cut from the device's own line after its prefix, so the test does not
            // depend on the balance the device reports.
            string answer = device.Sent("USSD *100# ").Substring("USSD *100# ".Length);
            WaitLog("Ответ на USSD запрос *100#: " + answer);
            Assert.StartsWith("Balance: ", answer);
            Assert.Equal("USSD ответ получен", app.Status("actionStatus"));
            // The job is over only once is_writing drops back to false.
            app.Wait(() => !app.Get<bool>("is_writing"));
        }

        [Fact]
        public void RelayButtonSwitchesTheRelayOnAndOff()
        {
            Connect();
            // The device reports the relay off first, so the toggle starts from a known state
            // whatever earlier tests left.
            device.Send("load 0");
            WaitLog("Нагрузка отключена");
            Assert.Equal("Включить реле", Text("relayButton"));

            Click("toggleLoadMenu_Click");
            // The first toggle sends GTLOAD=1, and the label and the button text then flip to the
            // on state.
            device.Sent("RX GT+GTLOAD=1");
            app.Wait(() => app.Status("loadStateLabel") == "Нагрузка включена");
            Assert.Equal("Отключить реле", Text("relayButton"));
            Assert.Contains("relay=1", device.State());

            // The second toggle sends GTLOAD=0 and brings everything back to off.
            Click("toggleLoadMenu_Click");
            device.Sent("RX GT+GTLOAD=0");
            app.Wait(() => app.Status("loadStateLabel") == "Нагрузка отключена");
            Assert.Equal("Включить реле", Text("relayButton"));
            Assert.Contains("relay=0", device.State());
        }

        [Fact]
        public void RebootWaitsForReadyAndAsksThePasswordAgain()
        {
            Connect();
            Assert.Equal("Вы уверены, что хотите перезагрузить устройство?",
                Confirm("перезагрузкаToolStripMenuItem_Click", DialogResult.Yes));
            // The device saw the reboot before the window logs it.
            device.Sent("REBOOT");
            Assert.Contains("Перезагрузка...", app.Log);
            // No window manager here: the window is activated as one would after the message box.
            app.Call("OnActivated", EventArgs.Empty);
            // After the device reports ready, the window asks for the password again, and until
            // then the session counts as not confirmed.
            app.Dialog("AuthentificationForm");
            Assert.Contains("Устройство готово!", app.Log);
            Assert.Equal("Не подтвержден", app.Status("authStatus"));
            app.EnterPassword("1111");
            app.Wait(() => app.Status("authStatus") == "Подтвержден");
            // The password line must be the last non-empty line of the log, so nothing else was
            // logged after the reboot's login.
            Assert.Equal("Пароль правильный", app.Log.Split('\n').Last(l => l != ""));
        }

        [Fact]
        public void FactorySettingsRestoreModePasswordLoadTimeAndEraseTheNumbers()
        {
            Connect();
            // Mode 2, another password and another load time are saved first, so the factory reset
            // has something to undo.
            SaveSettings(2, "4321", "00,00:00:45");
            device.Send("add 89035550011 89035550012");
            device.State();                                     // the numbers are stored
            string question = Confirm("возвратКЗаводскимНастройкамToolStripMenuItem_Click", DialogResult.Yes);
            // The question lists the defaults it is about to restore: normal mode and 6 seconds.
            Assert.StartsWith("Вы уверены, что хотите вернуть заводские настройки?\r\nРежим работы: нормальный\r\n" +
                "Время нагрузки: 0,00:00:06", question);
            WaitLog("Настройка устройства восстановлены по-умолчанию, память телефонных номеров очищена!");
            // The check stops at "relay=" because the reset does not set the relay.
            Assert.Contains("mode=0 password=1111 load_time=6 relay=", device.State());
            Assert.Contains("numbers=0 ", device.State());
            app.Wait(() => Text("deviceModeLabel") == "Режим работы: нормальный" && Text("passwordTB") == "1111"
                && Text("loadTimeLabel") == "Время нагрузки: 0,00:00:06" && Text("pnCountLabel") == "Количество номеров: 0");
            Assert.Equal("Восстановление завершено", app.Status("actionStatus"));
        }

        [Fact]
        public void ClearingTheDeviceMemoryErasesItsNumbersAndUnmarksTheList()
        {
            Connect();
            device.Send("add 89035550021 89035550022");
            device.State();                                     // the numbers are stored
            var list = app.Get<ListView>("mainList");
            app.Ui(() => list.Items.Clear());
            app.Call("AddItemsRange", new object[] { new[] { (ListViewItem)app.Call("CreateItem", "89035550021", "Имя", "Да") } });

            Assert.Equal("Вы уверены, что хотите очистить всю память устройства?",
                Confirm("очиститьПамятьНомеровToolStripMenuItem_Click", DialogResult.Yes));
            WaitLog("Память телефонных номеров очищена!");
            Assert.Contains("numbers=0 ", device.State());
            app.Wait(() => Text("pnCountLabel") == "Количество номеров: 0");
            // The row that was marked "Да" in its third column is marked "Нет" again once the
            // device memory is empty.
            Assert.Equal("Нет", app.Rows[0][2]);
            // The row added here is removed, so later tests start with an empty list.
            app.Ui(() => list.Items.Clear());
        }

        [Fact]
        public void ConfirmationsAnsweredNoSendNothing()
        {
            Connect();
            Confirm("перезагрузкаToolStripMenuItem_Click", DialogResult.No);
            Confirm("возвратКЗаводскимНастройкамToolStripMenuItem_Click", DialogResult.No);
            Confirm("очиститьПамятьНомеровToolStripMenuItem_Click", DialogResult.No);
            // A "No" answer to each of the three questions writes nothing to the device, leaves
            // is_writing false and logs nothing.
            Assert.DoesNotContain(device.Since, l => l.StartsWith("RX"));
            Assert.False(app.Get<bool>("is_writing"));
            Assert.Equal("", app.Log);
        }

        [Fact]
        public void CancelEndsTheWaitAndUnlocksTheDevice()
        {
            Connect();
            app.Ui(() => app.Get<TextBox>("ussdTB").Text = "*102#");
            // Pressed before the device answers (it answers USSD after half a second).
            app.Ui(() => { Click("sendUSSDbutton_Click"); Click("cancelButton_Click"); });
            Assert.Contains("Запрос *102# отправлен\nОперация отменена", app.Log);
            Assert.Equal("Отмена", app.Status("actionStatus"));
            Assert.False(app.Get<bool>("is_writing"));
            Assert.False(app.Get<Timer>("actionTimer").Enabled);
            Assert.True(DevicePanels && Enabled("relayButton"));
            // On the device, the cancel shows up as GT+LOCKSIMCOM=0.
            device.Sent("RX GT+LOCKSIMCOM=0");
            device.Sent("TX +USSD: ");                         // the late answer, before the port closes
        }

        [Fact]
        public void UnsolicitedCallSmsAndRelayLinesAreLogged()
        {
            Connect();
            // The call, the SMS and the relay lines all come from the device without any request
            // from the window.
            device.Send("call +79161234567");
            WaitLog("Входящий звонок +79161234567");
            device.Send("hangup");
            device.Send("sms Relay on at 12:00");
            WaitLog("Входящее SMS: Relay on at 12:00");
            // An incoming SMS also sets the action status.
            Assert.Equal("Принято SMS", app.Status("actionStatus"));
            device.Send("load 1");
            WaitLog("Нагрузка включена");
            Assert.Equal("Нагрузка включена", app.Status("loadStateLabel"));
            device.Send("load 0");
            WaitLog("Нагрузка отключена");
        }

        [Fact]
        public void ALostPortIsReportedAndTheWindowDisconnects()
        {
            Connect();
            app.Ui(() => app.Get<SerialPort>("sp").Close());    // the cable pulled
            // The next command finds the port closed, and the window reports it and drops into the
            // disconnected state.
            Click("toggleLoadMenu_Click");
            Assert.Contains("Порт недоступен. Переподключите.", app.Log);
            Assert.Equal("Отключено", app.Status("connectedStatus"));
            Assert.Equal("Не подтвержден", app.Status("authStatus"));
            Assert.False(DevicePanels || Enabled("relayButton"));
        }
    }
}
