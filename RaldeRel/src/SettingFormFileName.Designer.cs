namespace RaldeRel
{
    partial class SettingFormFileName
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblddlForms = new System.Windows.Forms.Label();
            this.ddlFormsSetting = new System.Windows.Forms.ComboBox();
            this.lblFields = new System.Windows.Forms.Label();
            this.ddlFields = new System.Windows.Forms.ComboBox();
            this.btnAddField = new System.Windows.Forms.Button();
            this.tbxfileName = new System.Windows.Forms.TextBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.bntSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblddlForms
            // 
            this.lblddlForms.AutoSize = true;
            this.lblddlForms.Location = new System.Drawing.Point(12, 38);
            this.lblddlForms.Name = "lblddlForms";
            this.lblddlForms.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblddlForms.Size = new System.Drawing.Size(139, 25);
            this.lblddlForms.TabIndex = 0;
            this.lblddlForms.Text = "Select Form :";
            // 
            // ddlFormsSetting
            // 
            this.ddlFormsSetting.FormattingEnabled = true;
            this.ddlFormsSetting.Location = new System.Drawing.Point(254, 35);
            this.ddlFormsSetting.Name = "ddlFormsSetting";
            this.ddlFormsSetting.Size = new System.Drawing.Size(652, 33);
            this.ddlFormsSetting.TabIndex = 1;
            this.ddlFormsSetting.SelectedValueChanged += new System.EventHandler(this.ddlFormsSetting_SelectedValueChanged);
            // 
            // lblFields
            // 
            this.lblFields.AutoSize = true;
            this.lblFields.Location = new System.Drawing.Point(12, 90);
            this.lblFields.Name = "lblFields";
            this.lblFields.Size = new System.Drawing.Size(82, 25);
            this.lblFields.TabIndex = 2;
            this.lblFields.Text = "Fields :";
            this.lblFields.Click += new System.EventHandler(this.lblFields_Click);
            // 
            // ddlFields
            // 
            this.ddlFields.FormattingEnabled = true;
            this.ddlFields.Location = new System.Drawing.Point(251, 87);
            this.ddlFields.Name = "ddlFields";
            this.ddlFields.Size = new System.Drawing.Size(655, 33);
            this.ddlFields.TabIndex = 3;
            // 
            // btnAddField
            // 
            this.btnAddField.Location = new System.Drawing.Point(923, 35);
            this.btnAddField.Name = "btnAddField";
            this.btnAddField.Size = new System.Drawing.Size(230, 87);
            this.btnAddField.TabIndex = 4;
            this.btnAddField.Text = "Add to File Name";
            this.btnAddField.UseVisualStyleBackColor = true;
            this.btnAddField.Click += new System.EventHandler(this.btnAddField_Click);
            // 
            // tbxfileName
            // 
            this.tbxfileName.Location = new System.Drawing.Point(247, 155);
            this.tbxfileName.Name = "tbxfileName";
            this.tbxfileName.Size = new System.Drawing.Size(659, 31);
            this.tbxfileName.TabIndex = 5;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(12, 155);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(121, 25);
            this.lblFileName.TabIndex = 6;
            this.lblFileName.Text = "File Name :";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(963, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(189, 59);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // bntSave
            // 
            this.bntSave.Location = new System.Drawing.Point(750, 228);
            this.bntSave.Name = "bntSave";
            this.bntSave.Size = new System.Drawing.Size(189, 59);
            this.bntSave.TabIndex = 8;
            this.bntSave.Text = "Save";
            this.bntSave.UseVisualStyleBackColor = true;
            this.bntSave.Click += new System.EventHandler(this.bntSave_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(42, 227);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(189, 59);
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(917, 158);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 25);
            this.label1.TabIndex = 10;
            this.label1.Text = ".PDF";
            // 
            // SettingFormFileName
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1199, 327);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.bntSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.tbxfileName);
            this.Controls.Add(this.btnAddField);
            this.Controls.Add(this.ddlFields);
            this.Controls.Add(this.lblFields);
            this.Controls.Add(this.ddlFormsSetting);
            this.Controls.Add(this.lblddlForms);
            this.Name = "SettingFormFileName";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Setting File Name Form";
            this.Load += new System.EventHandler(this.SettingFormFileName_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblddlForms;
        private System.Windows.Forms.ComboBox ddlFormsSetting;
        private System.Windows.Forms.Label lblFields;
        private System.Windows.Forms.ComboBox ddlFields;
        private System.Windows.Forms.Button btnAddField;
        private System.Windows.Forms.TextBox tbxfileName;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button bntSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label label1;
    }
}
