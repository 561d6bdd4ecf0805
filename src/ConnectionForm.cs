using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;

namespace MelleLor
{
    /// <summary>
    /// Checks that a device answers on the chosen port. The port is opened at 115200 baud when the
    /// form is shown, GT+GETDEV is sent up to MAX_ATTEMPTS times, one second apart, and the form
    /// closes with OK once "+GETDEV: " arrives (com_ok true) or the attempts run out (com_ok
    /// false). The port is always closed again before the form returns; the caller opens its own.
    /// Cancel is returned when the user stops the search.
    /// </summary>
    public partial class ConnectionForm : MetroFramework.Forms.MetroForm
    {
        public bool com_ok = false;

        private const int MAX_ATTEMPTS = 3;
        private SerialPort sp;
        private string received = "";
        private string current_com_name;
        private int attempts = 0;
        private bool finished = false;

        public ConnectionForm(string caption, string port, string current_com_name)
        {
            InitializeComponent();
            this.Text = caption;
            this.current_com_name = current_com_name;
            sp = new SerialPort(port, 115200);
            sp.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
        }

        /// <summary>
        /// Runs on the serial port's thread. The answer is looked for in everything gathered since
        /// the first request, so a reply split over two reads is still found. BeginInvoke is used
        /// rather than Invoke so the reading thread never waits on the UI thread while the UI
        /// thread is closing the port.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                received += sp.ReadExisting();
                int idx = received.IndexOf("+GETDEV: ");
                if (idx < 0)
                {
                    // Only the tail can still hold the beginning of a marker.
                    if (received.Length > 256)
                        received = received.Substring(received.Length - 16);
                    return;
                }

                string model = received.Substring(idx + "+GETDEV: ".Length);
                int end = model.IndexOfAny(new char[] { '\r', '\n' });
                if (end < 0)
                {
                    // The line is not complete yet; the rest comes with the next read.
                    return;
                }
                model = model.Substring(0, end).Trim().Trim('"');
                received = "";

                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    Finish(true, model);
                });
            }
            catch
            {
            }
        }

        private void SetStatus(string text)
        {
            statusLabel.Text = text;
            statusLabel.Refresh();
        }

        private void SendRequest()
        {
            attempts++;
            SetStatus("Поиск устройства... (попытка " + attempts + " из " + MAX_ATTEMPTS + ")");
            try
            {
                sp.WriteLine("GT+GETDEV");
            }
            catch
            {
                Finish(false, null);
                return;
            }
            timer1.Stop();
            timer1.Interval = 1000;
            timer1.Start();
        }

        /// <summary>
        /// Ends the check once: the timer is stopped, the port closed and the form closed with OK.
        /// </summary>
        private void Finish(bool ok, string model)
        {
            if (finished) return;
            finished = true;
            timer1.Stop();
            com_ok = ok;

            if (ok)
                SetStatus("Найдено устройство " + model);
            else
                SetStatus("Устройство не отвечает");

            ClosePort();
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void ClosePort()
        {
            try
            {
                if (sp.IsOpen)
                {
                    sp.Close();
                    Thread.Sleep(50);
                }
            }
            catch
            {
            }
        }

        private void ConnectionForm_Shown(object sender, EventArgs e)
        {
            // The port the program is already connected to needs no check: Yes tells the caller
            // to keep the current connection.
            if (!string.IsNullOrEmpty(current_com_name) && current_com_name == sp.PortName)
            {
                finished = true;
                com_ok = true;
                DialogResult = System.Windows.Forms.DialogResult.Yes;
                return;
            }

            try
            {
                sp.Open();
            }
            catch
            {
                finished = true;
                MessageBox.Show("Порт " + sp.PortName + " недоступен!");
                ClosePort();
                com_ok = false;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }

            try
            {
                // Whatever the device sent before the request is not the answer.
                sp.ReadExisting();
            }
            catch
            {
            }
            received = "";
            SendRequest();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            if (finished) return;

            if (attempts < MAX_ATTEMPTS)
            {
                SendRequest();
            }
            else
            {
                Finish(false, null);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            finished = true;
            timer1.Stop();
            com_ok = false;
            ClosePort();
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void ConnectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            finished = true;
            timer1.Stop();
            ClosePort();
        }
    }
}
