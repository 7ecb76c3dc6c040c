namespace DMPrint
{
    partial class frmDicomOptions
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tlpOptions;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.NumericUpDown nudPort;
        private System.Windows.Forms.TextBox txtCallingAE;
        private System.Windows.Forms.TextBox txtCalledAE;
        private System.Windows.Forms.ComboBox cmbFilmSize;
        private System.Windows.Forms.ComboBox cmbFormat;
        private System.Windows.Forms.ComboBox cmbOrientation;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void AddRow(string label, System.Windows.Forms.Control control)
        {
            control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpOptions.Controls.Add(new System.Windows.Forms.Label { Text = label, AutoSize = true, Anchor = System.Windows.Forms.AnchorStyles.Left });
            this.tlpOptions.Controls.Add(control);
        }

        private void InitializeComponent()
        {
            this.tlpOptions = new System.Windows.Forms.TableLayoutPanel();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.txtCallingAE = new System.Windows.Forms.TextBox();
            this.txtCalledAE = new System.Windows.Forms.TextBox();
            this.cmbFilmSize = new System.Windows.Forms.ComboBox();
            this.cmbFormat = new System.Windows.Forms.ComboBox();
            this.cmbOrientation = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tlpOptions
            // 
            this.tlpOptions.ColumnCount = 2;
            this.tlpOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tlpOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpOptions.Padding = new System.Windows.Forms.Padding(8);
            // 
            // nudPort, cmbFilmSize, cmbFormat, cmbOrientation
            // 
            this.nudPort.Maximum = 65535;
            this.cmbFilmSize.Items.AddRange(new object[] { "8INX10IN", "10INX12IN", "11INX14IN", "14INX14IN", "14INX17IN", "24CMX24CM", "24CMX30CM" });
            this.cmbFormat.Items.AddRange(new object[] { "STANDARD\\1,1", "STANDARD\\2,2" });
            this.cmbOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOrientation.Items.AddRange(new object[] { "PORTRAIT", "LANDSCAPE" });
            this.AddRow(MultiLang.Localizer.ml_string(1, "Endereço"), this.txtAddress);
            this.AddRow(MultiLang.Localizer.ml_string(2, "Porta"), this.nudPort);
            this.AddRow(MultiLang.Localizer.ml_string(3, "AE de origem"), this.txtCallingAE);
            this.AddRow(MultiLang.Localizer.ml_string(4, "AE de destino"), this.txtCalledAE);
            this.AddRow(MultiLang.Localizer.ml_string(5, "Tamanho do filme"), this.cmbFilmSize);
            this.AddRow(MultiLang.Localizer.ml_string(6, "Formato"), this.cmbFormat);
            this.AddRow(MultiLang.Localizer.ml_string(7, "Orientação"), this.cmbOrientation);
            // 
            // btnOK, btnCancel
            // 
            this.btnOK.Text = MultiLang.Localizer.ml_string(8, "OK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.Text = MultiLang.Localizer.ml_string(9, "Cancelar");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.tlpOptions.Controls.Add(this.btnOK);
            this.tlpOptions.Controls.Add(this.btnCancel);
            // 
            // frmDicomOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 290);
            this.Controls.Add(this.tlpOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDicomOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = MultiLang.Localizer.ml_string(10, "Configuração da impressão DICOM");
            this.ResumeLayout(false);
        }
    }
}
