/*
 * Edits the phone-number list (add, paste, cut, select all) and drives the device over the serial
 * port with text commands sent through SendGTCmd. Device operations are split between button
 * handlers and actionTimer_Tick: a handler sets IsReading or IsWriting, primes the progress bar
 * and calls StartActionTimer, then each tick sends the next command of the sequence chosen by
 * timer_action, counting steps in timer_action_step. expected_response is set before or after
 * commands so that incoming replies can be matched to the request in flight. Helpers such as
 * AddItem, SetProgressBar, StartActionTimer, StopActionTimer and RefreshTimeTB run their body
 * through Invoke, so they touch controls on the UI thread whatever thread calls them. The
 * IsReading and IsWriting setters refresh the enabled state of the controls on every assignment.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace MelleLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Setting this property always calls RefreshBehavior, so the enabled state of the buttons
        /// and menus follows the reading flag without a separate refresh call.
        /// </summary>
        private bool IsReading
        {
            get
            {
                return is_reading;
            }
            set
            {
                is_reading = value;
                RefreshBehavior();
                
            }
        } 

        /// <summary>
        /// Clearing this flag also resets the progress bar to 0 of 100, so every path that ends a
        /// write leaves the bar empty.
        /// </summary>
        private bool IsWriting
        {
            get
            {
                return is_writing;
            }
            set
            {
                is_writing = value;
                if (!value) SetProgressBar(0, 100);
                RefreshBehavior();
            }
        } 

        /// <summary>
        /// FindPnAtTrimmedList runs on the UI thread through Invoke and is awaited, so this method
        /// must not be called from a thread that blocks the UI thread.
        /// </summary>
        private int FindPnAtList(string pn)
        {
            // Returns the index of pn in the trimmed number list, or -1 when it is absent. The
            // trimmed list must be rebuilt with CreateTrimmedPNsList before a batch of lookups, as
            // pasteMenu_Click and uploadButton_Click do.
            return (int)this.Invoke(new Func<int>(() =>
                        {
                            return FindPnAtTrimmedList(pn); }));
        }

        private void ClearItems()
        {
             mainList.Items.Clear();
        }

        private void InsertItem(int index, ListViewItem it)
        {
            mainList.Items.Insert(index, it);
        }

        private void RemoveItem(int index)
        {
            mainList.Items.RemoveAt(index);
        }

        private void AddItem(string pn, string name, bool refresh_b)
        {
            // The whole check-and-add runs on the UI thread, so the count, the duplicate lookup
            // and the insert are not interleaved with other UI work.
            MethodInvoker work_thread = new MethodInvoker(() =>
            {
                // Reset first, so a caller reading item_added after the call sees true only when
                // this call actually inserted a row.
                item_added = false;

                // The list holds at most 4000 numbers; at 4000 the number is logged as rejected
                // and nothing is added.
                if (GetItemsCount() < 4000)
                {
                    if (IsCorrectPN(pn))
                    {
                        // A number already in the list is skipped silently; only malformed numbers
                        // and a full list are logged.
                        if (FindPnAtList(pn) == -1)
                        {
                            mainList.BeginUpdate();
                            try
                            {
                                AddItemToList(CreateItem(pn, name, "Нет"));
                                item_added = true;
                                // Marks the list as changed, which uploadButton_Click checks to
                                // decide whether to keep the current rows.
                                is_editing = true;

                                // Callers adding many numbers in a row can pass false and refresh
                                // the controls once at the end.
                                if(refresh_b)
                                    RefreshBehavior();
                            }
                            finally
                            {
                                mainList.EndUpdate();
                            }
                        }
                    }
                    else
                    {
                        LogUpdate(-1, -1, "Неправильный номер: " + pn, false, true);
                    }
                }
                else
                {
                    LogUpdate(-1, -1, "Максимальное количество записей - " + 4000.ToString(), false, true);
                }
            });
            this.Invoke(work_thread);
           
        }
        
        private void pasteMenu_Click(object sender, EventArgs e)
        {
            // Refreshes the context menu first so that pasteMenu.Enabled reflects the current
            // clipboard and list state before it is tested below.
            RefreshContextMenu();

            // Rebuilds the trimmed list once, before the loop, because FindPnAtList searches it
            // for every pasted number.
            CreateTrimmedPNsList();

            if (pasteMenu.Enabled)
            {

                // Pasted rows go right after the first selected row, or at the end when nothing is
                // selected. With rows 0..9 and row 3 selected, the first pasted number lands at
                // index 4 and the next at 5.
                int pos = mainList.Items.Count;

                if (mainList.SelectedIndices.Count > 0)
                {
                    pos = mainList.SelectedIndices[0] + 1;
                }

                char[] splitSymbolList = new char[] { '\t' };
                string[] splitPNsList = new string[] { "\r\n" };
                // Stays empty if the clipboard cannot be read, which makes the split below yield
                // one empty line that fails IsCorrectPN.
                string clp = "";
                try
                {
                    clp = Clipboard.GetText(TextDataFormat.UnicodeText);
                }
                catch
                {
                    // The clipboard is held by another program: nothing is pasted.
                }
                // Each CRLF-separated line is one entry; within a line a tab separates number and
                // name. For "111\tIvan\r\n222", 111 gets the name Ivan and 222 gets the default
                // name.
                string[] numbers = clp.Split(splitPNsList, StringSplitOptions.None);

                mainList.BeginUpdate();

                foreach (var item in numbers)
                {
                    string[] data = item.Split(splitSymbolList);

                    if ((data.Length > 0) && (data.Length >= 1) && IsCorrectPN(data[0]))
                    {
                        int lind = FindPnAtList(data[0]);

                        if (lind == -1)
                        {
                            ListViewItem it;
                            if (data.Length >= 2)
                                it = CreateItem(data[0], data[1], "Нет");
                            else
                                it = CreateItem(data[0], "Новый номер", "Нет");

                            // Inserting straight into mainList.Items keeps the insert on the
                            // current thread; pos is advanced so the pasted rows keep their
                            // clipboard order.
                            mainList.Items.Insert(pos++, it);

                            is_editing = true; 
                        }
                        else
                        {
                            LogUpdate(-1, -1, "Номер " + data[0] + " уже есть в списке (" + (lind + 1).ToString() + ")", false, true);
                        }
                    }
                }

                mainList.EndUpdate();
                // The whole paste becomes one undo step, pushed after EndUpdate with the final
                // list.
                PushUndoRedo(mainList.Items, -1);
            }

            RefreshBehavior();
        }

        private void checkAllMenu_Click(object sender, EventArgs e)
        {
            mainList.BeginUpdate();

            // mainList_SelectedIndexChanged reads this flag; while it is true, the second status
            // refresh there is skipped for each of the rows being selected.
            check_all = true;

            for (int i = 0; i < GetItemsCount(); i++)
            {                
                // Selects every row rather than ticking its checkbox; the status label is
                // refreshed once after the loop instead.
                mainList.Items[i].Selected = true;
            }

            check_all = false;
  
            RefreshBehavior();
            RefreshCheckedItemsCountStatus();

            mainList.EndUpdate();
            mainList.Focus();
        }

        private void cutMenu_Click(object sender, EventArgs e)
        {
           string clp = "";

           for (int i = 0; i < mainList.SelectedItems.Count; i++)
           {
               // Uses the same tab and CRLF layout that pasteMenu_Click parses, so cut rows can be
               // pasted back with their names.
               clp += mainList.SelectedItems[i].Text + "\t" + mainList.SelectedItems[i].SubItems[1].Text + "\r\n";
           }

           if(clp != "")
           {
               try
               {
                   Clipboard.SetText(clp);
                   RefreshActionLabel("Скопировано");
                   // The undo snapshot is pushed only when the clipboard write succeeded.
                   PushUndoRedo(mainList.Items, -1);

               }
               catch
               {
                   RefreshActionLabel("Буфер обмена занят");
               }
           }
         
           // Runs whether or not anything was copied to the clipboard.
           RemoveCheckedItems();
        }

        private void rc4000_refreshStatusButton_Click(object sender, EventArgs e)
        {
            if (sp != null)
            {
                try
                {
                    // Three commands go out in one write, separated by CRLF. A throw from
                    // SendGTCmd is taken to mean the port is gone, so both connection flags are
                    // cleared.
                    SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
                }
                catch
                {
                    MessageBox.Show("Порт " + com_name + " недоступен!");
                    ComAvailable = false;
                    IsAuthentificated = false;
                }
            }

            RefreshBehavior();
        }

        /// <summary>
        /// Only fills the form fields with the factory values (mode 0, password 1111, load time 6
        /// seconds). Nothing reaches the device until saveSettingsButton_Click.
        /// </summary>
        private void restoreSettingsButton_Click(object sender, EventArgs e)
        {
            modeSelector.SelectedIndex = 0;
            passwordTB.Text = "1111";
            RefreshTimeTB(ConvertSecondsToTimeString(6, true));
        }

        private void SaveLoadTimeFromString(string lt)
        {
            // Splits on comma, colon and dot because the mask's decimal placeholder can show as
            // either separator depending on the culture. "01,02:03:04" becomes the parts 01, 02,
            // 03 and 04.
            string[] splt = lt.Split(new char[] { ',', ':', '.' });
            try
            {
                // Converts days, hours, minutes and seconds to total seconds. For "01,02:03:04"
                // the result is 86400 + 7200 + 180 + 4 = 93784.
                long newtime = (Convert.ToInt16(splt[0]) * 24 * 3600) +
                                (Convert.ToInt16(splt[1]) * 3600) +
                                (Convert.ToInt16(splt[2]) * 60) +
                                Convert.ToInt16(splt[3]);
                // Values above 16777215 seconds or equal to zero are refused with a message and no
                // command is sent.
                if (newtime > 16777215)
                    MessageBox.Show("Время нагрузки превышает максимально допустимое (" + ConvertSecondsToTimeString(16777215, true) + ")!");
                else if( newtime == 0)
                    MessageBox.Show("Нулевое время недопустимо!");
                else
                    SendGTCmd("GT+WRLTIME=" + newtime);
            }
            catch
            {
                // Also catches a string with fewer than four parts or a non-numeric field. An
                // exception from SendGTCmd inside the try lands here as well and shows the same
                // message.
                MessageBox.Show("Некорректное время нагрузки!");
            }

        }

        private bool LoadTimeValidate()
        {
            // Parses the same four-part layout as SaveLoadTimeFromString, but only checks ranges.
            // Days may be up to 99; hours, minutes and seconds must each be exactly two digits, at
            // most 23, 59 and 59.
            string[] splt = loadTimeTB.Text.Split(new char[] { ',', ':', '.' });
            // newtime is only the sum of the raw fields, used to reject an all-zero time.
            // "00,00:00:00" gives false, while "00,00:00:05" gives true.
            long newtime = 0;
            try
            {
                newtime += Convert.ToInt16(splt[0]);

                if (Convert.ToInt16(splt[0]) > 99)
                    return false;

                newtime += Convert.ToInt16(splt[1]);
                if ((Convert.ToInt16(splt[1]) > 23) || (splt[1].Length != 2))
                    return false;

                newtime += Convert.ToInt16(splt[2]);
                if ((Convert.ToInt16(splt[2]) > 59) || (splt[2].Length != 2))
                    return false;

                if ((Convert.ToInt16(splt[3]) > 59) || (splt[3].Length != 2))
                    return false;

                newtime += Convert.ToInt16(splt[3]);

                if (newtime == 0)
                    return false;
                else
                    return true;

            }
            catch
            {
                return false;
            }
        }

        private void saveSettingsButton_Click(object sender, EventArgs e)
        {

            // Does nothing until a mode is chosen in the combo box.
            if (modeSelector.SelectedIndex != -1)
            {
                IsWriting = true;

                SetProgressBar(0, 100);
                ((ProgressBar)progressBar).Maximum = 100;
                // Mode, password and load time are written one after another, with 100 ms pauses
                // that block the UI thread. Each field is then read back by the TimerGetSettings
                // sequence.
                SendGTCmd("GT+WRMODE=" + modeSelector.SelectedIndex);
                RefreshActionLabel("Настройка режима");
                Thread.Sleep(100);

                SetProgressBar(20, 100);
                SendGTCmd("GT+WRPWD=" + passwordTB.Text);
                RefreshActionLabel("Настройка пароля");
                Thread.Sleep(100);

                SetProgressBar(40, 100);
                SaveLoadTimeFromString(loadTimeTB.Text);
                Thread.Sleep(100);

                SetProgressBar(60, 100);
                // From here the progress bar is driven by actionTimer_Tick, which sets it to 50,
                // 75 and 90 as each readback is requested.
                StartActionTimer(TimerActions.TimerGetSettings, 100);

            }
        }

        private void StartActionTimer(TimerActions act, int interval)
        {
            MethodInvoker work_thread = new MethodInvoker(() =>
            {
                // Sets both the sequence and its step counter to zero, so any sequence already
                // running is replaced and restarted from its first step.
                timer_action = act;
                timer_action_step = 0;
                actionTimer.Interval = interval;
                actionTimer.Enabled = true;
            });
            this.Invoke(work_thread);
        }

        private void StopActionTimer()
        {
            MethodInvoker work_thread = new MethodInvoker(() =>
            {
                // Only the USSD wait resets the bar here; other sequences leave it for the caller
                // or for the IsWriting setter to reset.
                if(timer_action == TimerActions.TimerGetUssd)
                    SetProgressBar(0, 100);
                timer_action = TimerActions.TimerNone;
                timer_action_step = 0;
                // The interval is returned to 100 ms, the value most callers of StartActionTimer
                // pass.
                actionTimer.Interval = 100;
                actionTimer.Enabled = false;
            });
            this.Invoke(work_thread);
        }

        /// <summary>
        /// Runs multi-step device exchanges on a timer, one step per tick. timer_action picks the
        /// sequence and timer_action_step counts the step within it, so the interval between ticks
        /// spaces out the commands sent to the device.
        /// </summary>
        private void actionTimer_Tick(object sender, EventArgs e)
        {

            // Settings readback takes four ticks: password, mode, then info, each with its own
            // expected_response; the fourth tick stops the timer. At 100 ms per tick the commands
            // go out at about 100, 200 and 300 ms.
            if (timer_action == TimerActions.TimerGetSettings)
            {
                if (timer_action_step == 0)
                {
                    // expected_response tells the response handling which reply to wait for: the
                    // password, the mode and the info reply.
                    expected_response = ExpectedResponses.PCResponse;
                    SendGTCmd("GT+GETPWD");
                    RefreshActionLabel("Проверка пароля");
                    progressBar.Value = 50;
                    timer_action_step++;
                }
                else if(timer_action_step == 1)
                {
                    expected_response = ExpectedResponses.MCResponse;
                    SendGTCmd("GT+GETMD");
                    RefreshActionLabel("Проверка режима");
                    progressBar.Value = 75;
                    timer_action_step++;
                }
                else if (timer_action_step == 2)
                {
                    expected_response = ExpectedResponses.LTCResponse;
                    SendGTCmd("GT+INFO");
                    RefreshActionLabel("Проверка времени нагрузки");
                    progressBar.Value = 90;
                    timer_action_step++;
                }
                else
                {
                    StopActionTimer();
                    RefreshActionLabel("Настройка завершена");
                }
            }
            else if (timer_action == TimerActions.TimerGetUssd)
            {
                // The USSD wait is a timeout, not a request. The bar starts at 1 and grows each
                // tick, and reaching 100 means no answer came before the timer was stopped.
                if (progressBar.Value < 100)
                {
                    IncrementProgressBar();
                }
                else
                {
                    StopActionTimer();
                    RefreshActionLabel("Нет ответа на запрос USSD");
                    LogUpdate(-1, -1, "Интервал ожидания ответа на запрос превышен!", false, true);
                    IsWriting = false;
                }
            }
            else if ( timer_action == TimerActions.TimerGetPNsStart)
            {
                // Reading starts by requesting device info, mode and password, then locking the
                // SIM module, one command per tick.
                if (timer_action_step == 0)
                {
                    SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
                    timer_action_step++;
                }

                else if (timer_action_step == 1)
                {
                    SendGTCmd("GT+LOCKSIMCOM=1");
                    timer_action_step++;
                }
                else
                {
                    StopActionTimer();

                    // pn_count is the device's number count as it stands after the previous ticks.
                    // The buffer is sized to it, and the first GT+GETPN requests pns_to_read
                    // numbers starting at reading_address.
                    if (pn_count > 0)
                    {
                        items_array = new ListViewItem[pn_count];
                        items_array_pnt = 0;
                        SetProgressBar(0, pn_count);
                        SendGTCmd("GT+GETPN=" + reading_address + "," + pns_to_read);
                    }
                    else
                    {
                        IsReading = false;
                        LogUpdate(-1, -1, "Память устройства пуста", false, true);
                        RefreshActionLabel("Чтение завершено");
                        // With an empty device the SIM lock is released at once, written directly
                        // to the port rather than through SendGTCmd.
                        sp.WriteLine("GT+LOCKSIMCOM=0");
                        SetProgressBar(0, 0);

                    }
                }
            }
            else if (timer_action == TimerActions.TimerMeasureOpInterval ||
                     timer_action == TimerActions.TimerMeasureOpInterval1 ||
                     timer_action == TimerActions.TimerMeasureOpInterval2)
            {
                // Erase, factory reset and reboot share this timeout: the bar grows each tick, and
                // at 100 the operation is reported as unanswered and IsWriting is cleared.
                if (progressBar.Value < 100)
                {
                    IncrementProgressBar();
                }
                else
                {
                    StopActionTimer();
                    RefreshActionLabel("Нет ответа от устройства");
                    LogUpdate(-1, -1, "Интервал ожидания ответа на запрос превышен!", false, true);
                    IsWriting = false;
                }
            }
            else if (timer_action == TimerActions.TimerSaveNextPNs)
            {
                
                // Rewrite mode erases the device with ERALL and then stops the timer.
                // expected_response PDResponse hands further progress to the reply to the erase.
                if (rewrite_flag)
                {
                    // The timer stops straight after the erase, so later steps of a rewrite depend
                    // on the reply to ERALL rather than on further ticks.
                    if (timer_action_step == 0)
                    {
                        SendGTCmd("GT+ERALL");
                        expected_response = ExpectedResponses.PDResponse;
                        StopActionTimer();
                    }
                }
                else
                {
                    // Append mode first refreshes device info and locks the SIM, one command per
                    // tick, before any number is written.
                    if (timer_action_step == 0)
                    {
                        SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
                        timer_action_step++;
                    }
                    else if (timer_action_step == 1)
                    {
                        SendGTCmd("GT+LOCKSIMCOM=1");
                        timer_action_step++;
                    }
                    else
                    {
                        StopActionTimer();

                        // The device count plus the list count must not exceed 4000. With 3500 on
                        // the device and 600 in the list, the total 4100 triggers the Yes/No
                        // prompt.
                        if (pn_count + GetItemsCount() <= 4000)
                        {
                            SetProgressBar(0, GetItemsCount());
                            // Writing always starts from the first list row, with the written
                            // counter at zero.
                            writing_address = 0;
                            pn_is_wrote = 0;
                            SaveNextPNs();
                            // Set after SaveNextPNs returns, so that call runs with whatever
                            // expected_response was before.
                            expected_response = ExpectedResponses.NoResponse;
                        }
                        else
                        {
                            DialogResult res = MessageBox.Show("Суммарное количеcтво номеров в устройстве и в списке превышает "
                                        + 4000 + "! Продолжить?", "Предупреждение",
                                        MessageBoxButtons.YesNo);

                            if (res == System.Windows.Forms.DialogResult.Yes)
                            {
                                SetProgressBar(0, GetItemsCount());
                                writing_address = 0;
                                pn_is_wrote = 0;
                                SaveNextPNs();
                                expected_response = ExpectedResponses.NoResponse;
                            }
                            else
                            {
                                SetProgressBar(0, 100);
                                IsWriting = false;
                                IsReading = false;
                            }
                        }
                    }
                }

            }
            else if (timer_action == TimerActions.TimerDeleteNextPNs)
            {
                 
                // Stopped on every tick, so one GT+DELPN is sent per start of the timer; the next
                // number goes out only when something starts TimerDeleteNextPNs again.
                StopActionTimer();

                // delete_from_list walks the selected rows; once it reaches their count the
                // deletion is summarised and device info is requested again.
                if (delete_from_list >= mainList.SelectedItems.Count)
                {
                    LogUpdate(-1, -1, "Удалено " + pn_deleted_count + " из " + delete_from_list + " номеров", false, false);
                    RefreshActionLabel("Удаление завершено");
                    SetProgressBar(0, 100);
                    IsWriting = false;

                    // The selected rows are removed from the list only when delete_checked_after
                    // was set.
                    if (delete_checked_after)
                    {
                        RemoveCheckedItems();
                        delete_checked_after = false;
                    }
                    SendGTCmd("GT+INFO");
                }
                else
                {
                    // do delete
                    string trmd = Regex.Replace(mainList.SelectedItems[delete_from_list].Text, @"[^0-9a-zA-Z]+", ""); 
                    // Everything but letters and digits is stripped first, so "+7 (912) 345" is
                    // sent as 7912345.
                    SendGTCmd("GT+DELPN=" + trmd);
                    delete_from_list++;
                }
            }
            else if (timer_action == TimerActions.TimerGetSettingsInfo)
            {
                // Single-shot: stops the timer, then requests info, mode and password once.
                StopActionTimer();
                SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
            }
            else if (timer_action == TimerActions.TimerSyncStart)
            {
                // Single-shot: stops the timer before starting synchronisation so the tick does
                // not repeat it.
                StopActionTimer();

                StartSynchronization(true);
            }
        }

        private void modeSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshBehavior();
        }

        private void passwordTB_TextChanged_1(object sender, EventArgs e)
        {
            RefreshBehavior();
        }

        private void sendUSSDbutton_Click(object sender, EventArgs e)
        {
            // The request is logged before it is sent. IsWriting stays true until the USSD timeout
            // in actionTimer_Tick clears it, unless the timer is stopped first.
            LogUpdate(-1, -1, "Запрос " + ussdTB.Text + " отправлен", false, false);
            RefreshActionLabel("Запрос отправлен");
            IsWriting = true;
            SendGTCmd("GT+USSD=" + ussdTB.Text);
            SetProgressBar(1, 100);
            ((ProgressBar)progressBar).Maximum = 100;
            // 200 ms per tick; the bar starts at 1 so the timeout branch in actionTimer_Tick sees
            // a value below 100.
            StartActionTimer(TimerActions.TimerGetUssd, 200);

            RefreshBehavior();
        }

        private void ussdTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits, '*' and '#' pass while the text is under 16 characters, and Backspace always
            // passes. Any key also passes when text is selected, since it replaces the selection.
            if(!Char.IsDigit(e.KeyChar) || ussdTB.Text.Length >= 16)
                if (((e.KeyChar != '*' && e.KeyChar != '#') || ussdTB.Text.Length >= 16) && e.KeyChar != (char)Keys.Back && ussdTB.SelectedText.Length == 0)
                {
                    // Enter is caught here because it is not an allowed character; it presses the
                    // send button instead of going into the text.
                    if (e.KeyChar == Convert.ToChar(Keys.Return))
                    {
                        sendUSSDbutton.PerformClick();
                        toolTip1.Hide(ussdTB);
                        return;
                    }
                    else
                    {
                        // Any other rejected key is swallowed by setting it to the null character.
                        e.KeyChar = (char)0;
                    }

                    if (ussdTB.Text.Length >= 16)
                    {
                        // With "*100#" and no selection, pressing 'a' shows the allowed-characters
                        // hint. With 16 characters and no selection, any key except Backspace
                        // shows the length hint.
                        toolTip1.Show("Слишком длинный запрос", ussdTB);
                    }
                    else
                    {
                        toolTip1.Show("USSD-запрос должен содержать символы [0-9],'*' и '#'", ussdTB);
                        toolTip1.IsBalloon = true;
                    }

                    // The text stays as it was, and so does whether it can be sent.
                    sendUSSDbutton.Enabled = ussdTB.Text.EndsWith("#");

                    return;
                }
            // KeyPress fires before the key is applied, so this checks the text as it was.
            // ussdTB_TextChanged repeats the check once the text has changed.
            if(ussdTB.Text.Length > 0)
            {
                if (ussdTB.Text[ussdTB.Text.Length - 1] == '#')
                {
                    sendUSSDbutton.Enabled = true;
                }
                else
                {
                    sendUSSDbutton.Enabled = false;
                }
             }
            toolTip1.Hide(ussdTB);
        
        }

        private void ussdTB_TextChanged(object sender, EventArgs e)
        {
            // The send button is enabled only while the request ends with '#'; an empty box keeps
            // it disabled.
            if (ussdTB.Text.Length > 0)
            {
                if (ussdTB.Text[ussdTB.Text.Length - 1] == '#')
                {
                    sendUSSDbutton.Enabled = true;
                }
                else
                {
                    sendUSSDbutton.Enabled = false;
                }
            }
            else
            {
                sendUSSDbutton.Enabled = false;
            }
        }
        
        private void SetProgressBar( int value, int max)
        {
            MethodInvoker work_thread = new MethodInvoker(() =>
            {
                // Value is set to 0 first, then the new maximum, then the value. The final value
                // must lie between the bar's Minimum and max, or the Value setter throws.
                progressBar.Value = 0;
                ((ProgressBar)progressBar).Maximum = max;
                progressBar.Value = value;
            });
            this.Invoke(work_thread);
        }

        private void downloadButton_Click(object sender, EventArgs e)
        {
            // The mode dialog is shown before the size check, so a list over 4000 is refused only
            // after the user has picked a mode.
            DatabaseWriteActionSelector act_sel = new DatabaseWriteActionSelector();
            DialogResult res = act_sel.ShowDialog();

            if (GetItemsCount() > 4000)
            {
                MessageBox.Show("Количество номеров превышает " + 4000 + "!", "Ошибка");
                return;
            }

            // OK means rewrite: the device is erased and then filled from the list. Yes means
            // append after a capacity check. Any other result does nothing.
            if (res == DialogResult.OK)
            {
                // This BeginUpdate is matched by the EndUpdate in cancelButton_Click.
                mainList.BeginUpdate();

                rewrite_flag = true;
                IsWriting = true;

                SetProgressBar(0, GetItemsCount());
                pn_is_wrote_prev = 0;

                RefreshActionLabel("Подготовка...");
                LogUpdate(-1, -1, "Очистка памяти номеров...", false, false);
                StartActionTimer(TimerActions.TimerSaveNextPNs, 100);
            }

            else if (res == DialogResult.Yes)
            {
                exists_count = 0;
                rewrite_flag = false;
                IsWriting = true;

                SetProgressBar(0, GetItemsCount());
                RefreshActionLabel("Подготовка...");
                LogUpdate(-1, -1, "Подготовка к записи...", false, false);
                StartActionTimer(TimerActions.TimerSaveNextPNs, 100);
            }
        }

        private void PreparePnTextArray()
        {
            // Builds one string of all numbers, each followed by a tab. Rows 111 and 222 give
            // "111\t222\t".
            pnArray = new PnArray(GetItemsCount());

            for (int i = 0; i < GetItemsCount(); i++)
            {
                pnArray.pns += mainList.Items[i].SubItems[(int)Columns.PHONE_NUMBER].Text + "\t";
            }
        }

        private void uploadButton_Click(object sender, EventArgs e)
        {
            reading_address = 0;
            reading_count = 0;

            // A non-empty or edited list is kept. Every row is marked as not added and the current
            // numbers are copied aside, so numbers read from the device can be compared with them.
            if (GetItemsCount() > 0 || is_editing)
            {
                for (int i = 0; i < GetItemsCount(); i++)
                {
                    ChangeItemAdded(i, false);
                }

                PreparePnTextArray();
            }
            else
            {
                // An empty, unedited list is cleared together with the undo history, and the empty
                // list is pushed as the first undo state.
                ClearItems();
                undoRedo.ClearStack();
                PushUndoRedo(mainList.Items, -1);
            }

            IsReading = true;

            // expected_response PFCResponse marks that replies belong to the number read.
            expected_response = ExpectedResponses.PFCResponse;

            // Rebuilt after the list is settled, because incoming numbers are looked up in it
            // during the read.
            CreateTrimmedPNsList();
            StartActionTimer(TimerActions.TimerGetPNsStart, 100);

            RefreshBehavior();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (ComAvailable)
            {
                // ProcessEnd runs only when a read or write is in progress, but the SIM unlock is
                // sent whenever the port is available.
                if (IsWriting || IsReading)
                    ProcessEnd("Операция отменена", "Отмена");
                SendGTCmd("GT+LOCKSIMCOM=0");
            }

            // Ends the list update that downloadButton_Click begins for a rewrite.
            mainList.EndUpdate();
        }

        private void loadTimeTB_Validated(object sender, EventArgs e)
        {

        }

        private void RefreshTimeTB(string str)
        {
            MethodInvoker work_thread = new MethodInvoker(() =>
            {
                
                // Normalises any of the three separators to the box's layout with two-digit
                // fields. "1,2:3:4" becomes "01,02:03:04".
                string[] splt = str.Split(new char[] { ',', ':', '.' });

                string expr = "";

                expr = string.Format("{0:D2}", Convert.ToInt16(splt[0]));
                expr += ",";
                expr += string.Format("{0:D2}", Convert.ToInt16(splt[1]));
                expr += ":";
                expr += string.Format("{0:D2}", Convert.ToInt16(splt[2]));
                expr += ":";
                expr += string.Format("{0:D2}", Convert.ToInt16(splt[3]));

                // The mask is dropped while the text is assigned and then put back, so the whole
                // formatted string, comma included, is accepted in one assignment.
                loadTimeTB.Mask = "";
                loadTimeTB.Text = expr;
                loadTimeTB.Mask = "00.00:00:00";

            });

            this.Invoke(work_thread);
        }

        private void loadTimeTB_TextChanged(object sender, EventArgs e)
        {
            RefreshBehavior();
        }

        private void passwordTB_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            // Backspace always passes. Otherwise only letters and digits are accepted, and at most
            // 4 of them unless the key replaces a selection.
            if (e.KeyChar != Convert.ToChar(Keys.Back))
            {
                if (!Char.IsLetterOrDigit(e.KeyChar))
                    e.KeyChar = (char)0;

                if (passwordTB.Text.Length >= 4 && passwordTB.SelectedText.Length == 0)
                    e.KeyChar = (char)0;
            }
        }
      
        private void RefreshCheckedItemsCountStatus()
        {
            // Shows the 1-based index of the first selected row and the number of selected rows.
            // With rows 2 and 4 (zero-based) selected, the label reads "3/2"; with none it reads
            // "0/0".
            if (mainList.SelectedIndices.Count > 0)
                selectedItemStatus.Text = (mainList.SelectedIndices[0] + 1).ToString() + "/" + mainList.SelectedItems.Count.ToString() ;
            else
                selectedItemStatus.Text = "0/" + mainList.SelectedItems.Count.ToString();
        }

        private void mainList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped entirely while rows are being removed, so each removal does not re-toggle
            // the buttons.
            if (!is_removing)
            {
                if (mainList.SelectedItems.Count > 0)
                {
                    SetChangeMenuEnabled(true);
                    SetDeleteSelectedEnabled(true);
                    SetCopyEnabled(true);
                    SetCutEnabled(true);
                }
                else
                {
                    SetDeleteSelectedEnabled(false) ;
                    SetChangeMenuEnabled(false);
                    SetCopyEnabled(false);
                    SetCutEnabled(false);
                }

                RefreshCheckedItemsCountStatus();

                // is_adding and check_all suppress this second refresh during bulk adds and
                // select-all.
                if (!is_adding && !check_all)
                {
                    RefreshCheckedItemsCountStatus();
                }
            }
        }

        private bool SelectComPort()
        {
            DialogResult res = System.Windows.Forms.DialogResult.OK;

            devsel_form = new DeviceSelectorForm();

            res = devsel_form.ShowDialog();

            if (res == System.Windows.Forms.DialogResult.OK)
            {
                if (devsel_form.com_name != "")
                {

                    // Probes the chosen port by opening it at 115200 baud for 50 ms and closing
                    // it. Any failure returns false, and on success the port is left closed.
                    try
                    {
                        sp.PortName = devsel_form.com_name;
                        sp.BaudRate = 115200;
                        sp.Open();
                        Thread.Sleep(50);
                        sp.Close();
                    }
                    catch
                    {
                        return false;
                    }

                    return true;

                }
                else
                    return false;
            }
            else
                return false;

        }

        private void Reconnect()
        {
            DialogResult res = System.Windows.Forms.DialogResult.OK;

            devsel_form = new DeviceSelectorForm();

            res = devsel_form.ShowDialog();

            if (res == System.Windows.Forms.DialogResult.OK)
            {
                if (devsel_form.com_name != "")
                {
                    // The connection dialog gets the caption, the entry selected in the device
                    // list, and the previous port name.
                    ConnectionForm cf = new ConnectionForm("Подключение к " + devsel_form.com_name + "...", devsel_form.comPortList.SelectedItem.ToString(), com_name);
                    res = cf.ShowDialog();

                    if (res == System.Windows.Forms.DialogResult.OK)
                    {
                        // On success the connection state comes from the dialog, and
                        // reconnectTimer takes over from here at 500 ms.
                        ComAvailable = cf.com_ok;
                        reconnectTimer.Interval = 500;
                        reconnectTimer.Enabled = true;
                        reconnectTimer.Start();
                    }
                    else if (res == System.Windows.Forms.DialogResult.Yes)
                    {
                        devsel_form.Close();
                    }
                    else
                    {
                        // Any result other than OK or Yes forgets the port name.
                        com_name = "";
                    }
                    cf.Dispose();
                }

            }
            devsel_form.Dispose();
        }

        private RC4000_AuthResult Authentificate()
        {
            // The port is closed so that the authentication dialog can use it, and it is reopened
            // after the dialog returns.
            if (sp != null)
            {
                sp.Close();
            }

            AuthentificationForm auth_f = new AuthentificationForm(sp);
            DialogResult res = auth_f.ShowDialog();

            RC4000_AuthResult retVal = RC4000_AuthResult.AuthNone;

            if (res == DialogResult.Yes)
            {
                IsAuthentificated = true;
                retVal = RC4000_AuthResult.AuthOK;
                // On success, settings and info are requested 500 ms later through the action
                // timer rather than at once.
                StartActionTimer(TimerActions.TimerGetSettingsInfo, 500);
            }
            else if (res == System.Windows.Forms.DialogResult.Ignore || res == System.Windows.Forms.DialogResult.Cancel)
            {
                retVal = RC4000_AuthResult.AuthCancelled;
                // Cancel and Ignore both stop the repeated authentication attempts driven by
                // reAuthTimer.
                reAuthTimer.Stop();
            }
            else
            {
                retVal = RC4000_AuthResult.AuthWrong;
                IsAuthentificated = false;
            }
            try
            {
                // Reopening is attempted on every outcome; a failure marks the port unavailable
                // but still returns the authentication result.
                sp.Open();
            }
            catch
            {
                ComAvailable = false;
            }
            auth_f.Close();

            // The dialog's own timer is stopped before Dispose so it cannot tick after the form is
            // gone.
            auth_f.tmr.Stop();
            auth_f.tmr.Enabled = false;
            auth_f.Dispose();
            auth_f = null;

            return retVal;
        }
 
        private void переподключитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes the port and waits 50 ms before showing the device selector again; both
            // operation flags are cleared whatever the outcome.
            Disconnect();
            Thread.Sleep(50);
            Reconnect();
            IsWriting = false;
            IsReading = false;
            RefreshBehavior();
        }

        private void Disconnect()
        {
            try
            {
                sp.Close();
                if (com_name != "" && com_name != null)
                {
                    LogUpdate(-1, -1, "Порт " + com_name + " отключен!", false, true);
                    com_name = "";
                }
            }
            catch
            {
                if (com_name != "")
                    LogUpdate(-1, -1, "Порт " + com_name + "нельзя отключать!", false, true);
                else
                    LogUpdate(-1, -1, "Порт не открыт!", false, true);
            }
            // The connection and authentication flags are cleared even when closing the port
            // threw.
            ComAvailable = false;
            IsAuthentificated = false;
            RefreshBehavior();

        }

        private void отключитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Disconnect();
        }

        private void очиститьПамятьНомеровToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы уверены, что хотите очистить всю память устройства?", "Предупреждение",
                                MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                SetProgressBar(0, 100);
                IsWriting = true;
                // The timeout is started before the command is sent. Erase, factory reset and
                // reboot each use their own TimerActions value, but actionTimer_Tick handles all
                // three alike.
                StartActionTimer(TimerActions.TimerMeasureOpInterval, 100);
                SendGTCmd("GT+ERALL");
                RefreshActionLabel("Удаление номеров...");
                LogUpdate(-1, -1, "Удаление началось...", false, false);
            }
        }

        private void возвратКЗаводскимНастройкамToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы уверены, что хотите вернуть заводские настройки?\r\n" +
                                "Режим работы: " + modeSelector.Items[0] + "\r\n" +
                                "Время нагрузки: " + ConvertSecondsToTimeString(6, true) + "\r\n" +
                                "Стандартный пароль\r\n" +
                                "Телефонные номера так же будут удалены!", "Предупреждение",
                                MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                SetProgressBar(0, 100);
                IsWriting = true;
                StartActionTimer(TimerActions.TimerMeasureOpInterval1, 100);
                SendGTCmd("GT+FACT");
                RefreshActionLabel("Восстановление настроек...");
                LogUpdate(-1, -1, "Восстановление началось...", false, false);
            }
        }

        private void перезагрузкаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы уверены, что хотите перезагрузить устройство?", "Предупреждение",
                                MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                SetProgressBar(0, 100);
                IsWriting = true;
                StartActionTimer(TimerActions.TimerMeasureOpInterval2, 100);
                SendGTCmd("GT+REB");
                RefreshActionLabel("Перезагрузка...");
                LogUpdate(-1, -1, "Перезагрузка...", false, false);
            }
        }

        private void toggleLoadMenu_Click(object sender, EventArgs e)
        {
            // LoadOn holds the current relay state; the command asks the device for the opposite
            // state.
            if(LoadOn)
            {
                SendGTCmd("GT+GTLOAD=0");
            }
            else
            {
                SendGTCmd("GT+GTLOAD=1");
            }
        }

        private void mainList_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // OwnerDraw is enabled on the list, but items, headers and sub-items are all left to
            // the default drawing.
            e.DrawDefault = true;
        }

        private void mainList_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void mainList_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void findTextBox1_Load(object sender, EventArgs e)
        {

        }
        
    }
}
