namespace Registro
{
    partial class frmLicencaHistorico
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLicencaHistorico));
            this.dgvLicencaHistorico = new System.Windows.Forms.DataGridView();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.pnlNew = new System.Windows.Forms.Panel();
            this.prgNew = new System.Windows.Forms.PropertyGrid();
            this.lblNew = new System.Windows.Forms.Label();
            this.pnlOld = new System.Windows.Forms.Panel();
            this.prgOld = new System.Windows.Forms.PropertyGrid();
            this.lblOld = new System.Windows.Forms.Label();
            this.pnlProperty = new System.Windows.Forms.Panel();
            this.lblOperacao = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicencaHistorico)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.pnlNew.SuspendLayout();
            this.pnlOld.SuspendLayout();
            this.pnlProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvLicencaHistorico
            // 
            this.dgvLicencaHistorico.AllowUserToAddRows = false;
            this.dgvLicencaHistorico.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            this.dgvLicencaHistorico.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvLicencaHistorico.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLicencaHistorico.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvLicencaHistorico.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvLicencaHistorico, "dgvLicencaHistorico");
            this.dgvLicencaHistorico.MultiSelect = false;
            this.dgvLicencaHistorico.Name = "dgvLicencaHistorico";
            this.dgvLicencaHistorico.ReadOnly = true;
            this.dgvLicencaHistorico.RowHeadersVisible = false;
            this.dgvLicencaHistorico.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLicencaHistorico.StandardTab = true;
            this.dgvLicencaHistorico.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvLicencaHistorico_DataError);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeader.Controls.Add(this.pnlNew);
            this.pnlHeader.Controls.Add(this.pnlOld);
            this.pnlHeader.Controls.Add(this.pnlProperty);
            resources.ApplyResources(this.pnlHeader, "pnlHeader");
            this.pnlHeader.Name = "pnlHeader";
            // 
            // pnlNew
            // 
            this.pnlNew.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNew.Controls.Add(this.prgNew);
            this.pnlNew.Controls.Add(this.lblNew);
            resources.ApplyResources(this.pnlNew, "pnlNew");
            this.pnlNew.Name = "pnlNew";
            // 
            // prgNew
            // 
            resources.ApplyResources(this.prgNew, "prgNew");
            this.prgNew.LineColor = System.Drawing.Color.PowderBlue;
            this.prgNew.Name = "prgNew";
            this.prgNew.ToolbarVisible = false;
            this.prgNew.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.prgNew_SelectedGridItemChanged);
            // 
            // lblNew
            // 
            resources.ApplyResources(this.lblNew, "lblNew");
            this.lblNew.Name = "lblNew";
            // 
            // pnlOld
            // 
            this.pnlOld.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlOld.Controls.Add(this.prgOld);
            this.pnlOld.Controls.Add(this.lblOld);
            resources.ApplyResources(this.pnlOld, "pnlOld");
            this.pnlOld.Name = "pnlOld";
            // 
            // prgOld
            // 
            resources.ApplyResources(this.prgOld, "prgOld");
            this.prgOld.LineColor = System.Drawing.Color.PowderBlue;
            this.prgOld.Name = "prgOld";
            this.prgOld.ToolbarVisible = false;
            this.prgOld.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.prgOld_SelectedGridItemChanged);
            // 
            // lblOld
            // 
            resources.ApplyResources(this.lblOld, "lblOld");
            this.lblOld.Name = "lblOld";
            // 
            // pnlProperty
            // 
            this.pnlProperty.BackColor = System.Drawing.Color.Transparent;
            this.pnlProperty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlProperty.Controls.Add(this.lblOperacao);
            resources.ApplyResources(this.pnlProperty, "pnlProperty");
            this.pnlProperty.Name = "pnlProperty";
            // 
            // lblOperacao
            // 
            resources.ApplyResources(this.lblOperacao, "lblOperacao");
            this.lblOperacao.Name = "lblOperacao";
            // 
            // frmLicencaHistorico
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Registro.Properties.Resources.fundo_tela;
            this.Controls.Add(this.dgvLicencaHistorico);
            this.Controls.Add(this.pnlHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicencaHistorico";
            this.Load += new System.EventHandler(this.frmLicencaHistorico_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicencaHistorico)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlNew.ResumeLayout(false);
            this.pnlOld.ResumeLayout(false);
            this.pnlProperty.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvLicencaHistorico;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.PropertyGrid prgNew;
        private System.Windows.Forms.PropertyGrid prgOld;
        private System.Windows.Forms.Panel pnlProperty;
        private System.Windows.Forms.Label lblOperacao;
        private System.Windows.Forms.Label lblOld;
        private System.Windows.Forms.Label lblNew;
        private System.Windows.Forms.Panel pnlNew;
        private System.Windows.Forms.Panel pnlOld;
    }
}
