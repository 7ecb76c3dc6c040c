using System;
using System.Data;
using System.Windows.Forms;
using DataBase;
using NorbeNex;

namespace Registro
{
    public class frmAtivaComp : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlID;
        private System.Windows.Forms.TextBox txtPcID;
        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.Panel pnlLicenca;
        private System.Windows.Forms.DataGridView dgvLicenca;
        private System.Windows.Forms.Panel pnlLicHeader;
        private System.Windows.Forms.Label lblLicenca;
        private System.Windows.Forms.Panel pnlLicenca_Item;
        private System.Windows.Forms.DataGridView dgvLicenca_Item;
        private System.Windows.Forms.Panel pnlLicenca_Item_Header;
        private System.Windows.Forms.Label lblLicenca_Item;
        private System.Windows.Forms.Panel pnlLicenca_Item_Commands;
        private System.Windows.Forms.Button btnLicenca_ItemAtualizar;
        private System.Windows.Forms.Button btnLicenca_ItemAtivar;
        private System.Windows.Forms.Button btnLicenca_ItemCancelar;
        private System.Windows.Forms.Label lblSelecione;
        private System.Windows.Forms.Label lblAtivo;

        private string Param = "";
        public frmAtivaComp(string strParam)
        {
            InitializeComponent();
            Environment.ExitCode = -1;
            Param = strParam;
        }

        private void initClass()
        {
            Licenca_Item licen_I = new Licenca_Item();
            txtPcID.Text = licen_I.GetCompKey();
            RefreshData();
        }

        private void RefreshData()
        {
            Licenca licen = new Licenca();
            Licenca_Item licen_I = new Licenca_Item();

            DataView dv = licen.Selecionar();
            DataTable dt = new DataTable("Licenca");
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("Versao", typeof(General.eVersion));
            dt.Columns.Add("Quant_Dispon", typeof(int));
            dt.Columns.Add("Quantidade", typeof(int));

            int iQuant;
            foreach (DataRowView dr in dv)
            {
                iQuant = (int)dr["quantidade"] - licen_I.GetID_LicencaCount((int)dr["id"]);

                dt.Rows.Add((int)dr["id"], (General.eVersion)dr["Versao"], iQuant, (int)dr["quantidade"]);
            }
            dgvLicenca.DataSource = dt.DefaultView;

            dv = licen_I.Selecionar();


            this.dgvLicenca_Item.DataSource = dv;
        }

