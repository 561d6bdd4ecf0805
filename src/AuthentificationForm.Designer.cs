namespace MelleLor
{
    partial class AuthentificationForm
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
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.passwordTB = new MetroFramework.Controls.MetroTextBox();
            this.okButton = new MetroFramework.Controls.MetroButton();
            this.cancelButton = new MetroFramework.Controls.MetroButton();
            this.tmr = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.Location = new System.Drawing.Point(23, 60);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(170, 19);
            this.metroLabel1.TabIndex = 0;
            this.metroLabel1.Text = "Пароль устройства:";
            // 
            // passwordTB
            // 
            // 
            // 
            // 
            this.passwordTB.CustomButton.Image = null;
            this.passwordTB.CustomButton.Location = new System.Drawing.Point(230, 1);
            this.passwordTB.CustomButton.Name = "";
            this.passwordTB.CustomButton.Size = new System.Drawing.Size(33, 33);
            this.passwordTB.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.passwordTB.CustomButton.TabIndex = 1;
            this.passwordTB.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.passwordTB.CustomButton.UseSelectable = true;
            this.passwordTB.CustomButton.Visible = false;
            this.passwordTB.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.passwordTB.Lines = new string[0];
            this.passwordTB.Location = new System.Drawing.Point(23, 82);
            this.passwordTB.MaxLength = 4;
            this.passwordTB.Name = "passwordTB";
            this.passwordTB.PasswordChar = '●';
            this.passwordTB.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.passwordTB.SelectedText = "";
            this.passwordTB.SelectionLength = 0;
            this.passwordTB.SelectionStart = 0;
            this.passwordTB.ShortcutsEnabled = true;
            this.passwordTB.Size = new System.Drawing.Size(264, 35);
            this.passwordTB.TabIndex = 1;
            this.passwordTB.UseSelectable = true;
            this.passwordTB.WaterMark = "4 символа";
            this.passwordTB.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.passwordTB.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.passwordTB.TextChanged += new System.EventHandler(this.passwordTB_TextChanged);
            this.passwordTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.passwordTB_KeyPress);
            // 
            // okButton
            // 
            this.okButton.Enabled = false;
            this.okButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.okButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.okButton.Location = new System.Drawing.Point(23, 131);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(125, 30);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "Войти";
            this.okButton.UseSelectable = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.cancelButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.cancelButton.Location = new System.Drawing.Point(162, 131);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(125, 30);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.UseSelectable = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // tmr
            // 
            this.tmr.Interval = 3000;
            this.tmr.Tick += new System.EventHandler(this.tmr_Tick);
            // 
            // AuthentificationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(311, 175);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.passwordTB);
            this.Controls.Add(this.metroLabel1);
            this.Name = "AuthentificationForm";
            this.Resizable = false;
            this.Text = "Авторизация";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AuthentificationForm_FormClosing);
            this.Shown += new System.EventHandler(this.AuthentificationForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroTextBox passwordTB;
        private MetroFramework.Controls.MetroButton okButton;
        private MetroFramework.Controls.MetroButton cancelButton;
        public System.Windows.Forms.Timer tmr;
    }
}
