/*
 * Edits a name and a phone number, and keeps the OK button enabled only while the number text
 * passes IsCorrectPN. The constructor fills both fields and the caption, and both Load and every
 * text change of the number field run the same check, so OK follows the text from the moment the
 * form opens. Key handlers turn Enter into OK and Escape into Cancel. The number field lets
 * through only digits, '+' and Backspace, and shows a tooltip for any other character. Ctrl+C,
 * Ctrl+V and Ctrl+X on the number field are handled here through the clipboard, and both edit
 * fields are public members.
 */
using System.Windows.Forms;

namespace MelleLor
{
    public partial class EditItemForm : MetroFramework.Forms.MetroForm
    {
        public EditItemForm(string pn, string name, string caption)
        {
            InitializeComponent();
            nameEdit.Text = name;
            pnEdit.Text = pn;
            this.Text = caption;
        }

        /// <summary>
        /// Accepts text of at least 8 characters in which every character is a digit or '+', with
        /// '+' allowed anywhere and any number of times. Example: "+79001234567" has 12 such
        /// characters and passes, "1234567" fails on length alone, and "12-34-5678" fails at the
        /// first '-'. A null argument throws on pn.Length.
        /// </summary>
        private bool IsCorrectPN(string pn)
        {
            if (pn.Length >= 8)
            {
                for (int i = 0; i < pn.Length; i++)
                {
                    if (char.IsDigit(pn[i]) == false && pn[i] != '+')
                    {
                        return false;
                    }
                }
                if (pn == "+")
                {
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Произошло создание окна
        /// </summary>
        private void EditItemForm_Load(object sender, System.EventArgs e)
        {
            // Sets the starting state of OK from the text the constructor placed, so a dialog
            // opened with a number shorter than 8 characters starts with OK disabled.
            if (IsCorrectPN(pnEdit.Text) == true)
            {
                okButton.Enabled = true;
            }
            else
            {
                okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Изменился телефок в редактировании
        /// </summary>
        private void pnEdit_TextChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Вводят информацию в редактирование телефона
        /// </summary>
        private void pnEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            //При нажатии--------------------------------------------------------
            //Enter - Окей
            if (e.KeyChar == System.Convert.ToChar(System.Windows.Forms.Keys.Return))
            {
                // Clearing KeyChar keeps the Enter out of the field before OK is clicked in code.
                // PerformClick has no effect while OK is disabled, so Enter cannot confirm an
                // invalid number. When OK is enabled, its DialogResult of OK closes the dialog.
                e.KeyChar = '\0';
                okButton.PerformClick();
                toolTip1.Hide(pnEdit);
                return;
            }
            else
            //ESC - Отмена
            if (e.KeyChar == System.Convert.ToChar(System.Windows.Forms.Keys.Escape))
            {
                // The cancel button's DialogResult of Cancel is what closes the dialog here.
                cancelButton.PerformClick();
                toolTip1.Hide(pnEdit);
                return;
            }
            else
            //Пробел запрещен
            if (e.KeyChar == System.Convert.ToChar(System.Windows.Forms.Keys.Space))
            {
                // A space becomes '\0', which the next check then treats as a wrong character, so
                // a space also brings up the tooltip.
                e.KeyChar = '\0';
            }

            //При неправильном вводе---------------------------------------------
            if ((!(char.IsDigit(e.KeyChar))) && (e.KeyChar != '+') && (e.KeyChar != System.Convert.ToChar(System.Windows.Forms.Keys.Back)))
            {
                // The same handler is wired to both buttons, but the tooltip is always anchored on
                // the number field, and an accepted key hides it again.
                toolTip1.ToolTipTitle = "Неправильный символ";
                toolTip1.Show("Только цифры [0 - 9] и знак \"+\"!", pnEdit);
                e.KeyChar = '\0';
            }
            else
            {
                toolTip1.Hide(pnEdit);
            }
        }

        /// <summary>
        /// Only Enter and Escape are intercepted for the name field, so spaces and every other
        /// character reach the text unchanged.
        /// </summary>
        private void nameEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            //При нажатии--------------------------------------------------------
            //Enter - Окей
            if (e.KeyChar == System.Convert.ToChar(System.Windows.Forms.Keys.Return))
            {
                e.KeyChar = '\0';
                okButton.PerformClick();
                toolTip1.Hide(pnEdit);
            }
            else
            //ESC - Отмена
            if (e.KeyChar == System.Convert.ToChar(System.Windows.Forms.Keys.Escape))
            {
                cancelButton.PerformClick();
                toolTip1.Hide(pnEdit);
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {

        }

        private void pnEdit_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on each change of the number text, from typing, paste or cut, so the Enabled state
        /// of OK stays in step with IsCorrectPN.
        /// </summary>
        private void pnEdit_TextChanged_1(object sender, System.EventArgs e)
        {
            if (IsCorrectPN(pnEdit.Text) == true)
            {
                okButton.Enabled = true;
            }
            else
            {
                okButton.Enabled = false;
            }
        }

        //Событие входа в контроллер элемента
        private void pnEdit_Enter(object sender, System.EventArgs e)
        {
            // The caret goes to the end of the text so that typing appends. When the text is just
            // "+", Length - 1 is 0, which puts the caret in front of the '+'.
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

        //Событие одинарного клика
        private void pnEdit_MouseClick(object sender, MouseEventArgs e)
        {
            // A click inside a field that holds only "+" moves the caret to position 0, the same
            // placement Enter uses. For any other text the caret stays where the click put it.
            if (pnEdit.Text != "+")
            {
                return;
            }
            pnEdit.Select(0, 0);
            pnEdit.SelectionStart = pnEdit.Text.Length - 1;
            pnEdit.SelectionLength = 0;
        }

        //Событие нажатой клавиши (без отпуска)
        private void pnEdit_KeyDown(object sender, KeyEventArgs e)
        {
            //Кнопка "Ctrl"
            if (e.Control && e.KeyCode == System.Windows.Forms.Keys.C)
            {
                // Copies the selection, or the whole text when nothing is selected.
                // Clipboard.SetText throws on an empty string, and the empty catch absorbs that.
                try
                {
                    if (pnEdit.SelectedText.Length > 0)
                    {
                        Clipboard.SetText(pnEdit.SelectedText);
                    }
                    else
                    {
                        Clipboard.SetText(pnEdit.Text);
                    }
                }
                catch
                {
                    //Пустое поле - ничего нет
                }
            }
            else
            if (e.Control && e.KeyCode == System.Windows.Forms.Keys.V)
            {
                // Pasted text replaces the whole field, and only when it passes IsCorrectPN as a
                // complete number; the field's own paste is suppressed.
                e.SuppressKeyPress = true;
                try
                {
                    // Example: clipboard text "8 900 123" contains spaces, so it fails IsCorrectPN
                    // and the field is left as it was.
                    string pn = Clipboard.GetText();
                    if (IsCorrectPN(pn) == true)
                    {
                        pnEdit.Text = pn;
                    }
                }
                catch
                {
                    //Пустое поле - ничего нет
                }
            }
            else
            if (e.Control && e.KeyCode == System.Windows.Forms.Keys.X)
            {
                // The text is copied before it is cleared, so if writing to the clipboard fails,
                // nothing is removed.
                try
                {
                    //Есть выделенный текст - только его
                    if (pnEdit.SelectedText.Length > 0)
                    {
                        Clipboard.SetText(pnEdit.SelectedText);
                        // Removing the selection raises TextChanged, so a cut that leaves fewer
                        // than 8 characters disables OK.
                        pnEdit.SelectedText = "";
                    }
                    //Нет выделенного текста - всё в редактировании
                    else
                    {
                        Clipboard.SetText(pnEdit.Text);
                        pnEdit.Text = "";
                    }
                }
                catch
                {
                    //Пустое поле - ничего нет
                }
            }
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {

        }

        private void pnEdit_KeyUp(object sender, KeyEventArgs e)
        {

        }
    }
}
