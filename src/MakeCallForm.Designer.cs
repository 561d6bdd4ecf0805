namespace MelleLor
{
    partial class MakeCallForm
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
            this.callButton = new MetroFramework.Controls.MetroButton();
            this.rejectButton = new MetroFramework.Controls.MetroButton();
            this.cancelButton = new MetroFramework.Controls.MetroButton();
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.toolTip1 = new MetroFramework.Components.MetroToolTip();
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
            this.pnEdit.MaxLength = 32;
            this.pnEdit.Name = "pnEdit";
            this.pnEdit.PasswordChar = '\0';
            this.pnEdit.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.pnEdit.SelectedText = "";
            this.pnEdit.SelectionLength = 0;
            this.pnEdit.SelectionStart = 0;
            this.pnEdit.ShortcutsEnabled = true;
            this.pnEdit.Size = new System.Drawing.Size(264, 35);
            this.pnEdit.TabIndex = 1;
            this.pnEdit.UseSelectable = true;
            this.pnEdit.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.pnEdit.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.pnEdit.TextChanged += new System.EventHandler(this.pnEdit_TextChanged);
            this.pnEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pnEdit_KeyPress);
            // 
            // callButton
            // 
            this.callButton.Enabled = false;
            this.callButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.callButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.callButton.Location = new System.Drawing.Point(23, 127);
            this.callButton.Name = "callButton";
            this.callButton.Size = new System.Drawing.Size(125, 30);
            this.callButton.TabIndex = 2;
            this.callButton.Text = "Позвонить";
            this.callButton.UseSelectable = true;
            this.callButton.Click += new System.EventHandler(this.callButton_Click);
            // 
            // rejectButton
            // 
            this.rejectButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.rejectButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.rejectButton.Location = new System.Drawing.Point(162, 127);
            this.rejectButton.Name = "rejectButton";
            this.rejectButton.Size = new System.Drawing.Size(125, 30);
            this.rejectButton.TabIndex = 3;
            this.rejectButton.Text = "Сбросить";
            this.rejectButton.UseSelectable = true;
            this.rejectButton.Click += new System.EventHandler(this.rejectButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.cancelButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.cancelButton.Location = new System.Drawing.Point(162, 169);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(125, 30);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Закрыть";
            this.cancelButton.UseSelectable = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.Location = new System.Drawing.Point(23, 56);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(115, 19);
            this.metroLabel1.TabIndex = 0;
            this.metroLabel1.Text = "Номер телефона:";
            // 
            // toolTip1
            // 
            this.toolTip1.Style = MetroFramework.MetroColorStyle.Blue;
            this.toolTip1.StyleManager = null;
            this.toolTip1.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // MakeCallForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(311, 213);
            this.ControlBox = false;
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.pnEdit);
            this.Controls.Add(this.callButton);
            this.Controls.Add(this.rejectButton);
            this.Controls.Add(this.cancelButton);
            this.Name = "MakeCallForm";
            this.Resizable = false;
            this.Text = "Исходящий вызов";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MakeCallForm_FormClosing);
            this.Shown += new System.EventHandler(this.MakeCallForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private MetroFramework.Controls.MetroTextBox pnEdit;
        private MetroFramework.Controls.MetroButton callButton;
        private MetroFramework.Controls.MetroButton rejectButton;
        private MetroFramework.Controls.MetroButton cancelButton;
        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Components.MetroToolTip toolTip1;
    }
}
