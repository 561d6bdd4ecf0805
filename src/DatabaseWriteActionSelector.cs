using System;
using System.Windows.Forms;

namespace MelleLor
{
    /// <summary>
    /// Asks how the list is to be written to the device. The buttons carry the results:
    /// OK rewrites the device's memory, Yes appends to the numbers already stored, Cancel does
    /// nothing.
    /// </summary>
    public partial class DatabaseWriteActionSelector : MetroFramework.Forms.MetroForm
    {
        public DatabaseWriteActionSelector()
        {
            InitializeComponent();
        }

        private void rewriteButton_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void appendButton_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Yes;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
