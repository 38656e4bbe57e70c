namespace RaldeRel
{
    partial class LicenseNumber
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseNumber));
            this.lblLicenseNumber = new System.Windows.Forms.Label();
            this.tbxLicenseNumber = new System.Windows.Forms.TextBox();
            this.btnLicenseNumberClose = new System.Windows.Forms.Button();
            this.btnLicenseNumberSave = new System.Windows.Forms.Button();
            this.picvalid = new System.Windows.Forms.PictureBox();
            this.picnovalid = new System.Windows.Forms.PictureBox();
            this.lblSerialDisk = new System.Windows.Forms.Label();
            this.tbxSerialDiskNumber = new System.Windows.Forms.TextBox();
            this.btnRequestLicense = new System.Windows.Forms.Button();
            this.tbxStatus = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picvalid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picnovalid)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLicenseNumber
            // 
            this.lblLicenseNumber.AutoSize = true;
            this.lblLicenseNumber.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLicenseNumber.Location = new System.Drawing.Point(13, 46);
            this.lblLicenseNumber.Name = "lblLicenseNumber";
            this.lblLicenseNumber.Size = new System.Drawing.Size(93, 13);
            this.lblLicenseNumber.TabIndex = 0;
            this.lblLicenseNumber.Text = "License Number : ";
            this.lblLicenseNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxLicenseNumber
            // 
            this.tbxLicenseNumber.Location = new System.Drawing.Point(12, 62);
            this.tbxLicenseNumber.Name = "tbxLicenseNumber";
            this.tbxLicenseNumber.Size = new System.Drawing.Size(339, 20);
            this.tbxLicenseNumber.TabIndex = 1;
            // 
            // btnLicenseNumberClose
            // 
            this.btnLicenseNumberClose.Location = new System.Drawing.Point(278, 159);
            this.btnLicenseNumberClose.Name = "btnLicenseNumberClose";
            this.btnLicenseNumberClose.Size = new System.Drawing.Size(75, 23);
            this.btnLicenseNumberClose.TabIndex = 2;
            this.btnLicenseNumberClose.Text = "Close";
            this.btnLicenseNumberClose.UseVisualStyleBackColor = true;
            this.btnLicenseNumberClose.Click += new System.EventHandler(this.btnLicenseNumberClose_Click);
            // 
            // btnLicenseNumberSave
            // 
            this.btnLicenseNumberSave.Location = new System.Drawing.Point(197, 159);
            this.btnLicenseNumberSave.Name = "btnLicenseNumberSave";
            this.btnLicenseNumberSave.Size = new System.Drawing.Size(75, 23);
            this.btnLicenseNumberSave.TabIndex = 3;
            this.btnLicenseNumberSave.Text = "Validate";
            this.btnLicenseNumberSave.UseVisualStyleBackColor = true;
            this.btnLicenseNumberSave.Click += new System.EventHandler(this.btnLicenseNumberSave_Click);
            // 
            // picvalid
            // 
            this.picvalid.Image = ((System.Drawing.Image)(resources.GetObject("picvalid.Image")));
            this.picvalid.InitialImage = ((System.Drawing.Image)(resources.GetObject("picvalid.InitialImage")));
            this.picvalid.Location = new System.Drawing.Point(357, 62);
            this.picvalid.Name = "picvalid";
            this.picvalid.Size = new System.Drawing.Size(25, 25);
            this.picvalid.TabIndex = 4;
            this.picvalid.TabStop = false;
            this.picvalid.Visible = false;
            // 
            // picnovalid
            // 
            this.picnovalid.Image = ((System.Drawing.Image)(resources.GetObject("picnovalid.Image")));
            this.picnovalid.InitialImage = ((System.Drawing.Image)(resources.GetObject("picnovalid.InitialImage")));
            this.picnovalid.Location = new System.Drawing.Point(357, 62);
            this.picnovalid.Name = "picnovalid";
            this.picnovalid.Size = new System.Drawing.Size(25, 25);
            this.picnovalid.TabIndex = 5;
            this.picnovalid.TabStop = false;
            this.picnovalid.Visible = false;
            // 
            // lblSerialDisk
            // 
            this.lblSerialDisk.AutoSize = true;
            this.lblSerialDisk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSerialDisk.Location = new System.Drawing.Point(13, 6);
            this.lblSerialDisk.Name = "lblSerialDisk";
            this.lblSerialDisk.Size = new System.Drawing.Size(86, 13);
            this.lblSerialDisk.TabIndex = 6;
            this.lblSerialDisk.Text = "Serial Disk No. : ";
            this.lblSerialDisk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxSerialDiskNumber
            // 
            this.tbxSerialDiskNumber.Location = new System.Drawing.Point(12, 22);
            this.tbxSerialDiskNumber.Name = "tbxSerialDiskNumber";
            this.tbxSerialDiskNumber.ReadOnly = true;
            this.tbxSerialDiskNumber.Size = new System.Drawing.Size(339, 20);
            this.tbxSerialDiskNumber.TabIndex = 7;
            // 
            // btnRequestLicense
            // 
            this.btnRequestLicense.Location = new System.Drawing.Point(57, 159);
            this.btnRequestLicense.Name = "btnRequestLicense";
            this.btnRequestLicense.Size = new System.Drawing.Size(134, 23);
            this.btnRequestLicense.TabIndex = 8;
            this.btnRequestLicense.Text = "Request license";
            this.btnRequestLicense.UseVisualStyleBackColor = true;
            this.btnRequestLicense.Click += new System.EventHandler(this.btnRequestLicense_Click);
            // 
            // tbxStatus
            // 
            this.tbxStatus.Location = new System.Drawing.Point(12, 106);
            this.tbxStatus.Multiline = true;
            this.tbxStatus.Name = "tbxStatus";
            this.tbxStatus.ReadOnly = true;
            this.tbxStatus.Size = new System.Drawing.Size(338, 47);
            this.tbxStatus.TabIndex = 9;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStatus.Location = new System.Drawing.Point(13, 87);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(46, 13);
            this.lblStatus.TabIndex = 10;
            this.lblStatus.Text = "Status : ";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LicenseNumber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 205);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.tbxStatus);
            this.Controls.Add(this.btnRequestLicense);
            this.Controls.Add(this.tbxSerialDiskNumber);
            this.Controls.Add(this.lblSerialDisk);
            this.Controls.Add(this.picnovalid);
            this.Controls.Add(this.picvalid);
            this.Controls.Add(this.btnLicenseNumberSave);
            this.Controls.Add(this.btnLicenseNumberClose);
            this.Controls.Add(this.tbxLicenseNumber);
            this.Controls.Add(this.lblLicenseNumber);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseNumber";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "VT Desktop License Validation";
            ((System.ComponentModel.ISupportInitialize)(this.picvalid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picnovalid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblLicenseNumber;
        private System.Windows.Forms.TextBox tbxLicenseNumber;
        private System.Windows.Forms.Button btnLicenseNumberClose;
        private System.Windows.Forms.Button btnLicenseNumberSave;
        private System.Windows.Forms.PictureBox picvalid;
        private System.Windows.Forms.PictureBox picnovalid;
        private System.Windows.Forms.Label lblSerialDisk;
        private System.Windows.Forms.TextBox tbxSerialDiskNumber;
        private System.Windows.Forms.Button btnRequestLicense;
        private System.Windows.Forms.TextBox tbxStatus;
        private System.Windows.Forms.Label lblStatus;
    }
}
