/*
 * Dialog for exporting images: it collects a target folder, a file extension, a per-patient flag
 * and email sender, subject and body, and keeps them in the application's user settings. The
 * constructors load the saved values, fall back to the temp folder when the saved folder is gone,
 * and bind the Enabled state of the email controls to two check boxes. On OK it checks that the
 * folder exists and saves the values, putting the setting defaults in place of empty email fields.
 * Controls marked internal can be read by other code in the assembly.
 */
namespace EvviZa
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Net.Mail;
    using System.Collections.Generic;

    public class frmExportImage : Form
    {
        #region Propriedades Private
        private IContainer components;
        private Button btnFind;
        private Button btnCancel;
        private Button btnOK;
        private Label lblExtension;
        private Label lblFolder;
        internal ComboBox cmbExtension;
        internal TextBox txtFolder;
        internal CheckBox chkPatient;
        internal CheckBox chkEmail;
        private GroupBox grbEmailData;
        private Label lblBody;
        internal TextBox txtBody;
        private Label lblSubject;
        internal TextBox txtSubject;
        private Label lblEmailFrom;
        internal TextBox txtEmailFrom;
        private CheckBox chkEdit;
        private Button btnDefault;
        #endregion

        #region Dispose Method
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// The six extension entries come from resource strings; index 0 is selected by the
        /// constructors.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportImage));
            this.cmbExtension = new System.Windows.Forms.ComboBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblExtension = new System.Windows.Forms.Label();
            this.lblFolder = new System.Windows.Forms.Label();
            this.chkPatient = new System.Windows.Forms.CheckBox();
            this.chkEmail = new System.Windows.Forms.CheckBox();
            this.grbEmailData = new System.Windows.Forms.GroupBox();
            this.btnDefault = new System.Windows.Forms.Button();
            this.chkEdit = new System.Windows.Forms.CheckBox();
            this.lblBody = new System.Windows.Forms.Label();
            this.txtBody = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblEmailFrom = new System.Windows.Forms.Label();
            this.txtEmailFrom = new System.Windows.Forms.TextBox();
            this.grbEmailData.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbExtension
            // 
            this.cmbExtension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbExtension.FormattingEnabled = true;
            this.cmbExtension.Items.AddRange(new object[] {
            resources.GetString("cmbExtension.Items"),
            resources.GetString("cmbExtension.Items1"),
            resources.GetString("cmbExtension.Items2"),
            resources.GetString("cmbExtension.Items3"),
            resources.GetString("cmbExtension.Items4"),
            resources.GetString("cmbExtension.Items5")});
            resources.ApplyResources(this.cmbExtension, "cmbExtension");
            this.cmbExtension.Name = "cmbExtension";
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // txtFolder
            // 
            resources.ApplyResources(this.txtFolder, "txtFolder");
            this.txtFolder.Name = "txtFolder";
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
            // lblExtension
            // 
            resources.ApplyResources(this.lblExtension, "lblExtension");
            this.lblExtension.Name = "lblExtension";
            // 
            // lblFolder
            // 
            resources.ApplyResources(this.lblFolder, "lblFolder");
            this.lblFolder.Name = "lblFolder";
            // 
            // chkPatient
            // 
            resources.ApplyResources(this.chkPatient, "chkPatient");
            this.chkPatient.Name = "chkPatient";
            this.chkPatient.UseVisualStyleBackColor = true;
            // 
            // chkEmail
            // 
            resources.ApplyResources(this.chkEmail, "chkEmail");
            this.chkEmail.Name = "chkEmail";
            this.chkEmail.UseVisualStyleBackColor = true;
            // 
            // grbEmailData
            // 
            this.grbEmailData.Controls.Add(this.btnDefault);
            this.grbEmailData.Controls.Add(this.chkEdit);
            this.grbEmailData.Controls.Add(this.lblBody);
            this.grbEmailData.Controls.Add(this.txtBody);
            this.grbEmailData.Controls.Add(this.lblSubject);
            this.grbEmailData.Controls.Add(this.txtSubject);
            this.grbEmailData.Controls.Add(this.lblEmailFrom);
            this.grbEmailData.Controls.Add(this.txtEmailFrom);
            resources.ApplyResources(this.grbEmailData, "grbEmailData");
            this.grbEmailData.Name = "grbEmailData";
            this.grbEmailData.TabStop = false;
            // 
            // btnDefault
            // 
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // chkEdit
            // 
            resources.ApplyResources(this.chkEdit, "chkEdit");
            this.chkEdit.Name = "chkEdit";
            this.chkEdit.UseVisualStyleBackColor = true;
            // 
            // lblBody
            // 
            resources.ApplyResources(this.lblBody, "lblBody");
            this.lblBody.Name = "lblBody";
            // 
            // txtBody
            // 
            resources.ApplyResources(this.txtBody, "txtBody");
            this.txtBody.Name = "txtBody";
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.Name = "lblSubject";
            // 
            // txtSubject
            // 
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.Name = "txtSubject";
            // 
            // lblEmailFrom
            // 
            resources.ApplyResources(this.lblEmailFrom, "lblEmailFrom");
            this.lblEmailFrom.Name = "lblEmailFrom";
            // 
            // txtEmailFrom
            // 
            resources.ApplyResources(this.txtEmailFrom, "txtEmailFrom");
            this.txtEmailFrom.Name = "txtEmailFrom";
            this.txtEmailFrom.Validating += new System.ComponentModel.CancelEventHandler(this.txtEmailFrom_Validating);
            // 
            // frmExportImage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbEmailData);
            this.Controls.Add(this.chkEmail);
            this.Controls.Add(this.chkPatient);
            this.Controls.Add(this.lblFolder);
            this.Controls.Add(this.lblExtension);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.cmbExtension);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExportImage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbEmailData.ResumeLayout(false);
            this.grbEmailData.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Construtores

        /// <summary>
        /// The parameterless constructor is the only one that calls Settings.Upgrade, and only when
        /// the saved folder is empty.
        /// </summary>
        public frmExportImage()
        {
            this.InitializeComponent();
            this.cmbExtension.SelectedIndex = 0;
            if (Properties.Settings.Default.ImgExportFolder == "")
                Properties.Settings.Default.Upgrade();
            // A saved folder that no longer exists is replaced by the user temp path.
            if (Directory.Exists(Properties.Settings.Default.ImgExportFolder))
                this.txtFolder.Text = Properties.Settings.Default.ImgExportFolder;
            else
                this.txtFolder.Text = Path.GetTempPath();

            chkEmail.Checked = Properties.Settings.Default.ImgExportEmail;

            txtBody.Text = Properties.Settings.Default.EmailBody;
            txtEmailFrom.Text = Properties.Settings.Default.EmailFrom;
            txtSubject.Text = Properties.Settings.Default.EmailSubject;

            // The email group follows chkEmail. The sender, subject, body and default button
            // follow chkEdit, so they stay disabled until chkEdit is checked.
            grbEmailData.DataBindings.Add(new Binding("Enabled", chkEmail, "Checked"));
            txtEmailFrom.DataBindings.Add(new Binding("Enabled", chkEdit, "Checked"));
            txtSubject.DataBindings.Add(new Binding("Enabled", chkEdit, "Checked"));
            txtBody.DataBindings.Add(new Binding("Enabled", chkEdit, "Checked"));
            btnDefault.DataBindings.Add(new Binding("Enabled", chkEdit, "Checked"));
        }

        public frmExportImage(int imgCount)
        {
            this.InitializeComponent();
            this.cmbExtension.SelectedIndex = 0;
            if (Directory.Exists(Properties.Settings.Default.ImgExportFolder))
                this.txtFolder.Text = Properties.Settings.Default.ImgExportFolder;
            else
                this.txtFolder.Text = Path.GetTempPath();
            // With more than one image (for example 3) the patient box is checked; with 1 or fewer
            // it keeps its designer state.
            if (imgCount > 1)
                this.chkPatient.Checked = true;

            chkEmail.Checked = Properties.Settings.Default.ImgExportEmail;

            txtBody.Text = Properties.Settings.Default.EmailBody;
            txtEmailFrom.Text = Properties.Settings.Default.EmailFrom;
            txtSubject.Text = Properties.Settings.Default.EmailSubject;

            grbEmailData.DataBindings.Add(new Binding("Enabled", chkEmail, "Checked"));
            txtEmailFrom.DataBindings.Add(new Binding("Enabled", chkEdit, "Checked"));
            txtSubject.DataBindings.Add(new Binding("Enabled", chkEdit, "Checked"));
            txtBody.DataBindings.Add(new Binding("Enabled", chkEdit, "Checked"));
            btnDefault.DataBindings.Add(new Binding("Enabled", chkEdit, "Checked"));
        }
        #endregion

        #region Propriedades Methods
        private void btnFind_Click(object sender, System.EventArgs e)
        {
            // The browser opens at the current text; the text changes only on OK.
            using (FolderBrowserDialog fbd = new FolderBrowserDialog()) {
                fbd.Description = MultiLang.ml.ml_string(274, "Exportação de Imagens");
                fbd.SelectedPath = this.txtFolder.Text;
                if (fbd.ShowDialog() == DialogResult.OK) {
                    this.txtFolder.Text = fbd.SelectedPath;
                }
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult to Cancel replaces the button's OK result, so the caller sees
            // Cancel.
            if (!Directory.Exists(this.txtFolder.Text)) {
                MessageBox.Show(MultiLang.ml.ml_string(275, "Pasta não existente, exportação abortada."));
                this.DialogResult = DialogResult.Cancel;
                return;
            }

            // Any exception while saving is swallowed, and the dialog still closes with OK.
            try
            {
                Properties.Settings.Default.ImgExportFolder = this.txtFolder.Text;
                Properties.Settings.Default.ImgExportEmail = chkEmail.Checked;

                Properties.Settings.Default.EmailBody = txtBody.Text;
                Properties.Settings.Default.EmailFrom = txtEmailFrom.Text;
                Properties.Settings.Default.EmailSubject = txtSubject.Text;

                // Only the stored setting falls back to the default; the text box keeps its empty
                // text.
                if (txtSubject.Text == "")
                    Properties.Settings.Default.EmailSubject = (string)Properties.Settings.Default.Properties["EmailSubject"].DefaultValue;

                if (txtEmailFrom.Text == "")
                    Properties.Settings.Default.EmailFrom = (string)Properties.Settings.Default.Properties["EmailFrom"].DefaultValue;

                if (txtBody.Text == "")
                    Properties.Settings.Default.EmailBody = (string)Properties.Settings.Default.Properties["EmailBody"].DefaultValue;

                Properties.Settings.Default.Save();
            }
            catch
            {
            }
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            txtSubject.Text = (string)Properties.Settings.Default.Properties["EmailSubject"].DefaultValue;
            txtEmailFrom.Text = (string)Properties.Settings.Default.Properties["EmailFrom"].DefaultValue;
            txtBody.Text = (string)Properties.Settings.Default.Properties["EmailBody"].DefaultValue;
            // Unchecking chkEdit disables the email fields again through the bindings.
            chkEdit.Checked = false;
        }

        private void txtEmailFrom_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // The MailAddress constructor throws on empty or badly formed text, so both fail
                // here, and e.Cancel keeps focus in the field.
                MailAddress m = new MailAddress(txtEmailFrom.Text);
            }
            catch
            {
                MessageBox.Show(MultiLang.ml.ml_string(276, "Favor entrar com um email válido"));
                e.Cancel = true;
            }
        }
        #endregion
    }
}
