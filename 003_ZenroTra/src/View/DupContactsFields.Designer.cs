namespace ZenroTra.View
{
    partial class DupContactsFields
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
            this.lblIntro = new System.Windows.Forms.Label();
            this.chkBoxFullName = new System.Windows.Forms.CheckBox();
            this.chkBoxMailAddr = new System.Windows.Forms.CheckBox();
            this.chkBoxMobileNo = new System.Windows.Forms.CheckBox();
            this.chkBoxJobTitle = new System.Windows.Forms.CheckBox();
            this.chkBusinessAddr = new System.Windows.Forms.CheckBox();
            this.chkBoxHomePhNo = new System.Windows.Forms.CheckBox();
            this.chkBoxLocation = new System.Windows.Forms.CheckBox();
            this.chkBoxCategories = new System.Windows.Forms.CheckBox();
            this.chkBoxCompany = new System.Windows.Forms.CheckBox();
            this.chkBoxBirthDay = new System.Windows.Forms.CheckBox();
            this.chkBoxBussinessFaxNo = new System.Windows.Forms.CheckBox();
            this.chkBoxBussinessPhNo = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblIntro
            // 
            this.lblIntro.AutoSize = true;
            this.lblIntro.Location = new System.Drawing.Point(12, 12);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(300, 15);
            this.lblIntro.TabIndex = 0;
            this.lblIntro.Text = "Contacts are duplicates when all these fields match:";
            // 
            // chkBoxFullName
            // 
            this.chkBoxFullName.AutoSize = true;
            this.chkBoxFullName.Checked = true;
            this.chkBoxFullName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxFullName.Location = new System.Drawing.Point(24, 38);
            this.chkBoxFullName.Name = "chkBoxFullName";
            this.chkBoxFullName.Size = new System.Drawing.Size(150, 19);
            this.chkBoxFullName.TabIndex = 1;
            this.chkBoxFullName.Text = "Full name";
            this.chkBoxFullName.UseVisualStyleBackColor = true;
            // 
            // chkBoxMailAddr
            // 
            this.chkBoxMailAddr.AutoSize = true;
            this.chkBoxMailAddr.Checked = true;
            this.chkBoxMailAddr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxMailAddr.Location = new System.Drawing.Point(24, 64);
            this.chkBoxMailAddr.Name = "chkBoxMailAddr";
            this.chkBoxMailAddr.Size = new System.Drawing.Size(150, 19);
            this.chkBoxMailAddr.TabIndex = 2;
            this.chkBoxMailAddr.Text = "E-mail address";
            this.chkBoxMailAddr.UseVisualStyleBackColor = true;
            // 
            // chkBoxMobileNo
            // 
            this.chkBoxMobileNo.AutoSize = true;
            this.chkBoxMobileNo.Checked = true;
            this.chkBoxMobileNo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxMobileNo.Location = new System.Drawing.Point(24, 90);
            this.chkBoxMobileNo.Name = "chkBoxMobileNo";
            this.chkBoxMobileNo.Size = new System.Drawing.Size(150, 19);
            this.chkBoxMobileNo.TabIndex = 3;
            this.chkBoxMobileNo.Text = "Mobile phone";
            this.chkBoxMobileNo.UseVisualStyleBackColor = true;
            // 
            // chkBoxJobTitle
            // 
            this.chkBoxJobTitle.AutoSize = true;
            this.chkBoxJobTitle.Location = new System.Drawing.Point(24, 116);
            this.chkBoxJobTitle.Name = "chkBoxJobTitle";
            this.chkBoxJobTitle.Size = new System.Drawing.Size(150, 19);
            this.chkBoxJobTitle.TabIndex = 4;
            this.chkBoxJobTitle.Text = "Job title";
            this.chkBoxJobTitle.UseVisualStyleBackColor = true;
            // 
            // chkBusinessAddr
            // 
            this.chkBusinessAddr.AutoSize = true;
            this.chkBusinessAddr.Location = new System.Drawing.Point(24, 142);
            this.chkBusinessAddr.Name = "chkBusinessAddr";
            this.chkBusinessAddr.Size = new System.Drawing.Size(150, 19);
            this.chkBusinessAddr.TabIndex = 5;
            this.chkBusinessAddr.Text = "Business address";
            this.chkBusinessAddr.UseVisualStyleBackColor = true;
            // 
            // chkBoxHomePhNo
            // 
            this.chkBoxHomePhNo.AutoSize = true;
            this.chkBoxHomePhNo.Location = new System.Drawing.Point(24, 168);
            this.chkBoxHomePhNo.Name = "chkBoxHomePhNo";
            this.chkBoxHomePhNo.Size = new System.Drawing.Size(150, 19);
            this.chkBoxHomePhNo.TabIndex = 6;
            this.chkBoxHomePhNo.Text = "Home phone";
            this.chkBoxHomePhNo.UseVisualStyleBackColor = true;
            // 
            // chkBoxLocation
            // 
            this.chkBoxLocation.AutoSize = true;
            this.chkBoxLocation.Location = new System.Drawing.Point(200, 38);
            this.chkBoxLocation.Name = "chkBoxLocation";
            this.chkBoxLocation.Size = new System.Drawing.Size(150, 19);
            this.chkBoxLocation.TabIndex = 7;
            this.chkBoxLocation.Text = "Location";
            this.chkBoxLocation.UseVisualStyleBackColor = true;
            // 
            // chkBoxCategories
            // 
            this.chkBoxCategories.AutoSize = true;
            this.chkBoxCategories.Location = new System.Drawing.Point(200, 64);
            this.chkBoxCategories.Name = "chkBoxCategories";
            this.chkBoxCategories.Size = new System.Drawing.Size(150, 19);
            this.chkBoxCategories.TabIndex = 8;
            this.chkBoxCategories.Text = "Categories";
            this.chkBoxCategories.UseVisualStyleBackColor = true;
            // 
            // chkBoxCompany
            // 
            this.chkBoxCompany.AutoSize = true;
            this.chkBoxCompany.Location = new System.Drawing.Point(200, 90);
            this.chkBoxCompany.Name = "chkBoxCompany";
            this.chkBoxCompany.Size = new System.Drawing.Size(150, 19);
            this.chkBoxCompany.TabIndex = 9;
            this.chkBoxCompany.Text = "Company";
            this.chkBoxCompany.UseVisualStyleBackColor = true;
            // 
            // chkBoxBirthDay
            // 
            this.chkBoxBirthDay.AutoSize = true;
            this.chkBoxBirthDay.Location = new System.Drawing.Point(200, 116);
            this.chkBoxBirthDay.Name = "chkBoxBirthDay";
            this.chkBoxBirthDay.Size = new System.Drawing.Size(150, 19);
            this.chkBoxBirthDay.TabIndex = 10;
            this.chkBoxBirthDay.Text = "Birthday";
            this.chkBoxBirthDay.UseVisualStyleBackColor = true;
            // 
            // chkBoxBussinessFaxNo
            // 
            this.chkBoxBussinessFaxNo.AutoSize = true;
            this.chkBoxBussinessFaxNo.Location = new System.Drawing.Point(200, 142);
            this.chkBoxBussinessFaxNo.Name = "chkBoxBussinessFaxNo";
            this.chkBoxBussinessFaxNo.Size = new System.Drawing.Size(150, 19);
            this.chkBoxBussinessFaxNo.TabIndex = 11;
            this.chkBoxBussinessFaxNo.Text = "Business fax";
            this.chkBoxBussinessFaxNo.UseVisualStyleBackColor = true;
            // 
            // chkBoxBussinessPhNo
            // 
            this.chkBoxBussinessPhNo.AutoSize = true;
            this.chkBoxBussinessPhNo.Location = new System.Drawing.Point(200, 168);
            this.chkBoxBussinessPhNo.Name = "chkBoxBussinessPhNo";
            this.chkBoxBussinessPhNo.Size = new System.Drawing.Size(150, 19);
            this.chkBoxBussinessPhNo.TabIndex = 12;
            this.chkBoxBussinessPhNo.Text = "Business phone";
            this.chkBoxBussinessPhNo.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(176, 204);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(83, 28);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(267, 204);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(83, 28);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // DupContactsFields
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 244);
            this.Controls.Add(this.lblIntro);
            this.Controls.Add(this.chkBoxFullName);
            this.Controls.Add(this.chkBoxMailAddr);
            this.Controls.Add(this.chkBoxMobileNo);
            this.Controls.Add(this.chkBoxJobTitle);
            this.Controls.Add(this.chkBusinessAddr);
            this.Controls.Add(this.chkBoxHomePhNo);
            this.Controls.Add(this.chkBoxLocation);
            this.Controls.Add(this.chkBoxCategories);
            this.Controls.Add(this.chkBoxCompany);
            this.Controls.Add(this.chkBoxBirthDay);
            this.Controls.Add(this.chkBoxBussinessFaxNo);
            this.Controls.Add(this.chkBoxBussinessPhNo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DupContactsFields";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Duplicate Contact Fields";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblIntro;
        internal System.Windows.Forms.CheckBox chkBoxFullName;
        internal System.Windows.Forms.CheckBox chkBoxMailAddr;
        internal System.Windows.Forms.CheckBox chkBoxMobileNo;
        internal System.Windows.Forms.CheckBox chkBoxJobTitle;
        internal System.Windows.Forms.CheckBox chkBusinessAddr;
        internal System.Windows.Forms.CheckBox chkBoxHomePhNo;
        internal System.Windows.Forms.CheckBox chkBoxLocation;
        internal System.Windows.Forms.CheckBox chkBoxCategories;
        internal System.Windows.Forms.CheckBox chkBoxCompany;
        internal System.Windows.Forms.CheckBox chkBoxBirthDay;
        internal System.Windows.Forms.CheckBox chkBoxBussinessFaxNo;
        internal System.Windows.Forms.CheckBox chkBoxBussinessPhNo;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
    }
}
