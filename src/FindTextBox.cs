/*
 * Provides a search box: a text field that shows a grey italic "Поиск..." placeholder while empty,
 * and a button beside it whose click raises ButtonClick. The empty flag and the button's Enabled
 * state move together, because TextChanged sets both from the text length. Entering the field
 * removes the placeholder, and leaving it empty puts the placeholder back. Pressing Enter in the
 * field clicks the button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MelleLor
{
    public partial class FindTextBox : UserControl
    {
        public FindTextBox()
        {
            InitializeComponent();
            // Assigning the placeholder fires TextChanged, which sets empty to false and enables
            // the button. The two lines that follow the assignment reset both, so they must stay
            // after it.
            TextBox.ForeColor = SystemColors.GrayText;
            TextBox.Text = "Поиск...";
            empty = true;
            TextBox.Leave += new System.EventHandler(this.textBox1_Leave);
            TextBox.Enter += new System.EventHandler(this.textBox1_Enter);
            Button.Enabled = false;

        }

        private void textBox1_Leave(object sender, System.EventArgs e)
        {
            // Invoke runs the delegate on the control's UI thread. Leave already arrives there, so
            // the delegate runs at once.
            MethodInvoker methodInvoker = delegate
            {
                if (TextBox.Text.Length == 0)
                {
                    // As in the constructor, this assignment fires TextChanged, and the empty and
                    // Button.Enabled lines after it undo that handler's effect.
                    TextBox.Text = "Поиск...";
                    empty = true;
                    TextBox.Font = new Font("Consolas", 9.0f, FontStyle.Italic);
                    TextBox.ForeColor = SystemColors.GrayText;
                    Button.Enabled = false;
                }
            };
            this.Invoke(methodInvoker);
        }

        protected bool empty = true;
        /// <summary>
        /// MyText returns the placeholder string itself while the placeholder shows, so only this
        /// flag tells that state apart from a real query.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return empty;
            }
        }

        /// <summary>
        /// Событие: нажата кнопка
        /// </summary>
        public event EventHandler ButtonClick;

        //Выделение текста в поле строки поиска
        public void SelectText()
        { 
            TextBox.Select();
            TextBox.SelectionStart = 0;
            // Selects the whole text so that the next keystroke replaces it.
            TextBox.SelectionLength = TextBox.Text.Length;
        }

        //Событие: Вход в строку поиска
        private void textBox1_Enter(object sender, System.EventArgs e)
        {
            // Only the exact placeholder text is cleared, so a real query survives re-entry.
            // Clearing fires TextChanged with empty text, which sets empty to true and disables
            // the button.
            if (TextBox.Text == "Поиск...")
            {
                TextBox.Text = "";
                TextBox.Font = new Font("Consolas", 9.0f, FontStyle.Bold);
                TextBox.ForeColor = SystemColors.WindowText;
            }
        }

        //Событие: Изменился текст в строке поиска
        private void richTextBox1_TextChanged(object sender, System.EventArgs e)
        {
            if (TextBox.Text.Length > 0)
            {
                Button.Enabled = true;
                empty = false;
            }
            else
            {
                Button.Enabled = false;
                empty = true;
            }
            MyText = TextBox.Text;  //Обновить MYText
        }

        //Установить свое изображение кнопки
        public void SetButtonImage(Image img)
        {
            Button.Image = img;
        }

        //Текст в строке поиска
        public string MyText
        {
            // Setting the text fires the TextChanged handler just as typing does, so empty and the
            // button follow the new value. The placeholder's grey italic styling is not changed
            // here.
            set
            {
                TextBox.Text = value;
            }
            get
            {
                return TextBox.Text;
            }
        }

        //Нажата клавиша в строке поиска
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(System.Windows.Forms.Keys.Return))
            {
                // PerformClick does nothing while the button is disabled, so Enter in an empty box
                // raises no ButtonClick.
                e.KeyChar = '\0';
                Button.PerformClick();  //Нажать кнопку
            }
        }

        //Нажата кнопка
        private void Button_Click(object sender, System.EventArgs e)
        {
            // No event is raised when nothing has subscribed to ButtonClick.
            if (ButtonClick != null)
            {
                ButtonClick(this, e);  //Запустить событие "Нажата кнопка"
            }
        }
    }
}
