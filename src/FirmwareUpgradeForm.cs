/*
 * Uploads a firmware image over a serial port at 115200 baud, through a state machine in
 * writer_state that advances on text replies from the device. Shown starts timer1, and its first
 * tick opens the port, sends "GT+REB" and starts ConnectionRoutine, which sends the byte 0xB5
 * until a "+GT: WP" reply arrives. Later replies move the state up to 4, with timer ticks sending
 * "GT+PPART=477" and then starting WriterRoutine. That thread sends 477 blocks of 128 bytes in two
 * passes, labelled preparation and upload, and each step waits for a "+GT: GO" that
 * DataReceivedHandler signals through writer_go. Worker threads and serial events change controls
 * only through Invoke.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using MetroFramework;

namespace MelleLor
{
    public partial class FirmwareUpgradeForm : MetroFramework.Forms.MetroForm
    {
        SerialPort sp;          //Сериал-порт
        /// <summary>
        /// Must hold at least 477 × 128 = 61056 bytes, because WriterRoutine copies that many per
        /// pass. crcs needs 477 entries, one for each block.
        /// </summary>
        byte[] hexdata;     //Данные Hex-файла
        byte[] crcs;        //Сумма сегмента
        /// <summary>
        /// Holds 0 while connecting, 1 after "+GT: WP", 2 after "+GT: WAIT PROG", 3 once PPART is
        /// sent, and 4 after "+GT: WAIT PROGD". It is written both from the serial event thread and
        /// from the UI timer.
        /// </summary>
        int writer_state = 0;   //Состояния потока записи
        /// <summary>
        /// Marked volatile so that WaitGo's loop on the writer thread sees the value the serial
        /// event thread sets.
        /// </summary>
        volatile bool writer_go = false;    //Разрешение на запись
        bool connection_result = false;     //Результат потока соединения
        /// <summary>
        /// Text accumulates across DataReceived events because one reply can arrive split over
        /// several events. Each matched reply empties the buffer.
        /// </summary>
        string received_data=""; //Буффер приёма

        Thread conn_thread = null;    //Поток соединения
        Thread writer_thread = null;  //Поток записи

        //Конструктор окна обновления по+ШИВА
        public FirmwareUpgradeForm(string port_name, byte[] filedata, byte[] crc)
        {
            InitializeComponent();
            //Инициализация ком-порта
            sp = new SerialPort(port_name, 115200);
            // DataReceived is raised on a secondary thread rather than the UI thread, which is why
            // the handler reaches the UI only through Invoke helpers.
            sp.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(DataReceivedHandler);

            hexdata = filedata;
            crcs = crc;
        }

        private void SetFormText(string text)
        {
            // Invoke waits until the UI thread has applied the change, so a worker thread's later
            // steps see the updated caption.
            MethodInvoker methodInvoker = delegate
             {
                 this.Text = text;
                 this.Refresh(); //Перерисовать поле
             };
            this.Invoke(methodInvoker);
        }

        private void StartTimer(int interval)
        {
            // timer1 is a Windows Forms timer, so it must be restarted on the UI thread. Stop
            // followed by Start makes the next tick arrive a full interval after this call.
            MethodInvoker methodInvoker = delegate
             {
                 timer1.Stop();
                 timer1.Interval = interval;
                 timer1.Enabled = true;
                 timer1.Start();
             };
            this.Invoke(methodInvoker);
        }

        //Событие - Приём байтов в буффер из порта
        private void DataReceivedHandler(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // Replies are found with Contains in the accumulated text, so extra bytes around a
            // reply do not prevent a match.
            received_data += sp.ReadExisting();  //Доприём строки
            //*********************************************************
            //Проверка ответа - Соединение

            //Подготовка
            if (writer_state == 0)
            {
                if (received_data.Contains("+GT: WP"))
                {
                    writer_state = 1;
                    received_data = "";
                }
            }
            //Загрузчик Ожидает файл
            else
            if (writer_state == 1)
            {
                // State 2 has no branch of its own. Anything that arrives between this match and
                // the timer sending PPART just accumulates and is searched again once the state is
                // 3.
                if (received_data.Contains("+GT: WAIT PROG"))
                {
                    writer_state = 2;
                    received_data = "";

                    StartTimer(100);
                    SetFormText("Ожидание (0%)");
                }
            }
            //PPART
            else
            if (writer_state == 3)
            {
                if (received_data.Contains("+GT: WAIT PROGD"))
                {
                    // The 50 ms sleep blocks the serial event thread before the 100 ms tick that
                    // starts the writer thread.
                    writer_state = 4;
                    received_data = "";

                    System.Threading.Thread.Sleep(50);
                    StartTimer(100);
                }
            }
            else
            if (writer_state == 4)
            {
                if (received_data.Contains("+GT: GO"))
                {
                    // The flag stays set until WaitGo takes it, so a GO that arrives before WaitGo
                    // starts waiting is not lost.
                    writer_go = true;
                    received_data = "";
                }
                else
                if (received_data.Contains("+GT: POFF"))
                {
                    writer_go = false;
                    received_data = "";
                    // Any exception raised while stopping the threads is ignored, including the
                    // one from a writer thread that has not been created yet.
                    try
                    {
                        conn_thread.Abort();
                        writer_thread.Abort();
                        conn_thread.Join();
                        writer_thread.Join();
                    }
                    catch
                    {

                    }
                }
            }
        }

        private void CreateWriteThread()
        {
            // Performs the same start-up steps that timer1_Tick takes in state 4, from the UI
            // thread.
            MethodInvoker methodInvoker = delegate
             {
                 writer_thread = new Thread(WriterRoutine);
                 writer_thread.Start();
                 SetFormText("Подготовка (0%)");
             };
            this.Invoke(methodInvoker);
        }

        private void SetProgressBar(System.Windows.Forms.ProgressBarStyle style, int max, int val)
        {
            // Resets the bar to 0 with the given style and maximum, ready for
            // ProgressBarIncrement.
            MethodInvoker methodInvoker = delegate
              {
                  metroProgressBar1.ProgressBarStyle = style;
                  metroProgressBar1.Maximum = max;
                  metroProgressBar1.Value = 0;
                  metroProgressBar1.Refresh();
              };
            this.Invoke(methodInvoker);
        }

        private void ProgressBarIncrement()
        {
            MethodInvoker methodInvoker = delegate
              {
                  // Setting Value above Maximum would throw, so the cap turns any extra increment
                  // into no change.
                  if (metroProgressBar1.Value < metroProgressBar1.Maximum)
                  {
                      metroProgressBar1.Value++;
                  }
              };
            this.Invoke(methodInvoker);
        }

        private void FirmwareUpgradeForm_Load(object sender, EventArgs e)
        {
            
        }

        byte[] b5arr = new byte[1] { 0xB5 };
        /// <summary>
        /// Reused for every 128-byte block, so only the writer thread writes into it.
        /// </summary>
        byte[] hexpart = new byte[128];

        //Поток соединения с устройством
        void ConnectionRoutine()
        {
            int i;
            // Sends up to 200 bytes 10 ms apart, giving the device about 2 s to answer. A reply
            // that moves writer_state past 0 ends the loop early.
            for (i = 0; (i < 200) && (writer_state == 0); i++)
            {
                sp.Write(b5arr, 0, 1);   //Послать 0xB5
                Thread.Sleep(10);
            }
            // Success needs both an early exit and a changed state. A reply that arrives during
            // the last sleep still makes i reach 200, so it counts as a failure.
            if ((i < 200) && (writer_state > 0))
            {
                connection_result = true;
                ConnectionEndEvent();
            }
            else
            {
                connection_result = false;
                ConnectionEndEvent();
            }
        }

        private void ConnectionEndEvent()
        {
            // On failure the marquee stops and the cancel button is enabled so the window can be
            // closed. This path also serves a port that could not be opened, when conn_thread is
            // still null.
            MethodInvoker methodInvoker = delegate
              {
                  if (connection_result == true)
                  {
                      this.Text = "Ожидание..";
                      conn_thread.Abort();
                      conn_thread.Join();
                      this.Refresh();
                  }
                  else
                  {
                      this.Text = "Устройство не отвечает!";
                      SetProgressBar(ProgressBarStyle.Continuous, 477, 0);
                      cancelButton.Enabled = true;
                      this.Refresh();
                  }
              };
            this.Invoke(methodInvoker);
        }

        //Таймер для запуска потока
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Each branch that acts stops the timer first, so each StartTimer call leads to at
            // most one action. In states 1 and 3 ticks do nothing.
            if (writer_state == 0)
            {
                timer1.Stop();
                System.Threading.Thread.Sleep(50);
                // conn_thread stays set after the first tick, so the port is opened and the reboot
                // command sent only once.
                if (conn_thread == null)
                {
                    // A port that is gone or taken ends the upgrade as a silent device does.
                    try
                    {
                        sp.Open();  //Удочерить порт
                    }
                    catch
                    {
                        connection_result = false;
                        ConnectionEndEvent();
                        return;
                    }
                    sp.WriteLine("GT+REB");  //Перезагрузить
                    conn_thread = new Thread(ConnectionRoutine);
                    conn_thread.Start();
                }
            }
            else
            if (writer_state == 2)
            {
                timer1.Stop();
                // Announces 477 blocks, the same count WriterRoutine sends in each pass. State 3
                // then waits for "+GT: WAIT PROGD".
                sp.WriteLine("GT+PPART=477");
                writer_state = 3;
            }
            else  
            if ((writer_state == 4) && (writer_thread == null))
            {
                timer1.Stop();
                // The null check in the condition keeps a second writer thread from being started
                // by later ticks.
                writer_thread = new Thread(WriterRoutine);
                writer_thread.Start();
                SetFormText("Подготовка (0%)");
            }
        }

        private void WriteCmd(string cmd)
        {
            // The writer thread sends commands through the UI thread and waits until each line has
            // been written.
            MethodInvoker methodInvoker = delegate
             {
                 sp.WriteLine(cmd);
             };
            this.Invoke(methodInvoker);
        }

        /// <summary>
        /// Waits on the writer thread for the "+GT: GO" that DataReceivedHandler signals, and takes
        /// it, so the next wait needs a fresh one. A device silent for 5 s has stopped answering:
        /// the upload ends with the button enabled, so the window can be closed.
        /// </summary>
        private bool WaitGo()
        {
            // Subtracting Environment.TickCount values with int wrap-around still gives the
            // elapsed time, so the 5000 ms limit holds across the counter's rollover.
            int start = Environment.TickCount;
            do { } while ((writer_go == false) && (Environment.TickCount - start < 5000));
            if (writer_go == false)
            {
                SetFormText("Устройство не отвечает!");
                SetButton("Отмена", true);
                return false;
            }
            writer_go = false;
            return true;
        }

        /// <summary>
        /// The cancel button also serves as the close button. Its text and Enabled state are how
        /// the writer thread shows that the upload has stopped or finished.
        /// </summary>
        private void SetButton(string text, bool enabled)
        {
            MethodInvoker methodInvoker = delegate
             {
                 this.cancelButton.Enabled = enabled;
                 this.cancelButton.Text = text;
                 this.cancelButton.Refresh();
             };
            this.Invoke(methodInvoker);
        }

        //Поток записи и загрузки
        void WriterRoutine()
        {
            //Два раза - когда обновление не требуется, нужно подготовить и залить заново
            //И когда обновление требуется - просто залить обновление
            for (int a = 0; a < 2; a++)
            {
                //Второй проход - загрузка обновления
                if (a == 1)
                {
                    // The button is disabled during the second pass. WaitGo re-enables it on a
                    // timeout, and the last block re-enables it as "Закрыть".
                    SetButton("Отмена", false);
                }
                SetProgressBar(ProgressBarStyle.Continuous, 477, 0);
                // offset runs 0, 128, … up to 60928 across the 477 blocks and restarts at 0 for
                // the second pass, so both passes send the same bytes.
                int offset = 0;
                for (int i = 0; i < 477; i++)
                {
                    // Each block is announced with its length and checksum, then waits for "+GT:
                    // GO".
                    WriteCmd("GT+PDINF=128," + (crcs[i]).ToString());
                    // The first GO acknowledges the PDINF line and the second, after the data,
                    // acknowledges the block. A timeout at either point ends the thread.
                    if (WaitGo() == false) return;
                    System.Threading.Thread.Sleep(3);
                    //Копировать порцию 128 байтов данных
                    Array.Copy(hexdata, offset, hexpart, 0, 128);
                    offset += 128;
                    // The data goes straight to the port from the writer thread, unlike the
                    // command lines, which go through Invoke.
                    sp.Write(hexpart, 0, 128);  //Записать (!!!БЫСТРО!!!)
                    if (a == 0)
                    {
                        // Percent is i*100/477 in integer division, so block 0 shows 0% and block
                        // 476 shows 99%; % 101 leaves the values 0 to 99 unchanged.
                        SetFormText("Подготовка (" + (((i * 100) / 477) % 101).ToString() + "%)");
                    }
                    else
                    {
                        SetFormText("Загрузка (" + (((i * 100) / 477) % 101).ToString() + "%)");
                    }
                    ProgressBarIncrement();
                    if (WaitGo() == false) return;
                    //Завершение потока - выйти из цикла
                    if ((i == 476) && (a == 1))
                    {
                        SetProgressBar(ProgressBarStyle.Continuous, 477, 0);
                        // cancelButton_Click compares the caption with this exact string to choose
                        // DialogResult.OK.
                        SetFormText("Загрузка завершена!");
                        SetButton("Закрыть", true);
                        System.Threading.Thread.Sleep(100);
                        break;
                    };
                    System.Threading.Thread.Sleep(3);
                }
            }
        }

        private void FirmwareUpgradeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Either thread may still be null; the ?. calls skip those, and the catch ignores
                // errors from stopping a thread.
                conn_thread?.Abort();
                writer_thread?.Abort();
                conn_thread?.Join();
                writer_thread?.Join();
            }
            catch
            {

            }
            //Разъединиться с портом
            try
            {
                // Open followed by Close leaves the port closed whether or not it was open before.
                // When it is already open, Open throws and the empty catch absorbs that.
                sp.Open();
            }
            catch
            {

            }
            try
            {
                sp.Close();
            }
            catch
            {

            }
            Thread.Sleep(200);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Only the exact caption "Загрузка завершена!", set after the last block of the second
            // pass, yields OK; every other state yields Cancel. Setting DialogResult closes a
            // modal form.
            if (this.Text == "Загрузка завершена!")
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        //Событие: Окно открыто
        private void FirmwareUpgradeForm_Shown(object sender, EventArgs e)
        {
            // The first tick arrives 1 s after the window appears. In state 0 it opens the port
            // and starts connecting.
            StartTimer(1000);
        }
    }
}
