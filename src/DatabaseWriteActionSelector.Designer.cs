namespace MelleLor
{
    partial class DatabaseWriteActionSelector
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
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.rewriteButton = new MetroFramework.Controls.MetroButton();
            this.appendButton = new MetroFramework.Controls.MetroButton();
            this.cancelButton = new MetroFramework.Controls.MetroButton();
            this.SuspendLayout();
            // 
            // metroLabel1
            // 
            this.metroLabel1.Location = new System.Drawing.Point(23, 60);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(394, 80);
            this.metroLabel1.TabIndex = 0;
            this.metroLabel1.Text = "Перезаписать - память номеров устройства будет очищена и в нее будет записан весь список.\r\n\r\nДобавить - номера из списка будут добавлены к уже записанным в устройство.";
            // 
            // rewriteButton
            // 
            this.rewriteButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.rewriteButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.rewriteButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.rewriteButton.Location = new System.Drawing.Point(23, 150);
            this.rewriteButton.Name = "rewriteButton";
            this.rewriteButton.Size = new System.Drawing.Size(125, 30);
            this.rewriteButton.TabIndex = 1;
            this.rewriteButton.Text = "Перезаписать";
            this.rewriteButton.UseSelectable = true;
            this.rewriteButton.Click += new System.EventHandler(this.rewriteButton_Click);
            // 
            // appendButton
            // 
            this.appendButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.appendButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.appendButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.appendButton.Location = new System.Drawing.Point(157, 150);
            this.appendButton.Name = "appendButton";
            this.appendButton.Size = new System.Drawing.Size(125, 30);
            this.appendButton.TabIndex = 2;
            this.appendButton.Text = "Добавить";
            this.appendButton.UseSelectable = true;
            this.appendButton.Click += new System.EventHandler(this.appendButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.cancelButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.cancelButton.Location = new System.Drawing.Point(292, 150);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(125, 30);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.UseSelectable = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // DatabaseWriteActionSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(440, 195);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.appendButton);
            this.Controls.Add(this.rewriteButton);
            this.Controls.Add(this.metroLabel1);
            this.Name = "DatabaseWriteActionSelector";
            this.Resizable = false;
            this.Text = "Запись номеров в устройство";
            this.ResumeLayout(false);

        }

        #endregion

        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroButton rewriteButton;
        private MetroFramework.Controls.MetroButton appendButton;
        private MetroFramework.Controls.MetroButton cancelButton;
    }
}
