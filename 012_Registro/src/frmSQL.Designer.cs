namespace Registro
{
    partial class frmSQL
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSQL));
            this.txtSQL = new System.Windows.Forms.TextBox();
            this.dgvDados = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkSelected = new System.Windows.Forms.CheckBox();
            this.DataBase = new System.Windows.Forms.Label();
            this.cmbDataBase = new System.Windows.Forms.ComboBox();
            this.btnExecSQL = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lstTable = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDados)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSQL
            // 
            resources.ApplyResources(this.txtSQL, "txtSQL");
            this.txtSQL.HideSelection = false;
            this.txtSQL.Name = "txtSQL";
            // 
            // dgvDados
            // 
            this.dgvDados.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvDados, "dgvDados");
            this.dgvDados.Name = "dgvDados";
            this.dgvDados.ReadOnly = true;
            this.dgvDados.ShowCellErrors = false;
            this.dgvDados.ShowRowErrors = false;
            this.dgvDados.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvDados_DataError);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkSelected);
            this.panel1.Controls.Add(this.DataBase);
            this.panel1.Controls.Add(this.cmbDataBase);
            this.panel1.Controls.Add(this.btnExecSQL);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // chkSelected
            // 
            resources.ApplyResources(this.chkSelected, "chkSelected");
            this.chkSelected.Name = "chkSelected";
            this.chkSelected.UseVisualStyleBackColor = true;
            // 
            // DataBase
            // 
            resources.ApplyResources(this.DataBase, "DataBase");
            this.DataBase.Name = "DataBase";
            // 
            // cmbDataBase
            // 
            this.cmbDataBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataBase.FormattingEnabled = true;
            this.cmbDataBase.Items.AddRange(new object[] {
            resources.GetString("cmbDataBase.Items"),
            resources.GetString("cmbDataBase.Items1"),
            resources.GetString("cmbDataBase.Items2")});
            resources.ApplyResources(this.cmbDataBase, "cmbDataBase");
            this.cmbDataBase.Name = "cmbDataBase";
            this.cmbDataBase.SelectedIndexChanged += new System.EventHandler(this.cmbDataBase_SelectedIndexChanged);
            // 
            // btnExecSQL
            // 
            resources.ApplyResources(this.btnExecSQL, "btnExecSQL");
            this.btnExecSQL.Name = "btnExecSQL";
            this.btnExecSQL.UseVisualStyleBackColor = true;
            this.btnExecSQL.Click += new System.EventHandler(this.btnExecSQL_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.txtSQL);
            this.splitContainer1.Panel1.Controls.Add(this.lstTable);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgvDados);
            // 
            // lstTable
            // 
            resources.ApplyResources(this.lstTable, "lstTable");
            this.lstTable.FormattingEnabled = true;
            this.lstTable.Name = "lstTable";
            // 
            // frmSQL
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.KeyPreview = true;
            this.Name = "frmSQL";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSQL_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDados)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox txtSQL;
        private System.Windows.Forms.DataGridView dgvDados;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnExecSQL;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label DataBase;
        private System.Windows.Forms.ComboBox cmbDataBase;
        private System.Windows.Forms.CheckBox chkSelected;
        private System.Windows.Forms.ListBox lstTable;
    }
}
