using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using MetroFramework;

namespace MelleLor
{
    /// <summary>
    /// Places an outgoing call from the device's modem. Like SendSMSForm, only the port name is
    /// taken from the caller's port: the form opens its own port at 115200 baud in
    /// MakeCallForm_Shown and closes it in FormClosing. The modem's "+ATRESP" answers and the
    /// end of the call ("+GT: CALL DIS") are shown in the title.
    /// </summary>
    public partial class MakeCallForm : MetroFramework.Forms.MetroForm
    {
        private SerialPort sp;
        private string received = "";
        private bool in_call = false;

        public MakeCallForm(SerialPort s)
        {
            InitializeComponent();
            sp = new SerialPort(s.PortName, 115200);
            sp.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
        }

        public MakeCallForm(SerialPort s, String pn)
        {
            InitializeComponent();
            sp = new SerialPort(s.PortName, 115200);
            sp.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
            pnEdit.Text = pn;
        }

        /// <summary>
        /// Runs on the serial port's thread. Complete lines are taken from the buffer one by one;
        /// an unfinished line stays there until the rest arrives.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                received += sp.ReadExisting();

                int end;
                while ((end = received.IndexOfAny(new char[] { '\r', '\n' })) >= 0)
                {
                    string line = received.Substring(0, end).Trim();
                    received = received.Substring(end + 1);

                    int idx = line.IndexOf("+ATRESP: ");
                    if (idx >= 0)
                    {
                        string answer = line.Substring(idx + "+ATRESP: ".Length).Trim().Trim('"');
                        if (answer.Length > 0)
                            SetFormBehavior("Ответ модема: " + answer);
                    }
                    else if (line.Contains("+GT: CALL DIS"))
                    {
                        in_call = false;
                        SetFormBehavior("Вызов завершен");
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// BeginInvoke rather than Invoke: the reading thread must not wait on the UI thread while
        /// the UI thread is closing the port.
        /// </summary>
        private void SetFormBehavior(string text)
        {
            this.BeginInvoke((MethodInvoker)delegate ()
            {
                this.Text = text;
                this.Refresh();
            });
        }

        private void SetCallButtonEnabled()
        {
            callButton.Enabled = !(pnEdit.Text == "" || pnEdit.Text == "+");
        }

        private void callButton_Click(object sender, EventArgs e)
        {
            if (pnEdit.Text == "" || pnEdit.Text == "+") return;

            this.Text = "Вызов " + pnEdit.Text + "...";
            try
            {
                sp.WriteLine("GT+AT={ATD" + pnEdit.Text + ";}");
                in_call = true;
            }
            catch
            {
                MessageBox.Show("Соединение с портом " + sp.PortName + " прервано!");
                this.Text = "Вызов не выполнен";
            }
        }

        private void rejectButton_Click(object sender, EventArgs e)
        {
            this.Text = "Завершение вызова...";
            try
            {
                sp.WriteLine("GT+AT={ATH}");
                in_call = false;
            }
            catch
            {
                MessageBox.Show("Соединение с портом " + sp.PortName + " прервано!");
            }
        }

        /// <summary>
        /// A call still going on is hung up before the window closes.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (in_call)
            {
                try
                {
                    sp.WriteLine("GT+AT={ATH}");
                    Thread.Sleep(100);
                }
                catch
                {
                }
                in_call = false;
            }
            this.Close();
        }

        private void pnEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Enter))
            {
                e.KeyChar = '\x00';
                toolTip1.Hide(pnEdit);
                if (callButton.Enabled) callButton.PerformClick();
                return;
            }

            if (e.KeyChar == Convert.ToChar(Keys.Escape))
            {
                e.KeyChar = '\x00';
                toolTip1.Hide(pnEdit);
                cancelButton.PerformClick();
                return;
            }

            // Backspace (8) is let through so the number can still be edited.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != '+' && e.KeyChar != Convert.ToChar(Keys.Back))
            {
                toolTip1.ToolTipTitle = "Неправильный символ";
                toolTip1.Show("Только цифры [0 - 9] и знак \"+\"!", pnEdit);
                e.KeyChar = '\x00';
            }
            else
            {
                toolTip1.Hide(pnEdit);
            }
        }

        private void pnEdit_TextChanged(object sender, EventArgs e)
        {
            SetCallButtonEnabled();
        }

        private void MakeCallForm_Shown(object sender, EventArgs e)
        {
            SetCallButtonEnabled();
            try
            {
                sp.Open();
            }
            catch
            {
                MessageBox.Show("Соединение с портом " + sp.PortName + " прервано!");
                sp.Close();
                Thread.Sleep(50);
                DialogResult = System.Windows.Forms.DialogResult.No;
                return;
            }
            pnEdit.Select();
            pnEdit.SelectionStart = pnEdit.Text.Length;
            pnEdit.SelectionLength = 0;
        }

        private void MakeCallForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                sp.Close();
            }
            catch
            {
            }
            Thread.Sleep(50);
        }
    }
}
