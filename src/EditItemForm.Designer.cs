namespace MelleLor
{
    partial class EditItemForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditItemForm));
            this.pnEdit = new System.Windows.Forms.MaskedTextBox();
            this.nameEdit = new System.Windows.Forms.TextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
            this.cancelButton = new MetroFramework.Controls.MetroButton();
            this.okButton = new MetroFramework.Controls.MetroButton();
            this.SuspendLayout();
            // 
            // pnEdit
            // 
            this.pnEdit.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pnEdit.HidePromptOnLeave = true;
            this.pnEdit.Location = new System.Drawing.Point(82, 98);
            this.pnEdit.Mask = "#000000000000000";
            this.pnEdit.Name = "pnEdit";
            this.pnEdit.Size = new System.Drawing.Size(176, 29);
            this.pnEdit.TabIndex = 2;
            this.pnEdit.MaskInputRejected += new System.Windows.Forms.MaskInputRejectedEventHandler(this.pnEdit_MaskInputRejected);
            this.pnEdit.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnEdit_MouseClick);
            this.pnEdit.TextChanged += new System.EventHandler(this.pnEdit_TextChanged_1);
            this.pnEdit.Enter += new System.EventHandler(this.pnEdit_Enter);
            this.pnEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pnEdit_KeyDown);
            this.pnEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pnEdit_KeyPress);
            this.pnEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.pnEdit_KeyUp);
            // 
            // nameEdit
            // 
            this.nameEdit.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nameEdit.Location = new System.Drawing.Point(82, 63);
            this.nameEdit.Name = "nameEdit";
            this.nameEdit.Size = new System.Drawing.Size(176, 29);
            this.nameEdit.TabIndex = 1;
            this.nameEdit.Text = "qwqw";
            this.nameEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nameEdit_KeyPress);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.Location = new System.Drawing.Point(23, 103);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(53, 19);
            this.metroLabel1.TabIndex = 5;
            this.metroLabel1.Text = "Номер:";
            // 
            // metroLabel2
            // 
            this.metroLabel2.AutoSize = true;
            this.metroLabel2.Location = new System.Drawing.Point(23, 69);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(38, 19);
            this.metroLabel2.TabIndex = 6;
            this.metroLabel2.Text = "Имя:";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.cancelButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.cancelButton.Location = new System.Drawing.Point(28, 136);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(112, 28);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.UseSelectable = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            this.cancelButton.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pnEdit_KeyPress);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.okButton.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.okButton.Location = new System.Drawing.Point(146, 136);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(112, 28);
            this.okButton.TabIndex = 8;
            this.okButton.Text = "OK";
            this.okButton.UseSelectable = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.okButton.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pnEdit_KeyPress);
            // 
            // EditItemForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(285, 177);
            this.ControlBox = false;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.metroLabel2);
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.pnEdit);
            this.Controls.Add(this.nameEdit);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EditItemForm";
            this.Resizable = false;
            this.Text = "Редактировать запись";
            this.Load += new System.EventHandler(this.EditItemForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.MaskedTextBox pnEdit;
        public System.Windows.Forms.TextBox nameEdit;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolTip toolTip1;
        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroLabel metroLabel2;
        private MetroFramework.Controls.MetroButton cancelButton;
        private MetroFramework.Controls.MetroButton okButton;
    }
}
