namespace MelleLor
{
    partial class SendSMSForm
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
            this.components = new System.ComponentModel.Container();
            this.pnEdit = new MetroFramework.Controls.MetroTextBox();
            this.sendButton = new MetroFramework.Controls.MetroButton();
            this.cancelButton = new MetroFramework.Controls.MetroButton();
            this.smsBox = new MetroFramework.Controls.MetroTextBox();
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
            this.toolTip1 = new MetroFramework.Components.MetroToolTip();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pnEdit
            // 
            // 
            // 
            // 
            this.pnEdit.CustomButton.Image = null;
            this.pnEdit.CustomButton.Location = new System.Drawing.Point(230, 1);
            this.pnEdit.CustomButton.Name = "";
            this.pnEdit.CustomButton.Size = new System.Drawing.Size(33, 33);
            this.pnEdit.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.pnEdit.CustomButton.TabIndex = 1;
            this.pnEdit.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.pnEdit.CustomButton.UseSelectable = true;
            this.pnEdit.CustomButton.Visible = false;
            this.pnEdit.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.pnEdit.Lines = new string[0];
            this.pnEdit.Location = new System.Drawing.Point(23, 78);
            this.pnEdit.MaxLength = 32767;
            this.pnEdit.Multiline = true;
            this.pnEdit.Name = "pnEdit";
            this.pnEdit.PasswordChar = '\0';
            this.pnEdit.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.pnEdit.SelectedText = "";
            this.pnEdit.SelectionLength = 0;
            this.pnEdit.SelectionStart = 0;
            this.pnEdit.ShortcutsEnabled = true;
            this.pnEdit.Size = new System.Drawing.Size(264, 35);
            this.pnEdit.TabIndex = 8;
            this.pnEdit.UseSelectable = true;
            this.pnEdit.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.pnEdit.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.pnEdit.TextChanged += new System.EventHandler(this.pnEdit_TextChanged);
            this.pnEdit.Enter += new System.EventHandler(this.pnEdit_Enter);
            this.pnEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pnEdit_KeyPress);
            // 
            // sendButton
            // 
            this.sendButton.Enabled = false;
            this.sendButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.sendButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.sendButton.Location = new System.Drawing.Point(24, 274);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(125, 30);
            this.sendButton.TabIndex = 5;
            this.sendButton.Text = "Отправить";
            this.sendButton.UseSelectable = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.cancelButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.cancelButton.Location = new System.Drawing.Point(162, 274);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(125, 30);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Закрыть";
            this.cancelButton.UseSelectable = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // smsBox
            // 
            // 
            // 
            // 
            this.smsBox.CustomButton.Image = null;
            this.smsBox.CustomButton.Location = new System.Drawing.Point(140, 1);
            this.smsBox.CustomButton.Name = "";
            this.smsBox.CustomButton.Size = new System.Drawing.Size(123, 123);
            this.smsBox.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.smsBox.CustomButton.TabIndex = 1;
            this.smsBox.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.smsBox.CustomButton.UseSelectable = true;
            this.smsBox.CustomButton.Visible = false;
            this.smsBox.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.smsBox.Lines = new string[0];
            this.smsBox.Location = new System.Drawing.Point(23, 143);
            this.smsBox.MaxLength = 160;
            this.smsBox.Multiline = true;
            this.smsBox.Name = "smsBox";
            this.smsBox.PasswordChar = '\0';
            this.smsBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.smsBox.SelectedText = "";
            this.smsBox.SelectionLength = 0;
            this.smsBox.SelectionStart = 0;
            this.smsBox.ShortcutsEnabled = true;
            this.smsBox.Size = new System.Drawing.Size(264, 125);
            this.smsBox.TabIndex = 9;
            this.smsBox.UseSelectable = true;
            this.smsBox.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.smsBox.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.smsBox.TextChanged += new System.EventHandler(this.smsBox_TextChanged);
            this.smsBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.smsBox_KeyPress);
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.Location = new System.Drawing.Point(23, 56);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(115, 19);
            this.metroLabel1.TabIndex = 10;
            this.metroLabel1.Text = "Номер телефона:";
            // 
            // metroLabel2
            // 
            this.metroLabel2.AutoSize = true;
            this.metroLabel2.Location = new System.Drawing.Point(23, 121);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(73, 19);
            this.metroLabel2.TabIndex = 11;
            this.metroLabel2.Text = "Текст SMS:";
            // 
            // toolTip1
            // 
            this.toolTip1.Style = MetroFramework.MetroColorStyle.Blue;
            this.toolTip1.StyleManager = null;
            this.toolTip1.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // SendSMSForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(311, 316);
            this.ControlBox = false;
            this.Controls.Add(this.metroLabel2);
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.smsBox);
            this.Controls.Add(this.pnEdit);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.cancelButton);
            this.Name = "SendSMSForm";
            this.Resizable = false;
            this.Text = "Отправка SMS";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SendSMSForm_FormClosing);
            this.Load += new System.EventHandler(this.SendSMSForm_Load);
            this.Shown += new System.EventHandler(this.SendSMSForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private MetroFramework.Controls.MetroTextBox pnEdit;
        private MetroFramework.Controls.MetroButton sendButton;
        private MetroFramework.Controls.MetroButton cancelButton;
        private MetroFramework.Controls.MetroTextBox smsBox;
        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroLabel metroLabel2;
        private MetroFramework.Components.MetroToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;
    }
}
