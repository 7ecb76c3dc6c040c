namespace Registro
{
    partial class frmNewRegistro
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewRegistro));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblID = new System.Windows.Forms.Label();
            this.pnlID = new System.Windows.Forms.Panel();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtPcID = new System.Windows.Forms.TextBox();
            this.pnlIdentificador = new System.Windows.Forms.Panel();
            this.dgvIdentificador = new System.Windows.Forms.DataGridView();
            this.pnlIdentificadorHeader = new System.Windows.Forms.Panel();
            this.btnIdentificadorAdd = new System.Windows.Forms.Button();
            this.txtIdentificador = new System.Windows.Forms.TextBox();
            this.lblIdentificador = new System.Windows.Forms.Label();
            this.pnlLicenca = new System.Windows.Forms.Panel();
            this.dgvLicenca = new System.Windows.Forms.DataGridView();
            this.pnlLicHeader = new System.Windows.Forms.Panel();
            this.btnDemoMode = new System.Windows.Forms.Button();
            this.chbShowItems = new System.Windows.Forms.CheckBox();
            this.lblLicenca = new System.Windows.Forms.Label();
            this.pnlLicencaCommands = new System.Windows.Forms.Panel();
            this.btnLicencaAlterar = new System.Windows.Forms.Button();
            this.btnLicencaAdd = new System.Windows.Forms.Button();
            this.txtLicenca = new System.Windows.Forms.TextBox();
            this.pnlLicenca_Item = new System.Windows.Forms.Panel();
            this.dgvLicenca_Item = new System.Windows.Forms.DataGridView();
            this.pnlLicenca_Item_Header = new System.Windows.Forms.Panel();
            this.lblLicenca_Item = new System.Windows.Forms.Label();
            this.pnlLicenca_Item_Commands = new System.Windows.Forms.Panel();
            this.btnLicenca_ItemAtualizar = new System.Windows.Forms.Button();
            this.btnLicenca_ItemExcluir = new System.Windows.Forms.Button();
            this.btnLicenca_ItemAdd = new System.Windows.Forms.Button();
            this.txtLicenca_Item = new System.Windows.Forms.TextBox();
            this.splLicencaComputer = new System.Windows.Forms.SplitContainer();
            this.pnlID.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.pnlIdentificador.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvIdentificador)).BeginInit();
            this.pnlIdentificadorHeader.SuspendLayout();
            this.pnlLicenca.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenca)).BeginInit();
            this.pnlLicHeader.SuspendLayout();
            this.pnlLicencaCommands.SuspendLayout();
            this.pnlLicenca_Item.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenca_Item)).BeginInit();
            this.pnlLicenca_Item_Header.SuspendLayout();
            this.pnlLicenca_Item_Commands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splLicencaComputer)).BeginInit();
            this.splLicencaComputer.Panel1.SuspendLayout();
            this.splLicencaComputer.Panel2.SuspendLayout();
            this.splLicencaComputer.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.Name = "lblID";
            // 
            // pnlID
            // 
            this.pnlID.BackColor = System.Drawing.Color.Transparent;
            this.pnlID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlID.Controls.Add(this.pnlInfo);
            this.pnlID.Controls.Add(this.txtPcID);
            this.pnlID.Controls.Add(this.lblID);
            resources.ApplyResources(this.pnlID, "pnlID");
            this.pnlID.Name = "pnlID";
            // 
            // pnlInfo
            // 
            this.pnlInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlInfo.Controls.Add(this.lblInfo);
            resources.ApplyResources(this.pnlInfo, "pnlInfo");
            this.pnlInfo.Name = "pnlInfo";
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // txtPcID
            // 
            this.txtPcID.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtPcID, "txtPcID");
            this.txtPcID.ForeColor = System.Drawing.Color.Blue;
            this.txtPcID.Name = "txtPcID";
            this.txtPcID.ReadOnly = true;
            this.txtPcID.DoubleClick += new System.EventHandler(this.TextBox_DoubleClick);
            // 
            // pnlIdentificador
            // 
            this.pnlIdentificador.BackColor = System.Drawing.Color.Transparent;
            this.pnlIdentificador.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlIdentificador.Controls.Add(this.dgvIdentificador);
            this.pnlIdentificador.Controls.Add(this.pnlIdentificadorHeader);
            this.pnlIdentificador.Controls.Add(this.lblIdentificador);
            resources.ApplyResources(this.pnlIdentificador, "pnlIdentificador");
            this.pnlIdentificador.Name = "pnlIdentificador";
            // 
            // dgvIdentificador
            // 
            this.dgvIdentificador.AllowUserToAddRows = false;
            this.dgvIdentificador.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            this.dgvIdentificador.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvIdentificador.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvIdentificador.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvIdentificador.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvIdentificador, "dgvIdentificador");
            this.dgvIdentificador.MultiSelect = false;
            this.dgvIdentificador.Name = "dgvIdentificador";
            this.dgvIdentificador.ReadOnly = true;
            this.dgvIdentificador.RowHeadersVisible = false;
            this.dgvIdentificador.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvIdentificador.StandardTab = true;
            this.dgvIdentificador.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvIdentificador_DataBindingComplete);
            // 
            // pnlIdentificadorHeader
            // 
            this.pnlIdentificadorHeader.Controls.Add(this.btnIdentificadorAdd);
            this.pnlIdentificadorHeader.Controls.Add(this.txtIdentificador);
            resources.ApplyResources(this.pnlIdentificadorHeader, "pnlIdentificadorHeader");
            this.pnlIdentificadorHeader.Name = "pnlIdentificadorHeader";
            // 
            // btnIdentificadorAdd
            // 
            resources.ApplyResources(this.btnIdentificadorAdd, "btnIdentificadorAdd");
            this.btnIdentificadorAdd.Name = "btnIdentificadorAdd";
            this.btnIdentificadorAdd.UseVisualStyleBackColor = true;
            this.btnIdentificadorAdd.Click += new System.EventHandler(this.btnLicenca_IdentificadorAdd_Click);
            // 
            // txtIdentificador
            // 
            resources.ApplyResources(this.txtIdentificador, "txtIdentificador");
            this.txtIdentificador.Name = "txtIdentificador";
            // 
            // lblIdentificador
            // 
            resources.ApplyResources(this.lblIdentificador, "lblIdentificador");
            this.lblIdentificador.Name = "lblIdentificador";
            // 
            // pnlLicenca
            // 
            this.pnlLicenca.BackColor = System.Drawing.Color.Transparent;
            this.pnlLicenca.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLicenca.Controls.Add(this.dgvLicenca);
            this.pnlLicenca.Controls.Add(this.pnlLicHeader);
            this.pnlLicenca.Controls.Add(this.pnlLicencaCommands);
            resources.ApplyResources(this.pnlLicenca, "pnlLicenca");
            this.pnlLicenca.Name = "pnlLicenca";
            // 
            // dgvLicenca
            // 
            this.dgvLicenca.AllowUserToAddRows = false;
            this.dgvLicenca.AllowUserToDeleteRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Gainsboro;
            this.dgvLicenca.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvLicenca.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLicenca.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvLicenca.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvLicenca, "dgvLicenca");
            this.dgvLicenca.MultiSelect = false;
            this.dgvLicenca.Name = "dgvLicenca";
            this.dgvLicenca.ReadOnly = true;
            this.dgvLicenca.RowHeadersVisible = false;
            this.dgvLicenca.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLicenca.StandardTab = true;
            this.dgvLicenca.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvLicenca_DataBindingComplete);
            // 
            // pnlLicHeader
            // 
            this.pnlLicHeader.Controls.Add(this.btnDemoMode);
            this.pnlLicHeader.Controls.Add(this.chbShowItems);
            this.pnlLicHeader.Controls.Add(this.lblLicenca);
            resources.ApplyResources(this.pnlLicHeader, "pnlLicHeader");
            this.pnlLicHeader.Name = "pnlLicHeader";
            // 
            // btnDemoMode
            // 
            resources.ApplyResources(this.btnDemoMode, "btnDemoMode");
            this.btnDemoMode.Name = "btnDemoMode";
            this.btnDemoMode.UseVisualStyleBackColor = true;
            this.btnDemoMode.Click += new System.EventHandler(this.btnDemoMode_Click);
            // 
            // chbShowItems
            // 
            resources.ApplyResources(this.chbShowItems, "chbShowItems");
            this.chbShowItems.Name = "chbShowItems";
            this.chbShowItems.UseVisualStyleBackColor = true;
            this.chbShowItems.CheckedChanged += new System.EventHandler(this.chbShowItems_CheckedChanged);
            // 
            // lblLicenca
            // 
            resources.ApplyResources(this.lblLicenca, "lblLicenca");
            this.lblLicenca.Name = "lblLicenca";
            // 
            // pnlLicencaCommands
            // 
            this.pnlLicencaCommands.Controls.Add(this.btnLicencaAlterar);
            this.pnlLicencaCommands.Controls.Add(this.btnLicencaAdd);
            this.pnlLicencaCommands.Controls.Add(this.txtLicenca);
            resources.ApplyResources(this.pnlLicencaCommands, "pnlLicencaCommands");
            this.pnlLicencaCommands.Name = "pnlLicencaCommands";
            // 
            // btnLicencaAlterar
            // 
            resources.ApplyResources(this.btnLicencaAlterar, "btnLicencaAlterar");
            this.btnLicencaAlterar.Name = "btnLicencaAlterar";
            this.btnLicencaAlterar.UseVisualStyleBackColor = true;
            this.btnLicencaAlterar.Click += new System.EventHandler(this.btnLicencaAlterar_Click);
            // 
            // btnLicencaAdd
            // 
            resources.ApplyResources(this.btnLicencaAdd, "btnLicencaAdd");
            this.btnLicencaAdd.Name = "btnLicencaAdd";
            this.btnLicencaAdd.UseVisualStyleBackColor = true;
            this.btnLicencaAdd.Click += new System.EventHandler(this.btnLicencaAdd_Click);
            // 
            // txtLicenca
            // 
            resources.ApplyResources(this.txtLicenca, "txtLicenca");
            this.txtLicenca.Name = "txtLicenca";
            // 
            // pnlLicenca_Item
            // 
            this.pnlLicenca_Item.BackColor = System.Drawing.Color.Transparent;
            this.pnlLicenca_Item.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLicenca_Item.Controls.Add(this.dgvLicenca_Item);
            this.pnlLicenca_Item.Controls.Add(this.pnlLicenca_Item_Header);
            this.pnlLicenca_Item.Controls.Add(this.pnlLicenca_Item_Commands);
            resources.ApplyResources(this.pnlLicenca_Item, "pnlLicenca_Item");
            this.pnlLicenca_Item.Name = "pnlLicenca_Item";
            // 
            // dgvLicenca_Item
            // 
            this.dgvLicenca_Item.AllowUserToAddRows = false;
            this.dgvLicenca_Item.AllowUserToDeleteRows = false;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Gainsboro;
            this.dgvLicenca_Item.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvLicenca_Item.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLicenca_Item.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvLicenca_Item.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvLicenca_Item, "dgvLicenca_Item");
            this.dgvLicenca_Item.MultiSelect = false;
            this.dgvLicenca_Item.Name = "dgvLicenca_Item";
            this.dgvLicenca_Item.ReadOnly = true;
            this.dgvLicenca_Item.RowHeadersVisible = false;
            this.dgvLicenca_Item.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLicenca_Item.StandardTab = true;
            this.dgvLicenca_Item.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvLicenca_Item_DataBindingComplete);
            // 
            // pnlLicenca_Item_Header
            // 
            this.pnlLicenca_Item_Header.Controls.Add(this.lblLicenca_Item);
            resources.ApplyResources(this.pnlLicenca_Item_Header, "pnlLicenca_Item_Header");
            this.pnlLicenca_Item_Header.Name = "pnlLicenca_Item_Header";
            // 
            // lblLicenca_Item
            // 
            resources.ApplyResources(this.lblLicenca_Item, "lblLicenca_Item");
            this.lblLicenca_Item.Name = "lblLicenca_Item";
            // 
            // pnlLicenca_Item_Commands
            // 
            this.pnlLicenca_Item_Commands.Controls.Add(this.btnLicenca_ItemAtualizar);
            this.pnlLicenca_Item_Commands.Controls.Add(this.btnLicenca_ItemExcluir);
            this.pnlLicenca_Item_Commands.Controls.Add(this.btnLicenca_ItemAdd);
            this.pnlLicenca_Item_Commands.Controls.Add(this.txtLicenca_Item);
            resources.ApplyResources(this.pnlLicenca_Item_Commands, "pnlLicenca_Item_Commands");
            this.pnlLicenca_Item_Commands.Name = "pnlLicenca_Item_Commands";
            // 
            // btnLicenca_ItemAtualizar
            // 
            resources.ApplyResources(this.btnLicenca_ItemAtualizar, "btnLicenca_ItemAtualizar");
            this.btnLicenca_ItemAtualizar.Name = "btnLicenca_ItemAtualizar";
            this.btnLicenca_ItemAtualizar.UseVisualStyleBackColor = true;
            this.btnLicenca_ItemAtualizar.Click += new System.EventHandler(this.btnLicenca_ItemAtualizar_Click);
            // 
            // btnLicenca_ItemExcluir
            // 
            resources.ApplyResources(this.btnLicenca_ItemExcluir, "btnLicenca_ItemExcluir");
            this.btnLicenca_ItemExcluir.Name = "btnLicenca_ItemExcluir";
            this.btnLicenca_ItemExcluir.UseVisualStyleBackColor = true;
            this.btnLicenca_ItemExcluir.Click += new System.EventHandler(this.btnLicenca_ItemExcluir_Click);
            // 
            // btnLicenca_ItemAdd
            // 
            resources.ApplyResources(this.btnLicenca_ItemAdd, "btnLicenca_ItemAdd");
            this.btnLicenca_ItemAdd.Name = "btnLicenca_ItemAdd";
            this.btnLicenca_ItemAdd.UseVisualStyleBackColor = true;
            this.btnLicenca_ItemAdd.Click += new System.EventHandler(this.btnLicenca_ItemAdd_Click);
            // 
            // txtLicenca_Item
            // 
            resources.ApplyResources(this.txtLicenca_Item, "txtLicenca_Item");
            this.txtLicenca_Item.Name = "txtLicenca_Item";
            // 
            // splLicencaComputer
            // 
            this.splLicencaComputer.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.splLicencaComputer, "splLicencaComputer");
            this.splLicencaComputer.Name = "splLicencaComputer";
            // 
            // splLicencaComputer.Panel1
            // 
            this.splLicencaComputer.Panel1.Controls.Add(this.pnlLicenca);
            // 
            // splLicencaComputer.Panel2
            // 
            this.splLicencaComputer.Panel2.Controls.Add(this.pnlLicenca_Item);
            // 
            // frmNewRegistro
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Registro.Properties.Resources.fundo_tela;
            this.Controls.Add(this.splLicencaComputer);
            this.Controls.Add(this.pnlIdentificador);
            this.Controls.Add(this.pnlID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewRegistro";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.frmNewRegistro_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmNewRegistro_KeyDown);
            this.pnlID.ResumeLayout(false);
            this.pnlID.PerformLayout();
            this.pnlInfo.ResumeLayout(false);
            this.pnlIdentificador.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvIdentificador)).EndInit();
            this.pnlIdentificadorHeader.ResumeLayout(false);
            this.pnlIdentificadorHeader.PerformLayout();
            this.pnlLicenca.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenca)).EndInit();
            this.pnlLicHeader.ResumeLayout(false);
            this.pnlLicHeader.PerformLayout();
            this.pnlLicencaCommands.ResumeLayout(false);
            this.pnlLicencaCommands.PerformLayout();
            this.pnlLicenca_Item.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenca_Item)).EndInit();
            this.pnlLicenca_Item_Header.ResumeLayout(false);
            this.pnlLicenca_Item_Header.PerformLayout();
            this.pnlLicenca_Item_Commands.ResumeLayout(false);
            this.pnlLicenca_Item_Commands.PerformLayout();
            this.splLicencaComputer.Panel1.ResumeLayout(false);
            this.splLicencaComputer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splLicencaComputer)).EndInit();
            this.splLicencaComputer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.Panel pnlID;
        private System.Windows.Forms.Panel pnlIdentificador;
        private System.Windows.Forms.DataGridView dgvIdentificador;
        private System.Windows.Forms.TextBox txtIdentificador;
        private System.Windows.Forms.Label lblIdentificador;
        private System.Windows.Forms.Panel pnlLicenca;
        private System.Windows.Forms.DataGridView dgvLicenca;
        private System.Windows.Forms.Panel pnlLicHeader;
        private System.Windows.Forms.Label lblLicenca;
        private System.Windows.Forms.Panel pnlLicencaCommands;
        private System.Windows.Forms.Button btnLicencaAlterar;
        private System.Windows.Forms.Button btnLicencaAdd;
        private System.Windows.Forms.TextBox txtLicenca;
        private System.Windows.Forms.CheckBox chbShowItems;
        private System.Windows.Forms.Panel pnlLicenca_Item;
        private System.Windows.Forms.DataGridView dgvLicenca_Item;
        private System.Windows.Forms.Panel pnlLicenca_Item_Header;
        private System.Windows.Forms.Label lblLicenca_Item;
        private System.Windows.Forms.Panel pnlLicenca_Item_Commands;
        private System.Windows.Forms.Button btnLicenca_ItemAtualizar;
        private System.Windows.Forms.Button btnLicenca_ItemExcluir;
        private System.Windows.Forms.Button btnLicenca_ItemAdd;
        private System.Windows.Forms.TextBox txtLicenca_Item;
        private System.Windows.Forms.TextBox txtPcID;
        private System.Windows.Forms.Button btnIdentificadorAdd;
        private System.Windows.Forms.Panel pnlIdentificadorHeader;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnDemoMode;
        private System.Windows.Forms.SplitContainer splLicencaComputer;
    }
}
