using System;
using System.Text;
using System.Windows.Forms;

namespace Cadastro
{
    public partial class ucCadastroPaciente : UserControl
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

        #region Código gerado pelo Designer de Componentes

        /// <summary>
        /// Method required for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCadastroPaciente));
            this.grbPaciente = new System.Windows.Forms.GroupBox();
            this.pnlEditPhone = new System.Windows.Forms.Panel();
            this.btnDelFone = new System.Windows.Forms.Button();
            this.btnUpdateFone = new System.Windows.Forms.Button();
            this.btnAddFone = new System.Windows.Forms.Button();
            this.lblFirstNameResp = new System.Windows.Forms.Label();
            this.txtFirstNameResp = new System.Windows.Forms.TextBox();
            this.txtLastNameResp = new System.Windows.Forms.TextBox();
            this.txtFirstName = new System.Windows.Forms.TextBox();
            this.txtLastName = new System.Windows.Forms.TextBox();
            this.cmbRelacionamento = new System.Windows.Forms.ComboBox();
            this.dgvTelefones = new System.Windows.Forms.DataGridView();
            this.txtCPF_Responsavel = new System.Windows.Forms.TextBox();
            this.lblCPFResponsavel = new System.Windows.Forms.Label();
            this.txtRG_Responsavel = new System.Windows.Forms.TextBox();
            this.lblRGResponsavel = new System.Windows.Forms.Label();
            this.txtReponsavel = new System.Windows.Forms.TextBox();
            this.cmbEstadoResponsavel = new System.Windows.Forms.ComboBox();
            this.lblResponsavel = new System.Windows.Forms.Label();
            this.txtCEP_Responsavel = new System.Windows.Forms.TextBox();
            this.txtCidadeResponsavel = new System.Windows.Forms.TextBox();
            this.txtBairroResponsavel = new System.Windows.Forms.TextBox();
            this.lblEstadoResponsavel = new System.Windows.Forms.Label();
            this.lblCidadeResponsavel = new System.Windows.Forms.Label();
            this.lblBairroResponsavel = new System.Windows.Forms.Label();
            this.lblDadosDoResponsavel = new System.Windows.Forms.Label();
            this.txtEnderecoResponsavel = new System.Windows.Forms.TextBox();
            this.lblEnderecoResponsavel = new System.Windows.Forms.Label();
            this.cmbEstadoComercial = new System.Windows.Forms.ComboBox();
            this.cmbEstado = new System.Windows.Forms.ComboBox();
            this.txtProfissao = new System.Windows.Forms.TextBox();
            this.lblProfissao = new System.Windows.Forms.Label();
            this.txtEmpresa = new System.Windows.Forms.TextBox();
            this.lblEmpresa = new System.Windows.Forms.Label();
            this.txtCEP_Comercial = new System.Windows.Forms.TextBox();
            this.txtCidadeComercial = new System.Windows.Forms.TextBox();
            this.txtBairroComercial = new System.Windows.Forms.TextBox();
            this.lblEstadoComercial = new System.Windows.Forms.Label();
            this.lblCidadeComercial = new System.Windows.Forms.Label();
            this.lblBairroComercial = new System.Windows.Forms.Label();
            this.lblDadosComerciais = new System.Windows.Forms.Label();
            this.txtEnderecoComercial = new System.Windows.Forms.TextBox();
            this.lblEnderecoComercial = new System.Windows.Forms.Label();
            this.txtCEP = new System.Windows.Forms.TextBox();
            this.txtCidade = new System.Windows.Forms.TextBox();
            this.txtBairro = new System.Windows.Forms.TextBox();
            this.lblEstado = new System.Windows.Forms.Label();
            this.lblCidade = new System.Windows.Forms.Label();
            this.lblBairro = new System.Windows.Forms.Label();
            this.lblDadosResidenciais = new System.Windows.Forms.Label();
            this.txtObservacoes = new System.Windows.Forms.TextBox();
            this.chkAtivo = new System.Windows.Forms.CheckBox();
            this.dtpRetorno = new System.Windows.Forms.DateTimePicker();
            this.lblRetorno = new System.Windows.Forms.Label();
            this.dtpInicio = new System.Windows.Forms.DateTimePicker();
            this.txtNumero = new System.Windows.Forms.TextBox();
            this.lblNumero = new System.Windows.Forms.Label();
            this.cmbConvenio = new System.Windows.Forms.ComboBox();
            this.cmbDentista = new System.Windows.Forms.ComboBox();
            this.cmbEstadoCivil = new System.Windows.Forms.ComboBox();
            this.chkTemFilhos = new System.Windows.Forms.CheckBox();
            this.chkTitular = new System.Windows.Forms.CheckBox();
            this.rdbFeminino = new System.Windows.Forms.RadioButton();
            this.rdbMasculino = new System.Windows.Forms.RadioButton();
            this.dtpNascimento = new System.Windows.Forms.DateTimePicker();
            this.txtCPF = new System.Windows.Forms.TextBox();
            this.lblCPF = new System.Windows.Forms.Label();
            this.txtEndereco = new System.Windows.Forms.TextBox();
            this.lblEndereco = new System.Windows.Forms.Label();
            this.txtMae = new System.Windows.Forms.TextBox();
            this.txtPai = new System.Windows.Forms.TextBox();
            this.txtIndicacao = new System.Windows.Forms.TextBox();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.txtRG = new System.Windows.Forms.TextBox();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.txtCodigo = new System.Windows.Forms.TextBox();
            this.lblObservacoes = new System.Windows.Forms.Label();
            this.lblTelefones = new System.Windows.Forms.Label();
            this.lblMae = new System.Windows.Forms.Label();
            this.lblPai = new System.Windows.Forms.Label();
            this.lblInicio = new System.Windows.Forms.Label();
            this.lblConvenio = new System.Windows.Forms.Label();
            this.lblIndicacao = new System.Windows.Forms.Label();
            this.lblDentista = new System.Windows.Forms.Label();
            this.lblEstadoCivil = new System.Windows.Forms.Label();
            this.lblNascimento = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblRG = new System.Windows.Forms.Label();
            this.lblNome = new System.Windows.Forms.Label();
            this.lblCodigo = new System.Windows.Forms.Label();
            this.lblCEPComercial = new System.Windows.Forms.Label();
            this.lblCEP = new System.Windows.Forms.Label();
            this.lblCEPResponsavel = new System.Windows.Forms.Label();
            this.btnFirst = new System.Windows.Forms.Button();
            this.btnPrior = new System.Windows.Forms.Button();
            this.btnLast = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.pnlNavigation = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnRefresh = new System.Windows.Forms.Button();
            this.pnlControls = new System.Windows.Forms.Panel();
            this.pnlEdit = new System.Windows.Forms.Panel();
            this.grbPaciente.SuspendLayout();
            this.pnlEditPhone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTelefones)).BeginInit();
            this.pnlNavigation.SuspendLayout();
            this.pnlControls.SuspendLayout();
            this.pnlEdit.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbPaciente
            // 
            this.grbPaciente.BackColor = System.Drawing.Color.Transparent;
            this.grbPaciente.Controls.Add(this.pnlEditPhone);
            this.grbPaciente.Controls.Add(this.lblFirstNameResp);
            this.grbPaciente.Controls.Add(this.txtFirstNameResp);
            this.grbPaciente.Controls.Add(this.txtLastNameResp);
            this.grbPaciente.Controls.Add(this.txtFirstName);
            this.grbPaciente.Controls.Add(this.txtLastName);
            this.grbPaciente.Controls.Add(this.cmbRelacionamento);
            this.grbPaciente.Controls.Add(this.dgvTelefones);
            this.grbPaciente.Controls.Add(this.txtCPF_Responsavel);
            this.grbPaciente.Controls.Add(this.lblCPFResponsavel);
            this.grbPaciente.Controls.Add(this.txtRG_Responsavel);
            this.grbPaciente.Controls.Add(this.lblRGResponsavel);
            this.grbPaciente.Controls.Add(this.txtReponsavel);
            this.grbPaciente.Controls.Add(this.cmbEstadoResponsavel);
            this.grbPaciente.Controls.Add(this.lblResponsavel);
            this.grbPaciente.Controls.Add(this.txtCEP_Responsavel);
            this.grbPaciente.Controls.Add(this.txtCidadeResponsavel);
            this.grbPaciente.Controls.Add(this.txtBairroResponsavel);
            this.grbPaciente.Controls.Add(this.lblEstadoResponsavel);
            this.grbPaciente.Controls.Add(this.lblCidadeResponsavel);
            this.grbPaciente.Controls.Add(this.lblBairroResponsavel);
            this.grbPaciente.Controls.Add(this.lblDadosDoResponsavel);
            this.grbPaciente.Controls.Add(this.txtEnderecoResponsavel);
            this.grbPaciente.Controls.Add(this.lblEnderecoResponsavel);
            this.grbPaciente.Controls.Add(this.cmbEstadoComercial);
            this.grbPaciente.Controls.Add(this.cmbEstado);
            this.grbPaciente.Controls.Add(this.txtProfissao);
            this.grbPaciente.Controls.Add(this.lblProfissao);
            this.grbPaciente.Controls.Add(this.txtEmpresa);
            this.grbPaciente.Controls.Add(this.lblEmpresa);
            this.grbPaciente.Controls.Add(this.txtCEP_Comercial);
            this.grbPaciente.Controls.Add(this.txtCidadeComercial);
            this.grbPaciente.Controls.Add(this.txtBairroComercial);
            this.grbPaciente.Controls.Add(this.lblEstadoComercial);
            this.grbPaciente.Controls.Add(this.lblCidadeComercial);
            this.grbPaciente.Controls.Add(this.lblBairroComercial);
            this.grbPaciente.Controls.Add(this.lblDadosComerciais);
            this.grbPaciente.Controls.Add(this.txtEnderecoComercial);
            this.grbPaciente.Controls.Add(this.lblEnderecoComercial);
            this.grbPaciente.Controls.Add(this.txtCEP);
            this.grbPaciente.Controls.Add(this.txtCidade);
            this.grbPaciente.Controls.Add(this.txtBairro);
            this.grbPaciente.Controls.Add(this.lblEstado);
            this.grbPaciente.Controls.Add(this.lblCidade);
            this.grbPaciente.Controls.Add(this.lblBairro);
            this.grbPaciente.Controls.Add(this.lblDadosResidenciais);
            this.grbPaciente.Controls.Add(this.txtObservacoes);
            this.grbPaciente.Controls.Add(this.chkAtivo);
            this.grbPaciente.Controls.Add(this.dtpRetorno);
            this.grbPaciente.Controls.Add(this.lblRetorno);
            this.grbPaciente.Controls.Add(this.dtpInicio);
            this.grbPaciente.Controls.Add(this.txtNumero);
            this.grbPaciente.Controls.Add(this.lblNumero);
            this.grbPaciente.Controls.Add(this.cmbConvenio);
            this.grbPaciente.Controls.Add(this.cmbDentista);
            this.grbPaciente.Controls.Add(this.cmbEstadoCivil);
            this.grbPaciente.Controls.Add(this.chkTemFilhos);
            this.grbPaciente.Controls.Add(this.chkTitular);
            this.grbPaciente.Controls.Add(this.rdbFeminino);
            this.grbPaciente.Controls.Add(this.rdbMasculino);
            this.grbPaciente.Controls.Add(this.dtpNascimento);
            this.grbPaciente.Controls.Add(this.txtCPF);
            this.grbPaciente.Controls.Add(this.lblCPF);
            this.grbPaciente.Controls.Add(this.txtEndereco);
            this.grbPaciente.Controls.Add(this.lblEndereco);
            this.grbPaciente.Controls.Add(this.txtMae);
            this.grbPaciente.Controls.Add(this.txtPai);
            this.grbPaciente.Controls.Add(this.txtIndicacao);
            this.grbPaciente.Controls.Add(this.txtEmail);
            this.grbPaciente.Controls.Add(this.txtRG);
            this.grbPaciente.Controls.Add(this.txtNome);
            this.grbPaciente.Controls.Add(this.txtCodigo);
            this.grbPaciente.Controls.Add(this.lblObservacoes);
            this.grbPaciente.Controls.Add(this.lblTelefones);
            this.grbPaciente.Controls.Add(this.lblMae);
            this.grbPaciente.Controls.Add(this.lblPai);
            this.grbPaciente.Controls.Add(this.lblInicio);
            this.grbPaciente.Controls.Add(this.lblConvenio);
            this.grbPaciente.Controls.Add(this.lblIndicacao);
            this.grbPaciente.Controls.Add(this.lblDentista);
            this.grbPaciente.Controls.Add(this.lblEstadoCivil);
            this.grbPaciente.Controls.Add(this.lblNascimento);
            this.grbPaciente.Controls.Add(this.lblEmail);
            this.grbPaciente.Controls.Add(this.lblRG);
            this.grbPaciente.Controls.Add(this.lblNome);
            this.grbPaciente.Controls.Add(this.lblCodigo);
            this.grbPaciente.Controls.Add(this.lblCEPComercial);
            this.grbPaciente.Controls.Add(this.lblCEP);
            this.grbPaciente.Controls.Add(this.lblCEPResponsavel);
            resources.ApplyResources(this.grbPaciente, "grbPaciente");
            this.grbPaciente.Name = "grbPaciente";
            this.grbPaciente.TabStop = false;
            // 
            // pnlEditPhone
            // 
            this.pnlEditPhone.Controls.Add(this.btnDelFone);
            this.pnlEditPhone.Controls.Add(this.btnUpdateFone);
            this.pnlEditPhone.Controls.Add(this.btnAddFone);
            resources.ApplyResources(this.pnlEditPhone, "pnlEditPhone");
            this.pnlEditPhone.Name = "pnlEditPhone";
            // 
            // btnDelFone
            // 
            resources.ApplyResources(this.btnDelFone, "btnDelFone");
            this.btnDelFone.Image = global::Cadastro.Properties.Resources.menos;
            this.btnDelFone.Name = "btnDelFone";
            this.toolTip1.SetToolTip(this.btnDelFone, resources.GetString("btnDelFone.ToolTip"));
            this.btnDelFone.UseVisualStyleBackColor = true;
            this.btnDelFone.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnUpdateFone
            // 
            resources.ApplyResources(this.btnUpdateFone, "btnUpdateFone");
            this.btnUpdateFone.Image = global::Cadastro.Properties.Resources.alterar_fone;
            this.btnUpdateFone.Name = "btnUpdateFone";
            this.toolTip1.SetToolTip(this.btnUpdateFone, resources.GetString("btnUpdateFone.ToolTip"));
            this.btnUpdateFone.UseVisualStyleBackColor = true;
            this.btnUpdateFone.Click += new System.EventHandler(this.btnUpdateFone_Click);
            // 
            // btnAddFone
            // 
            resources.ApplyResources(this.btnAddFone, "btnAddFone");
            this.btnAddFone.Image = global::Cadastro.Properties.Resources.MAIS;
            this.btnAddFone.Name = "btnAddFone";
            this.toolTip1.SetToolTip(this.btnAddFone, resources.GetString("btnAddFone.ToolTip"));
            this.btnAddFone.UseVisualStyleBackColor = true;
            this.btnAddFone.Click += new System.EventHandler(this.btnAddFone_Click);
            // 
            // lblFirstNameResp
            // 
            resources.ApplyResources(this.lblFirstNameResp, "lblFirstNameResp");
            this.lblFirstNameResp.Name = "lblFirstNameResp";
            // 
            // txtFirstNameResp
            // 
            resources.ApplyResources(this.txtFirstNameResp, "txtFirstNameResp");
            this.txtFirstNameResp.Name = "txtFirstNameResp";
            // 
            // txtLastNameResp
            // 
            resources.ApplyResources(this.txtLastNameResp, "txtLastNameResp");
            this.txtLastNameResp.Name = "txtLastNameResp";
            this.txtLastNameResp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtLastName_KeyDown);
            // 
            // txtFirstName
            // 
            resources.ApplyResources(this.txtFirstName, "txtFirstName");
            this.txtFirstName.Name = "txtFirstName";
            // 
            // txtLastName
            // 
            resources.ApplyResources(this.txtLastName, "txtLastName");
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtLastName_KeyDown);
            // 
            // cmbRelacionamento
            // 
            this.cmbRelacionamento.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRelacionamento, "cmbRelacionamento");
            this.cmbRelacionamento.Name = "cmbRelacionamento";
            // 
            // dgvTelefones
            // 
            this.dgvTelefones.AllowUserToAddRows = false;
            this.dgvTelefones.AllowUserToDeleteRows = false;
            this.dgvTelefones.AllowUserToResizeRows = false;
            this.dgvTelefones.BackgroundColor = System.Drawing.Color.White;
            this.dgvTelefones.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvTelefones, "dgvTelefones");
            this.dgvTelefones.MultiSelect = false;
            this.dgvTelefones.Name = "dgvTelefones";
            this.dgvTelefones.ReadOnly = true;
            this.dgvTelefones.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // txtCPF_Responsavel
            // 
            resources.ApplyResources(this.txtCPF_Responsavel, "txtCPF_Responsavel");
            this.txtCPF_Responsavel.Name = "txtCPF_Responsavel";
            this.txtCPF_Responsavel.Leave += new System.EventHandler(this.txtCPF_Leave);
            // 
            // lblCPFResponsavel
            // 
            resources.ApplyResources(this.lblCPFResponsavel, "lblCPFResponsavel");
            this.lblCPFResponsavel.Name = "lblCPFResponsavel";
            // 
            // txtRG_Responsavel
            // 
            resources.ApplyResources(this.txtRG_Responsavel, "txtRG_Responsavel");
            this.txtRG_Responsavel.Name = "txtRG_Responsavel";
            // 
            // lblRGResponsavel
            // 
            resources.ApplyResources(this.lblRGResponsavel, "lblRGResponsavel");
            this.lblRGResponsavel.Name = "lblRGResponsavel";
            // 
            // txtReponsavel
            // 
            resources.ApplyResources(this.txtReponsavel, "txtReponsavel");
            this.txtReponsavel.Name = "txtReponsavel";
            // 
            // cmbEstadoResponsavel
            // 
            resources.ApplyResources(this.cmbEstadoResponsavel, "cmbEstadoResponsavel");
            this.cmbEstadoResponsavel.FormattingEnabled = true;
            this.cmbEstadoResponsavel.Name = "cmbEstadoResponsavel";
            // 
            // lblResponsavel
            // 
            resources.ApplyResources(this.lblResponsavel, "lblResponsavel");
            this.lblResponsavel.Name = "lblResponsavel";
            // 
            // txtCEP_Responsavel
            // 
            resources.ApplyResources(this.txtCEP_Responsavel, "txtCEP_Responsavel");
            this.txtCEP_Responsavel.Name = "txtCEP_Responsavel";
            // 
            // txtCidadeResponsavel
            // 
            resources.ApplyResources(this.txtCidadeResponsavel, "txtCidadeResponsavel");
            this.txtCidadeResponsavel.Name = "txtCidadeResponsavel";
            // 
            // txtBairroResponsavel
            // 
            resources.ApplyResources(this.txtBairroResponsavel, "txtBairroResponsavel");
            this.txtBairroResponsavel.Name = "txtBairroResponsavel";
            // 
            // lblEstadoResponsavel
            // 
            resources.ApplyResources(this.lblEstadoResponsavel, "lblEstadoResponsavel");
            this.lblEstadoResponsavel.Name = "lblEstadoResponsavel";
            // 
            // lblCidadeResponsavel
            // 
            resources.ApplyResources(this.lblCidadeResponsavel, "lblCidadeResponsavel");
            this.lblCidadeResponsavel.Name = "lblCidadeResponsavel";
            // 
            // lblBairroResponsavel
            // 
            resources.ApplyResources(this.lblBairroResponsavel, "lblBairroResponsavel");
            this.lblBairroResponsavel.Name = "lblBairroResponsavel";
            // 
            // lblDadosDoResponsavel
            // 
            resources.ApplyResources(this.lblDadosDoResponsavel, "lblDadosDoResponsavel");
            this.lblDadosDoResponsavel.Name = "lblDadosDoResponsavel";
            // 
            // txtEnderecoResponsavel
            // 
            resources.ApplyResources(this.txtEnderecoResponsavel, "txtEnderecoResponsavel");
            this.txtEnderecoResponsavel.Name = "txtEnderecoResponsavel";
            // 
            // lblEnderecoResponsavel
            // 
            resources.ApplyResources(this.lblEnderecoResponsavel, "lblEnderecoResponsavel");
            this.lblEnderecoResponsavel.Name = "lblEnderecoResponsavel";
            // 
            // cmbEstadoComercial
            // 
            resources.ApplyResources(this.cmbEstadoComercial, "cmbEstadoComercial");
            this.cmbEstadoComercial.FormattingEnabled = true;
            this.cmbEstadoComercial.Name = "cmbEstadoComercial";
            // 
            // cmbEstado
            // 
            resources.ApplyResources(this.cmbEstado, "cmbEstado");
            this.cmbEstado.FormattingEnabled = true;
            this.cmbEstado.Name = "cmbEstado";
            // 
            // txtProfissao
            // 
            resources.ApplyResources(this.txtProfissao, "txtProfissao");
            this.txtProfissao.Name = "txtProfissao";
            // 
            // lblProfissao
            // 
            resources.ApplyResources(this.lblProfissao, "lblProfissao");
            this.lblProfissao.Name = "lblProfissao";
            // 
            // txtEmpresa
            // 
            resources.ApplyResources(this.txtEmpresa, "txtEmpresa");
            this.txtEmpresa.Name = "txtEmpresa";
            // 
            // lblEmpresa
            // 
            resources.ApplyResources(this.lblEmpresa, "lblEmpresa");
            this.lblEmpresa.Name = "lblEmpresa";
            // 
            // txtCEP_Comercial
            // 
            resources.ApplyResources(this.txtCEP_Comercial, "txtCEP_Comercial");
            this.txtCEP_Comercial.Name = "txtCEP_Comercial";
            // 
            // txtCidadeComercial
            // 
            resources.ApplyResources(this.txtCidadeComercial, "txtCidadeComercial");
            this.txtCidadeComercial.Name = "txtCidadeComercial";
            // 
            // txtBairroComercial
            // 
            resources.ApplyResources(this.txtBairroComercial, "txtBairroComercial");
            this.txtBairroComercial.Name = "txtBairroComercial";
            // 
            // lblEstadoComercial
            // 
            resources.ApplyResources(this.lblEstadoComercial, "lblEstadoComercial");
            this.lblEstadoComercial.Name = "lblEstadoComercial";
            // 
            // lblCidadeComercial
            // 
            resources.ApplyResources(this.lblCidadeComercial, "lblCidadeComercial");
            this.lblCidadeComercial.Name = "lblCidadeComercial";
            // 
            // lblBairroComercial
            // 
            resources.ApplyResources(this.lblBairroComercial, "lblBairroComercial");
            this.lblBairroComercial.Name = "lblBairroComercial";
            // 
            // lblDadosComerciais
            // 
            resources.ApplyResources(this.lblDadosComerciais, "lblDadosComerciais");
            this.lblDadosComerciais.Name = "lblDadosComerciais";
            // 
            // txtEnderecoComercial
            // 
            resources.ApplyResources(this.txtEnderecoComercial, "txtEnderecoComercial");
            this.txtEnderecoComercial.Name = "txtEnderecoComercial";
            // 
            // lblEnderecoComercial
            // 
            resources.ApplyResources(this.lblEnderecoComercial, "lblEnderecoComercial");
            this.lblEnderecoComercial.Name = "lblEnderecoComercial";
            // 
            // txtCEP
            // 
            resources.ApplyResources(this.txtCEP, "txtCEP");
            this.txtCEP.Name = "txtCEP";
            // 
            // txtCidade
            // 
            resources.ApplyResources(this.txtCidade, "txtCidade");
            this.txtCidade.Name = "txtCidade";
            // 
            // txtBairro
            // 
            resources.ApplyResources(this.txtBairro, "txtBairro");
            this.txtBairro.Name = "txtBairro";
            // 
            // lblEstado
            // 
            resources.ApplyResources(this.lblEstado, "lblEstado");
            this.lblEstado.Name = "lblEstado";
            // 
            // lblCidade
            // 
            resources.ApplyResources(this.lblCidade, "lblCidade");
            this.lblCidade.Name = "lblCidade";
            // 
            // lblBairro
            // 
            resources.ApplyResources(this.lblBairro, "lblBairro");
            this.lblBairro.Name = "lblBairro";
            // 
            // lblDadosResidenciais
            // 
            resources.ApplyResources(this.lblDadosResidenciais, "lblDadosResidenciais");
            this.lblDadosResidenciais.Name = "lblDadosResidenciais";
            // 
            // txtObservacoes
            // 
            resources.ApplyResources(this.txtObservacoes, "txtObservacoes");
            this.txtObservacoes.Name = "txtObservacoes";
            // 
            // chkAtivo
            // 
            resources.ApplyResources(this.chkAtivo, "chkAtivo");
            this.chkAtivo.Checked = true;
            this.chkAtivo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAtivo.Name = "chkAtivo";
            this.chkAtivo.UseVisualStyleBackColor = true;
            // 
            // dtpRetorno
            // 
            this.dtpRetorno.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpRetorno, "dtpRetorno");
            this.dtpRetorno.Name = "dtpRetorno";
            // 
            // lblRetorno
            // 
            resources.ApplyResources(this.lblRetorno, "lblRetorno");
            this.lblRetorno.Name = "lblRetorno";
            // 
            // dtpInicio
            // 
            this.dtpInicio.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpInicio, "dtpInicio");
            this.dtpInicio.Name = "dtpInicio";
            // 
            // txtNumero
            // 
            resources.ApplyResources(this.txtNumero, "txtNumero");
            this.txtNumero.Name = "txtNumero";
            // 
            // lblNumero
            // 
            resources.ApplyResources(this.lblNumero, "lblNumero");
            this.lblNumero.Name = "lblNumero";
            // 
            // cmbConvenio
            // 
            this.cmbConvenio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbConvenio, "cmbConvenio");
            this.cmbConvenio.FormattingEnabled = true;
            this.cmbConvenio.Name = "cmbConvenio";
            // 
            // cmbDentista
            // 
            this.cmbDentista.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbDentista, "cmbDentista");
            this.cmbDentista.FormattingEnabled = true;
            this.cmbDentista.Name = "cmbDentista";
            // 
            // cmbEstadoCivil
            // 
            this.cmbEstadoCivil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbEstadoCivil, "cmbEstadoCivil");
            this.cmbEstadoCivil.FormattingEnabled = true;
            this.cmbEstadoCivil.Name = "cmbEstadoCivil";
            // 
            // chkTemFilhos
            // 
            resources.ApplyResources(this.chkTemFilhos, "chkTemFilhos");
            this.chkTemFilhos.Checked = true;
            this.chkTemFilhos.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTemFilhos.Name = "chkTemFilhos";
            this.chkTemFilhos.UseVisualStyleBackColor = true;
            // 
            // chkTitular
            // 
            resources.ApplyResources(this.chkTitular, "chkTitular");
            this.chkTitular.Checked = true;
            this.chkTitular.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTitular.Name = "chkTitular";
            this.chkTitular.UseVisualStyleBackColor = true;
            // 
            // rdbFeminino
            // 
            resources.ApplyResources(this.rdbFeminino, "rdbFeminino");
            this.rdbFeminino.Name = "rdbFeminino";
            this.rdbFeminino.UseVisualStyleBackColor = true;
            // 
            // rdbMasculino
            // 
            resources.ApplyResources(this.rdbMasculino, "rdbMasculino");
            this.rdbMasculino.Checked = true;
            this.rdbMasculino.Name = "rdbMasculino";
            this.rdbMasculino.TabStop = true;
            this.rdbMasculino.UseVisualStyleBackColor = true;
            this.rdbMasculino.CheckedChanged += new System.EventHandler(this.rdbMasculino_CheckedChanged);
            // 
            // dtpNascimento
            // 
            this.dtpNascimento.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpNascimento, "dtpNascimento");
            this.dtpNascimento.Name = "dtpNascimento";
            // 
            // txtCPF
            // 
            resources.ApplyResources(this.txtCPF, "txtCPF");
            this.txtCPF.Name = "txtCPF";
            this.txtCPF.Leave += new System.EventHandler(this.txtCPF_Leave);
            // 
            // lblCPF
            // 
            resources.ApplyResources(this.lblCPF, "lblCPF");
            this.lblCPF.Name = "lblCPF";
            // 
            // txtEndereco
            // 
            resources.ApplyResources(this.txtEndereco, "txtEndereco");
            this.txtEndereco.Name = "txtEndereco";
            // 
            // lblEndereco
            // 
            resources.ApplyResources(this.lblEndereco, "lblEndereco");
            this.lblEndereco.Name = "lblEndereco";
            // 
            // txtMae
            // 
            resources.ApplyResources(this.txtMae, "txtMae");
            this.txtMae.Name = "txtMae";
            // 
            // txtPai
            // 
            resources.ApplyResources(this.txtPai, "txtPai");
            this.txtPai.Name = "txtPai";
            // 
            // txtIndicacao
            // 
            resources.ApplyResources(this.txtIndicacao, "txtIndicacao");
            this.txtIndicacao.Name = "txtIndicacao";
            // 
            // txtEmail
            // 
            resources.ApplyResources(this.txtEmail, "txtEmail");
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Validating += new System.ComponentModel.CancelEventHandler(this.txtEmail_Validating);
            // 
            // txtRG
            // 
            resources.ApplyResources(this.txtRG, "txtRG");
            this.txtRG.Name = "txtRG";
            // 
            // txtNome
            // 
            resources.ApplyResources(this.txtNome, "txtNome");
            this.txtNome.Name = "txtNome";
            // 
            // txtCodigo
            // 
            resources.ApplyResources(this.txtCodigo, "txtCodigo");
            this.txtCodigo.Name = "txtCodigo";
            // 
            // lblObservacoes
            // 
            resources.ApplyResources(this.lblObservacoes, "lblObservacoes");
            this.lblObservacoes.Name = "lblObservacoes";
            // 
            // lblTelefones
            // 
            resources.ApplyResources(this.lblTelefones, "lblTelefones");
            this.lblTelefones.Name = "lblTelefones";
            // 
            // lblMae
            // 
            resources.ApplyResources(this.lblMae, "lblMae");
            this.lblMae.Name = "lblMae";
            // 
            // lblPai
            // 
            resources.ApplyResources(this.lblPai, "lblPai");
            this.lblPai.Name = "lblPai";
            // 
            // lblInicio
            // 
            resources.ApplyResources(this.lblInicio, "lblInicio");
            this.lblInicio.Name = "lblInicio";
            // 
            // lblConvenio
            // 
            resources.ApplyResources(this.lblConvenio, "lblConvenio");
            this.lblConvenio.Name = "lblConvenio";
            // 
            // lblIndicacao
            // 
            resources.ApplyResources(this.lblIndicacao, "lblIndicacao");
            this.lblIndicacao.Name = "lblIndicacao";
            // 
            // lblDentista
            // 
            resources.ApplyResources(this.lblDentista, "lblDentista");
            this.lblDentista.Name = "lblDentista";
            // 
            // lblEstadoCivil
            // 
            resources.ApplyResources(this.lblEstadoCivil, "lblEstadoCivil");
            this.lblEstadoCivil.Name = "lblEstadoCivil";
            // 
            // lblNascimento
            // 
            resources.ApplyResources(this.lblNascimento, "lblNascimento");
            this.lblNascimento.Name = "lblNascimento";
            // 
            // lblEmail
            // 
            resources.ApplyResources(this.lblEmail, "lblEmail");
            this.lblEmail.Name = "lblEmail";
            // 
            // lblRG
            // 
            resources.ApplyResources(this.lblRG, "lblRG");
            this.lblRG.Name = "lblRG";
            // 
            // lblNome
            // 
            resources.ApplyResources(this.lblNome, "lblNome");
            this.lblNome.Name = "lblNome";
            // 
            // lblCodigo
            // 
            resources.ApplyResources(this.lblCodigo, "lblCodigo");
            this.lblCodigo.Name = "lblCodigo";
            // 
            // lblCEPComercial
            // 
            resources.ApplyResources(this.lblCEPComercial, "lblCEPComercial");
            this.lblCEPComercial.Name = "lblCEPComercial";
            // 
            // lblCEP
            // 
            resources.ApplyResources(this.lblCEP, "lblCEP");
            this.lblCEP.Name = "lblCEP";
            // 
            // lblCEPResponsavel
            // 
            resources.ApplyResources(this.lblCEPResponsavel, "lblCEPResponsavel");
            this.lblCEPResponsavel.Name = "lblCEPResponsavel";
            // 
            // btnFirst
            // 
            resources.ApplyResources(this.btnFirst, "btnFirst");
            this.btnFirst.Image = Cadastro.Properties.Resources.seta_01;
            this.btnFirst.Name = "btnFirst";
            this.toolTip1.SetToolTip(this.btnFirst, resources.GetString("btnFirst.ToolTip"));
            this.btnFirst.UseVisualStyleBackColor = true;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnPrior
            // 
            resources.ApplyResources(this.btnPrior, "btnPrior");
            this.btnPrior.Image = Cadastro.Properties.Resources.seta_1;
            this.btnPrior.Name = "btnPrior";
            this.toolTip1.SetToolTip(this.btnPrior, resources.GetString("btnPrior.ToolTip"));
            this.btnPrior.UseVisualStyleBackColor = true;
            this.btnPrior.Click += new System.EventHandler(this.btnPrior_Click);
            // 
            // btnLast
            // 
            resources.ApplyResources(this.btnLast, "btnLast");
            this.btnLast.Image = Cadastro.Properties.Resources.seta_02;
            this.btnLast.Name = "btnLast";
            this.toolTip1.SetToolTip(this.btnLast, resources.GetString("btnLast.ToolTip"));
            this.btnLast.UseVisualStyleBackColor = true;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Image = Cadastro.Properties.Resources.seta_2;
            this.btnNext.Name = "btnNext";
            this.toolTip1.SetToolTip(this.btnNext, resources.GetString("btnNext.ToolTip"));
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Image = global::Cadastro.Properties.Resources.alterar;
            this.btnUpdate.Name = "btnUpdate";
            this.toolTip1.SetToolTip(this.btnUpdate, resources.GetString("btnUpdate.ToolTip"));
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnInsert
            // 
            this.btnInsert.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.btnInsert.Image = global::Cadastro.Properties.Resources.incluir;
            this.btnInsert.Name = "btnInsert";
            this.toolTip1.SetToolTip(this.btnInsert, resources.GetString("btnInsert.ToolTip"));
            this.btnInsert.UseVisualStyleBackColor = false;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = global::Cadastro.Properties.Resources.apagar;
            this.btnDelete.Name = "btnDelete";
            this.toolTip1.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Image = global::Cadastro.Properties.Resources.salvar;
            this.btnSave.Name = "btnSave";
            this.toolTip1.SetToolTip(this.btnSave, resources.GetString("btnSave.ToolTip"));
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // pnlNavigation
            // 
            this.pnlNavigation.BackColor = System.Drawing.Color.Transparent;
            this.pnlNavigation.Controls.Add(this.btnLast);
            this.pnlNavigation.Controls.Add(this.btnNext);
            this.pnlNavigation.Controls.Add(this.btnPrior);
            this.pnlNavigation.Controls.Add(this.btnFirst);
            resources.ApplyResources(this.pnlNavigation, "pnlNavigation");
            this.pnlNavigation.Name = "pnlNavigation";
            // 
            // btnRefresh
            // 
            this.btnRefresh.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Image = global::Cadastro.Properties.Resources.refresh;
            this.btnRefresh.Name = "btnRefresh";
            this.toolTip1.SetToolTip(this.btnRefresh, resources.GetString("btnRefresh.ToolTip"));
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // pnlControls
            // 
            this.pnlControls.BackColor = System.Drawing.Color.Transparent;
            this.pnlControls.Controls.Add(this.pnlEdit);
            this.pnlControls.Controls.Add(this.btnRefresh);
            resources.ApplyResources(this.pnlControls, "pnlControls");
            this.pnlControls.Name = "pnlControls";
            // 
            // pnlEdit
            // 
            this.pnlEdit.Controls.Add(this.btnInsert);
            this.pnlEdit.Controls.Add(this.btnUpdate);
            this.pnlEdit.Controls.Add(this.btnDelete);
            this.pnlEdit.Controls.Add(this.btnSave);
            this.pnlEdit.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlEdit, "pnlEdit");
            this.pnlEdit.Name = "pnlEdit";
            // 
            // ucCadastroPaciente
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightBlue;
            this.BackgroundImage = global::Cadastro.Properties.Resources.fundo_tela_cadastro;
            this.Controls.Add(this.pnlControls);
            this.Controls.Add(this.pnlNavigation);
            this.Controls.Add(this.grbPaciente);
            this.Name = "ucCadastroPaciente";
            this.grbPaciente.ResumeLayout(false);
            this.grbPaciente.PerformLayout();
            this.pnlEditPhone.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTelefones)).EndInit();
            this.pnlNavigation.ResumeLayout(false);
            this.pnlControls.ResumeLayout(false);
            this.pnlEdit.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grbPaciente;
        private System.Windows.Forms.DataGridView dgvTelefones;
        private System.Windows.Forms.TextBox txtCPF_Responsavel;
        private System.Windows.Forms.Label lblCPFResponsavel;
        private System.Windows.Forms.TextBox txtRG_Responsavel;
        private System.Windows.Forms.Label lblRGResponsavel;
        private System.Windows.Forms.TextBox txtReponsavel;
        private System.Windows.Forms.ComboBox cmbEstadoResponsavel;
        private System.Windows.Forms.Label lblResponsavel;
        private System.Windows.Forms.TextBox txtCEP_Responsavel;
        private System.Windows.Forms.TextBox txtCidadeResponsavel;
        private System.Windows.Forms.TextBox txtBairroResponsavel;
        private System.Windows.Forms.Label lblCEPResponsavel;
        private System.Windows.Forms.Label lblEstadoResponsavel;
        private System.Windows.Forms.Label lblCidadeResponsavel;
        private System.Windows.Forms.Label lblBairroResponsavel;
        private System.Windows.Forms.Label lblDadosDoResponsavel;
        private System.Windows.Forms.TextBox txtEnderecoResponsavel;
        private System.Windows.Forms.Label lblEnderecoResponsavel;
        private System.Windows.Forms.ComboBox cmbEstadoComercial;
        private System.Windows.Forms.ComboBox cmbEstado;
        private System.Windows.Forms.TextBox txtProfissao;
        private System.Windows.Forms.Label lblProfissao;
        private System.Windows.Forms.TextBox txtEmpresa;
        private System.Windows.Forms.Label lblEmpresa;
        private System.Windows.Forms.TextBox txtCEP_Comercial;
        private System.Windows.Forms.TextBox txtCidadeComercial;
        private System.Windows.Forms.TextBox txtBairroComercial;
        private System.Windows.Forms.Label lblCEPComercial;
        private System.Windows.Forms.Label lblEstadoComercial;
        private System.Windows.Forms.Label lblCidadeComercial;
        private System.Windows.Forms.Label lblBairroComercial;
        private System.Windows.Forms.Label lblDadosComerciais;
        private System.Windows.Forms.TextBox txtEnderecoComercial;
        private System.Windows.Forms.Label lblEnderecoComercial;
        private System.Windows.Forms.TextBox txtCEP;
        private System.Windows.Forms.TextBox txtCidade;
        private System.Windows.Forms.TextBox txtBairro;
        private System.Windows.Forms.Label lblCEP;
        private System.Windows.Forms.Label lblEstado;
        private System.Windows.Forms.Label lblCidade;
        private System.Windows.Forms.Label lblBairro;
        private System.Windows.Forms.Label lblDadosResidenciais;
        private System.Windows.Forms.CheckBox chkAtivo;
        private System.Windows.Forms.DateTimePicker dtpRetorno;
        private System.Windows.Forms.Label lblRetorno;
        private System.Windows.Forms.DateTimePicker dtpInicio;
        private System.Windows.Forms.TextBox txtNumero;
        private System.Windows.Forms.Label lblNumero;
        private System.Windows.Forms.ComboBox cmbConvenio;
        private System.Windows.Forms.ComboBox cmbDentista;
        private System.Windows.Forms.ComboBox cmbEstadoCivil;
        private System.Windows.Forms.CheckBox chkTemFilhos;
        private System.Windows.Forms.CheckBox chkTitular;
        private System.Windows.Forms.RadioButton rdbFeminino;
        private System.Windows.Forms.RadioButton rdbMasculino;
        private System.Windows.Forms.DateTimePicker dtpNascimento;
        private System.Windows.Forms.TextBox txtCPF;
        private System.Windows.Forms.Label lblCPF;
        private System.Windows.Forms.TextBox txtEndereco;
        private System.Windows.Forms.Label lblEndereco;
        private System.Windows.Forms.TextBox txtMae;
        private System.Windows.Forms.TextBox txtPai;
        private System.Windows.Forms.TextBox txtIndicacao;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.TextBox txtRG;
        private System.Windows.Forms.TextBox txtNome;
        private System.Windows.Forms.TextBox txtCodigo;
        private System.Windows.Forms.Label lblObservacoes;
        private System.Windows.Forms.Label lblTelefones;
        private System.Windows.Forms.Label lblMae;
        private System.Windows.Forms.Label lblPai;
        private System.Windows.Forms.Label lblInicio;
        private System.Windows.Forms.Label lblConvenio;
        private System.Windows.Forms.Label lblIndicacao;
        private System.Windows.Forms.Label lblDentista;
        private System.Windows.Forms.Label lblEstadoCivil;
        private System.Windows.Forms.Label lblNascimento;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblRG;
        private System.Windows.Forms.Label lblNome;
        private System.Windows.Forms.Label lblCodigo;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnPrior;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnDelFone;
        private System.Windows.Forms.Button btnUpdateFone;
        private System.Windows.Forms.Button btnAddFone;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Panel pnlNavigation;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox cmbRelacionamento;
        private System.Windows.Forms.TextBox txtFirstName;
        private System.Windows.Forms.TextBox txtLastName;
        private System.Windows.Forms.TextBox txtFirstNameResp;
        private System.Windows.Forms.TextBox txtLastNameResp;
        private System.Windows.Forms.Label lblFirstNameResp;
        private System.Windows.Forms.Button btnRefresh;
        private Panel pnlControls;
        private Panel pnlEdit;
        private Panel pnlEditPhone;
        public TextBox txtObservacoes;
    }
}
