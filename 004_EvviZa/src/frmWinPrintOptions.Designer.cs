namespace EvviZa {
    partial class frmWinPrintOptions {
        /// <summary>
        /// Container dos componentes do form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Libera os recursos utilizados.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inicializa os componentes do form.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWinPrintOptions));
            this.pnlGeral = new System.Windows.Forms.Panel();
            this.chkIDNomeFile = new System.Windows.Forms.CheckBox();
            this.lblSaveFolder = new System.Windows.Forms.Label();
            this.btnFindFolder = new System.Windows.Forms.Button();
            this.chkHeader = new System.Windows.Forms.CheckBox();
            this.txtSaveFolder = new System.Windows.Forms.TextBox();
            this.chkBlackBackGround = new System.Windows.Forms.CheckBox();
            this.chkSaveConfirm = new System.Windows.Forms.CheckBox();
            this.cmbPrintSave = new System.Windows.Forms.ComboBox();
            this.chkAnnotation = new System.Windows.Forms.CheckBox();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.chkExameNumber = new System.Windows.Forms.CheckBox();
            this.chkMarker = new System.Windows.Forms.CheckBox();
            this.lblLogoWidth = new System.Windows.Forms.Label();
            this.nudLogoWidth = new System.Windows.Forms.NumericUpDown();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblLogo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblLogoPosY = new System.Windows.Forms.Label();
            this.lblLogoPosX = new System.Windows.Forms.Label();
            this.lblLogoPosition = new System.Windows.Forms.Label();
            this.nudPatientDataY = new System.Windows.Forms.NumericUpDown();
            this.nudPatientDataX = new System.Windows.Forms.NumericUpDown();
            this.nudLogoY = new System.Windows.Forms.NumericUpDown();
            this.nudLogoX = new System.Windows.Forms.NumericUpDown();
            this.chkPatientData = new System.Windows.Forms.CheckBox();
            this.chkPrintAddress = new System.Windows.Forms.CheckBox();
            this.btnFindFile = new System.Windows.Forms.Button();
            this.txtLogoImg = new System.Windows.Forms.TextBox();
            this.chkPrintLogo = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.pnlGeral.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLogoWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPatientDataY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPatientDataX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLogoY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLogoX)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlGeral
            // 
            this.pnlGeral.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGeral.Controls.Add(this.chkIDNomeFile);
            this.pnlGeral.Controls.Add(this.lblSaveFolder);
            this.pnlGeral.Controls.Add(this.btnFindFolder);
            this.pnlGeral.Controls.Add(this.chkHeader);
            this.pnlGeral.Controls.Add(this.txtSaveFolder);
            this.pnlGeral.Controls.Add(this.chkBlackBackGround);
            this.pnlGeral.Controls.Add(this.chkSaveConfirm);
            this.pnlGeral.Controls.Add(this.cmbPrintSave);
            this.pnlGeral.Controls.Add(this.chkAnnotation);
            resources.ApplyResources(this.pnlGeral, "pnlGeral");
            this.pnlGeral.Name = "pnlGeral";
            // 
            // chkIDNomeFile
            // 
            resources.ApplyResources(this.chkIDNomeFile, "chkIDNomeFile");
            this.chkIDNomeFile.Name = "chkIDNomeFile";
            this.chkIDNomeFile.UseVisualStyleBackColor = true;
            // 
            // lblSaveFolder
            // 
            resources.ApplyResources(this.lblSaveFolder, "lblSaveFolder");
            this.lblSaveFolder.Name = "lblSaveFolder";
            // 
            // btnFindFolder
            // 
            resources.ApplyResources(this.btnFindFolder, "btnFindFolder");
            this.btnFindFolder.Name = "btnFindFolder";
            this.btnFindFolder.UseVisualStyleBackColor = true;
            this.btnFindFolder.Click += new System.EventHandler(this.btnFindFolder_Click);
            // 
            // chkHeader
            // 
            resources.ApplyResources(this.chkHeader, "chkHeader");
            this.chkHeader.Name = "chkHeader";
            this.chkHeader.UseVisualStyleBackColor = true;
            this.chkHeader.CheckedChanged += new System.EventHandler(this.chkHeader_CheckedChanged);
            // 
            // txtSaveFolder
            // 
            resources.ApplyResources(this.txtSaveFolder, "txtSaveFolder");
            this.txtSaveFolder.Name = "txtSaveFolder";
            // 
            // chkBlackBackGround
            // 
            resources.ApplyResources(this.chkBlackBackGround, "chkBlackBackGround");
            this.chkBlackBackGround.Name = "chkBlackBackGround";
            this.chkBlackBackGround.UseVisualStyleBackColor = true;
            // 
            // chkSaveConfirm
            // 
            resources.ApplyResources(this.chkSaveConfirm, "chkSaveConfirm");
            this.chkSaveConfirm.Name = "chkSaveConfirm";
            this.chkSaveConfirm.UseVisualStyleBackColor = true;
            // 
            // cmbPrintSave
            // 
            this.cmbPrintSave.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrintSave.FormattingEnabled = true;
            this.cmbPrintSave.Items.AddRange(new object[] {
            resources.GetString("cmbPrintSave.Items"),
            resources.GetString("cmbPrintSave.Items1"),
            resources.GetString("cmbPrintSave.Items2")});
            resources.ApplyResources(this.cmbPrintSave, "cmbPrintSave");
            this.cmbPrintSave.Name = "cmbPrintSave";
            this.cmbPrintSave.SelectedIndexChanged += new System.EventHandler(this.cmbPrintSave_SelectedIndexChanged);
            // 
            // chkAnnotation
            // 
            resources.ApplyResources(this.chkAnnotation, "chkAnnotation");
            this.chkAnnotation.Name = "chkAnnotation";
            this.chkAnnotation.UseVisualStyleBackColor = true;
            // 
            // pnlHeader
            // 
            this.pnlHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlHeader.Controls.Add(this.chkExameNumber);
            this.pnlHeader.Controls.Add(this.chkMarker);
            this.pnlHeader.Controls.Add(this.lblLogoWidth);
            this.pnlHeader.Controls.Add(this.nudLogoWidth);
            this.pnlHeader.Controls.Add(this.txtAddress);
            this.pnlHeader.Controls.Add(this.lblLogo);
            this.pnlHeader.Controls.Add(this.label1);
            this.pnlHeader.Controls.Add(this.label2);
            this.pnlHeader.Controls.Add(this.label3);
            this.pnlHeader.Controls.Add(this.lblLogoPosY);
            this.pnlHeader.Controls.Add(this.lblLogoPosX);
            this.pnlHeader.Controls.Add(this.lblLogoPosition);
            this.pnlHeader.Controls.Add(this.nudPatientDataY);
            this.pnlHeader.Controls.Add(this.nudPatientDataX);
            this.pnlHeader.Controls.Add(this.nudLogoY);
            this.pnlHeader.Controls.Add(this.nudLogoX);
            this.pnlHeader.Controls.Add(this.chkPatientData);
            this.pnlHeader.Controls.Add(this.chkPrintAddress);
            this.pnlHeader.Controls.Add(this.btnFindFile);
            this.pnlHeader.Controls.Add(this.txtLogoImg);
            this.pnlHeader.Controls.Add(this.chkPrintLogo);
            resources.ApplyResources(this.pnlHeader, "pnlHeader");
            this.pnlHeader.Name = "pnlHeader";
            // 
            // chkExameNumber
            // 
            resources.ApplyResources(this.chkExameNumber, "chkExameNumber");
            this.chkExameNumber.Name = "chkExameNumber";
            this.chkExameNumber.UseVisualStyleBackColor = true;
            // 
            // chkMarker
            // 
            resources.ApplyResources(this.chkMarker, "chkMarker");
            this.chkMarker.Name = "chkMarker";
            this.chkMarker.UseVisualStyleBackColor = true;
            // 
            // lblLogoWidth
            // 
            resources.ApplyResources(this.lblLogoWidth, "lblLogoWidth");
            this.lblLogoWidth.Name = "lblLogoWidth";
            // 
            // nudLogoWidth
            // 
            this.nudLogoWidth.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.nudLogoWidth, "nudLogoWidth");
            this.nudLogoWidth.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudLogoWidth.Name = "nudLogoWidth";
            // 
            // txtAddress
            // 
            resources.ApplyResources(this.txtAddress, "txtAddress");
            this.txtAddress.Name = "txtAddress";
            // 
            // lblLogo
            // 
            resources.ApplyResources(this.lblLogo, "lblLogo");
            this.lblLogo.Name = "lblLogo";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblLogoPosY
            // 
            resources.ApplyResources(this.lblLogoPosY, "lblLogoPosY");
            this.lblLogoPosY.Name = "lblLogoPosY";
            // 
            // lblLogoPosX
            // 
            resources.ApplyResources(this.lblLogoPosX, "lblLogoPosX");
            this.lblLogoPosX.Name = "lblLogoPosX";
            // 
            // lblLogoPosition
            // 
            resources.ApplyResources(this.lblLogoPosition, "lblLogoPosition");
            this.lblLogoPosition.Name = "lblLogoPosition";
            // 
            // nudPatientDataY
            // 
            this.nudPatientDataY.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.nudPatientDataY, "nudPatientDataY");
            this.nudPatientDataY.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudPatientDataY.Name = "nudPatientDataY";
            // 
            // nudPatientDataX
            // 
            this.nudPatientDataX.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.nudPatientDataX, "nudPatientDataX");
            this.nudPatientDataX.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudPatientDataX.Name = "nudPatientDataX";
            // 
            // nudLogoY
            // 
            this.nudLogoY.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.nudLogoY, "nudLogoY");
            this.nudLogoY.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudLogoY.Name = "nudLogoY";
            // 
            // nudLogoX
            // 
            this.nudLogoX.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.nudLogoX, "nudLogoX");
            this.nudLogoX.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudLogoX.Name = "nudLogoX";
            // 
            // chkPatientData
            // 
            resources.ApplyResources(this.chkPatientData, "chkPatientData");
            this.chkPatientData.Name = "chkPatientData";
            this.chkPatientData.UseVisualStyleBackColor = true;
            // 
            // chkPrintAddress
            // 
            resources.ApplyResources(this.chkPrintAddress, "chkPrintAddress");
            this.chkPrintAddress.Name = "chkPrintAddress";
            this.chkPrintAddress.UseVisualStyleBackColor = true;
            // 
            // btnFindFile
            // 
            resources.ApplyResources(this.btnFindFile, "btnFindFile");
            this.btnFindFile.Name = "btnFindFile";
            this.btnFindFile.UseVisualStyleBackColor = true;
            this.btnFindFile.Click += new System.EventHandler(this.btnFindFile_Click);
            // 
            // txtLogoImg
            // 
            resources.ApplyResources(this.txtLogoImg, "txtLogoImg");
            this.txtLogoImg.Name = "txtLogoImg";
            // 
            // chkPrintLogo
            // 
            resources.ApplyResources(this.chkPrintLogo, "chkPrintLogo");
            this.chkPrintLogo.Name = "chkPrintLogo";
            this.chkPrintLogo.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // frmWinPrintOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlGeral);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWinPrintOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlGeral.ResumeLayout(false);
            this.pnlGeral.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLogoWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPatientDataY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPatientDataX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLogoY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLogoX)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlGeral;
        private System.Windows.Forms.CheckBox chkIDNomeFile;
        private System.Windows.Forms.Label lblSaveFolder;
        private System.Windows.Forms.Button btnFindFolder;
        private System.Windows.Forms.CheckBox chkHeader;
        private System.Windows.Forms.TextBox txtSaveFolder;
        private System.Windows.Forms.CheckBox chkBlackBackGround;
        private System.Windows.Forms.CheckBox chkSaveConfirm;
        private System.Windows.Forms.ComboBox cmbPrintSave;
        private System.Windows.Forms.CheckBox chkAnnotation;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.CheckBox chkExameNumber;
        private System.Windows.Forms.CheckBox chkMarker;
        private System.Windows.Forms.Label lblLogoWidth;
        private System.Windows.Forms.NumericUpDown nudLogoWidth;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label lblLogo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblLogoPosY;
        private System.Windows.Forms.Label lblLogoPosX;
        private System.Windows.Forms.Label lblLogoPosition;
        private System.Windows.Forms.NumericUpDown nudPatientDataY;
        private System.Windows.Forms.NumericUpDown nudPatientDataX;
        private System.Windows.Forms.NumericUpDown nudLogoY;
        private System.Windows.Forms.NumericUpDown nudLogoX;
        private System.Windows.Forms.CheckBox chkPatientData;
        private System.Windows.Forms.CheckBox chkPrintAddress;
        private System.Windows.Forms.Button btnFindFile;
        private System.Windows.Forms.TextBox txtLogoImg;
        private System.Windows.Forms.CheckBox chkPrintLogo;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
