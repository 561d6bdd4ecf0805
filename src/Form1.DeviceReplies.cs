/*
 * Parses replies arriving from a serial-connected device and drives each multi-step exchange with
 * it, plus helpers that keep menus, panels and the status bar in step. DataReceivedHandler appends
 * every chunk to the shared received buffer and, once a carriage return is present, tests it
 * against each reply prefix. A match updates labels or the number list; in read, write, save and
 * delete sequences it also sends the next GT+ command, but only after the previous answer has
 * arrived. Fields such as IsReading, IsWriting, expected_response and the address and count fields
 * carry state between replies. Most control work is wrapped in Invoke because the port event runs
 * off the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Linq;
using MetroFramework;
using MetroFramework.Forms;
using System.Threading;
using System.IO;

namespace MelleLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Handler for the port's DataReceived event, which SerialPort raises on a worker thread.
        /// Text builds up in received across calls, and nothing is parsed until a '\r' arrives. The
        /// prefix checks below are separate ifs, so one buffer carrying several replies can match
        /// several blocks in a single call, in the order written. A block that empties received
        /// keeps the later blocks from matching.
        /// </summary>
        void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            // ReadExisting returns whatever is buffered at that moment, which may be half a line
            // or several lines, so chunks are appended rather than parsed on their own.
            received += sp.ReadExisting();
            // An exception thrown while parsing, such as Convert.ToInt32 on an empty digit run,
            // skips the remaining blocks and lands in the catch at the end.
            try
            {
                if (received.Contains("\r"))
                {
                    // статус
                    if (received.Contains("Net: "))
                    {
                        // The status report is handled only once the buffer splits into at least
                        // seven '\r'-separated pieces. With fewer, nothing in this block runs, and
                        // the next chunk is appended and the whole buffer rechecked.
                        string[] statusStr = received.Split(new char[] { '\r' });
                        if (statusStr.Length >= 7)
                        {
                            // получить imei
                            if (received.Contains("IMEI: "))
                            {
                                // Adding 6 skips the "IMEI: " prefix. Digits are copied until the
                                // first non-digit or the end of the buffer, so "IMEI: 123\r"
                                // yields "123".
                                int index = received.IndexOf("IMEI: ") + 6;
                                string result_string = "";
                                while ((index < received.Length) && (char.IsDigit(received[index])))
                                {
                                    result_string += Convert.ToString(received[index]);
                                    index++;
                                }
                                RefreshImeiInfo(result_string);
                            }

                            // получить версию прошивки
                            if (received.Contains("Firmware version: "))
                            {
                                // Adding 18 skips "Firmware version: ". Digits and dots are both
                                // kept, so "Firmware version: 1.2.3\r" yields "1.2.3", which is
                                // shown and also stored in firm_ver.
                                int index = received.IndexOf("Firmware version: ") + 18;
                                string result_string = "";
                                while ((index < received.Length) && (char.IsDigit(received[index]) || received[index] == '.'))
                                {
                                    result_string += Convert.ToString(received[index]);
                                    index++;
                                }
                                RefreshFWInfo(result_string);
                                firm_ver = result_string;
                            }

                            // получить оператора
                            if (received.Contains("Operator: "))
                            {
                                // The operator text runs to the first '\r', '\n' or NUL character
                                // and is uppercased character by character, so spaces inside it
                                // are kept.
                                int index = received.IndexOf("Operator: ") + 10;
                                string result_string = "";
                                while ((index < received.Length) && (received[index] != 0) && (received[index] != '\r') && (received[index] != '\n'))
                                {
                                    result_string += Convert.ToString(Char.ToUpper(received[index]));
                                    index++;
                                }
                                RefreshOperatorInfo(result_string);
                            }

                            // кол-во записей телефонных номеров
                            if (received.Contains("PN count: "))
                            {
                                // pn_count later serves as the target that ends the read loop. A
                                // reply with no digit after the prefix makes Convert.ToInt32
                                // throw, which sends control to the catch.
                                int index = received.IndexOf("PN count: ") + 10;
                                string result_string = "";
                                while ((index < received.Length) && char.IsDigit(received[index]))
                                {
                                    result_string += Convert.ToString(Char.ToUpper(received[index]));
                                    index++;
                                }
                                RefreshPNCountInfo(result_string);
                                pn_count = Convert.ToInt32(result_string);
                                // While a PFCResponse is expected, this reply passes pn_count to
                                // SetProgressBar, matching the one IncrementProgressBar call made
                                // per entry read. It then clears the expectation so later status
                                // reports leave the bar alone.
                                if (expected_response == ExpectedResponses.PFCResponse)
                                {
                                    SetProgressBar(0, pn_count);
                                    expected_response = ExpectedResponses.NoResponse;
                                }
                            }

                            // получить уровень сигнала
                            if (received.Contains("Net: "))
                            {
                                // The signal level is the digit run after "Net: ", the same prefix
                                // that admitted this whole status block.
                                int index = received.IndexOf("Net: ") + 5;
                                string result_string = "";
                                while ((index < received.Length) && (char.IsDigit(received[index])))
                                {
                                    result_string += Convert.ToString(Char.ToUpper(received[index]));
                                    index++;
                                }
                                RefreshNetworkInfo(result_string);
                            }

                            // получить время нагрузки
                            if (received.Contains("Time: "))
                            {
                                // Adding 6 skips "Time: ". The digits become load_time, and the
                                // info group is enabled once this last field parsed here is in.
                                int index = received.IndexOf("Time: ") + 6;
                                string result_string = "";
                                while ((index < received.Length) && (char.IsDigit(received[index])))
                                {
                                    result_string += Convert.ToString(Char.ToUpper(received[index]));
                                    index++;
                                }
                                load_time = Convert.ToInt32(result_string);
                                RefreshLoadTimeInfo(load_time);
                                RefreshInfoGroupStatus("Информация", true);
                                // A pending LTCResponse is confirmed by the next status report:
                                // the success line is logged, the expectation is cleared and both
                                // busy flags are dropped.
                                if (expected_response == ExpectedResponses.LTCResponse)
                                {
                                    LogUpdate(-1, -1, "Время настроено успешно", false);
                                    expected_response = ExpectedResponses.NoResponse;
                                    SetProgressBar(0, 100);
                                    IsWriting = false;
                                    IsReading = false;
                                }
                            }
                        }
                    }

                    // получить и зарефрешить состояние режима работы
                    if (received.Contains("+GETMD: "))
                    {
                        // Only the single character after "+GETMD: " is read. '0', '1' and '2' map
                        // to modes 0 to 2, and anything else maps to 3. If the buffer ends right
                        // after the prefix, nothing is refreshed and a pending MCResponse stays
                        // expected.
                        int index = received.IndexOf("+GETMD: ") + 8;
                        if (index < received.Length)
                        {
                            if (received[index] == '0') RefreshModeInfo("нормальный", 0);
                            else if (received[index] == '1') RefreshModeInfo("доступ", 1);
                            else if (received[index] == '2') RefreshModeInfo("открытые двери", 2);
                            else RefreshModeInfo("<неизвестный>", 3);
                            if (expected_response == ExpectedResponses.MCResponse)
                            {
                                LogUpdate(-1, -1, "Режим настроен успешно", false);
                                expected_response = ExpectedResponses.NoResponse;
                            }
                        }
                    }

                    // получить и зарефрешить состояние пароля
                    if (received.Contains("+GETPWD: "))
                    {
                        // Up to four characters after "+GETPWD: " form the password; a buffer that
                        // ends early gives a shorter string.
                        int index = received.IndexOf("+GETPWD: ") + 9;
                        string result_string = "";
                        for (int i = 0; i < 4 && index < received.Length; i++, index++)
                        {
                            result_string += Convert.ToString(received[index]);
                        }
                        RefreshPassword(result_string);
                        if (expected_response == ExpectedResponses.PCResponse)
                        {
                            LogUpdate(-1, -1, "Пароль сохранен успешно", false);
                            expected_response = ExpectedResponses.NoResponse;
                        }
                        // During first_start, the password reply is what moves startup on: the
                        // action timer is restarted with TimerSyncStart and 300.
                        if (first_start)
                        {
                            StopActionTimer();
                            StartActionTimer(TimerActions.TimerSyncStart, 300);
                        }
                    }

                    // получить ответ на ussd
                    if (received.Contains("+USSD: "))
                    {
                        int index = received.IndexOf("+USSD: ");
                        string result_string = "";
                        index += 7;
                        // The text after "+USSD: " must contain a '\r' before anything is done;
                        // until then the buffer keeps growing.
                        string receivedPart = received.Substring(index);
                        if ((receivedPart.Contains('\r')) && (index < received.Length))
                        { // в конце пока так, т.к. ответ может состоять из нескольких сообщений
                            // A reply starting with '1' is dropped without logging. Any other
                            // reply is copied up to the end of its line and logged together with
                            // the request still in ussdTB. Either way, the buffer is emptied and
                            // whatever the port holds is read and discarded.
                            if (received[index] != '1')
                            {
                                while ((index < received.Length) && (received[index] != '\r') && (received[index] != '\n') && (received[index] != 0))
                                {
                                    result_string += Convert.ToString(received[index]);
                                    index++;
                                }
                                LogUpdate(-1, -1, "Ответ на USSD запрос " + ussdTB.Text + ": " + result_string, false);
                                RefreshActionLabel("USSD ответ получен");
                                StopActionTimer();
                                received = "";
                                IsWriting = false;
                            }
                            received = "";
                            sp.ReadExisting();
                        }
                    }

                    // ответ на запрос номеров
                    if (received.Contains("+GETPN: "))
                    {
                        // Whatever has arrived on the port since this chunk is read and discarded
                        // first, and the batch is parsed only while IsReading is set.
                        sp.ReadExisting();
                        if (IsReading)
                        {
                            // Each '\r' line that contains ':' and is not the +GETPN header is an
                            // entry. Up to 16 characters after ": " are scanned and only digits
                            // and '+' are kept, so spaces and separators use up that budget too.
                            string[] pns = received.Split(new char[] { '\r' });
                            for (int i = 0; i < pns.Length; i++)
                            {
                                if ((!pns[i].Contains("+GETPN")) && pns[i].Contains(":"))
                                {
                                    string currentPn = "";
                                    int index = pns[i].IndexOf(": ") + 2;
                                    for (int j = 0; j < 16 && index < pns[i].Length; index++, j++)
                                    {
                                        if (char.IsDigit(pns[i][index]) || pns[i][index] == '+') currentPn += pns[i][index].ToString();
                                    }
                                    if (currentPn != "")
                                    {
                                        // проверка и добавление номера в чек-лист
                                        if (IsCorrectPN(currentPn))
                                        {
                                            // A valid number not yet in the list becomes a new
                                            // item marked "Да" (yes). It is buffered in
                                            // items_array for a single AddItemsRange call at the
                                            // end, and numbers beyond the array's length are not
                                            // stored. A number already listed only has its added
                                            // mark set, on the UI thread.
                                            int pos = FindPnAtList(currentPn);
                                            if (pos == -1)
                                            {
                                                ListViewItem lit = CreateItem(currentPn, "Новый номер", "Да");
                                                if (items_array_pnt < items_array.Length)
                                                {
                                                    items_array[items_array_pnt] = lit;
                                                    items_array_pnt++;
                                                }
                                                // помечаем что список был изменен
                                                is_editing = true;
                                            }
                                            else ChangeItemAddedByIndexes(pos, true);
                                        }
                                        // в зависимости от того, добавлен номер в чек-лист или нет, счетчик прочитанных номеров увеличивается на 1
                                        IncrementProgressBar();
                                        // Every non-empty entry counts, valid or not, so
                                        // reading_count can reach pn_count even when some entries
                                        // are rejected.
                                        reading_count++;
                                    }

                                }
                            }
                            RefreshActionLabel("Прочитано " + reading_count.ToString() + " номеров");

                            // Reading ends when either the buffered new items or the counted
                            // entries reach pn_count.
                            if ((items_array_pnt >= pn_count) || (reading_count >= pn_count)) // чтение завершено
                            {
                                // items_array is filled from index 0 without gaps, so after the
                                // null slots are counted, Array.Resize (which keeps the leading
                                // elements) leaves exactly the buffered items. added holds that
                                // count and stays 0 when no slot was empty.
                                int nulls = 0;
                                int added = 0;
                                if (items_array_pnt > 0)
                                {
                                    for (int i = 0; i < items_array.Length; i++) { if (items_array[i] == null) nulls++; }
                                    if (nulls > 0)
                                    {
                                        added = items_array.Length - nulls;
                                        Array.Resize(ref items_array, items_array.Length - nulls);
                                    }
                                    AddItemsRange(items_array);
                                }
                                received = "";
                                RefreshActionLabel("Чтение завершено");
                                if (added == 0) LogUpdate(-1, -1, "Прочитано " + pn_count.ToString() + " номеров", false);
                                else LogUpdate(-1, -1, "Прочитано " + pn_count.ToString() + " номеров, добавлено - " + added.ToString(), false);
                                IsReading = false;
                                IsWriting = false;
                                // EndUpdate runs on the UI thread. After it, the search is
                                // reapplied, an undo snapshot is pushed, rows are recoloured and
                                // GT+LOCKSIMCOM=0 is sent last.
                                Invoke(new MethodInvoker(mainList.EndUpdate));
                                ResetSearch();
                                Search(searchBox.Text, true);
                                SetProgressBar(0, 100);
                                PushUndoRedo(mainList.Items, -1);
                                SelectMainList();
                                BackRefreshAddedStart();
                                SendGTCmd("GT+LOCKSIMCOM=0");
                            }
                            else if (32000 - reading_address >= 8 * pns_to_read * 2)
                            {
                                // Each number occupies 8 address units, so the next batch starts 8
                                // * pns_to_read further on. It is requested only while room for
                                // two batches remains below 32000. With pns_to_read 10 and
                                // reading_address 31800, 200 >= 160, so GT+GETPN=31880,10 is sent.
                                // At 31850, 150 < 160, so the read stops in the branch below.
                                reading_address += 8 * pns_to_read;
                                SendGTCmd("GT+GETPN=" + reading_address.ToString() + "," + pns_to_read.ToString());
                            }
                            else // некорректное подсчетное кол-во номеров
                            {
                                // This stop path logs pn_count as read. Unlike the completion
                                // path, it does not pass the buffered items to AddItemsRange, push
                                // an undo step or recolour rows.
                                received = "";
                                RefreshActionLabel("Чтение завершено");
                                LogUpdate(-1, -1, "Прочитано " + pn_count.ToString() + " номеров", false);
                                IsReading = false;
                                IsWriting = false;
                                Invoke(new MethodInvoker(mainList.EndUpdate));
                                SetProgressBar(0, 100);
                                ResetSearch();
                                Search(searchBox.Text, true);
                                SendGTCmd("GT+LOCKSIMCOM=0");
                            }
                        }
                    }

                    // ответ на удаление всех номеров
                    if (received.Contains("+ERALL: "))
                    {
                        // The erase reply stops the action timer and marks every row not added;
                        // GetItemsCount is rechecked on each pass.
                        sp.ReadExisting();
                        StopActionTimer();
                        SetProgressBar(0, 100);
                        RefreshActionLabel("Удаление завершено");
                        LogUpdate(-1, -1, "Память телефонных номеров очищена!", false);

                        for (int i = 0; i < GetItemsCount(); i++) ChangeItemAdded(i, false);

                        received = "";
                        sp.ReadExisting();
                        // When a PDResponse is expected, a write follows from address 0 with no
                        // numbers counted: WriteNextPNs sends the first batch and the +WRPN=
                        // replies carry it on. Otherwise the busy flag drops, and info, mode and
                        // password are requested again in one send.
                        if (expected_response == ExpectedResponses.PDResponse)
                        {
                            SetProgressBar(0, GetItemsCount());
                            writing_address = 0;
                            pn_is_wrote = 0;
                            WriteNextPNs();
                            expected_response = ExpectedResponses.NoResponse;
                        }
                        else
                        {
                            IsWriting = false;
                            SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
                        }
                    }
                    // ответ на дефолтные настройки
                    if (received.Contains("+FACT: "))
                    {
                        // A factory reset reply drops the busy flag, drains the port and buffer,
                        // and sends the three status queries so the form shows the reset device.
                        StopActionTimer();
                        SetProgressBar(0, 100);
                        RefreshActionLabel("Восстановление завершено");
                        LogUpdate(-1, -1, "Настройка устройства восстановлены по-умолчанию, память телефонных номеров очищена!", false);
                        IsWriting = false;
                        sp.ReadExisting();
                        received = "";
                        SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
                    }

                    // ответ на перезагрузку
                    if (received.Contains("+REB: "))
                    {
                        // The reboot acknowledgement only updates the label; the device's later
                        // "+GT: READY" line completes the step.
                        RefreshActionLabel("Перезагрузка");
                        sp.ReadExisting();
                        received = "";
                    }
                    if (received.Contains("+GT: READY"))
                    {
                        // Every ready line restarts authentication, because StartAuthTimer clears
                        // IsAuthentificated.
                        StartAuthTimer();
                        // If timer_action is TimerMeasureOpInterval1 or TimerMeasureOpInterval2,
                        // the ready line ends that reboot and status is queried again. Otherwise
                        // it is logged as a device reboot and IsReading is cleared.
                        if ((timer_action == TimerActions.TimerMeasureOpInterval2) || (timer_action == TimerActions.TimerMeasureOpInterval1))
                        {
                            StopActionTimer();
                            SetProgressBar(0, 100);
                            RefreshActionLabel("Перезагрузка завершена");
                            LogUpdate(-1, -1, "Устройство готово!", false);
                            SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
                        }
                        else
                        {
                            StopActionTimer();
                            SetProgressBar(0, 100);
                            RefreshActionLabel("Перезагружен");
                            LogUpdate(-1, -1, "Перезагрузка устройства!", false);
                            IsReading = false;
                        }
                        IsWriting = false;
                        sp.ReadExisting();
                        received = "";
                    }

                    // This is the batch write acknowledgement. WriteNextPNs already advanced
                    // pn_is_wrote when it sent the batch, so rows pn_is_wrote_prev to pn_is_wrote
                    // - 1 are the ones just confirmed. The progress bar grows by that difference
                    // before pn_is_wrote_prev catches up.
                    if (received.Contains("+WRPN="))
                    {
                        sp.ReadExisting();
                        if (IsWriting)
                        {
                            received = "";
                            RefreshActionLabel("Записано " + pn_is_wrote.ToString() + " номеров");
                            ProgressBarPlus(pn_is_wrote - pn_is_wrote_prev);
                            // With 25 rows and batches of 10, the first two replies mark rows 0-9
                            // and 10-19 and each sends the next batch. The third batch of 5 set
                            // pn_is_wrote to 25, so its reply marks rows 20-24 and ends the write.
                            if (pn_is_wrote < GetItemsCount()) // если не все номера записаны
                            {
                                for (int i = pn_is_wrote_prev; i < pn_is_wrote; i++) ChangeItemAdded(i, true);
                                pn_is_wrote_prev = pn_is_wrote;
                                WriteNextPNs();
                            }
                            else // если все номера записаны
                            {
                                for (int i = pn_is_wrote_prev; i < pn_is_wrote; i++) ChangeItemAdded(i, true);
                                BackRefreshAddedStart();
                                ProcessEnd("Запись завершена. Записано номеров: " + pn_is_wrote.ToString(), "Запись завершена");
                                SelectMainList();
                                SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD\r\nGT+LOCKSIMCOM=0");
                            }
                        }
                    }

                    // This is the reply to a single-number save. OVF ends the write with a
                    // memory-full message. EXI logs current_pn as already present and adds one to
                    // exists_count, which is later subtracted from the written total.
                    if (received.Contains("+SVPN: "))
                    {
                        sp.ReadExisting();
                        if (received.Contains("+SVPN: OVF"))
                        {
                            received = "";
                            ProcessEnd("Память заполнена!", "Запись завершена");
                        }
                        else
                        {
                            if (received.Contains("+SVPN: EXI"))
                            {
                                received = "";
                                LogUpdate(-1, -1, "Номер " + current_pn + " уже существует!", false, true);
                                exists_count++;
                            }
                            // SaveNextPNs incremented pn_is_wrote before sending, so the row just
                            // answered is pn_is_wrote - 1, after which the next number is sent.
                            // Outside a write, the reply marks new_added_item and starts the
                            // action timer with TimerGetSettingsInfo and 100.
                            if (IsWriting)
                            {
                                ChangeItemAdded(pn_is_wrote - 1, true);
                                RefreshActionLabel("Записано номеров: " + (pn_is_wrote - exists_count).ToString());
                                IncrementProgressBar();
                                SaveNextPNs();
                            }
                            else
                            {
                                ChangeItemAdded(new_added_item, true);
                                StartActionTimer(TimerActions.TimerGetSettingsInfo, 100);
                                BackRefreshAddedStart();
                            }
                        }
                    }

                    if (received.Contains("+DELPN: "))
                    {
                        sp.ReadExisting();
                        // The order matters. A single-delete action is settled first, then the
                        // reply a number swap is awaiting (awaiting_delete_reply) is consumed, and
                        // only after that does the sequential bulk delete continue.
                        if (delete_this_action)
                        {
                            Thread.Sleep(10);
                            SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD");
                            delete_this_action = false;
                        }
                        else if (awaiting_delete_reply) awaiting_delete_reply = false;
                        else if (IsWriting)
                        {
                            // A "+DELPN: 0" answer is not counted, so pn_deleted_count can end
                            // below delete_from_list in the summary.
                            if (!received.Contains("+DELPN: 0")) pn_deleted_count++;
                            // When delete_from_list reaches pns_to_delete, the run ends, checked
                            // rows are removed if delete_checked_after is set, and info is
                            // queried.
                            if (delete_from_list >= pns_to_delete)
                            {
                                ProcessEnd("Удалено " + pn_deleted_count.ToString() + " из " + delete_from_list.ToString() + " номеров", "Удаление завершено");
                                if (delete_checked_after)
                                {
                                    RemoveCheckedItems();
                                    delete_checked_after = false;
                                }
                                SendGTCmd("GT+INFO");
                            }
                            else
                            {
                                // DeleteNextPN uses the current delete_from_list synchronously
                                // through Invoke, so the index is advanced only after that entry's
                                // command is sent.
                                DeleteNextPN();
                                IncrementProgressBar();
                                delete_from_list++;
                            }
                        }
                    }

                    if (received.Contains("+GTINCALL: "))
                    {
                        // Adding 11 skips "+GTINCALL: ". Digits and '+' are collected up to the
                        // first other character, then logged, and the buffer is emptied.
                        int index = received.IndexOf("+GTINCALL: ") + 11;
                        string str = "";
                        while (index < received.Length)
                        {
                            if (!(char.IsDigit(received[index])) && (received[index] != '+')) break;
                            str += Convert.ToString(received[index]);
                            index++;
                        }
                        LogUpdate(-1, -1, "Входящий звонок " + str, false);
                        received = "";
                    }

                    if (received.Contains("+GTSMS: "))
                    {
                        int index = received.IndexOf("+GTSMS: ");
                        string result_string = "";
                        index += 8;
                        // As with USSD, the SMS is handled only once a '\r' follows the prefix.
                        // Its text up to the end of the line is logged, IsWriting is dropped and
                        // the port is drained.
                        string receivedPart = received.Substring(index);
                        if ((receivedPart.Contains('\r')) && (index < received.Length))
                        { // в конце пока так, т.к. ответ может состоять из нескольких сообщений
                            while ((index < received.Length) && (received[index] != '\r') && (received[index] != '\n') && (received[index] != 0))
                            {
                                result_string += Convert.ToString(received[index]);
                                index++;
                            }
                            LogUpdate(-1, -1, "Входящее SMS: " + result_string, false);
                            RefreshActionLabel("Принято SMS");
                            StopActionTimer();
                            received = "";
                            IsWriting = false;
                            received = "";
                            sp.ReadExisting();
                        }
                    }

                    if (received.Contains("+GTLOAD: "))
                    {
                        // Only '1' after the prefix means on, and any other character means off. A
                        // buffer ending right at the prefix leaves LoadOn untouched, yet the
                        // buffer is still emptied.
                        int index = received.IndexOf("+GTLOAD: ") + 9;
                        if (index < received.Length)
                        {
                            if (received[index] == '1') LoadOn = true;
                            else LoadOn = false;
                        }
                        sp.ReadExisting();
                        received = "";
                    }

                    if (received.Contains("+GTWRPN: "))
                    {
                        int index = received.IndexOf("+GTWRPN: ") + 9;
                        string result_string = "";
                        // The number is taken only after a '\r' follows the prefix. Its digits and
                        // '+' are collected, CreateTrimmedPNsList runs on the UI thread, the item
                        // is added, and after a 5 ms pause GT+INFO is sent.
                        string receivedPart = received.Substring(index);
                        if (receivedPart.Contains("\r"))
                        {
                            while (index < received.Length)
                            {
                                if (!(char.IsDigit(received[index])) && (received[index] != '+')) break;
                                result_string += Convert.ToString(received[index]);
                                index++;
                            }
                            LogUpdate(-1, -1, "Номер " + result_string + " сохранен", false);
                            Invoke(new MethodInvoker(CreateTrimmedPNsList));
                            AddItem(result_string, "Новый номер", true);
                            Thread.Sleep(5);
                            SendGTCmd("GT+INFO");
                            sp.ReadExisting();
                            received = "";
                        }
                    }
                }
            }
            catch
            {
                // The buffer is not emptied here, so text left in it is scanned again along with
                // the next chunk.
                SelectMainList();
            }
        }

        /// <summary>
        /// Creates and starts a new thread through Invoke on the UI thread; backRefreshAddedThread
        /// then holds the latest one.
        /// </summary>
        void BackRefreshAddedStart()
        {
            MethodInvoker Chg_Delegate = ()
                =>
            {
                backRefreshAddedThread = new Thread(BackgroundRefreshAdded);
                backRefreshAddedThread.Start();
            };
            Invoke(Chg_Delegate);
        }

        /// <summary>
        /// Runs on that thread but does all its work inside Invoke, so the row loop happens on the
        /// UI thread while the worker waits. Rows whose added column reads "Нет" (no) get
        /// gray_color. Every other row turns white, with UseItemStyleForSubItems set so its
        /// sub-items share that colour.
        /// </summary>
        void BackgroundRefreshAdded()
        {
            MethodInvoker Chg_Delegate = ()
              =>
            {
                for (int i = 0; i < GetItemsCount(); i++)
                {
                    if (mainList.Items[i].SubItems[(int)Columns.ADDED].Text == "Нет") mainList.Items[i].BackColor = gray_color;
                    else
                    {
                        mainList.Items[i].UseItemStyleForSubItems = true;
                        mainList.Items[i].BackColor = Color.FromArgb(255, 255, 255);

                    }
                }
            };
            Invoke(Chg_Delegate);
        }
        /// <summary>
        /// Lets the port thread set a row's added mark; Invoke returns only after the UI thread has
        /// done it.
        /// </summary>
        void ChangeItemAddedByIndexes(int index, bool added)
        {
            MethodInvoker Chg_Delegate = ()
                =>
            {
                ChangeItemAdded(index, added);
            };
            Invoke(Chg_Delegate);
        }

        /// <summary>
        /// Clears authentication and starts authTimer with an interval of 100, on the UI thread.
        /// </summary>
        void StartAuthTimer()
        {
            MethodInvoker Chg_Delegate = ()
                =>
            {
                IsAuthentificated = false;
                authTimer.Interval = 100;
                authTimer.Enabled = true;
                authTimer.Start();
            };
            Invoke(Chg_Delegate);
        }

        /// <summary>
        /// On the UI thread, calls EndUpdate on mainList and then focuses and selects it. It is
        /// used after reads and writes and from the handler's catch.
        /// </summary>
        void SelectMainList()
        {
            MethodInvoker Chg_Delegate = ()
              =>
            {
                this.mainList.EndUpdate();
                this.mainList.Focus();
                this.mainList.Select();
            };
            Invoke(Chg_Delegate);
        }

        /// <summary>
        /// Common ending for read, write and delete runs. It logs the message, sets the label,
        /// drops both busy flags, resets the bar and stops the action timer, all in one Invoke so
        /// they are applied together.
        /// </summary>
        void ProcessEnd(string log, string act)
        {
            MethodInvoker Chg_Delegate = ()
                =>
            {
                LogUpdate(-1, -1, log, false);
                RefreshActionLabel(act);
                IsWriting = false;
                IsReading = false;
                SetProgressBar(0, 100);
                StopActionTimer();
            };
            Invoke(Chg_Delegate);
        }

        /// <summary>
        /// The setter logs and refreshes on every assignment, even when the value is unchanged, so
        /// each +GTLOAD reply writes a log line.
        /// </summary>
        bool LoadOn
        {
            get
            {
                return load_on;
            }
            set
            {
                load_on = value;
                if (load_on) LogUpdate(-1, -1, "Нагрузка включена", false);
                else LogUpdate(-1, -1, "Нагрузка отключена", false);
                RefreshBehavior();
                RefreshLoadStateLabel();
            }
        }

        // отправить команду удалить n-ный телефонный номер из общего списка
        void DeleteNextPN()
        {
            // Reads the entry at delete_from_list in mainList.SelectedItems, so the selection must
            // stay unchanged for the whole run and the index must stay below its count.
            MethodInvoker Chg_Delegate = ()
                =>
            {
                string curr_pn = mainList.SelectedItems[delete_from_list].Text;
                // отправлям команду удалить выделенный номер из общего списка
                SendGTCmd("GT+DELPN=" + curr_pn);
            };
            Invoke(Chg_Delegate);
        }

        void RefreshLoadStateLabel()
        {
            MethodInvoker Chg_Delegate = ()
              =>
            {
                if (LoadOn) loadStateLabel.Text = "Нагрузка включена";
                else loadStateLabel.Text = "Нагрузка отключена";
            };
            Invoke(Chg_Delegate);
        }

        // отправить команду записать несколько номеров
        void WriteNextPNs()
        {
            MethodInvoker Chg_Delegate = ()
                =>
            {
                // если записано меньше номеров
                if (GetItemsCount() - pn_is_wrote >= pns_to_write)
                {
                    // The command layout is GT+WRPN=address,count,flag,number,... with no comma
                    // after the last number. The flag is Convert.ToInt16 of !rewrite_flag, so it
                    // is 1 when rewrite_flag is false. With 25 rows and pns_to_write 10, the sends
                    // start at addresses 0, 80 and 160, the last with count 5.
                    string command = "GT+WRPN=" + writing_address.ToString() + "," + pns_to_write.ToString() + "," + Convert.ToInt16(!rewrite_flag).ToString() + ",";
                    for (int i = 0; i < pns_to_write; i++)
                    {
                        string send_num = mainList.Items[i + pn_is_wrote].Text;
                        command += send_num;
                        if (i != pns_to_write - 1) command += ",";
                    }
                    // The counters move when a batch is sent, not when it is acknowledged; the
                    // +WRPN= handler relies on this to know which rows were confirmed.
                    pn_is_wrote += pns_to_write;
                    writing_address += 8 * pns_to_write;
                    SendGTCmd(command);
                }
                else // если записано достаточно
                {
                    // The final, shorter batch sends every remaining row and sets pn_is_wrote to
                    // the row count, which is how the +WRPN= handler recognises the end.
                    string command = "GT+WRPN=" + writing_address.ToString() + "," + (GetItemsCount() - pn_is_wrote).ToString() + "," + Convert.ToInt16(!rewrite_flag).ToString() + ",";
                    for (int i = 0; i < GetItemsCount() - pn_is_wrote; i++)
                    {
                        string send_num = mainList.Items[i + pn_is_wrote].Text;
                        command += send_num;
                        if (i != GetItemsCount() - pn_is_wrote - 1) command += ",";
                    }
                    pn_is_wrote = GetItemsCount();
                    SendGTCmd(command);
                }
            };
            Invoke(Chg_Delegate);
        }

        /// <summary>
        /// Reads mainList.Items.Count directly, without Invoke, on whichever thread calls it.
        /// </summary>
        int GetItemsCount() { return mainList.Items.Count; }

        /// <summary>
        /// Sends one number per GT+SVPN= command, in row order from pn_is_wrote. Each +SVPN reply
        /// calls back here, so rows go out one at a time. current_pn keeps the number for the
        /// already-exists message. After the last row, the total written minus exists_count is
        /// logged and status is queried.
        /// </summary>
        void SaveNextPNs()
        {
            MethodInvoker Chg_Delegate = ()
             =>
            {
                // пока что часть команды будет одинаковая для сохранения, но с небольшими изменениями номера
                if (pn_is_wrote < GetItemsCount())
                {
                    string command = "GT+SVPN=";
                    string next_pn = mainList.Items[pn_is_wrote].Text;
                    command += next_pn;
                    current_pn = mainList.Items[pn_is_wrote].Text;

                    pn_is_wrote++;
                    RefreshActionLabel("Записано номеров: " + pn_is_wrote.ToString());
                    SendGTCmd(command);
                }
                else
                {
                    LogUpdate(-1, -1, "Запись завершена. Записано номеров: " + (pn_is_wrote - exists_count).ToString(), false);
                    RefreshActionLabel("Запись завершена");
                    IsWriting = false;
                    BackRefreshAddedStart();
                    SendGTCmd("GT+INFO\r\nGT+GETMD\r\nGT+GETPWD\r\nGT+LOCKSIMCOM=0");
                }
            };
            Invoke(Chg_Delegate);
        }

        // обновить заголовок формы
        void RefreshWindowText()
        {
            this.Text = "Norbemex RC-4000 Configuration Tool";

            // After the fixed name, the title shows the password state, then the file name or a
            // new-list label, plus a trailing '*' while is_editing is set.
            if (IsAuthentificated) this.Text += " - Пароль введен";
            else this.Text += " - Пароль не введен";

            this.Text += " - ";
            if (current_filename == "") this.Text += "Новый список";
            else this.Text += Path.GetFileName(current_filename);
            if (is_editing) this.Text += "*";
        }

        // проверка корректности буфера обмена
        bool IsCorrectClipboardData()
        {
            // Returns true as soon as any "\r\n" line has a valid number in its tab-separated
            // Columns.PHONE_NUMBER field, and false if none has. Any exception, including a
            // clipboard access failure, counts as no valid data.
            try
            {
                if (Clipboard.ContainsText())
                {
                    if (Clipboard.ContainsText(TextDataFormat.UnicodeText))
                    {
                        string[] clipboardContent = Clipboard.GetText(TextDataFormat.UnicodeText).Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        for (int i = 0; i < clipboardContent.Length; i++)
                        {
                            string[] numsinfo = clipboardContent[i].Split(new char[] { '\t' });
                            if (numsinfo.Length >= 1)
                            {
                                if (IsCorrectPN(numsinfo[(int)Columns.PHONE_NUMBER]))
                                {
                                    return true;
                                }
                            }
                            else return false;
                        }
                        return false;
                    }
                    else return false;
                }
                else return false;
            }
            catch
            {
                return false;
            }
        }

        #region RefreshControls + одиночные Set<Control>
        /// <summary>
        /// Add is allowed only below 4000 rows and while idle. Edit and delete need a selection.
        /// Copy and cut need the first selected row to have text in its first or second column, and
        /// cut also needs idle.
        /// </summary>
        void RefreshContextMenu()
        {
            if (GetItemsCount() < 4000)
            {
                if ((!IsWriting) && (!IsReading)) SetAddItemEnabled(true);
                else SetAddItemEnabled(false);
            }
            else
            {
                SetAddItemEnabled(false);
            }
            if (mainList.SelectedItems.Count != 0)
            {
                if ((!IsWriting) && (!IsReading))
                {
                    SetChangeMenuEnabled(true);
                    SetDeleteSelectedEnabled(true);
                }
                else
                {
                    SetChangeMenuEnabled(false);
                    SetDeleteSelectedEnabled(false);
                }
            }
            else
            {
                SetChangeMenuEnabled(false);
                SetDeleteSelectedEnabled(false);
            }
            if ((GetItemsCount() > 0) && (!IsWriting) && (!IsReading)) SetClearEnabled(true);
            else SetClearEnabled(false);
            if (mainList.SelectedItems.Count != 0)
            {
                if (((mainList.SelectedItems[0].Text != "") && (mainList.SelectedItems[0].Text != null)) || ((mainList.SelectedItems[0].SubItems[1].Text != "") && (mainList.SelectedItems[0].SubItems[1].Text != null))) SetCopyEnabled(true);
                else SetCopyEnabled(false);
            }
            else SetCopyEnabled(false);
            if (mainList.SelectedItems.Count != 0)
            {
                if (((mainList.SelectedItems[0].Text != "") && (mainList.SelectedItems[0].Text != null)) 
                    || ((mainList.SelectedItems[0].SubItems[1].Text != "") && (mainList.SelectedItems[0].SubItems[1].Text != null)))
                {
                    if ((!IsReading) && (!IsWriting)) SetCutEnabled(true);
                    else SetCutEnabled(false);
                }
                else SetCutEnabled(false);
            }
            else SetCutEnabled(false);
            if ((!IsReading) && (!IsWriting) && (IsCorrectClipboardData())) SetPasteEnabled(true);
            else SetPasteEnabled(false);
            if ((!IsReading) && (!IsWriting) && (GetItemsCount() > 0)) SetCheckAllEnabled(true);
            else SetCheckAllEnabled(false);
            if ((!IsReading) && (!IsWriting) && (undoRedo.CanRedo)) SetRedoEnabled(true);
            else SetRedoEnabled(false);
            if ((!IsReading) && (!IsWriting) && (undoRedo.CanUndo)) SetUndoEnabled(true);
            else SetUndoEnabled(false);
            if ((!IsReading) && (!IsWriting) && (GetItemsCount() > 1)) SetDeleteDupEnabled(true);
            else SetDeleteDupEnabled(false);
            // This last check overrides the ones above, so paste, copy and cut are off during any
            // read or write.
            if ((IsWriting) || (IsReading))
            {
                SetPasteEnabled(false);
                SetCopyEnabled(false);
                SetCutEnabled(false);
            }
        }

        void RefreshPanels()
        {
            // The info, settings and USSD groups are enabled only when the port is available,
            // authentication is confirmed and neither a read nor a write is running.
            if (ComAvailable && IsAuthentificated)
            {
                if ((IsWriting) || (IsReading))
                {
                    infoDeviceGroup.Enabled = false;
                    deviceSettingsGroup.Enabled = false;
                    ussdGroup.Enabled = false;
                }
                else
                {
                    infoDeviceGroup.Enabled = true;
                    deviceSettingsGroup.Enabled = true;
                    ussdGroup.Enabled = true;
                }
            }
            else
            {
                infoDeviceGroup.Enabled = false;
                deviceSettingsGroup.Enabled = false;
                ussdGroup.Enabled = false;
            }
        }

        void RefreshStatusBar()
        {
            // While disconnected, the port name, baud and action text are blanked; while
            // connected, the baud label shows a fixed 115200.
            if (ComAvailable)
            {
                connectedStatus.Text = "Подключено";
                comPortStatus.Text = com_name;
                baudrateStatus.Text = 115200.ToString();
            }
            else
            {
                connectedStatus.Text = "Отключено";
                comPortStatus.Text = "";
                baudrateStatus.Text = "";
                actionStatus.Text = "";
            }
            if (IsAuthentificated) authStatus.Text = "Подтвержден";
            else authStatus.Text = "Не подтвержден";
            itemsCountLabel.Text = "Номеров: " + GetItemsCount().ToString();
        }

        /// <summary>
        /// Each setter switches all the controls for one command together, such as a toolbar button
        /// and its menu entries, so they are enabled or disabled as one.
        /// </summary>
        void SetDisconnectEnabled(bool e) { this.disconnectMenu.Enabled = e; }
        void SetReconnectEnabled(bool e) { this.reconnectMenu.Enabled = e; }
        void SetNewFileEnabled(bool e) { this.newFileButton.Enabled = e; this.newListMenu.Enabled = e; }
        void SetSaveFileEnabled(bool e) { this.saveButton.Enabled = e; this.saveMenu.Enabled = e; }
        void SetUndoEnabled(bool e) { this.undoButton.Enabled = e; this.undoMenu.Enabled = e; this.undoMainMenu.Enabled = e; }
        void SetCopyEnabled(bool e) { this.copyMainMenu.Enabled = e; this.copyMenu.Enabled = e; this.copyButton.Enabled = e; }
        void SetCutEnabled(bool e) { this.cutMainMenu.Enabled = e; this.cutMenu.Enabled = e; this.cutButton.Enabled = e; }
        void SetPasteEnabled(bool e) { this.pasteMainMenu.Enabled = e; this.pasteMenu.Enabled = e; this.pasteButton.Enabled = e; }
        void SetRedoEnabled(bool e) { this.redoButton.Enabled = e; this.redoMenu.Enabled = e; this.redoMainMenu.Enabled = e; }
        void SetFindEnabled(bool e) { this.findMainMenu.Enabled = e; this.searchBox.Enabled = e; SetFindNextEnabled(e); }
        void SetFindNextEnabled(bool e) { this.findNextMenu.Enabled = e; }
        void SetDeleteDupEnabled(bool e) { this.deleteDupMainMenu.Enabled = e; this.removeDupsMenu.Enabled = e; }
        void SetAddItemEnabled(bool e) { this.addItemButton.Enabled = e; this.addMenu.Enabled = e; }
        void SetChangeMenuEnabled(bool e) { this.changeItemButton.Enabled = e; this.editMenu.Enabled = e; }
        void SetClearEnabled(bool e) { this.deleteAllMenu.Enabled = e; this.clearAllButton.Enabled = e; }
        void SetCheckAllEnabled(bool e) { this.checkAllMainMenu.Enabled = e; this.checkAllMenu.Enabled = e; }
        void SetToggleLoadEnabled(bool e) { this.toggleLoadMenu.Enabled = e; this.relayButton.Enabled = e; }
        void SetRebootEnabled(bool e) { this.rebootMenu.Enabled = e; }
        void SetOriginateCallEnabled(bool e) { this.makeCallMenu.Enabled = e; }
        void SetOriginateCallTOSelectedEnabled(bool e) { this.callThisMenu.Enabled = e; }
        void SetSendSMSEnabled(bool e) { this.sendSMSMenu.Enabled = e; }
        void SetSendSMSToThisEnabled(bool e) { this.sendSMStoThisMenu.Enabled = e; }
        void SetClearMemoryEnabled(bool e) { this.clearDeviceMemoryMenu.Enabled = e; }
        void SetDefaultSettingsEnabled(bool e) { this.defaultSettingsMenu.Enabled = e; }
        void SetDeleteSelectedEnabled(bool e) { this.deleteButton.Enabled = e; this.deleteThisMenu.Enabled = e; }
        void SetDownloadEnabled(bool e) { 
            this.downloadButton.Enabled = e; 
        }
        void SetUploadEnabled(bool e) { this.uploadButton.Enabled = e; }
        #endregion
    }
}
