/*
 * Main window of a program that talks to a device over a serial port and edits a list of numbers,
 * keeping connection, authentication, read/write, search and undo state in instance fields. The
 * Refresh* helpers and the other small wrappers run their work through Invoke, so the serial
 * DataReceived handler, which SerialPort raises on a secondary thread, can update labels and the
 * list. Load builds the undo store and the port, wires the receive handler and tries to start
 * Excel; the result decides whether the file dialogs offer .xlsx. Outgoing commands go through
 * SendGTCmd, which clears pending input and, if the port fails, drops the connection and
 * authentication flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Controls;
using Microsoft.Office.Interop.Excel;
using System.IO.Ports;
using System.Threading;


namespace MelleLor
{
    public partial class Form1 : Form
    {
              
        DeviceSelectorForm devsel_form;
        /// <summary>
        /// Reply text accumulated from the port; SendGTCmd empties it before each command so a new
        /// reply is not mixed with an old one.
        /// </summary>
        string received = "";
        bool is_editing = false;
        string current_imei = "";
        string firm_ver = "";
        /// <summary>
        /// Stays null until Form1_Load runs, so nothing may touch the port before the Load event.
        /// </summary>
        SerialPort sp = null;
        string com_name;
        bool com_ok = false;
        int pns_to_read = 10;
        int pns_to_write = 6;
        string current_pn = "";
        string pn_source = "";
        string pn_destination = "";
        UndoRedo undoRedo;
        Color gray_color = Color.FromArgb(238, 238, 238);
        bool authentificated = false;
        bool first_start = false;
        string current_filename;
        string current_filepath;
        int load_time = 0;
        int pn_count = 0;
        int pn_is_wrote = 0;
        int pn_is_wrote_prev = 0;
        bool rewrite_flag = true;
        Thread backRefreshAddedThread;
        bool load_on = false;
        int exists_count = 0;
        int reading_count = 0;
        Microsoft.Office.Interop.Excel.Application excel_app;
        Workbook sampleWorkbook;
        Sheets sheets;
        int file_errors = 0;
        bool is_adding = false;
        int delete_from_list = 0;
        bool delete_checked_after;
        int pns_to_delete;
        /// <summary>
        /// These flags are volatile so that a thread other than the one assigning them reads the
        /// current value rather than a cached one.
        /// </summary>
        volatile bool is_removing = false;
        volatile bool awaiting_delete_reply = false;
        volatile bool delete_this_action = false;
        volatile int index_to_pn_exch = 0;
        Thread backPnExchangeThread;
        ExchPNResult exch_result;
        int[] columnWidths;
        int new_added_item = 0;
        string[] trimmed_pns;
        bool item_added = false;
        bool check_all = false;
        /// <summary>
        /// Starts at NoResponse, meaning no reply is awaited when the form opens.
        /// </summary>
        ExpectedResponses expected_response = ExpectedResponses.NoResponse;
        TimerActions timer_action;
        int timer_action_step = 0;
        long reading_address = 0;
        long writing_address = 0;
        int pn_deleted_count = 0;
        bool is_reading = false;
        bool is_writing = false;
        ListViewItem[] items_array;
        int items_array_pnt = 0;
        PnArray pnArray;
        List<int[]> found_indexes;
        int last_search_index;
        int last_search_item_index = 0;
        string text_to_search = "";
        bool first_search = true;
        bool can_auth;
        bool is_activated = false;
        byte crc8;
        byte CRC8POLY = 0x36;
        byte[] firm_file = null;
        /// <summary>
        /// Brushes and the text origin are created once with the form and reused, rather than
        /// allocated on every paint.
        /// </summary>
        SolidBrush foundItemBrush = new SolidBrush(Color.Yellow);
        SolidBrush defaultItemBrush = new SolidBrush(Color.White);
        SolidBrush defaultItemTextBrush = new SolidBrush(Color.Black);
        SolidBrush foundItemTextBrush = new SolidBrush(Color.Red);
        PointF defaultItemTextPoint = new PointF(0, 0);
        int sortColumn = -1;

        /// <summary>
        /// Designer-owned components and controls; they are created and laid out by
        /// InitializeComponent, which the constructor calls.
        /// </summary>
        System.ComponentModel.IContainer components;
        System.Windows.Forms.MenuStrip menuStrip1;
        System.Windows.Forms.ToolStripMenuItem fileMenuStrip;
        System.Windows.Forms.ToolStripMenuItem newListMenu;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        System.Windows.Forms.ToolStripMenuItem openMenu;
        System.Windows.Forms.ToolStripMenuItem saveAsMenu;
        System.Windows.Forms.ToolStripMenuItem exitMenu;
        System.Windows.Forms.ToolStripMenuItem подключениеToolStripMenuItem;
        System.Windows.Forms.ToolStripMenuItem помощьToolStripMenuItem;
        System.Windows.Forms.StatusStrip statusStrip;
        System.Windows.Forms.ToolStripStatusLabel connectedStatus;
        System.Windows.Forms.ToolStripStatusLabel comPortStatus;
        System.Windows.Forms.ToolStripStatusLabel baudrateStatus;
        System.Windows.Forms.ContextMenuStrip listMenu;
        System.Windows.Forms.OpenFileDialog openFileDialog1;
        System.Windows.Forms.SaveFileDialog saveFileDialog1;
        System.ComponentModel.BackgroundWorker backgroundWorker1;
        System.Windows.Forms.ToolStripMenuItem addMenu;
        System.Windows.Forms.ToolStripMenuItem editMenu;
        System.Windows.Forms.ToolStripMenuItem deleteThisMenu;
        System.Windows.Forms.ToolStripMenuItem deleteAllMenu;
        System.Windows.Forms.ToolStripMenuItem saveMenu;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        System.Windows.Forms.ToolStripMenuItem reconnectMenu;
        System.Windows.Forms.ToolStripMenuItem disconnectMenu;
        System.Windows.Forms.ToolStripMenuItem правкаToolStripMenuItem;
        System.Windows.Forms.ToolStripMenuItem undoMainMenu;
        System.Windows.Forms.ToolStripMenuItem redoMainMenu;
        System.Windows.Forms.ToolStripMenuItem cutMainMenu;
        System.Windows.Forms.ToolStripMenuItem copyMainMenu;
        System.Windows.Forms.ToolStripMenuItem pasteMainMenu;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        System.Windows.Forms.ToolStripMenuItem справкаToolStripMenuItem;
        System.Windows.Forms.ToolStripMenuItem обратнаяСвязьToolStripMenuItem;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        System.Windows.Forms.ToolStripMenuItem copyMenu;
        System.Windows.Forms.Panel panel1;
        System.Windows.Forms.Panel panel2;
        System.Windows.Forms.Panel panel3;
        System.Windows.Forms.SplitContainer splitContainer1;
        System.Windows.Forms.GroupBox deviceSettingsGroup;
        System.Windows.Forms.Button saveSettingsButton;
        System.Windows.Forms.Button restoreSettingsButton;
        System.Windows.Forms.Button showPassButton;
        System.Windows.Forms.MaskedTextBox passwordTB;
        System.Windows.Forms.Label label6;
        System.Windows.Forms.ComboBox modeSelector;
        System.Windows.Forms.Label label5;
        System.Windows.Forms.GroupBox infoDeviceGroup;
        System.Windows.Forms.Label imeiLabel;
        System.Windows.Forms.Label operatorLabel;
        System.Windows.Forms.Label deviceModeLabel;
        System.Windows.Forms.Label pnCountLabel;
        System.Windows.Forms.Label netQualityLabel;
        System.Windows.Forms.Button cancelButton;
        System.Windows.Forms.Button uploadButton;
        System.Windows.Forms.Button downloadButton;
        System.Windows.Forms.Button addItemButton;
        System.Windows.Forms.Button clearAllButton;
        System.Windows.Forms.Button changeItemButton;
        System.Windows.Forms.Button deleteButton;
        System.Windows.Forms.RichTextBox richTextBox1;
        System.Windows.Forms.Button newFileButton;
        System.Windows.Forms.Button openButton;
        System.Windows.Forms.Button saveButton;
        System.Windows.Forms.ToolStripMenuItem pasteMenu;
        System.Windows.Forms.ToolStripMenuItem checkAllMenu;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        System.Windows.Forms.ToolStripMenuItem undoMenu;
        System.Windows.Forms.ToolStripMenuItem redoMenu;
        System.Windows.Forms.ToolStripMenuItem cutMenu;
        System.Windows.Forms.Button redoButton;
        System.Windows.Forms.Button undoButton;
        System.Windows.Forms.ToolStripStatusLabel actionStatus;
        System.Windows.Forms.Label fwLabel;
        System.Windows.Forms.Timer actionTimer;
        System.Windows.Forms.GroupBox ussdGroup;
        System.Windows.Forms.TextBox ussdTB;
        System.Windows.Forms.Button sendUSSDbutton;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        System.Windows.Forms.ToolStripMenuItem clearDeviceMemoryMenu;
        System.Windows.Forms.ToolStripMenuItem defaultSettingsMenu;
        System.Windows.Forms.ToolStripMenuItem rebootMenu;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Label loadTimeLabel;
        System.Windows.Forms.MaskedTextBox loadTimeTB;
        System.Windows.Forms.ToolStripMenuItem toggleLoadMenu;
        System.Windows.Forms.ToolStripStatusLabel loadStateLabel;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        System.Windows.Forms.ToolStripMenuItem findNextMenu;
        System.Windows.Forms.ToolStripMenuItem removeDupsMenu;
        System.Windows.Forms.ToolStripStatusLabel itemsCountLabel;
        System.Windows.Forms.ToolStripMenuItem findMainMenu;
        System.Windows.Forms.ToolStripMenuItem deleteDupMainMenu;
        System.Windows.Forms.ContextMenuStrip logContext;
        System.Windows.Forms.ToolStripMenuItem очиститьToolStripMenuItem1;
        System.Windows.Forms.ToolStripMenuItem скопироватьToolStripMenuItem;
        System.Windows.Forms.ToolStripStatusLabel selectedItemStatus;
        System.Windows.Forms.ToolStripStatusLabel matchesStatus;
        NYListView mainList;
        System.Windows.Forms.ColumnHeader columnHeader1;
        System.Windows.Forms.ColumnHeader columnHeader2;
        System.Windows.Forms.ColumnHeader columnHeader3;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        System.Windows.Forms.ToolTip toolTip1;
        System.Windows.Forms.ToolStripMenuItem checkAllMainMenu;
        System.Windows.Forms.Button pasteButton;
        System.Windows.Forms.Button cutButton;
        System.Windows.Forms.Button copyButton;
        System.Windows.Forms.Timer refreshMenuTimer;
        System.Windows.Forms.ToolStripStatusLabel authStatus;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        System.Windows.Forms.ToolStripMenuItem authMenu;
        System.Windows.Forms.Timer authTimer;
        System.Windows.Forms.Timer reconnectTimer;
        System.Windows.Forms.Timer reAuthTimer;
        System.Windows.Forms.ToolStripMenuItem firmwareUpgradeMenu;
        System.Windows.Forms.OpenFileDialog firmDialog;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        System.Windows.Forms.ToolStripMenuItem makeCallMenu;
        System.Windows.Forms.ToolStripMenuItem sendSMSMenu;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        System.Windows.Forms.ToolStripMenuItem настройкаToolStripMenuItem;
        System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        System.Windows.Forms.ToolStripMenuItem callThisMenu;
        System.Windows.Forms.ToolStripMenuItem sendSMStoThisMenu;
        System.Windows.Forms.Timer threadTimer;
        MetroFramework.Controls.MetroProgressBar progressBar;
        MetroFramework.Controls.MetroTextBox searchBox;
        System.Windows.Forms.Timer refreshInfoTimer;
        System.Windows.Forms.Button relayButton;


        /// <summary>
        /// Always assign this property rather than com_ok: the setter calls RefreshBehavior on
        /// every assignment, even when the value does not change, and that call is what brings the
        /// controls in line with the connection state.
        /// </summary>
        bool ComAvailable
        {
            get { return com_ok; }
            set
            {
                com_ok = value;
                RefreshBehavior();
            }
        }

        /// <summary>
        /// Same pattern as ComAvailable: assigning through the property re-runs RefreshBehavior,
        /// whereas writing authentificated directly leaves the UI stale.
        /// </summary>
        bool IsAuthentificated
        {
            get { return authentificated; }
            set
            {
                authentificated = value;
                RefreshBehavior();
            }
        }

        /// <summary>
        /// The constructor only builds the controls; the port, the undo store and the Excel
        /// instance are created later, in Form1_Load.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        private void baudrateStatus_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void rc4000_tab_Click(object sender, EventArgs e)
        {

        }

        private void Form1_Load(object sender, EventArgs e)
        {
            undoRedo = new UndoRedo();   
            sp = new SerialPort();      
            // The receive handler is attached once, before any port is opened, so every later open
            // of the same SerialPort object reports incoming data through it.
            sp.DataReceived += DataReceivedHandler;
            // Double buffering with all painting done in WM_PAINT reduces flicker while the list
            // and labels redraw often.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);                       
            first_start = true;
            current_filename = "";
            current_filepath = "";
            // May leave excel_app null; the filter choice below depends on it.
            CreateExcelApplication();            
            RefreshBehavior();
            columnWidths = new int[2];
            // Records the list as it stands at load as the first undo state, so the first undo
            // after an edit has something to return to.
            PushUndoRedo(mainList.Items, -1);
            GetLastPaths();
            // Filter order matters to any code reading FilterIndex: with Excel, index 1 is .xlsx
            // and index 2 is .txt; without Excel, index 1 is .txt and there is no second entry.
            if (excel_app != null)
            {
                this.openFileDialog1.Filter = "Таблицы EXCEL (.xlsx)|*.xlsx|Текстовые документы (*.txt)|*.txt";
                this.saveFileDialog1.Filter = "Таблицы EXCEL (.xlsx)|*.xlsx|Текстовый документ (*.txt)|*.txt";
            }
            else
            {
                this.openFileDialog1.Filter = "Текстовые документы (*.txt)|*.txt";
                this.saveFileDialog1.Filter = "Текстовый документ (*.txt)|*.txt";
            }

        }

        /// <summary>
        /// Also stores the IMEI in current_imei; the assignment sits inside the delegate, so the
        /// field and the label change together on the UI thread.
        /// </summary>
        private void RefreshImeiInfo(string s)
        {
            // Invoke blocks the calling thread until the UI thread has run the delegate. When
            // called on the UI thread itself, the delegate runs directly.
            this.Invoke((MethodInvoker)delegate ()
            {
                this.imeiLabel.Text = "IMEI: " + s;
                this.current_imei = s;
            });
        }

        private void RefreshFWInfo(string s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                this.fwLabel.Text = "Версия ПО: " + s;
            });
        }



        private void RefreshOperatorInfo(string s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                this.operatorLabel.Text = "Оператор: " + s;
            });
        }

        private void RefreshPNCountInfo(string s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                this.pnCountLabel.Text = "Количество номеров: " + s;
            });
        }

        private void RefreshNetworkInfo(string s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                netQualityLabel.Text = "Сеть: " + s;
            });
        }

        /// <summary>
        /// A mode from 0 to 2 selects the selector item with that index, and any other value clears
        /// the selection. For example, mode 1 selects the second entry, while mode 3 or -1 sets
        /// SelectedIndex to -1. This relies on modeSelector having at least three items.
        /// </summary>
        private void RefreshModeInfo(string s, int mode)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                deviceModeLabel.Text = "Режим работы: " + s;
                if((mode<3) && (mode>=0))
                    modeSelector.SelectedIndex = mode;
                else
                    modeSelector.SelectedIndex = -1;
            });
        }

        private void RefreshPassword(string s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                this.passwordTB.Text = s;
            });
        }

        private void RefreshActionLabel(string s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                this.actionStatus.Text = s;
            });
        }

        /// <summary>
        /// Adds to the current value rather than setting it, so the caller is responsible for
        /// resetting the bar and keeping the running total within its range.
        /// </summary>
        private void ProgressBarPlus(int value)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                this.progressBar.Value += value;
            });
        }

        /// <summary>
        /// One-step form of ProgressBarPlus, for loops that advance the bar once per item.
        /// </summary>
        private void IncrementProgressBar()
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                this.progressBar.Value ++;
            });
        }

        /// <summary>
        /// Splits a second count into days, hours, minutes and seconds. Each of hours, minutes and
        /// seconds is padded to two digits. When days is false, hours wrap at 24 and whole days are
        /// dropped. For example, 90061 gives secs 1, mins 1501 % 60 = 1, hours 25 % 24 = 1 and days
        /// 1, producing "1,01:01:01", or "01:01:01" without days.
        /// </summary>
        private string ConvertSecondsToTimeString(int d, bool days)
        {
            string output = "";
            int secs = d % 60;
            int mins = (d / 60) % 60;
            int hours = (d / 3600) % 24;
            int days_count = d / 86400;
            if (days)
                output = days_count.ToString()+",";
            if (hours < 10)
                output += "0";
            output += hours.ToString() + ":";
            if (mins < 10)
                output += "0";
            output += mins.ToString() + ":";
            if (secs < 10)
                output += "0";
            output += secs.ToString();
            return output;
        }

        /// <summary>
        /// Both the label and the edit box get the days form, so the text box shows the same string
        /// the label does.
        /// </summary>
        private void RefreshLoadTimeInfo(int s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                this.loadTimeLabel.Text = "Время нагрузки: "+ ConvertSecondsToTimeString(s,true);
                RefreshTimeTB(ConvertSecondsToTimeString(s, true));
            });
        }

        /// <summary>
        /// Runs on the UI thread through Invoke, so a command is never written while the UI thread
        /// is in the middle of another port call.
        /// </summary>
        private void SendGTCmd(string s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                received = "";
                try
                {                    
                    // Discards bytes already buffered, so leftovers from an earlier exchange are
                    // not read as the reply to this command.
                    sp.ReadExisting();
                    // WriteLine appends the port's NewLine sequence to the command.
                    sp.WriteLine(s);
                }
                catch
                {
                    // Any exception from the port lands here, for example a closed port or an
                    // unplugged adapter. It is logged, and the port name is cleared.
                    LogUpdate(-1, -1, "Порт недоступен. Переподключите.",false,true);
                    com_name = "";
                    // Assigning through the properties rather than the fields makes each of these
                    // calls re-run RefreshBehavior, so the controls reflect the lost connection.
                    ComAvailable = false;
                    IsAuthentificated = false;
                    IsWriting = false;
                    IsReading = false;
                }
            });
        }

        /// <summary>
        /// Bulk insert onto the UI thread. is_adding stays true for the whole AddRange, so handlers
        /// that fire during the insert can tell a bulk add from a user edit.
        /// </summary>
        private void AddItemsRange(ListViewItem[] items)
        {
            this.Invoke((MethodInvoker)delegate ()
            {
                is_adding = true;
                // BeginUpdate/EndUpdate suspend redrawing, so the whole range paints once instead
                // of once per item.
                mainList.BeginUpdate();              
                mainList.Items.AddRange(items);
                mainList.EndUpdate();
                is_adding = false;
            });
        }

        /// <summary>
        /// Sets the text of one cell, identified by item index and subitem index. An index out of
        /// range throws inside the delegate, and Invoke rethrows that exception on the calling
        /// thread.
        /// </summary>
        private void ChangeMainListSubitem(int ind, int sub, string s)
        {
            this.Invoke((MethodInvoker)delegate ()
            {              
                mainList.Items[ind].SubItems[sub].Text = s;                     
            });
        }        
    }
}
