/*
 * Checks a 15-digit IMEI typed into a dialog. Key presses are filtered to digits and control keys,
 * each text change runs the same check to enable or disable OK, and OK checks again before
 * closing. Enter and Escape are sent to the buttons, so the dialog can be finished from the
 * keyboard.
 */
using System;
using System.Windows.Forms;

namespace MelleLor
{
    /// <summary>
    /// Asks one device IMEI. The caller may fill metroTextBox1 before showing the dialog and reads
    /// it after OK; OK is enabled only while the box holds exactly 15 digits.
    /// </summary>
    public partial class ImeiEditForm : MetroFramework.Forms.MetroForm
    {
        public ImeiEditForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null or any length other than 15 fails. It compares against '0'..'9', so a non-ASCII
        /// digit that char.IsDigit lets through the key filter still fails here.
        /// </summary>
        private static bool IsCorrectIMEI(string imei)
        {
            if (imei == null || imei.Length != 15) return false;
            for (int i = 0; i < imei.Length; i++)
            {
                if (imei[i] < '0' || imei[i] > '9') return false;
            }
            return true;
        }

        private void ImeiEditForm_Load(object sender, EventArgs e)
        {
            // Runs before the first show, so a value the caller put in the box sets OK's starting
            // state; an empty box leaves OK disabled.
            okButton.Enabled = IsCorrectIMEI(metroTextBox1.Text);
        }

        private void ImeiEditForm_Shown(object sender, EventArgs e)
        {
            metroTextBox1.Select();
            // Puts the caret after a prefilled value instead of selecting all of it.
            metroTextBox1.SelectionStart = metroTextBox1.Text.Length;
            metroTextBox1.SelectionLength = 0;
        }

        private void metroTextBox1_TextChanged(object sender, EventArgs e)
        {
            okButton.Enabled = IsCorrectIMEI(metroTextBox1.Text);
        }

        private void metroTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Enter))
            {
                // A zero KeyChar swallows the key, so the text box never acts on Enter itself.
                e.KeyChar = '\x00';
                toolTip1.Hide(metroTextBox1);
                if (okButton.Enabled) okButton.PerformClick();
                return;
            }
            if (e.KeyChar == Convert.ToChar(Keys.Escape))
            {
                e.KeyChar = '\x00';
                toolTip1.Hide(metroTextBox1);
                cancelButton.PerformClick();
                return;
            }
            // Backspace (8) and the clipboard keys (Ctrl+C, Ctrl+V, Ctrl+X) are let through; a
            // pasted non-digit keeps OK disabled.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                toolTip1.ToolTipTitle = "Неправильный символ";
                toolTip1.Show("Только цифры [0 - 9]!", metroTextBox1);
                e.KeyChar = '\x00';
            }
            else
            {
                toolTip1.Hide(metroTextBox1);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Checks again, so the dialog only ever closes with OK holding exactly 15 digits.
            if (!IsCorrectIMEI(metroTextBox1.Text)) return;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
