using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace MelleLor
{
    /// <summary>
    /// Lists the serial ports found on the computer. OK stores the chosen name in com_name; the
    /// caller reads com_name and comPortList.SelectedItem after the dialog has closed.
    /// </summary>
    public partial class DeviceSelectorForm : MetroFramework.Forms.MetroForm
    {
        public string com_name = "";

        public DeviceSelectorForm()
        {
            InitializeComponent();
        }

        private void RefreshPortList()
        {
            string[] ports;
            try
            {
                ports = SerialPort.GetPortNames();
            }
            catch
            {
                ports = new string[0];
            }
            Array.Sort(ports);

            comPortList.BeginUpdate();
            comPortList.Items.Clear();
            foreach (string p in ports)
            {
                if (!comPortList.Items.Contains(p))
                    comPortList.Items.Add(p);
            }
            comPortList.EndUpdate();

            if (comPortList.Items.Count > 0)
            {
                // The last port in the sorted list is chosen first: a USB adapter usually gets the
                // highest name (COM3 after COM1, /dev/ttyUSB0 after /dev/ttyS0).
                comPortList.SelectedIndex = comPortList.Items.Count - 1;
                metroLabel1.Text = "Выберите порт устройства:";
            }
            else
            {
                metroLabel1.Text = "Порты не найдены";
            }
            okButton.Enabled = comPortList.SelectedItem != null;
        }

        private void DeviceSelectorForm_Load(object sender, EventArgs e)
        {
            RefreshPortList();
        }

        private void comPortList_SelectedIndexChanged(object sender, EventArgs e)
        {
            okButton.Enabled = comPortList.SelectedItem != null;
        }

        private void comPortList_DoubleClick(object sender, EventArgs e)
        {
            if (comPortList.SelectedItem != null)
                okButton.PerformClick();
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            RefreshPortList();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (comPortList.SelectedItem == null)
            {
                com_name = "";
                return;
            }
            com_name = comPortList.SelectedItem.ToString();
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            com_name = "";
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
