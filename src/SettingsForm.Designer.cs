namespace MelleLor
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
            this.addButton = new MetroFramework.Controls.MetroButton();
            this.metroButton3 = new MetroFramework.Controls.MetroButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.syncToggle = new MetroFramework.Controls.MetroToggle();
            this.removeButton = new MetroFramework.Controls.MetroButton();
            this.addThisButton = new MetroFramework.Controls.MetroButton();
            this.nyListView1 = new MelleLor.NYListView();
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.metroButton1 = new MetroFramework.Controls.MetroButton();
            this.toolTip1 = new MetroFramework.Components.MetroToolTip();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.SuspendLayout();
            // 
            // metroLabel2
            // 
            this.metroLabel2.AutoSize = true;
            this.metroLabel2.Location = new System.Drawing.Point(23, 85);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(154, 19);
            this.metroLabel2.TabIndex = 2;
            this.metroLabel2.Text = "Файлы синхронизации:";
            // 
            // addButton
            // 
            this.addButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.addButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.addButton.Location = new System.Drawing.Point(26, 296);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(87, 26);
            this.addButton.TabIndex = 4;
            this.addButton.Text = "Добавить";
            this.addButton.UseSelectable = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // metroButton3
            // 
            this.metroButton3.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.metroButton3.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.metroButton3.FontWeight = MetroFramework.MetroButtonWeight.Regular;
            this.metroButton3.Location = new System.Drawing.Point(226, 328);
            this.metroButton3.Name = "metroButton3";
            this.metroButton3.Size = new System.Drawing.Size(181, 24);
            this.metroButton3.TabIndex = 6;
            this.metroButton3.Text = "OK";
            this.metroButton3.UseSelectable = true;
            this.metroButton3.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Файлы Excel|*.xlsx|Текстовый документ|*.txt";
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.Location = new System.Drawing.Point(23, 60);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(247, 19);
            this.metroLabel1.TabIndex = 1;
            this.metroLabel1.Text = "Синхронизировать при подключении:";
            this.metroLabel1.Click += new System.EventHandler(this.metroLabel1_Click);
            // 
            // syncToggle
            // 
            this.syncToggle.AutoSize = true;
            this.syncToggle.Checked = true;
            this.syncToggle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.syncToggle.Location = new System.Drawing.Point(285, 62);
            this.syncToggle.Name = "syncToggle";
            this.syncToggle.Size = new System.Drawing.Size(80, 17);
            this.syncToggle.TabIndex = 1;
            this.syncToggle.Text = "On";
            this.syncToggle.UseSelectable = true;
            this.syncToggle.CheckedChanged += new System.EventHandler(this.syncToggle_CheckedChanged);
            // 
            // removeButton
            // 
            this.removeButton.Enabled = false;
            this.removeButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.removeButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.removeButton.Location = new System.Drawing.Point(289, 296);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(118, 26);
            this.removeButton.TabIndex = 10;
            this.removeButton.Text = "Удалить";
            this.removeButton.UseSelectable = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // addThisButton
            // 
            this.addThisButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.addThisButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.addThisButton.Location = new System.Drawing.Point(119, 296);
            this.addThisButton.Name = "addThisButton";
            this.addThisButton.Size = new System.Drawing.Size(164, 26);
            this.addThisButton.TabIndex = 11;
            this.addThisButton.Text = "Добавить подключенный";
            this.addThisButton.UseSelectable = true;
            this.addThisButton.Click += new System.EventHandler(this.addThisButton_Click);
            this.nyListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader3, this.columnHeader4 });
            this.nyListView1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nyListView1.FullRowSelect = true;
            this.nyListView1.GridLines = true;
            this.nyListView1.Location = new System.Drawing.Point(26, 107);
            this.nyListView1.MultiSelect = false;
            this.nyListView1.Name = "nyListView1";
            this.nyListView1.ShowItemToolTips = true;
            this.nyListView1.Size = new System.Drawing.Size(381, 183);
            this.nyListView1.TabIndex = 9;
            this.nyListView1.UseCompatibleStateImageBehavior = false;
            this.nyListView1.View = System.Windows.Forms.View.Details;
            this.nyListView1.SelectedIndexChanged += new System.EventHandler(this.nyListView1_SelectedIndexChanged);
            this.nyListView1.DoubleClick += new System.EventHandler(this.nyListView1_DoubleClick);
            this.nyListView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.nyListView1_MouseMove);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "IMEI";
            this.columnHeader3.Width = 145;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Файл";
            this.columnHeader4.Width = 220;
            // 
            // metroButton1
            // 
            this.metroButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.metroButton1.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.metroButton1.FontWeight = MetroFramework.MetroButtonWeight.Regular;
            this.metroButton1.Location = new System.Drawing.Point(26, 328);
            this.metroButton1.Name = "metroButton1";
            this.metroButton1.Size = new System.Drawing.Size(181, 24);
            this.metroButton1.TabIndex = 12;
            this.metroButton1.Text = "Отмена";
            this.metroButton1.UseSelectable = true;
            // 
            // toolTip1
            // 
            this.toolTip1.Style = MetroFramework.MetroColorStyle.Blue;
            this.toolTip1.StyleManager = null;
            this.toolTip1.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "IMEI";
            this.columnHeader1.Width = 165;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Файл";
            this.columnHeader2.Width = 165;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = MetroFramework.Forms.MetroFormBorderStyle.FixedSingle;
            this.ClientSize = new System.Drawing.Size(434, 367);
            this.ControlBox = false;
            this.Controls.Add(this.metroButton1);
            this.Controls.Add(this.addThisButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.metroButton3);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.metroLabel2);
            this.Controls.Add(this.syncToggle);
            this.Controls.Add(this.nyListView1);
            this.KeyPreview = true;
            this.Name = "SettingsForm";
            this.Resizable = false;
            this.Text = "Настройки";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SettingsForm_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MetroFramework.Controls.MetroLabel metroLabel2;
        private MetroFramework.Controls.MetroButton addButton;
        private MetroFramework.Controls.MetroButton metroButton3;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroToggle syncToggle;
        private MetroFramework.Controls.MetroButton removeButton;
        private MetroFramework.Controls.MetroButton addThisButton;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private NYListView nyListView1;
        private MetroFramework.Controls.MetroButton metroButton1;
        private MetroFramework.Components.MetroToolTip toolTip1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
    }
}
