namespace MailMigrationWizard
{
    partial class MainForm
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
            this.lblLicenseType = new System.Windows.Forms.Label();
            this.exportToPST = new ZenroTra.View.ExportToPST();
            this.SuspendLayout();
            // 
            // lblLicenseType
            // 
            this.lblLicenseType.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.lblLicenseType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLicenseType.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicenseType.Location = new System.Drawing.Point(0, 0);
            this.lblLicenseType.Name = "lblLicenseType";
            this.lblLicenseType.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.lblLicenseType.Size = new System.Drawing.Size(784, 28);
            this.lblLicenseType.TabIndex = 0;
            this.lblLicenseType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // exportToPST
            // 
            this.exportToPST.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exportToPST.Location = new System.Drawing.Point(0, 28);
            this.exportToPST.Name = "exportToPST";
            this.exportToPST.Size = new System.Drawing.Size(784, 533);
            this.exportToPST.TabIndex = 1;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.exportToPST);
            this.Controls.Add(this.lblLicenseType);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.Label lblLicenseType;
        internal ZenroTra.View.ExportToPST exportToPST;
    }
}
