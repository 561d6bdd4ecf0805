namespace MelleLor {
    partial class Form1 {
        // The designer's `components` field and Dispose are in Form1.cs and
        // Form1.SearchAndFirmware.cs.

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileMenuStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.newListMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.правкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.cutMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.checkAllMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteDupMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.findMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.findNextMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.подключениеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reconnectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.authMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.toggleLoadMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.clearDeviceMemoryMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultSettingsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.rebootMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.makeCallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.sendSMSMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.firmwareUpgradeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.настройкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.помощьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.справкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.обратнаяСвязьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.connectedStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.comPortStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.baudrateStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.authStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.loadStateLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.itemsCountLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.selectedItemStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.matchesStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.actionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.listMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteThisMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.cutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.checkAllMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.removeDupsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.callThisMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.sendSMStoThisMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.firmDialog = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.newFileButton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.undoButton = new System.Windows.Forms.Button();
            this.redoButton = new System.Windows.Forms.Button();
            this.cutButton = new System.Windows.Forms.Button();
            this.copyButton = new System.Windows.Forms.Button();
            this.pasteButton = new System.Windows.Forms.Button();
            this.searchBox = new MetroFramework.Controls.MetroTextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.mainList = new MelleLor.NYListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panel3 = new System.Windows.Forms.Panel();
            this.addItemButton = new System.Windows.Forms.Button();
            this.changeItemButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.clearAllButton = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.logContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.очиститьToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.скопироватьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.uploadButton = new System.Windows.Forms.Button();
            this.downloadButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.relayButton = new System.Windows.Forms.Button();
            this.infoDeviceGroup = new System.Windows.Forms.GroupBox();
            this.imeiLabel = new System.Windows.Forms.Label();
            this.fwLabel = new System.Windows.Forms.Label();
            this.operatorLabel = new System.Windows.Forms.Label();
            this.pnCountLabel = new System.Windows.Forms.Label();
            this.netQualityLabel = new System.Windows.Forms.Label();
            this.deviceModeLabel = new System.Windows.Forms.Label();
            this.loadTimeLabel = new System.Windows.Forms.Label();
            this.deviceSettingsGroup = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.modeSelector = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.passwordTB = new System.Windows.Forms.MaskedTextBox();
            this.showPassButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.loadTimeTB = new System.Windows.Forms.MaskedTextBox();
            this.saveSettingsButton = new System.Windows.Forms.Button();
            this.restoreSettingsButton = new System.Windows.Forms.Button();
            this.ussdGroup = new System.Windows.Forms.GroupBox();
            this.ussdTB = new System.Windows.Forms.TextBox();
            this.sendUSSDbutton = new System.Windows.Forms.Button();
            this.progressBar = new MetroFramework.Controls.MetroProgressBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.actionTimer = new System.Windows.Forms.Timer(this.components);
            this.refreshMenuTimer = new System.Windows.Forms.Timer(this.components);
            this.authTimer = new System.Windows.Forms.Timer(this.components);
            this.reconnectTimer = new System.Windows.Forms.Timer(this.components);
            this.reAuthTimer = new System.Windows.Forms.Timer(this.components);
            this.threadTimer = new System.Windows.Forms.Timer(this.components);
            this.refreshInfoTimer = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.listMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.logContext.SuspendLayout();
            this.panel2.SuspendLayout();
            this.infoDeviceGroup.SuspendLayout();
            this.deviceSettingsGroup.SuspendLayout();
            this.ussdGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuStrip,
            this.правкаToolStripMenuItem,
            this.подключениеToolStripMenuItem,
            this.помощьToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1000, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileMenuStrip
            // 
            // GetLastPaths and SaveLastPath append the recent files after the trailing separator
            // (toolStripMenuItem2), so it has to stay the last item of this menu.
            this.fileMenuStrip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newListMenu,
            this.openMenu,
            this.saveMenu,
            this.saveAsMenu,
            this.toolStripMenuItem1,
            this.exitMenu,
            this.toolStripMenuItem2});
            this.fileMenuStrip.Name = "fileMenuStrip";
            this.fileMenuStrip.Size = new System.Drawing.Size(48, 20);
            this.fileMenuStrip.Text = "Файл";
            // 
            // newListMenu
            // 
            this.newListMenu.Name = "newListMenu";
            this.newListMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newListMenu.Size = new System.Drawing.Size(230, 22);
            this.newListMenu.Text = "Новый список...";
            this.newListMenu.Click += new System.EventHandler(this.новыйСписокToolStripMenuItem_Click);
            // 
            // openMenu
            // 
            this.openMenu.Name = "openMenu";
            this.openMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openMenu.Size = new System.Drawing.Size(230, 22);
            this.openMenu.Text = "Открыть...";
            this.openMenu.Click += new System.EventHandler(this.импортToolStripMenuItem_Click);
            // 
            // saveMenu
            // 
            this.saveMenu.Enabled = false;
            this.saveMenu.Name = "saveMenu";
            this.saveMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveMenu.Size = new System.Drawing.Size(230, 22);
            this.saveMenu.Text = "Сохранить";
            this.saveMenu.Click += new System.EventHandler(this.сохранитьToolStripMenuItem_Click);
            // 
            // saveAsMenu
            // 
            this.saveAsMenu.Enabled = false;
            this.saveAsMenu.Name = "saveAsMenu";
            this.saveAsMenu.Size = new System.Drawing.Size(230, 22);
            this.saveAsMenu.Text = "Сохранить как...";
            this.saveAsMenu.Click += new System.EventHandler(this.экспортToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(227, 6);
            // 
            // exitMenu
            // 
            this.exitMenu.Name = "exitMenu";
            this.exitMenu.ShortcutKeyDisplayString = "Alt+F4";
            this.exitMenu.Size = new System.Drawing.Size(230, 22);
            this.exitMenu.Text = "Выход";
            this.exitMenu.Click += new System.EventHandler(this.выходToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(227, 6);
            // 
            // правкаToolStripMenuItem
            // 
            this.правкаToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoMainMenu,
            this.redoMainMenu,
            this.toolStripMenuItem3,
            this.cutMainMenu,
            this.copyMainMenu,
            this.pasteMainMenu,
            this.toolStripMenuItem8,
            this.checkAllMainMenu,
            this.deleteDupMainMenu,
            this.toolStripMenuItem7,
            this.findMainMenu,
            this.findNextMenu});
            this.правкаToolStripMenuItem.Name = "правкаToolStripMenuItem";
            this.правкаToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
            this.правкаToolStripMenuItem.Text = "Правка";
            // 
            // undoMainMenu
            // 
            this.undoMainMenu.Enabled = false;
            this.undoMainMenu.Name = "undoMainMenu";
            this.undoMainMenu.ShortcutKeyDisplayString = "Ctrl+Z";
            this.undoMainMenu.Size = new System.Drawing.Size(230, 22);
            this.undoMainMenu.Text = "Отменить";
            this.undoMainMenu.Click += new System.EventHandler(this.undoButton_Click);
            // 
            // redoMainMenu
            // 
            this.redoMainMenu.Enabled = false;
            this.redoMainMenu.Name = "redoMainMenu";
            this.redoMainMenu.ShortcutKeyDisplayString = "Ctrl+Y";
            this.redoMainMenu.Size = new System.Drawing.Size(230, 22);
            this.redoMainMenu.Text = "Повторить";
            this.redoMainMenu.Click += new System.EventHandler(this.redoButton_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(227, 6);
            // 
            // cutMainMenu
            // 
            this.cutMainMenu.Enabled = false;
            this.cutMainMenu.Name = "cutMainMenu";
            this.cutMainMenu.ShortcutKeyDisplayString = "Ctrl+X";
            this.cutMainMenu.Size = new System.Drawing.Size(230, 22);
            this.cutMainMenu.Text = "Вырезать";
            this.cutMainMenu.Click += new System.EventHandler(this.cutMenu_Click);
            // 
            // copyMainMenu
            // 
            this.copyMainMenu.Enabled = false;
            this.copyMainMenu.Name = "copyMainMenu";
            this.copyMainMenu.ShortcutKeyDisplayString = "Ctrl+C";
            this.copyMainMenu.Size = new System.Drawing.Size(230, 22);
            this.copyMainMenu.Text = "Копировать";
            this.copyMainMenu.Click += new System.EventHandler(this.copyMenu_Click);
            // 
            // pasteMainMenu
            // 
            this.pasteMainMenu.Enabled = false;
            this.pasteMainMenu.Name = "pasteMainMenu";
            this.pasteMainMenu.ShortcutKeyDisplayString = "Ctrl+V";
            this.pasteMainMenu.Size = new System.Drawing.Size(230, 22);
            this.pasteMainMenu.Text = "Вставить";
            this.pasteMainMenu.Click += new System.EventHandler(this.pasteMenu_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(227, 6);
            // 
            // checkAllMainMenu
            // 
            this.checkAllMainMenu.Enabled = false;
            this.checkAllMainMenu.Name = "checkAllMainMenu";
            this.checkAllMainMenu.ShortcutKeyDisplayString = "Ctrl+A";
            this.checkAllMainMenu.Size = new System.Drawing.Size(230, 22);
            this.checkAllMainMenu.Text = "Выделить все";
            this.checkAllMainMenu.Click += new System.EventHandler(this.checkAllMenu_Click);
            // 
            // deleteDupMainMenu
            // 
            this.deleteDupMainMenu.Enabled = false;
            this.deleteDupMainMenu.Name = "deleteDupMainMenu";
            this.deleteDupMainMenu.ShortcutKeyDisplayString = "Ctrl+D";
            this.deleteDupMainMenu.Size = new System.Drawing.Size(230, 22);
            this.deleteDupMainMenu.Text = "Удалить дубликаты";
            this.deleteDupMainMenu.Click += new System.EventHandler(this.найтиToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(227, 6);
            // 
            // findMainMenu
            // 
            this.findMainMenu.Enabled = false;
            this.findMainMenu.Name = "findMainMenu";
            this.findMainMenu.ShortcutKeyDisplayString = "Ctrl+F";
            this.findMainMenu.Size = new System.Drawing.Size(230, 22);
            this.findMainMenu.Text = "Найти...";
            this.findMainMenu.Click += new System.EventHandler(this.найтиToolStripMenuItem2_Click);
            // 
            // findNextMenu
            // 
            this.findNextMenu.Enabled = false;
            this.findNextMenu.Name = "findNextMenu";
            this.findNextMenu.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.findNextMenu.Size = new System.Drawing.Size(230, 22);
            this.findNextMenu.Text = "Найти далее";
            this.findNextMenu.Click += new System.EventHandler(this.найтиToolStripMenuItem_Click);
            // 
            // подключениеToolStripMenuItem
            // 
            this.подключениеToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reconnectMenu,
            this.disconnectMenu,
            this.toolStripMenuItem9,
            this.authMenu,
            this.toolStripMenuItem6,
            this.toggleLoadMenu,
            this.clearDeviceMemoryMenu,
            this.defaultSettingsMenu,
            this.rebootMenu,
            this.toolStripMenuItem10,
            this.makeCallMenu,
            this.sendSMSMenu,
            this.toolStripMenuItem12,
            this.firmwareUpgradeMenu,
            this.настройкаToolStripMenuItem});
            this.подключениеToolStripMenuItem.Name = "подключениеToolStripMenuItem";
            this.подключениеToolStripMenuItem.Size = new System.Drawing.Size(97, 20);
            this.подключениеToolStripMenuItem.Text = "Подключение";
            this.подключениеToolStripMenuItem.Click += new System.EventHandler(this.подключениеToolStripMenuItem_Click);
            // 
            // reconnectMenu
            // 
            this.reconnectMenu.Name = "reconnectMenu";
            this.reconnectMenu.Size = new System.Drawing.Size(260, 22);
            this.reconnectMenu.Text = "Переподключить...";
            this.reconnectMenu.Click += new System.EventHandler(this.переподключитьToolStripMenuItem_Click);
            // 
            // disconnectMenu
            // 
            this.disconnectMenu.Enabled = false;
            this.disconnectMenu.Name = "disconnectMenu";
            this.disconnectMenu.Size = new System.Drawing.Size(260, 22);
            this.disconnectMenu.Text = "Отключить";
            this.disconnectMenu.Click += new System.EventHandler(this.отключитьToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(257, 6);
            // 
            // authMenu
            // 
            this.authMenu.Enabled = false;
            this.authMenu.Name = "authMenu";
            this.authMenu.Size = new System.Drawing.Size(260, 22);
            this.authMenu.Text = "Ввести пароль...";
            this.authMenu.Click += new System.EventHandler(this.authMenu_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(257, 6);
            // 
            // toggleLoadMenu
            // 
            this.toggleLoadMenu.Enabled = false;
            this.toggleLoadMenu.Name = "toggleLoadMenu";
            this.toggleLoadMenu.Size = new System.Drawing.Size(260, 22);
            this.toggleLoadMenu.Text = "Включить реле";
            this.toggleLoadMenu.Click += new System.EventHandler(this.toggleLoadMenu_Click);
            // 
            // clearDeviceMemoryMenu
            // 
            this.clearDeviceMemoryMenu.Enabled = false;
            this.clearDeviceMemoryMenu.Name = "clearDeviceMemoryMenu";
            this.clearDeviceMemoryMenu.Size = new System.Drawing.Size(260, 22);
            this.clearDeviceMemoryMenu.Text = "Очистить память номеров";
            this.clearDeviceMemoryMenu.Click += new System.EventHandler(this.очиститьПамятьНомеровToolStripMenuItem_Click);
            // 
            // defaultSettingsMenu
            // 
            this.defaultSettingsMenu.Enabled = false;
            this.defaultSettingsMenu.Name = "defaultSettingsMenu";
            this.defaultSettingsMenu.Size = new System.Drawing.Size(260, 22);
            this.defaultSettingsMenu.Text = "Возврат к заводским настройкам";
            this.defaultSettingsMenu.Click += new System.EventHandler(this.возвратКЗаводскимНастройкамToolStripMenuItem_Click);
            // 
            // rebootMenu
            // 
            this.rebootMenu.Enabled = false;
            this.rebootMenu.Name = "rebootMenu";
            this.rebootMenu.Size = new System.Drawing.Size(260, 22);
            this.rebootMenu.Text = "Перезагрузка";
            this.rebootMenu.Click += new System.EventHandler(this.перезагрузкаToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(257, 6);
            // 
            // makeCallMenu
            // 
            this.makeCallMenu.Enabled = false;
            this.makeCallMenu.Name = "makeCallMenu";
            this.makeCallMenu.Size = new System.Drawing.Size(260, 22);
            this.makeCallMenu.Text = "Исходящий вызов...";
            this.makeCallMenu.Click += new System.EventHandler(this.исходящийВызовToolStripMenuItem_Click);
            // 
            // sendSMSMenu
            // 
            this.sendSMSMenu.Enabled = false;
            this.sendSMSMenu.Name = "sendSMSMenu";
            this.sendSMSMenu.Size = new System.Drawing.Size(260, 22);
            this.sendSMSMenu.Text = "Отправить SMS...";
            this.sendSMSMenu.Click += new System.EventHandler(this.sendSMSMenu_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(257, 6);
            // 
            // firmwareUpgradeMenu
            // 
            this.firmwareUpgradeMenu.Name = "firmwareUpgradeMenu";
            this.firmwareUpgradeMenu.Size = new System.Drawing.Size(260, 22);
            this.firmwareUpgradeMenu.Text = "Обновление ПО...";
            this.firmwareUpgradeMenu.Click += new System.EventHandler(this.firmwareUpgradeMenu_Click);
            // 
            // настройкаToolStripMenuItem
            // 
            this.настройкаToolStripMenuItem.Name = "настройкаToolStripMenuItem";
            this.настройкаToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.настройкаToolStripMenuItem.Text = "Настройка...";
            this.настройкаToolStripMenuItem.Click += new System.EventHandler(this.настройкаToolStripMenuItem_Click);
            // 
            // помощьToolStripMenuItem
            // 
            this.помощьToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.справкаToolStripMenuItem,
            this.обратнаяСвязьToolStripMenuItem});
            this.помощьToolStripMenuItem.Name = "помощьToolStripMenuItem";
            this.помощьToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
            this.помощьToolStripMenuItem.Text = "Помощь";
            // 
            // справкаToolStripMenuItem
            // 
            this.справкаToolStripMenuItem.Name = "справкаToolStripMenuItem";
            this.справкаToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.справкаToolStripMenuItem.Text = "Справка";
            // 
            // обратнаяСвязьToolStripMenuItem
            // 
            this.обратнаяСвязьToolStripMenuItem.Name = "обратнаяСвязьToolStripMenuItem";
            this.обратнаяСвязьToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.обратнаяСвязьToolStripMenuItem.Text = "Обратная связь";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectedStatus,
            this.comPortStatus,
            this.baudrateStatus,
            this.authStatus,
            this.loadStateLabel,
            this.itemsCountLabel,
            this.selectedItemStatus,
            this.matchesStatus,
            this.actionStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 678);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip";
            // 
            // connectedStatus
            // 
            this.connectedStatus.Name = "connectedStatus";
            this.connectedStatus.Size = new System.Drawing.Size(65, 17);
            this.connectedStatus.Text = "Отключено";
            // 
            // comPortStatus
            // 
            this.comPortStatus.Name = "comPortStatus";
            this.comPortStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // baudrateStatus
            // 
            this.baudrateStatus.Name = "baudrateStatus";
            this.baudrateStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // authStatus
            // 
            this.authStatus.Name = "authStatus";
            this.authStatus.Size = new System.Drawing.Size(95, 17);
            this.authStatus.Text = "Не подтвержден";
            // 
            // loadStateLabel
            // 
            this.loadStateLabel.Name = "loadStateLabel";
            this.loadStateLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // itemsCountLabel
            // 
            this.itemsCountLabel.Name = "itemsCountLabel";
            this.itemsCountLabel.Size = new System.Drawing.Size(61, 17);
            this.itemsCountLabel.Text = "Номеров: 0";
            // 
            // selectedItemStatus
            // 
            this.selectedItemStatus.Name = "selectedItemStatus";
            this.selectedItemStatus.Size = new System.Drawing.Size(24, 17);
            this.selectedItemStatus.Text = "0/0";
            // 
            // matchesStatus
            // 
            this.matchesStatus.Name = "matchesStatus";
            this.matchesStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // actionStatus
            // 
            this.actionStatus.Name = "actionStatus";
            this.actionStatus.Size = new System.Drawing.Size(600, 17);
            this.actionStatus.Spring = true;
            this.actionStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // listMenu
            // 
            this.listMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addMenu,
            this.editMenu,
            this.deleteThisMenu,
            this.deleteAllMenu,
            this.toolStripMenuItem4,
            this.undoMenu,
            this.redoMenu,
            this.toolStripMenuItem5,
            this.cutMenu,
            this.copyMenu,
            this.pasteMenu,
            this.checkAllMenu,
            this.removeDupsMenu,
            this.toolStripMenuItem11,
            this.callThisMenu,
            this.sendSMStoThisMenu});
            this.listMenu.Name = "listMenu";
            this.listMenu.Size = new System.Drawing.Size(220, 308);
            this.listMenu.Opening += new System.ComponentModel.CancelEventHandler(this.listMenu_Opening);
            // 
            // addMenu
            // 
            this.addMenu.Name = "addMenu";
            this.addMenu.ShortcutKeyDisplayString = "F12";
            this.addMenu.Size = new System.Drawing.Size(219, 22);
            this.addMenu.Text = "Добавить...";
            this.addMenu.Click += new System.EventHandler(this.addItemButton_Click);
            // 
            // editMenu
            // 
            this.editMenu.Enabled = false;
            this.editMenu.Name = "editMenu";
            this.editMenu.ShortcutKeyDisplayString = "Enter";
            this.editMenu.Size = new System.Drawing.Size(219, 22);
            this.editMenu.Text = "Изменить...";
            this.editMenu.Click += new System.EventHandler(this.changeItemButton_Click);
            // 
            // deleteThisMenu
            // 
            this.deleteThisMenu.Enabled = false;
            this.deleteThisMenu.Name = "deleteThisMenu";
            this.deleteThisMenu.Size = new System.Drawing.Size(219, 22);
            this.deleteThisMenu.Text = "Удалить";
            this.deleteThisMenu.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // deleteAllMenu
            // 
            this.deleteAllMenu.Enabled = false;
            this.deleteAllMenu.Name = "deleteAllMenu";
            this.deleteAllMenu.Size = new System.Drawing.Size(219, 22);
            this.deleteAllMenu.Text = "Очистить список";
            this.deleteAllMenu.Click += new System.EventHandler(this.clearAllButton_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(216, 6);
            // 
            // undoMenu
            // 
            this.undoMenu.Enabled = false;
            this.undoMenu.Name = "undoMenu";
            this.undoMenu.ShortcutKeyDisplayString = "Ctrl+Z";
            this.undoMenu.Size = new System.Drawing.Size(219, 22);
            this.undoMenu.Text = "Отменить";
            this.undoMenu.Click += new System.EventHandler(this.undoButton_Click);
            // 
            // redoMenu
            // 
            this.redoMenu.Enabled = false;
            this.redoMenu.Name = "redoMenu";
            this.redoMenu.ShortcutKeyDisplayString = "Ctrl+Y";
            this.redoMenu.Size = new System.Drawing.Size(219, 22);
            this.redoMenu.Text = "Повторить";
            this.redoMenu.Click += new System.EventHandler(this.redoButton_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(216, 6);
            // 
            // cutMenu
            // 
            this.cutMenu.Enabled = false;
            this.cutMenu.Name = "cutMenu";
            this.cutMenu.ShortcutKeyDisplayString = "Ctrl+X";
            this.cutMenu.Size = new System.Drawing.Size(219, 22);
            this.cutMenu.Text = "Вырезать";
            this.cutMenu.Click += new System.EventHandler(this.cutMenu_Click);
            // 
            // copyMenu
            // 
            this.copyMenu.Enabled = false;
            this.copyMenu.Name = "copyMenu";
            this.copyMenu.ShortcutKeyDisplayString = "Ctrl+C";
            this.copyMenu.Size = new System.Drawing.Size(219, 22);
            this.copyMenu.Text = "Копировать";
            this.copyMenu.Click += new System.EventHandler(this.copyMenu_Click);
            // 
            // pasteMenu
            // 
            this.pasteMenu.Enabled = false;
            this.pasteMenu.Name = "pasteMenu";
            this.pasteMenu.ShortcutKeyDisplayString = "Ctrl+V";
            this.pasteMenu.Size = new System.Drawing.Size(219, 22);
            this.pasteMenu.Text = "Вставить";
            this.pasteMenu.Click += new System.EventHandler(this.pasteMenu_Click);
            // 
            // checkAllMenu
            // 
            this.checkAllMenu.Enabled = false;
            this.checkAllMenu.Name = "checkAllMenu";
            this.checkAllMenu.ShortcutKeyDisplayString = "Ctrl+A";
            this.checkAllMenu.Size = new System.Drawing.Size(219, 22);
            this.checkAllMenu.Text = "Выделить все";
            this.checkAllMenu.Click += new System.EventHandler(this.checkAllMenu_Click);
            // 
            // removeDupsMenu
            // 
            this.removeDupsMenu.Enabled = false;
            this.removeDupsMenu.Name = "removeDupsMenu";
            this.removeDupsMenu.ShortcutKeyDisplayString = "Ctrl+D";
            this.removeDupsMenu.Size = new System.Drawing.Size(219, 22);
            this.removeDupsMenu.Text = "Удалить дубликаты";
            this.removeDupsMenu.Click += new System.EventHandler(this.найтиToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(216, 6);
            // 
            // callThisMenu
            // 
            this.callThisMenu.Enabled = false;
            this.callThisMenu.Name = "callThisMenu";
            this.callThisMenu.Size = new System.Drawing.Size(219, 22);
            this.callThisMenu.Text = "Позвонить на номер...";
            this.callThisMenu.Click += new System.EventHandler(this.callThisMenu_Click);
            // 
            // sendSMStoThisMenu
            // 
            this.sendSMStoThisMenu.Enabled = false;
            this.sendSMStoThisMenu.Name = "sendSMStoThisMenu";
            this.sendSMStoThisMenu.Size = new System.Drawing.Size(219, 22);
            this.sendSMStoThisMenu.Text = "Отправить SMS на номер...";
            this.sendSMStoThisMenu.Click += new System.EventHandler(this.отправитьSMSToolStripMenuItem_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "";
            this.openFileDialog1.Filter = "Текстовые документы (*.txt)|*.txt";
            this.openFileDialog1.Title = "Открыть список";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Текстовый документ (*.txt)|*.txt";
            this.saveFileDialog1.Title = "Сохранить список";
            // 
            // firmDialog
            // 
            this.firmDialog.FileName = "";
            this.firmDialog.Filter = "Все файлы (*.*)|*.*";
            this.firmDialog.Title = "Файл прошивки";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.searchBox);
            this.panel1.Controls.Add(this.pasteButton);
            this.panel1.Controls.Add(this.copyButton);
            this.panel1.Controls.Add(this.cutButton);
            this.panel1.Controls.Add(this.redoButton);
            this.panel1.Controls.Add(this.undoButton);
            this.panel1.Controls.Add(this.saveButton);
            this.panel1.Controls.Add(this.openButton);
            this.panel1.Controls.Add(this.newFileButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1000, 34);
            this.panel1.TabIndex = 1;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // newFileButton
            // 
            this.newFileButton.Location = new System.Drawing.Point(4, 4);
            this.newFileButton.Name = "newFileButton";
            this.newFileButton.Size = new System.Drawing.Size(78, 26);
            this.newFileButton.TabIndex = 0;
            this.newFileButton.Text = "Новый";
            this.toolTip1.SetToolTip(this.newFileButton, "Новый список (Ctrl+N)");
            this.newFileButton.UseVisualStyleBackColor = true;
            this.newFileButton.Click += new System.EventHandler(this.новыйСписокToolStripMenuItem_Click);
            // 
            // openButton
            // 
            this.openButton.Location = new System.Drawing.Point(84, 4);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(78, 26);
            this.openButton.TabIndex = 1;
            this.openButton.Text = "Открыть";
            this.toolTip1.SetToolTip(this.openButton, "Открыть список (Ctrl+O)");
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.импортToolStripMenuItem_Click);
            // 
            // saveButton
            // 
            this.saveButton.Enabled = false;
            this.saveButton.Location = new System.Drawing.Point(164, 4);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(78, 26);
            this.saveButton.TabIndex = 2;
            this.saveButton.Text = "Сохранить";
            this.toolTip1.SetToolTip(this.saveButton, "Сохранить список (Ctrl+S)");
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.сохранитьToolStripMenuItem_Click);
            // 
            // undoButton
            // 
            this.undoButton.Enabled = false;
            this.undoButton.Location = new System.Drawing.Point(254, 4);
            this.undoButton.Name = "undoButton";
            this.undoButton.Size = new System.Drawing.Size(78, 26);
            this.undoButton.TabIndex = 3;
            this.undoButton.Text = "Отменить";
            this.toolTip1.SetToolTip(this.undoButton, "Отменить (Ctrl+Z)");
            this.undoButton.UseVisualStyleBackColor = true;
            this.undoButton.Click += new System.EventHandler(this.undoButton_Click);
            // 
            // redoButton
            // 
            this.redoButton.Enabled = false;
            this.redoButton.Location = new System.Drawing.Point(334, 4);
            this.redoButton.Name = "redoButton";
            this.redoButton.Size = new System.Drawing.Size(78, 26);
            this.redoButton.TabIndex = 4;
            this.redoButton.Text = "Повторить";
            this.toolTip1.SetToolTip(this.redoButton, "Повторить (Ctrl+Y)");
            this.redoButton.UseVisualStyleBackColor = true;
            this.redoButton.Click += new System.EventHandler(this.redoButton_Click);
            // 
            // cutButton
            // 
            this.cutButton.Enabled = false;
            this.cutButton.Location = new System.Drawing.Point(424, 4);
            this.cutButton.Name = "cutButton";
            this.cutButton.Size = new System.Drawing.Size(78, 26);
            this.cutButton.TabIndex = 5;
            this.cutButton.Text = "Вырезать";
            this.toolTip1.SetToolTip(this.cutButton, "Вырезать (Ctrl+X)");
            this.cutButton.UseVisualStyleBackColor = true;
            this.cutButton.Click += new System.EventHandler(this.cutMenu_Click);
            // 
            // copyButton
            // 
            this.copyButton.Enabled = false;
            this.copyButton.Location = new System.Drawing.Point(504, 4);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(78, 26);
            this.copyButton.TabIndex = 6;
            this.copyButton.Text = "Копировать";
            this.toolTip1.SetToolTip(this.copyButton, "Копировать (Ctrl+C)");
            this.copyButton.UseVisualStyleBackColor = true;
            this.copyButton.Click += new System.EventHandler(this.copyMenu_Click);
            // 
            // pasteButton
            // 
            this.pasteButton.Enabled = false;
            this.pasteButton.Location = new System.Drawing.Point(584, 4);
            this.pasteButton.Name = "pasteButton";
            this.pasteButton.Size = new System.Drawing.Size(78, 26);
            this.pasteButton.TabIndex = 7;
            this.pasteButton.Text = "Вставить";
            this.toolTip1.SetToolTip(this.pasteButton, "Вставить (Ctrl+V)");
            this.pasteButton.UseVisualStyleBackColor = true;
            this.pasteButton.Click += new System.EventHandler(this.pasteMenu_Click);
            // 
            // searchBox
            // 
            // 
            // 
            // 
            this.searchBox.CustomButton.Name = "";
            this.searchBox.CustomButton.TabIndex = 1;
            this.searchBox.CustomButton.Text = ">";
            this.searchBox.CustomButton.UseSelectable = true;
            this.searchBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.searchBox.Location = new System.Drawing.Point(744, 7);
            this.searchBox.MaxLength = 32767;
            this.searchBox.Name = "searchBox";
            this.searchBox.ShowButton = true;
            this.searchBox.Size = new System.Drawing.Size(250, 20);
            this.searchBox.TabIndex = 8;
            this.toolTip1.SetToolTip(this.searchBox, "Поиск по номеру и имени (Ctrl+F)");
            this.searchBox.UseSelectable = true;
            this.searchBox.WaterMark = "Поиск";
            this.searchBox.ButtonClick += new System.EventHandler(this.searchBox_ButtonClick);
            this.searchBox.TextChanged += new System.EventHandler(this.searchBox_TextChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 58);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.mainList);
            this.splitContainer1.Panel1.Controls.Add(this.panel3);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel1_Paint);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.richTextBox1);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 610);
            this.splitContainer1.SplitterDistance = 466;
            this.splitContainer1.SplitterWidth = 4;
            this.splitContainer1.TabIndex = 2;
            // 
            // mainList
            // 
            this.mainList.AllowDrop = true;
            this.mainList.CheckBoxes = true;
            this.mainList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.mainList.ContextMenuStrip = this.listMenu;
            this.mainList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainList.FullRowSelect = true;
            this.mainList.GridLines = true;
            this.mainList.HideSelection = false;
            this.mainList.Location = new System.Drawing.Point(0, 34);
            this.mainList.Name = "mainList";
            this.mainList.OwnerDraw = true;
            this.mainList.Size = new System.Drawing.Size(466, 576);
            this.mainList.TabIndex = 1;
            this.mainList.UseCompatibleStateImageBehavior = false;
            this.mainList.View = System.Windows.Forms.View.Details;
            this.mainList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.mainList_ColumnClick);
            this.mainList.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.mainList_DrawColumnHeader);
            this.mainList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.mainList_DrawItem);
            this.mainList.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.mainList_DrawSubItem);
            this.mainList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.mainList_ItemChecked);
            this.mainList.SelectedIndexChanged += new System.EventHandler(this.mainList_SelectedIndexChanged);
            this.mainList.DragDrop += new System.Windows.Forms.DragEventHandler(this.mainList_DragDrop);
            this.mainList.DragEnter += new System.Windows.Forms.DragEventHandler(this.mainList_DragEnter);
            this.mainList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mainList_KeyPress);
            this.mainList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mainList_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Номер";
            this.columnHeader1.Width = 160;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Имя";
            this.columnHeader2.Width = 200;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Добавлен";
            this.columnHeader3.Width = 80;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.clearAllButton);
            this.panel3.Controls.Add(this.deleteButton);
            this.panel3.Controls.Add(this.changeItemButton);
            this.panel3.Controls.Add(this.addItemButton);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(466, 34);
            this.panel3.TabIndex = 0;
            // 
            // addItemButton
            // 
            this.addItemButton.Location = new System.Drawing.Point(4, 4);
            this.addItemButton.Name = "addItemButton";
            this.addItemButton.Size = new System.Drawing.Size(84, 26);
            this.addItemButton.TabIndex = 0;
            this.addItemButton.Text = "Добавить";
            this.toolTip1.SetToolTip(this.addItemButton, "Добавить запись (F12)");
            this.addItemButton.UseVisualStyleBackColor = true;
            this.addItemButton.Click += new System.EventHandler(this.addItemButton_Click);
            // 
            // changeItemButton
            // 
            this.changeItemButton.Enabled = false;
            this.changeItemButton.Location = new System.Drawing.Point(90, 4);
            this.changeItemButton.Name = "changeItemButton";
            this.changeItemButton.Size = new System.Drawing.Size(84, 26);
            this.changeItemButton.TabIndex = 1;
            this.changeItemButton.Text = "Изменить";
            this.toolTip1.SetToolTip(this.changeItemButton, "Редактировать запись (Enter)");
            this.changeItemButton.UseVisualStyleBackColor = true;
            this.changeItemButton.Click += new System.EventHandler(this.changeItemButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Enabled = false;
            this.deleteButton.Location = new System.Drawing.Point(176, 4);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(84, 26);
            this.deleteButton.TabIndex = 2;
            this.deleteButton.Text = "Удалить";
            this.toolTip1.SetToolTip(this.deleteButton, "Удалить выделенные номера");
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            this.deleteButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.deleteButton_MouseDown);
            // 
            // clearAllButton
            // 
            this.clearAllButton.Enabled = false;
            this.clearAllButton.Location = new System.Drawing.Point(262, 4);
            this.clearAllButton.Name = "clearAllButton";
            this.clearAllButton.Size = new System.Drawing.Size(84, 26);
            this.clearAllButton.TabIndex = 3;
            this.clearAllButton.Text = "Очистить";
            this.toolTip1.SetToolTip(this.clearAllButton, "Очистить список");
            this.clearAllButton.UseVisualStyleBackColor = true;
            this.clearAllButton.Click += new System.EventHandler(this.clearAllButton_Click);
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBox1.ContextMenuStrip = this.logContext;
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 266);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(530, 344);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.Text = "";
            this.richTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.richTextBox1_KeyPress);
            // 
            // logContext
            // 
            this.logContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.очиститьToolStripMenuItem1,
            this.скопироватьToolStripMenuItem});
            this.logContext.Name = "logContext";
            this.logContext.Size = new System.Drawing.Size(150, 48);
            // 
            // очиститьToolStripMenuItem1
            // 
            this.очиститьToolStripMenuItem1.Name = "очиститьToolStripMenuItem1";
            this.очиститьToolStripMenuItem1.Size = new System.Drawing.Size(149, 22);
            this.очиститьToolStripMenuItem1.Text = "Очистить";
            this.очиститьToolStripMenuItem1.Click += new System.EventHandler(this.очиститьToolStripMenuItem1_Click);
            // 
            // скопироватьToolStripMenuItem
            // 
            this.скопироватьToolStripMenuItem.Name = "скопироватьToolStripMenuItem";
            this.скопироватьToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.скопироватьToolStripMenuItem.Text = "Скопировать";
            this.скопироватьToolStripMenuItem.Click += new System.EventHandler(this.скопироватьToolStripMenuItem_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ussdGroup);
            this.panel2.Controls.Add(this.deviceSettingsGroup);
            this.panel2.Controls.Add(this.infoDeviceGroup);
            this.panel2.Controls.Add(this.relayButton);
            this.panel2.Controls.Add(this.cancelButton);
            this.panel2.Controls.Add(this.downloadButton);
            this.panel2.Controls.Add(this.uploadButton);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(530, 266);
            this.panel2.TabIndex = 0;
            // 
            // uploadButton
            // 
            this.uploadButton.Enabled = false;
            this.uploadButton.Location = new System.Drawing.Point(4, 4);
            this.uploadButton.Name = "uploadButton";
            this.uploadButton.Size = new System.Drawing.Size(100, 26);
            this.uploadButton.TabIndex = 0;
            this.uploadButton.Text = "Прочитать";
            this.toolTip1.SetToolTip(this.uploadButton, "Прочитать номера из устройства");
            this.uploadButton.UseVisualStyleBackColor = true;
            this.uploadButton.Click += new System.EventHandler(this.uploadButton_Click);
            this.uploadButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.uploadButton_MouseDown);
            // 
            // downloadButton
            // 
            this.downloadButton.Enabled = false;
            this.downloadButton.Location = new System.Drawing.Point(106, 4);
            this.downloadButton.Name = "downloadButton";
            this.downloadButton.Size = new System.Drawing.Size(100, 26);
            this.downloadButton.TabIndex = 1;
            this.downloadButton.Text = "Записать";
            this.toolTip1.SetToolTip(this.downloadButton, "Записать список в устройство");
            this.downloadButton.UseVisualStyleBackColor = true;
            this.downloadButton.Click += new System.EventHandler(this.downloadButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(208, 4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 26);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Отмена";
            this.toolTip1.SetToolTip(this.cancelButton, "Отменить чтение или запись");
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // relayButton
            // 
            this.relayButton.Enabled = false;
            this.relayButton.Location = new System.Drawing.Point(310, 4);
            this.relayButton.Name = "relayButton";
            this.relayButton.Size = new System.Drawing.Size(130, 26);
            this.relayButton.TabIndex = 3;
            this.relayButton.Text = "Включить реле";
            this.relayButton.UseVisualStyleBackColor = true;
            this.relayButton.Click += new System.EventHandler(this.toggleLoadMenu_Click);
            // 
            // infoDeviceGroup
            // 
            this.infoDeviceGroup.Controls.Add(this.loadTimeLabel);
            this.infoDeviceGroup.Controls.Add(this.deviceModeLabel);
            this.infoDeviceGroup.Controls.Add(this.netQualityLabel);
            this.infoDeviceGroup.Controls.Add(this.pnCountLabel);
            this.infoDeviceGroup.Controls.Add(this.operatorLabel);
            this.infoDeviceGroup.Controls.Add(this.fwLabel);
            this.infoDeviceGroup.Controls.Add(this.imeiLabel);
            this.infoDeviceGroup.Enabled = false;
            this.infoDeviceGroup.Location = new System.Drawing.Point(4, 34);
            this.infoDeviceGroup.Name = "infoDeviceGroup";
            this.infoDeviceGroup.Size = new System.Drawing.Size(252, 172);
            this.infoDeviceGroup.TabIndex = 4;
            this.infoDeviceGroup.TabStop = false;
            this.infoDeviceGroup.Text = "Информация";
            this.infoDeviceGroup.MouseHover += new System.EventHandler(this.infoDeviceGroup_MouseHover);
            // 
            // imeiLabel
            // 
            this.imeiLabel.AutoSize = true;
            this.imeiLabel.Location = new System.Drawing.Point(8, 20);
            this.imeiLabel.Name = "imeiLabel";
            this.imeiLabel.Size = new System.Drawing.Size(38, 13);
            this.imeiLabel.TabIndex = 0;
            this.imeiLabel.Text = "IMEI: ";
            this.imeiLabel.MouseHover += new System.EventHandler(this.infoDeviceGroup_MouseHover);
            // 
            // fwLabel
            // 
            this.fwLabel.AutoSize = true;
            this.fwLabel.Location = new System.Drawing.Point(8, 41);
            this.fwLabel.Name = "fwLabel";
            this.fwLabel.Size = new System.Drawing.Size(67, 13);
            this.fwLabel.TabIndex = 1;
            this.fwLabel.Text = "Версия ПО: ";
            this.fwLabel.MouseHover += new System.EventHandler(this.infoDeviceGroup_MouseHover);
            // 
            // operatorLabel
            // 
            this.operatorLabel.AutoSize = true;
            this.operatorLabel.Location = new System.Drawing.Point(8, 62);
            this.operatorLabel.Name = "operatorLabel";
            this.operatorLabel.Size = new System.Drawing.Size(60, 13);
            this.operatorLabel.TabIndex = 2;
            this.operatorLabel.Text = "Оператор: ";
            this.operatorLabel.MouseHover += new System.EventHandler(this.infoDeviceGroup_MouseHover);
            // 
            // pnCountLabel
            // 
            this.pnCountLabel.AutoSize = true;
            this.pnCountLabel.Location = new System.Drawing.Point(8, 83);
            this.pnCountLabel.Name = "pnCountLabel";
            this.pnCountLabel.Size = new System.Drawing.Size(115, 13);
            this.pnCountLabel.TabIndex = 3;
            this.pnCountLabel.Text = "Количество номеров: ";
            this.pnCountLabel.MouseHover += new System.EventHandler(this.infoDeviceGroup_MouseHover);
            // 
            // netQualityLabel
            // 
            this.netQualityLabel.AutoSize = true;
            this.netQualityLabel.Location = new System.Drawing.Point(8, 104);
            this.netQualityLabel.Name = "netQualityLabel";
            this.netQualityLabel.Size = new System.Drawing.Size(35, 13);
            this.netQualityLabel.TabIndex = 4;
            this.netQualityLabel.Text = "Сеть: ";
            this.netQualityLabel.MouseHover += new System.EventHandler(this.infoDeviceGroup_MouseHover);
            // 
            // deviceModeLabel
            // 
            this.deviceModeLabel.AutoSize = true;
            this.deviceModeLabel.Location = new System.Drawing.Point(8, 125);
            this.deviceModeLabel.Name = "deviceModeLabel";
            this.deviceModeLabel.Size = new System.Drawing.Size(82, 13);
            this.deviceModeLabel.TabIndex = 5;
            this.deviceModeLabel.Text = "Режим работы: ";
            this.deviceModeLabel.MouseHover += new System.EventHandler(this.infoDeviceGroup_MouseHover);
            // 
            // loadTimeLabel
            // 
            this.loadTimeLabel.AutoSize = true;
            this.loadTimeLabel.Location = new System.Drawing.Point(8, 146);
            this.loadTimeLabel.Name = "loadTimeLabel";
            this.loadTimeLabel.Size = new System.Drawing.Size(92, 13);
            this.loadTimeLabel.TabIndex = 6;
            this.loadTimeLabel.Text = "Время нагрузки: ";
            this.loadTimeLabel.MouseHover += new System.EventHandler(this.infoDeviceGroup_MouseHover);
            // 
            // deviceSettingsGroup
            // 
            this.deviceSettingsGroup.Controls.Add(this.restoreSettingsButton);
            this.deviceSettingsGroup.Controls.Add(this.saveSettingsButton);
            this.deviceSettingsGroup.Controls.Add(this.loadTimeTB);
            this.deviceSettingsGroup.Controls.Add(this.label1);
            this.deviceSettingsGroup.Controls.Add(this.showPassButton);
            this.deviceSettingsGroup.Controls.Add(this.passwordTB);
            this.deviceSettingsGroup.Controls.Add(this.label6);
            this.deviceSettingsGroup.Controls.Add(this.modeSelector);
            this.deviceSettingsGroup.Controls.Add(this.label5);
            this.deviceSettingsGroup.Enabled = false;
            this.deviceSettingsGroup.Location = new System.Drawing.Point(262, 34);
            this.deviceSettingsGroup.Name = "deviceSettingsGroup";
            this.deviceSettingsGroup.Size = new System.Drawing.Size(262, 172);
            this.deviceSettingsGroup.TabIndex = 5;
            this.deviceSettingsGroup.TabStop = false;
            this.deviceSettingsGroup.Text = "Настройки";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Режим работы:";
            // 
            // modeSelector
            // 
            this.modeSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modeSelector.FormattingEnabled = true;
            this.modeSelector.Items.AddRange(new object[] {
            "нормальный",
            "доступ",
            "открытые двери"});
            this.modeSelector.Location = new System.Drawing.Point(110, 21);
            this.modeSelector.Name = "modeSelector";
            this.modeSelector.Size = new System.Drawing.Size(144, 21);
            this.modeSelector.TabIndex = 1;
            this.modeSelector.SelectedIndexChanged += new System.EventHandler(this.modeSelector_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 56);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Пароль:";
            // 
            // passwordTB
            // 
            this.passwordTB.Location = new System.Drawing.Point(110, 52);
            this.passwordTB.Name = "passwordTB";
            this.passwordTB.PasswordChar = '*';
            this.passwordTB.Size = new System.Drawing.Size(66, 20);
            this.passwordTB.TabIndex = 3;
            this.toolTip1.SetToolTip(this.passwordTB, "Пароль устройства: 4 буквы или цифры");
            this.passwordTB.TextChanged += new System.EventHandler(this.passwordTB_TextChanged_1);
            this.passwordTB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.passwordTB_KeyDown_1);
            this.passwordTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.passwordTB_KeyPress_1);
            this.passwordTB.Validating += new System.ComponentModel.CancelEventHandler(this.passwordTB_Validating);
            // 
            // showPassButton
            // 
            this.showPassButton.Location = new System.Drawing.Point(180, 50);
            this.showPassButton.Name = "showPassButton";
            this.showPassButton.Size = new System.Drawing.Size(74, 24);
            this.showPassButton.TabIndex = 4;
            this.showPassButton.Text = "Показать";
            this.toolTip1.SetToolTip(this.showPassButton, "Пароль виден, пока кнопка нажата");
            this.showPassButton.UseVisualStyleBackColor = true;
            this.showPassButton.Click += new System.EventHandler(this.showPassButton_Click);
            this.showPassButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.showPassButton_MouseDown);
            this.showPassButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.showPassButton_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 87);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Время нагрузки:";
            // 
            // loadTimeTB
            // 
            this.loadTimeTB.Location = new System.Drawing.Point(110, 83);
            this.loadTimeTB.Mask = "00.00:00:00";
            this.loadTimeTB.Name = "loadTimeTB";
            this.loadTimeTB.Size = new System.Drawing.Size(80, 20);
            this.loadTimeTB.TabIndex = 6;
            this.toolTip1.SetToolTip(this.loadTimeTB, "Дни, часы:минуты:секунды");
            this.loadTimeTB.TextChanged += new System.EventHandler(this.loadTimeTB_TextChanged);
            this.loadTimeTB.Validated += new System.EventHandler(this.loadTimeTB_Validated);
            // 
            // saveSettingsButton
            // 
            this.saveSettingsButton.Enabled = false;
            this.saveSettingsButton.Location = new System.Drawing.Point(8, 134);
            this.saveSettingsButton.Name = "saveSettingsButton";
            this.saveSettingsButton.Size = new System.Drawing.Size(120, 26);
            this.saveSettingsButton.TabIndex = 7;
            this.saveSettingsButton.Text = "Сохранить";
            this.toolTip1.SetToolTip(this.saveSettingsButton, "Записать настройки в устройство");
            this.saveSettingsButton.UseVisualStyleBackColor = true;
            this.saveSettingsButton.Click += new System.EventHandler(this.saveSettingsButton_Click);
            // 
            // restoreSettingsButton
            // 
            this.restoreSettingsButton.Location = new System.Drawing.Point(134, 134);
            this.restoreSettingsButton.Name = "restoreSettingsButton";
            this.restoreSettingsButton.Size = new System.Drawing.Size(120, 26);
            this.restoreSettingsButton.TabIndex = 8;
            this.restoreSettingsButton.Text = "По умолчанию";
            this.toolTip1.SetToolTip(this.restoreSettingsButton, "Заполнить заводскими настройками");
            this.restoreSettingsButton.UseVisualStyleBackColor = true;
            this.restoreSettingsButton.Click += new System.EventHandler(this.restoreSettingsButton_Click);
            // 
            // ussdGroup
            // 
            this.ussdGroup.Controls.Add(this.sendUSSDbutton);
            this.ussdGroup.Controls.Add(this.ussdTB);
            this.ussdGroup.Enabled = false;
            this.ussdGroup.Location = new System.Drawing.Point(4, 210);
            this.ussdGroup.Name = "ussdGroup";
            this.ussdGroup.Size = new System.Drawing.Size(520, 52);
            this.ussdGroup.TabIndex = 6;
            this.ussdGroup.TabStop = false;
            this.ussdGroup.Text = "USSD-запрос";
            // 
            // ussdTB
            // 
            this.ussdTB.Location = new System.Drawing.Point(8, 21);
            this.ussdTB.Name = "ussdTB";
            this.ussdTB.Size = new System.Drawing.Size(380, 20);
            this.ussdTB.TabIndex = 0;
            this.ussdTB.TextChanged += new System.EventHandler(this.ussdTB_TextChanged);
            this.ussdTB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ussdTB_KeyDown);
            this.ussdTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ussdTB_KeyPress);
            // 
            // sendUSSDbutton
            // 
            this.sendUSSDbutton.Enabled = false;
            this.sendUSSDbutton.Location = new System.Drawing.Point(394, 18);
            this.sendUSSDbutton.Name = "sendUSSDbutton";
            this.sendUSSDbutton.Size = new System.Drawing.Size(118, 26);
            this.sendUSSDbutton.TabIndex = 1;
            this.sendUSSDbutton.Text = "Отправить";
            this.sendUSSDbutton.UseVisualStyleBackColor = true;
            this.sendUSSDbutton.Click += new System.EventHandler(this.sendUSSDbutton_Click);
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 668);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(1000, 10);
            this.progressBar.TabIndex = 3;
            // 
            // actionTimer
            // 
            this.actionTimer.Tick += new System.EventHandler(this.actionTimer_Tick);
            // 
            // refreshMenuTimer
            // 
            this.refreshMenuTimer.Enabled = true;
            this.refreshMenuTimer.Interval = 500;
            this.refreshMenuTimer.Tick += new System.EventHandler(this.refreshMenuTimer_Tick);
            // 
            // authTimer
            // 
            this.authTimer.Tick += new System.EventHandler(this.authTimer_Tick);
            // 
            // reconnectTimer
            // 
            this.reconnectTimer.Interval = 500;
            this.reconnectTimer.Tick += new System.EventHandler(this.reconnectTimer_Tick);
            // 
            // reAuthTimer
            // 
            this.reAuthTimer.Interval = 500;
            this.reAuthTimer.Tick += new System.EventHandler(this.reAuthTimer_Tick);
            // 
            // threadTimer
            // 
            this.threadTimer.Interval = 3000;
            this.threadTimer.Tick += new System.EventHandler(this.threadTimer_Tick);
            // 
            // refreshInfoTimer
            // 
            this.refreshInfoTimer.Interval = 1000;
            this.refreshInfoTimer.Tick += new System.EventHandler(this.refreshInfoTimer_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MelleLor";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.Deactivate += new System.EventHandler(this.Form1_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.Enter += new System.EventHandler(this.Form1_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.Leave += new System.EventHandler(this.Form1_Leave);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.listMenu.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.logContext.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.infoDeviceGroup.ResumeLayout(false);
            this.infoDeviceGroup.PerformLayout();
            this.deviceSettingsGroup.ResumeLayout(false);
            this.deviceSettingsGroup.PerformLayout();
            this.ussdGroup.ResumeLayout(false);
            this.ussdGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
