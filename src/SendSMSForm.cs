/*
 * Sends one SMS through a device on a serial port by wrapping AT commands in GT+AT={...} frames.
 * The form opens its own port when shown and closes it on closing. A send writes AT+CMGS with the
 * number, waits a second for an early failure, then writes the text and a Ctrl+Z frame.
 * DataReceivedHandler runs on the port's thread, sets send_failed and updates the title and send
 * button through Invoke. Key handlers limit the number box to digits and '+' and the message box
 * to characters IsAllowedSmsChar accepts; cancel sends an Esc frame before closing.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using MetroFramework;

namespace MelleLor
{
    public partial class SendSMSForm : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Built from the given port's name only; the passed SerialPort is not opened or written to
        /// here.
        /// </summary>
        private SerialPort sp;
        /// <summary>
        /// Accumulates reply text across DataReceived events, since one reply can arrive split over
        /// several ReadExisting calls.
        /// </summary>
        private string received = "";
        /// <summary>
        /// Set from replies on the serial thread, and reset and read by sendButton_Click on the UI
        /// thread.
        /// </summary>
        private bool send_failed = false;

        public SendSMSForm(SerialPort s)
        {
            InitializeComponent();
            // Only PortName is copied; the baud rate is fixed at 115200 and other settings keep
            // SerialPort defaults.
            sp = new SerialPort(s.PortName, 115200);
            sp.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);            
        }

        public SendSMSForm(SerialPort s, String pn)
        {
            InitializeComponent();
            sp = new SerialPort(s.PortName, 115200);
            sp.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
            // Setting Text raises pnEdit_TextChanged, so a prefilled number other than "" or "+"
            // enables sending at once.
            pnEdit.Text = pn;
            smsBox.Select();
        }

        /// <summary>
        /// Either a "4" or an "error" reply sets send_failed, which sendButton_Click reads as a
        /// failure, shows the failure and re-enables sending, also when it comes after the text.
        /// A "+cmgs:" or "SMS SND" reply clears it and re-enables sending. Replies build up in
        /// received until one of these markers is in it.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            received += sp.ReadExisting();
            try
            {
                // Failure markers are tested before success markers, so a buffer holding both
                // counts as failed.
                if (received.Contains("+ATRESP: \"4\""))
                {
                    // Set before the Invoke calls: while the click handler sleeps on the UI thread
                    // Invoke blocks here, but the flag is already visible when the sleep ends.
                    send_failed = true;
                    SetFormBehavior("SMS не отправлено");
                    SetSendButtonEnabled(true);
                }
                else if (received.Contains("+ATRESP: \"error\""))
                {
                    send_failed = true;
                    SetFormBehavior("SMS не отправлено");
                    SetSendButtonEnabled(true);
                }
                else if (received.Contains("+ATRESP: \"+cmgs: ") ||
                    received.Contains("+GT: SMS SND"))
                {
                    send_failed = false;
                    SetFormBehavior("SMS отправлено!");
                    SetSendButtonEnabled(true);
                }
                else
                {
                    // No reply marker yet: the text stays for the rest to arrive.
                    return;
                }
                // Reached only after a match; if an Invoke throws, the empty catch swallows it and
                // received keeps its text.
                received = "";
            }
            catch
            {
            }
        }

        private void SendSMSForm_Load(object sender, EventArgs e)
        {

        }

        private void StartTimer()
        {
            this.Invoke((MethodInvoker)delegate
            {
                timer1.Interval = 100;
            });
        }

        private void SetFormBehavior(string text)
        {
            this.Invoke((MethodInvoker)delegate
            {
                this.Text = text;
                // The click handler calls this on the UI thread just before Thread.Sleep; Refresh
                // repaints now so "Отправка..." shows during the wait.
                this.Refresh();
            });
        }

        private void SetSendButtonEnabled(Boolean e)
        {
            this.Invoke((MethodInvoker)delegate
            {
                sendButton.Enabled = e;
            });
        }

        private static bool IsAllowedSmsChar(char c)
        {
            // Line breaks, '}', Ctrl+Z (26) and Escape (27) are rejected before the broad checks
            // because Char.IsControl and Char.IsPunctuation would otherwise accept them. Inside the
            // text they would split the GT+AT={...} frame, send the message or abort it.
            if (c == '\n' || c == '\r' || c == '}' || c == 26 || c == 27) return false;
            // Letters pass only in the ASCII a-z and A-Z ranges, so Cyrillic is refused. Digits,
            // spaces, punctuation, symbols and other control characters such as backspace (8) are allowed.
            return Char.IsDigit(c) || Char.IsPunctuation(c) || Char.IsNumber(c) || c == 8 || c == ' ' ||
                Char.IsControl(c) || Char.IsSymbol(c) ||
                (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            Boolean valid = true;

            // Rechecks the whole text because pasted characters do not pass through
            // smsBox_KeyPress.
            for (int i = 0; i < smsBox.Text.Length; i++)
            {
                if (!IsAllowedSmsChar(smsBox.Text[i]))
                {
                    valid = false;
                    break;
                }
            }
            if(valid == false)
            {
                MessageBox.Show("Сообщение не должно содержать кириллицы и символов переноса!");
                return;
            }

            // Cleared first so a failure left from an earlier attempt does not stop this one.
            send_failed = false;

            SetFormBehavior("Отправка...");

            // Example: number "+123" gives GT+AT={AT+CMGS="+123"}, followed by SerialPort.NewLine.
            string cmd = "GT+AT={AT+CMGS=\"" + pnEdit.Text + "\"" + "}";
            sp.WriteLine(cmd);

            // Sleeping blocks the UI thread for one second. Meanwhile DataReceivedHandler runs on
            // the serial thread and can set send_failed; a "4" or "error" reply arriving in this
            // window stops the send before the text is written.
            Thread.Sleep(1000);

            if(send_failed == true)
            {
                SetFormBehavior("SMS не отправлено");
                return;
            }
            // Disabled only once the number stage passed; DataReceivedHandler enables it again on
            // the final reply.
            SetSendButtonEnabled(false);

            cmd = "GT+AT={" + smsBox.Text + "}";
            sp.WriteLine(cmd);

            // Byte 26 is Ctrl+Z, which ends the AT+CMGS text and submits it; it is written raw
            // between the frame halves.
            Byte[] buffer = new Byte[1] { 26 };
            cmd = "GT+AT={";
            sp.Write(cmd);
            sp.Write(buffer, 0, 1);
            sp.WriteLine("}");
        }

        private void rejectButton_Click(object sender, EventArgs e)
        {

        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Byte 27 is Esc, which aborts a pending AT+CMGS text entry.
            Byte[] buffer = new Byte[1] { 27 };
            string cmd;
            cmd = "GT+AT={";
            sp.Write(cmd);
            sp.Write(buffer, 0, 1);
            sp.WriteLine("}");

            // The 100 ms pause comes before Close, whose FormClosing handler closes the port.
            sp.WriteLine("GT+AT={\r\n\r\n}");
            Thread.Sleep(100);
            this.Close();
        }

        private void pnEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // pnEdit is multiline, so Enter is swallowed to keep a line break out of the number
            // and triggers the send instead.
            if(e.KeyChar == Convert.ToChar(Keys.Enter))
            {
                e.KeyChar = '\x00';
                sendButton.PerformClick();
                toolTip1.Hide(pnEdit);
                if (pnEdit.Text.Length > 0) sendButton.Enabled = true;
                else sendButton.Enabled = false;
                return;
            }

            if (e.KeyChar == Convert.ToChar(Keys.Escape))
            {
                cancelButton.PerformClick();
                toolTip1.Hide(pnEdit);
            }
            else if (e.KeyChar == Convert.ToChar(Keys.Space))
            {
                // The '\0' then fails the digit check below, so a space also shows the tooltip.
                e.KeyChar = '\x00';
            }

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
            // KeyPress fires before the character lands, so this sees the old length: typing "5"
            // into an empty box leaves the button off here, and pnEdit_TextChanged then enables
            // it.
            if (pnEdit.Text.Length > 0) sendButton.Enabled = true;
            else sendButton.Enabled = false;
        }

        private void pnEdit_Enter(object sender, EventArgs e)
        {
            // Empty text takes this branch too, so the else branch only sees "+", where Length - 1
            // is 0 and the caret goes before the plus.
            if (pnEdit.Text != "+")
            {
                pnEdit.SelectionStart = pnEdit.Text.Length;
                pnEdit.SelectionLength = 0;
            }
                
            else
            {
                pnEdit.Select(0, 0);
                pnEdit.SelectionStart = pnEdit.Text.Length - 1;
                pnEdit.SelectionLength = 0;
            }
                
            toolTip1.Hide(pnEdit);
        }

        private void smsBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (IsAllowedSmsChar(e.KeyChar))
            {
                toolTip1.Hide(smsBox);
                return;
            }
            else
            {
                toolTip1.ToolTipTitle = "Неправильный символ";
                toolTip1.Show("Сообщение не должно содержать кириллицы и символов переноса!", smsBox);
                e.KeyChar = '\x00';
            }          
        }
        private void SendSMSForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // A failed open shows its message over the visible form; setting DialogResult then
                // closes it when it was shown with ShowDialog.
                sp.Open();              
            }
            catch
            {
                MessageBox.Show("Соединение с портом " + sp.PortName + " прервано!");
                sp.Close();
                Thread.Sleep(50);
                DialogResult = System.Windows.Forms.DialogResult.No;
            }           
        }

        private void smsBox_TextChanged(object sender, EventArgs e)
        {

        }

        private void pnEdit_TextChanged(object sender, EventArgs e)
        {
            // A lone "+" counts as empty, so sending stays off until a digit follows.
            if (pnEdit.Text == "" || pnEdit.Text == "+") sendButton.Enabled = false;
            else sendButton.Enabled = true;
        }

        private void SendSMSForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including cancel and the path after a failed open.
            sp.Close();
            Thread.Sleep(50);
        }
    }
}
