using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;

namespace MelleLor
{
    /// <summary>
    /// Asks the device password and checks it with GT+AUTH. Only the port name is taken from the
    /// caller's port (which the caller closes first): the form opens its own port at 115200 baud
    /// when shown and closes it before it returns. Results: Yes for "+AUTH: 1", No for
    /// "+AUTH: 0", Cancel for the cancel button, Ignore when the port can't be opened or the
    /// device stays silent until tmr fires (the caller treats Ignore like Cancel).
    /// </summary>
    public partial class AuthentificationForm : MetroFramework.Forms.MetroForm
    {
        private SerialPort sp;
        private string received = "";
        private bool finished = false;

        public AuthentificationForm(SerialPort s)
        {
            InitializeComponent();
            sp = new SerialPort(s.PortName, 115200);
            sp.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
        }

        /// <summary>
        /// Runs on the serial port's thread. The reply is looked for in everything gathered since
        /// the request was sent; BeginInvoke keeps the reading thread from waiting on the UI thread
        /// while the port is being closed.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                received += sp.ReadExisting();
                if (received.Contains("+AUTH: 1"))
                {
                    received = "";
                    this.BeginInvoke((MethodInvoker)delegate ()
                    {
                        Finish(System.Windows.Forms.DialogResult.Yes);
                    });
                }
                else if (received.Contains("+AUTH: 0"))
                {
                    received = "";
                    this.BeginInvoke((MethodInvoker)delegate ()
                    {
                        Finish(System.Windows.Forms.DialogResult.No);
                    });
                }
                else if (received.Length > 256)
                {
                    received = received.Substring(received.Length - 16);
                }
            }
            catch
            {
            }
        }

        private void SetFormBehavior(string text)
        {
            this.Text = text;
            this.Refresh();
        }

        /// <summary>
        /// Ends the dialog once: the timer is stopped and the port closed before the result is set,
        /// so the caller can reopen its own port straight away.
        /// </summary>
        private void Finish(DialogResult res)
        {
            if (finished) return;
            finished = true;
            tmr.Stop();
            tmr.Enabled = false;
            ClosePort();
            DialogResult = res;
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

        private void AuthentificationForm_Shown(object sender, EventArgs e)
        {
            try
            {
                sp.Open();
            }
            catch
            {
                MessageBox.Show("Соединение с портом " + sp.PortName + " прервано!");
                Finish(System.Windows.Forms.DialogResult.Ignore);
                return;
            }
            passwordTB.Select();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (passwordTB.Text.Length != 4 || finished) return;

            okButton.Enabled = false;
            passwordTB.Enabled = false;
            SetFormBehavior("Проверка пароля...");

            received = "";
            try
            {
                sp.ReadExisting();
                sp.WriteLine("GT+AUTH=" + passwordTB.Text);
            }
            catch
            {
                MessageBox.Show("Соединение с портом " + sp.PortName + " прервано!");
                Finish(System.Windows.Forms.DialogResult.Ignore);
                return;
            }

            tmr.Stop();
            tmr.Interval = 3000;
            tmr.Enabled = true;
            tmr.Start();
        }

        /// <summary>
        /// No answer within tmr's interval: the device is taken as silent and the dialog ends as
        /// cancelled, not as a wrong password.
        /// </summary>
        private void tmr_Tick(object sender, EventArgs e)
        {
            tmr.Stop();
            tmr.Enabled = false;
            if (finished) return;
            SetFormBehavior("Устройство не отвечает");
            Finish(System.Windows.Forms.DialogResult.Ignore);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Finish(System.Windows.Forms.DialogResult.Cancel);
        }

        private void passwordTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Enter))
            {
                e.KeyChar = '\x00';
                if (okButton.Enabled) okButton.PerformClick();
                return;
            }
            if (e.KeyChar == Convert.ToChar(Keys.Escape))
            {
                e.KeyChar = '\x00';
                cancelButton.PerformClick();
                return;
            }
            // Backspace (8) is let through; otherwise only letters and digits, at most four, as in
            // the main window's password box.
            if (e.KeyChar != Convert.ToChar(Keys.Back))
            {
                if (!Char.IsLetterOrDigit(e.KeyChar))
                {
                    e.KeyChar = '\x00';
                }
                else if (passwordTB.Text.Length >= 4 && passwordTB.SelectedText.Length == 0)
                {
                    e.KeyChar = '\x00';
                }
            }
        }

        private void passwordTB_TextChanged(object sender, EventArgs e)
        {
            okButton.Enabled = passwordTB.Text.Length == 4 && !finished;
        }

        private void AuthentificationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            tmr.Stop();
            ClosePort();
        }
    }
}