        private void frmAtivaComp_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Control == true) && (e.Shift == true) && (e.KeyCode == Keys.H))
            {
                frmLicencaHistorico frm = new frmLicencaHistorico();
                frm.ShowDialog();
            }
        }

        private void btnLicenca_ItemAtualizar_Click(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void btnLicenca_ItemCancelar_Click(object sender, EventArgs e)
        {
            Environment.ExitCode = -1;
            this.DialogResult = DialogResult.Cancel;
            Application.Exit();
        }

        private void btnLicenca_ItemAtivar_Click(object sender, EventArgs e)
        {
            try
            {
                string strObs = HardCheck.GetComputerName();
                if (General.InputBox(LocalizedStrings.ml_string(24, "Confirma ativação para a versão ")
                            + ((General.eVersion)this.dgvLicenca.SelectedRows[0].Cells["Versao"].Value).ToString()
                            , LocalizedStrings.ml_string(25, "Observação: (opcional)")
                            , ref strObs, false)
                     == DialogResult.OK)
                {
                    Licenca_Item licen_I = new Licenca_Item();
                    DataView dv = licen_I.Selecionar(this.txtPcID.Text);
                    int iVersao = 0;
                    if (dv.Count > 0)
                    {
                        foreach (DataRowView dr in dv)
                        {
                            if (((int)((General.eVersion)dr["versao"]) & 273) > 0)
                            {
                                ++iVersao;
                            }
                        }
                    }

                    if ((iVersao == 0) || (((int)(General.eVersion)this.dgvLicenca.SelectedRows[0].Cells["versao"].Value & 273) == 0))
                    {
                        licen_I = new Licenca_Item(0, (int)this.dgvLicenca.SelectedRows[0].Cells["ID"].Value, DateTime.Now, this.txtPcID.Text, licen_I.GetComputerInfo(), strObs);
                        if (licen_I.Inserir() == 1)
                        {
                            RefreshData();
                            MessageBox.Show(LocalizedStrings.ml_string(26, "Computador ativado com sucesso"));
                            Environment.ExitCode = 0;
                            Application.Exit();
                        }
                        else MessageBox.Show(LocalizedStrings.ml_string(27, "Erro ao ativar o computador"));
                    }
                    else MessageBox.Show(LocalizedStrings.ml_string(28, "Erro: Computador já está ativado para licenças semelhantes"));
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(LocalizedStrings.ml_string(27, "Erro ao ativar o computador") + "\r\n" + exc.Message);
            }
        }

        private void dgvLicenca_Item_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            this.dgvLicenca_Item.Columns["ID"].Visible = false;
            this.dgvLicenca_Item.Columns["Versao"].HeaderText = LocalizedStrings.ml_string(29, "Versão");
            this.dgvLicenca_Item.Columns["Comp_Key"].HeaderText = LocalizedStrings.ml_string(30, "ID do Computador");
            this.dgvLicenca_Item.Columns["Observacao"].HeaderText = LocalizedStrings.ml_string(31, "Observação");

            (this.dgvLicenca_Item.DataSource as DataView).Sort = "Comp_Key";

            int iRet = (this.dgvLicenca_Item.DataSource as DataView).Find(this.txtPcID.Text);
            if (iRet >= 0)
            {
                this.btnLicenca_ItemAtivar.Enabled = false;
                this.btnLicenca_ItemCancelar.Text = LocalizedStrings.ml_string(32, "Fechar");
            }
        }

        private void dgvLicenca_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            this.dgvLicenca.Columns["ID"].Visible = false;
            this.dgvLicenca.Columns["Versao"].HeaderText = LocalizedStrings.ml_string(29, "Versão");
            this.dgvLicenca.Columns["Versao"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dgvLicenca.Columns["Quant_Dispon"].HeaderText = LocalizedStrings.ml_string(33, "Quantidade disponível");
            this.dgvLicenca.Columns["Quant_Dispon"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dgvLicenca.Columns["Quantidade"].HeaderText = LocalizedStrings.ml_string(34, "Quantidade Total");
            this.dgvLicenca.Columns["Quantidade"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        private System.Windows.Forms.Button btnDemo;
        private void btnDemo_Click(object sender, EventArgs e)
        {
            Environment.ExitCode = 1;
            Application.Exit();
        }

        private void frmAtivaComp_Load(object sender, EventArgs e)
        {
            initClass();
        }

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">verdadeiro se for necessário descartar os recursos gerenciados; caso contrário, falso.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte do Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAtivaComp));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlID = new System.Windows.Forms.Panel();
            this.txtPcID = new System.Windows.Forms.TextBox();
            this.lblID = new System.Windows.Forms.Label();
            this.pnlLicenca = new System.Windows.Forms.Panel();
            this.dgvLicenca = new System.Windows.Forms.DataGridView();
            this.pnlLicHeader = new System.Windows.Forms.Panel();
            this.lblSelecione = new System.Windows.Forms.Label();
            this.lblLicenca = new System.Windows.Forms.Label();
            this.pnlLicenca_Item = new System.Windows.Forms.Panel();
            this.dgvLicenca_Item = new System.Windows.Forms.DataGridView();
            this.pnlLicenca_Item_Header = new System.Windows.Forms.Panel();
            this.lblLicenca_Item = new System.Windows.Forms.Label();
            this.pnlLicenca_Item_Commands = new System.Windows.Forms.Panel();
            this.btnDemo = new System.Windows.Forms.Button();
            this.lblAtivo = new System.Windows.Forms.Label();
            this.btnLicenca_ItemAtualizar = new System.Windows.Forms.Button();
            this.btnLicenca_ItemAtivar = new System.Windows.Forms.Button();
            this.btnLicenca_ItemCancelar = new System.Windows.Forms.Button();
            this.pnlID.SuspendLayout();
            this.pnlLicenca.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenca)).BeginInit();
            this.pnlLicHeader.SuspendLayout();
            this.pnlLicenca_Item.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenca_Item)).BeginInit();
            this.pnlLicenca_Item_Header.SuspendLayout();
            this.pnlLicenca_Item_Commands.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlID
            // 
            this.pnlID.BackColor = System.Drawing.Color.Transparent;
            this.pnlID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlID.Controls.Add(this.txtPcID);
            this.pnlID.Controls.Add(this.lblID);
            resources.ApplyResources(this.pnlID, "pnlID");
            this.pnlID.Name = "pnlID";
            // 
            // txtPcID
            // 
            this.txtPcID.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtPcID, "txtPcID");
            this.txtPcID.ForeColor = System.Drawing.Color.Blue;
            this.txtPcID.Name = "txtPcID";
            this.txtPcID.ReadOnly = true;
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.Name = "lblID";
            // 
            // pnlLicenca
            // 
            this.pnlLicenca.BackColor = System.Drawing.Color.Transparent;
            this.pnlLicenca.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLicenca.Controls.Add(this.dgvLicenca);
            this.pnlLicenca.Controls.Add(this.pnlLicHeader);
            resources.ApplyResources(this.pnlLicenca, "pnlLicenca");
            this.pnlLicenca.Name = "pnlLicenca";
            // 
            // dgvLicenca
            // 
            this.dgvLicenca.AllowUserToAddRows = false;
            this.dgvLicenca.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            this.dgvLicenca.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvLicenca.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLicenca.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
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
            this.pnlLicHeader.Controls.Add(this.lblSelecione);
            this.pnlLicHeader.Controls.Add(this.lblLicenca);
            resources.ApplyResources(this.pnlLicHeader, "pnlLicHeader");
            this.pnlLicHeader.Name = "pnlLicHeader";
            // 
            // lblSelecione
            // 
            resources.ApplyResources(this.lblSelecione, "lblSelecione");
            this.lblSelecione.Name = "lblSelecione";
            // 
            // lblLicenca
            // 
            resources.ApplyResources(this.lblLicenca, "lblLicenca");
            this.lblLicenca.Name = "lblLicenca";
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
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Gainsboro;
            this.dgvLicenca_Item.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvLicenca_Item.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLicenca_Item.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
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
            this.pnlLicenca_Item_Commands.Controls.Add(this.btnDemo);
            this.pnlLicenca_Item_Commands.Controls.Add(this.lblAtivo);
            this.pnlLicenca_Item_Commands.Controls.Add(this.btnLicenca_ItemAtualizar);
            this.pnlLicenca_Item_Commands.Controls.Add(this.btnLicenca_ItemAtivar);
            this.pnlLicenca_Item_Commands.Controls.Add(this.btnLicenca_ItemCancelar);
            resources.ApplyResources(this.pnlLicenca_Item_Commands, "pnlLicenca_Item_Commands");
            this.pnlLicenca_Item_Commands.Name = "pnlLicenca_Item_Commands";
            // 
            // btnDemo
            // 
            this.btnDemo.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.btnDemo, "btnDemo");
            this.btnDemo.Name = "btnDemo";
            this.btnDemo.UseVisualStyleBackColor = true;
            this.btnDemo.Click += new System.EventHandler(this.btnDemo_Click);
            // 
            // lblAtivo
            // 
            resources.ApplyResources(this.lblAtivo, "lblAtivo");
            this.lblAtivo.BackColor = System.Drawing.Color.Black;
            this.lblAtivo.ForeColor = System.Drawing.Color.Lime;
            this.lblAtivo.Name = "lblAtivo";
            // 
            // btnLicenca_ItemAtualizar
            // 
            resources.ApplyResources(this.btnLicenca_ItemAtualizar, "btnLicenca_ItemAtualizar");
            this.btnLicenca_ItemAtualizar.Name = "btnLicenca_ItemAtualizar";
            this.btnLicenca_ItemAtualizar.UseVisualStyleBackColor = true;
            this.btnLicenca_ItemAtualizar.Click += new System.EventHandler(this.btnLicenca_ItemAtualizar_Click);
            // 
            // btnLicenca_ItemAtivar
            // 
            resources.ApplyResources(this.btnLicenca_ItemAtivar, "btnLicenca_ItemAtivar");
            this.btnLicenca_ItemAtivar.Name = "btnLicenca_ItemAtivar";
            this.btnLicenca_ItemAtivar.UseVisualStyleBackColor = true;
            this.btnLicenca_ItemAtivar.Click += new System.EventHandler(this.btnLicenca_ItemAtivar_Click);
            // 
            // btnLicenca_ItemCancelar
            // 
            this.btnLicenca_ItemCancelar.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.btnLicenca_ItemCancelar, "btnLicenca_ItemCancelar");
            this.btnLicenca_ItemCancelar.Name = "btnLicenca_ItemCancelar";
            this.btnLicenca_ItemCancelar.UseVisualStyleBackColor = true;
            this.btnLicenca_ItemCancelar.Click += new System.EventHandler(this.btnLicenca_ItemCancelar_Click);
            // 
            // frmAtivaComp
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Registro.Properties.Resources.fundo_tela;
            this.Controls.Add(this.pnlLicenca_Item);
            this.Controls.Add(this.pnlLicenca);
            this.Controls.Add(this.pnlID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "frmAtivaComp";
            this.Load += new System.EventHandler(this.frmAtivaComp_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAtivaComp_KeyDown);
            this.pnlID.ResumeLayout(false);
            this.pnlID.PerformLayout();
            this.pnlLicenca.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenca)).EndInit();
            this.pnlLicHeader.ResumeLayout(false);
            this.pnlLicHeader.PerformLayout();
            this.pnlLicenca_Item.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenca_Item)).EndInit();
            this.pnlLicenca_Item_Header.ResumeLayout(false);
            this.pnlLicenca_Item_Header.PerformLayout();
            this.pnlLicenca_Item_Commands.ResumeLayout(false);
            this.pnlLicenca_Item_Commands.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
