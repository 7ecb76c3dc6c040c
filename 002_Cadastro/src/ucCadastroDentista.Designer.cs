using System;
using System.Data;
using System.Windows.Forms;
using NorbeNex;
using DataBase;
using MultiLang;
using System.Net.Mail;
using System.ComponentModel;

namespace Cadastro
{
	[global::System.ComponentModel.ToolboxItem(false)]
   public class ucCadastroDentista : ucCadastroDefault
    {
        //Overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal global::System.Windows.Forms.TextBox txtPorcentagem;
        internal global::System.Windows.Forms.Label lblPorcentagem;
        internal global::System.Windows.Forms.TextBox txtNome;
        internal global::System.Windows.Forms.Label lblNome;
        internal global::System.Windows.Forms.TextBox txtSenha;
        internal global::System.Windows.Forms.Label lblSenha;
        internal global::System.Windows.Forms.ComboBox cmbTipo;
        private global::System.Windows.Forms.Label lblUsuario;
        internal global::System.Windows.Forms.TextBox txtUsuario;
        internal global::System.Windows.Forms.ComboBox cmbTP_Usuario;
        private global::System.Windows.Forms.Label lblTipo;
        internal global::System.Windows.Forms.TextBox txtValorFixo;
        private global::System.Windows.Forms.Label lblValorFixo;
        private global::System.Windows.Forms.ComboBox cmbAgenda;
        private global::System.Windows.Forms.Label lblAgenda;
        internal global::System.Windows.Forms.TextBox txtTelefone;
        internal global::System.Windows.Forms.TextBox txtCRO;
        internal global::System.Windows.Forms.Label lblCRO;
        internal global::System.Windows.Forms.TextBox txtCPF;
        internal global::System.Windows.Forms.Label lblCPF;
        internal global::System.Windows.Forms.TextBox txtEmail;
        internal global::System.Windows.Forms.Label lblEmail;
        private global::System.Windows.Forms.Label lblTelefone;
        internal global::System.Windows.Forms.ComboBox cmbEstado;
        internal global::System.Windows.Forms.TextBox txtCEP;
        internal global::System.Windows.Forms.TextBox txtCidade;
        internal global::System.Windows.Forms.TextBox txtBairro;
        private global::System.Windows.Forms.Label lblEstado;
        private global::System.Windows.Forms.Label lblCidade;
        private global::System.Windows.Forms.Label lblBairro;
        internal global::System.Windows.Forms.TextBox txtEndereco;
        private global::System.Windows.Forms.Label lblEndereco;
        private global::System.Windows.Forms.Label lblCEP;
        internal global::System.Windows.Forms.TextBox txtFirstName;
        internal global::System.Windows.Forms.TextBox txtLastName;

        //Required by the Windows Form Designer
        private global::System.ComponentModel.IContainer components;

        private int Lastposition = -1;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(ucCadastroDentista));
			this.txtPorcentagem = new System.Windows.Forms.TextBox();
			this.lblPorcentagem = new System.Windows.Forms.Label();
			this.txtNome = new System.Windows.Forms.TextBox();
			this.lblNome = new System.Windows.Forms.Label();
			this.txtSenha = new System.Windows.Forms.TextBox();
			this.lblSenha = new System.Windows.Forms.Label();
			this.cmbTipo = new System.Windows.Forms.ComboBox();
			this.lblUsuario = new System.Windows.Forms.Label();
			this.txtUsuario = new System.Windows.Forms.TextBox();
			this.txtValorFixo = new System.Windows.Forms.TextBox();
			this.lblValorFixo = new System.Windows.Forms.Label();
			this.lblTipo = new System.Windows.Forms.Label();
			this.cmbTP_Usuario = new System.Windows.Forms.ComboBox();
			this.cmbEstado = new System.Windows.Forms.ComboBox();
			this.txtCEP = new System.Windows.Forms.TextBox();
			this.txtCidade = new System.Windows.Forms.TextBox();
			this.txtBairro = new System.Windows.Forms.TextBox();
			this.lblEstado = new System.Windows.Forms.Label();
			this.lblCidade = new System.Windows.Forms.Label();
			this.lblBairro = new System.Windows.Forms.Label();
			this.txtEndereco = new System.Windows.Forms.TextBox();
			this.lblEndereco = new System.Windows.Forms.Label();
			this.lblCEP = new System.Windows.Forms.Label();
			this.txtTelefone = new System.Windows.Forms.TextBox();
			this.txtCRO = new System.Windows.Forms.TextBox();
			this.lblCRO = new System.Windows.Forms.Label();
			this.txtCPF = new System.Windows.Forms.TextBox();
			this.lblCPF = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.lblEmail = new System.Windows.Forms.Label();
			this.lblTelefone = new System.Windows.Forms.Label();
			this.cmbAgenda = new System.Windows.Forms.ComboBox();
			this.lblAgenda = new System.Windows.Forms.Label();
			this.txtFirstName = new System.Windows.Forms.TextBox();
			this.txtLastName = new System.Windows.Forms.TextBox();
			this.grbFields.SuspendLayout();
			this.SuspendLayout();
			// 
			// grbFields
			// 
			this.grbFields.Controls.Add(this.txtFirstName);
			this.grbFields.Controls.Add(this.txtLastName);
			this.grbFields.Controls.Add(this.cmbAgenda);
			this.grbFields.Controls.Add(this.lblAgenda);
			this.grbFields.Controls.Add(this.txtTelefone);
			this.grbFields.Controls.Add(this.txtCRO);
			this.grbFields.Controls.Add(this.lblCRO);
			this.grbFields.Controls.Add(this.txtCPF);
			this.grbFields.Controls.Add(this.lblCPF);
			this.grbFields.Controls.Add(this.txtEmail);
			this.grbFields.Controls.Add(this.lblEmail);
			this.grbFields.Controls.Add(this.lblTelefone);
			this.grbFields.Controls.Add(this.cmbEstado);
			this.grbFields.Controls.Add(this.txtCEP);
			this.grbFields.Controls.Add(this.txtCidade);
			this.grbFields.Controls.Add(this.txtBairro);
			this.grbFields.Controls.Add(this.lblEstado);
			this.grbFields.Controls.Add(this.lblCidade);
			this.grbFields.Controls.Add(this.lblBairro);
			this.grbFields.Controls.Add(this.txtEndereco);
			this.grbFields.Controls.Add(this.lblEndereco);
			this.grbFields.Controls.Add(this.lblCEP);
			this.grbFields.Controls.Add(this.cmbTP_Usuario);
			this.grbFields.Controls.Add(this.lblTipo);
			this.grbFields.Controls.Add(this.txtValorFixo);
			this.grbFields.Controls.Add(this.lblValorFixo);
			this.grbFields.Controls.Add(this.txtUsuario);
			this.grbFields.Controls.Add(this.txtPorcentagem);
			this.grbFields.Controls.Add(this.lblPorcentagem);
			this.grbFields.Controls.Add(this.txtNome);
			this.grbFields.Controls.Add(this.lblNome);
			this.grbFields.Controls.Add(this.txtSenha);
			this.grbFields.Controls.Add(this.lblSenha);
			this.grbFields.Controls.Add(this.cmbTipo);
			this.grbFields.Controls.Add(this.lblUsuario);
			resources.ApplyResources(this.grbFields, "grbFields");
			// 
			// pnlFooter
			// 
			resources.ApplyResources(this.pnlFooter, "pnlFooter");
			// 
			// btnInsert
			// 
			resources.ApplyResources(this.btnInsert, "btnInsert");
			this.toolTip1.SetToolTip(this.btnInsert, resources.GetString("btnInsert.ToolTip"));
			this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click_1);
			// 
			// btnFecharCancelar
			// 
			this.btnFecharCancelar.FlatAppearance.BorderSize = 0;
			this.btnFecharCancelar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			resources.ApplyResources(this.btnFecharCancelar, "btnFecharCancelar");
			this.toolTip1.SetToolTip(this.btnFecharCancelar, resources.GetString("btnFecharCancelar.ToolTip"));
			this.btnFecharCancelar.Click += new System.EventHandler(this.btnFecharCancelar_Click);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.toolTip1.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnSave
			// 
			this.btnSave.FlatAppearance.BorderSize = 0;
			this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			resources.ApplyResources(this.btnSave, "btnSave");
			this.toolTip1.SetToolTip(this.btnSave, resources.GetString("btnSave.ToolTip"));
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnUpdate
			// 
			resources.ApplyResources(this.btnUpdate, "btnUpdate");
			this.toolTip1.SetToolTip(this.btnUpdate, resources.GetString("btnUpdate.ToolTip"));
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// txtPorcentagem
			// 
			resources.ApplyResources(this.txtPorcentagem, "txtPorcentagem");
			this.txtPorcentagem.Name = "txtPorcentagem";
			this.toolTip1.SetToolTip(this.txtPorcentagem, resources.GetString("txtPorcentagem.ToolTip"));
			// 
			// lblPorcentagem
			// 
			resources.ApplyResources(this.lblPorcentagem, "lblPorcentagem");
			this.lblPorcentagem.Name = "lblPorcentagem";
			// 
			// txtNome
			// 
			resources.ApplyResources(this.txtNome, "txtNome");
			this.txtNome.Name = "txtNome";
			// 
			// lblNome
			// 
			resources.ApplyResources(this.lblNome, "lblNome");
			this.lblNome.Name = "lblNome";
			// 
			// txtSenha
			// 
			resources.ApplyResources(this.txtSenha, "txtSenha");
			this.txtSenha.Name = "txtSenha";
			this.txtSenha.UseSystemPasswordChar = true;
			// 
			// lblSenha
			// 
			resources.ApplyResources(this.lblSenha, "lblSenha");
			this.lblSenha.Name = "lblSenha";
			// 
			// cmbTipo
			// 
			this.cmbTipo.BackColor = System.Drawing.SystemColors.Window;
			this.cmbTipo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbTipo, "cmbTipo");
			this.cmbTipo.FormattingEnabled = true;
			this.cmbTipo.Name = "cmbTipo";
			// 
			// lblUsuario
			// 
			resources.ApplyResources(this.lblUsuario, "lblUsuario");
			this.lblUsuario.Name = "lblUsuario";
			// 
			// txtUsuario
			// 
			resources.ApplyResources(this.txtUsuario, "txtUsuario");
			this.txtUsuario.Name = "txtUsuario";
			// 
			// txtValorFixo
			// 
			resources.ApplyResources(this.txtValorFixo, "txtValorFixo");
			this.txtValorFixo.Name = "txtValorFixo";
			this.toolTip1.SetToolTip(this.txtValorFixo, resources.GetString("txtValorFixo.ToolTip"));
			// 
			// lblValorFixo
			// 
			resources.ApplyResources(this.lblValorFixo, "lblValorFixo");
			this.lblValorFixo.Name = "lblValorFixo";
			// 
			// lblTipo
			// 
			resources.ApplyResources(this.lblTipo, "lblTipo");
			this.lblTipo.Name = "lblTipo";
			// 
			// cmbTP_Usuario
			// 
			this.cmbTP_Usuario.BackColor = System.Drawing.SystemColors.Window;
			this.cmbTP_Usuario.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbTP_Usuario, "cmbTP_Usuario");
			this.cmbTP_Usuario.FormattingEnabled = true;
			this.cmbTP_Usuario.Name = "cmbTP_Usuario";
			// 
			// cmbEstado
			// 
			this.cmbEstado.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbEstado, "cmbEstado");
			this.cmbEstado.FormattingEnabled = true;
			this.cmbEstado.Name = "cmbEstado";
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
			// lblCEP
			// 
			resources.ApplyResources(this.lblCEP, "lblCEP");
			this.lblCEP.Name = "lblCEP";
			// 
			// txtTelefone
			// 
			resources.ApplyResources(this.txtTelefone, "txtTelefone");
			this.txtTelefone.Name = "txtTelefone";
			// 
			// txtCRO
			// 
			resources.ApplyResources(this.txtCRO, "txtCRO");
			this.txtCRO.Name = "txtCRO";
			// 
			// lblCRO
			// 
			resources.ApplyResources(this.lblCRO, "lblCRO");
			this.lblCRO.Name = "lblCRO";
			// 
			// txtCPF
			// 
			resources.ApplyResources(this.txtCPF, "txtCPF");
			this.txtCPF.Name = "txtCPF";
			// 
			// lblCPF
			// 
			resources.ApplyResources(this.lblCPF, "lblCPF");
			this.lblCPF.Name = "lblCPF";
			// 
			// txtEmail
			// 
			resources.ApplyResources(this.txtEmail, "txtEmail");
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Validating += new System.ComponentModel.CancelEventHandler(this.txtEmail_Validating);
			// 
			// lblEmail
			// 
			resources.ApplyResources(this.lblEmail, "lblEmail");
			this.lblEmail.Name = "lblEmail";
			// 
			// lblTelefone
			// 
			resources.ApplyResources(this.lblTelefone, "lblTelefone");
			this.lblTelefone.Name = "lblTelefone";
			// 
			// cmbAgenda
			// 
			this.cmbAgenda.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbAgenda, "cmbAgenda");
			this.cmbAgenda.FormattingEnabled = true;
			this.cmbAgenda.Name = "cmbAgenda";
			// 
			// lblAgenda
			// 
			resources.ApplyResources(this.lblAgenda, "lblAgenda");
			this.lblAgenda.Name = "lblAgenda";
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
			// ucCadastroDentista
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.FromArgb(193, 229, 245);
			this.Name = "ucCadastroDentista";
			this.Load += new System.EventHandler(this.ucCadastroDentista_Load);
			this.grbFields.ResumeLayout(false);
			this.grbFields.PerformLayout();
			this.ResumeLayout(false);

        }

        #region " Global Variables "

        #region " Master Functions "

        // Define matriz de siglas dos estados do Brasil
        private string[] strEstado = { "AC", "AL", "AM", "AP", "BA", "CE", "DF",
                                       "ES", "GO", "MA", "MG", "MS", "MT", "PA",
                                       "PB", "PE", "PI", "PR", "RJ", "RN", "RO",
                                       "RR", "RS", "SC", "SE", "SP", "TO", "" };

        #endregion

        private int id;

        NorbeNex.General.eVersion App_Version;

        DataBase.Dentista dentista;
        TP_Usuario tp_usuario;

        #endregion

        #region " Constructors "

        public ucCadastroDentista()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            initValues();
        }

        public ucCadastroDentista(int id_dentista)
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            id = id_dentista;
            initValues();
        }

        private void initValues()
        {
            // Caso o idioma seja inglês
            if ((DataBase.DataBase.strIdioma.ToLower() == "en") || (DataBase.DataBase.strIdioma.ToLower() == "en-us"))
            {
                lblNome.Visible = false;        //Label do 'Nome'
                txtNome.Visible = false;        //Nome
                txtUsuario.Visible = false;
                txtSenha.Visible = false;
                lblPorcentagem.Visible = false;
                txtPorcentagem.Visible = false;
                cmbTipo.Visible = false;
                lblValorFixo.Visible = false;
                txtValorFixo.Visible = false;
                lblTipo.Visible = false;
                cmbTP_Usuario.Visible = false;
                lblEmail.Visible = false;
                txtEmail.Visible = false;
                lblCRO.Visible = false;
                txtCRO.Visible = false;
                lblAgenda.Visible = false;
                cmbAgenda.Visible = false;
                lblBairro.Visible = false;
                txtBairro.Visible = false;
                lblCPF.Location = lblEndereco.Location;
                txtCPF.Location = txtEndereco.Location;
                lblEndereco.Location = lblNome.Location;
                txtEndereco.Location = txtNome.Location;
                lblNome.Location = lblUsuario.Location;
                txtNome.Location = txtUsuario.Location;
                lblCidade.Location = lblPorcentagem.Location;
                txtCidade.Location = txtPorcentagem.Location;
                lblEstado.Location = lblValorFixo.Location;
                cmbEstado.Location = txtValorFixo.Location;
                //Label 'CEP'
                lblCEP.Top = lblEstado.Top;
                //CEP
                txtCEP.Top = cmbEstado.Top;
                //Label 'Telefone'
                lblTelefone.Location = lblTipo.Location;
                //Telefone
                txtTelefone.Location = cmbTP_Usuario.Location;

                this.Height = 280;

                // Coloca os campos do First e Last Name na posição padrão
                // para os campos de 'Usuario' e 'Senha'
                txtLastName.Visible = true;
                txtFirstName.Visible = true;
                txtLastName.Location = txtUsuario.Location;
                txtFirstName.Location = txtSenha.Location;

                // Muda o text dos labels para 'Last Name' e 'First Name' respectivamente.
                lblUsuario.Text = "Last Name:";
                lblSenha.Text = "First Name:";

                // Seta o foco do cursor no campo multilinguagem
                this.ActiveControl = txtLastName;

                strEstado = new string[] { "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "FL", "GA", "HI", "ID", "IL",
                                    "IN", "IA", "KS", "KY", "LA", "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE",
                                    "NV", "NH", "NJ", "NM", "NY", "NC", "ND", "OH", "OK", "OR", "PA", "RI", "SC", "SD", "TN", "TX",
                                    "UT", "VT", "VA", "WA", "WV", "WI", "WY", ""};
            }
        }

        #endregion

        #region " Events "

        #region " Rotinas para os Botões "

        private void btnInsert_Click_1(System.Object sender, System.EventArgs e)
        {
            // Caso o idioma seja inglês
            if ((DataBase.DataBase.strIdioma.ToLower() == "en") || (DataBase.DataBase.strIdioma.ToLower() == "en-us")) {
                // Seta o foco do cursor no campo multilinguagem
                this.ActiveControl = txtLastName;
            } else {
                // o 'focus' deve ficar no usuario
                this.ActiveControl = txtUsuario;
            }

            //esse trecho do código é necessário caso o usuario queira incluir um novo registro e depois cancelar essa inclusão
            Lastposition = this.BindingContext[dvDados].Position;
            SetButtonsInternal(false);

            dvDados.AddNew();

            setDataBinding();

            this.BindingContext[dvDados].Position = this.BindingContext[dvDados].Count - 1;

            DentistaNewRecord();

            this.SetControls(false);

            // Insere é True
            btnInsert.Tag = true;
        }

        private void btnFecharCancelar_Click(object sender, System.EventArgs e)
        {
            if (toolTip1.GetToolTip(btnFecharCancelar).ToLower() == ml.ml_string(81, "cancelar").ToLower())
            {
                // trecho de código para cancelar a inclusão de um novo registro ou cancelar a
                // edição já feita em um registro existente
                if (btnInsert.Tag is bool && !(ReferenceEquals(btnInsert.Tag, System.DBNull.Value)) && System.Convert.ToBoolean(btnInsert.Tag))
                {
                    dvDados.Table.RejectChanges();
                    ReloadData(Lastposition);
                }
                else if (btnUpdate.Tag is bool && !(ReferenceEquals(btnUpdate.Tag, System.DBNull.Value)) && System.Convert.ToBoolean(btnUpdate.Tag))
                {
                    this.ReloadData(this.BindingContext[dvDados].Position);
                }
            }
            else if (this.Parent is Form)
            {
                Form frmOwner = (Form)this.Parent;
                frmOwner.Close();
            }

            //reseta os campos endereçáveis.
            SetButtonsInternal(true);
        }

        private void ReloadData(int initPosition)
        {
            dvDados = dentista.Selecionar();

            if (dvDados.Count == 1)
            {
                btnDelete.Enabled = false;
            }

            if (dvDados.Count > 0)
            {
                this.ID_Dentista = this.id;

                // muda a ordem para ID, caso o id obtido exista a posição é alterada automaticamente
                // Caso o idioma seja inglês
                if ((DataBase.DataBase.strIdioma.ToLower() == "en") || (DataBase.DataBase.strIdioma.ToLower() == "en-us")) {
                    this.changeSort("LastName");
                } else {
                    this.changeSort("nome");
                }

                //a posição sofreu alteração, atualiza os dados do componente
                this.BindingContext[dvDados].PositionChanged += new System.EventHandler(this.ucCadastroDentista_PositionChanged);
                // Mono commits an edited name at once and its position does not follow the row when the sort moves it
                dvDados.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.ItemMoved && e.OldIndex == this.BindingContext[s].Position) this.BindingContext[s].Position = e.NewIndex; };
                this.setDataBinding();
                this.SetControls(true);
                // Trecho inserido para não alterar a posição certa no caso de null.
                if (id == 0)
                {
                    this.BindingContext[dvDados].Position = initPosition;
                }
                else
                {
                    this.id = 0;
                }
                this.RefreshData(true);
            }
            else
            {
                // caso a tabela esteja vazia, cria um novo registro
                btnInsert_Click(null, null);
            }
        }

        private void setDataBinding()
        {
            if ((dvDados != null))
            {
                //limpa todos os datasource e carrega com um novo
                txtUsuario.DataBindings.Clear();
                txtSenha.DataBindings.Clear();
                txtNome.DataBindings.Clear();
                txtPorcentagem.DataBindings.Clear();
                txtValorFixo.DataBindings.Clear();
                txtEndereco.DataBindings.Clear();
                txtCidade.DataBindings.Clear();
                txtCEP.DataBindings.Clear();
                txtTelefone.DataBindings.Clear();
                txtCPF.DataBindings.Clear();
                txtCRO.DataBindings.Clear();

                cmbTP_Usuario.DataBindings.Clear();

                //REALIZA O DATA BINDING DE TODOS OS CAMPOS
                //Utilizando DataBindings.Add
                //informa o campo da propriedade do componente que vai receber o atributo do objeto de referência
                //Informa o objeto de referência
                //informa o campo do objeto de referência que será referênciado


                txtUsuario.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "usuario"));
                txtSenha.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "senha"));
                txtNome.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "nome"));
                txtPorcentagem.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "porcentagem"));
                txtValorFixo.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "valor_fixo"));
                txtEndereco.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "endereco"));
                txtCidade.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "cidade"));
                txtCEP.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "cep"));
                txtTelefone.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "telefones"));
                txtCPF.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "cpf"));
                txtCRO.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvDados, "cro"));
                cmbTP_Usuario.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.dvDados, "id_tp_usuario"));


                // reseta primeiro os item, caso o sistema já tenha carregado uma tabela de estados
                // para alterar os campos não apareces 'strings' vazias
                cmbEstado.DataBindings.Clear();
                cmbEstado.DataSource = strEstado;
                cmbEstado.DataBindings.Add("text", dvDados, "estado", true);

                //limpa todos os datasource e carrega com um novo
                txtLastName.DataBindings.Clear();
                txtFirstName.DataBindings.Clear();
                txtFirstName.DataBindings.Add("text", dvDados, "firstname", true);
                txtLastName.DataBindings.Add("text", dvDados, "lastname", true);
            }
        }

        private void ucCadastroDentista_PositionChanged(object sender, System.EventArgs e)
        {
            //atualiza os dados da classe de referência
            this.RefreshData(false);
        }

        private void RefreshData(bool EditMode)
        {
            DataRowView linha = dvDados[this.BindingContext[dvDados].Position];

            dentista.ID_Dentista = linha["id_dentista"].Equals(System.DBNull.Value) ? 0 : (int)linha["id_dentista"];
            dentista.Usuario = linha["usuario"].Equals(System.DBNull.Value) ? "" : (string)linha["usuario"];
            dentista.Senha = linha["senha"].Equals(System.DBNull.Value) ? "" : (string)linha["senha"];
            dentista.Nome = linha["nome"].Equals(System.DBNull.Value) ? "" : (string)linha["nome"];
            dentista.Porcentagem = linha["porcentagem"].Equals(System.DBNull.Value) ? 0.00 : (double)linha["porcentagem"];
            dentista.Valor_Fixo = linha["valor_fixo"].Equals(System.DBNull.Value) ? 0.00M : (decimal)linha["valor_fixo"];
            dentista.Endereco = linha["endereco"].Equals(System.DBNull.Value) ? "" : (string)linha["endereco"];
            dentista.Cidade = linha["cidade"].Equals(System.DBNull.Value) ? "" : (string)linha["cidade"];
            dentista.Cep = linha["cep"].Equals(System.DBNull.Value) ? "" : (string)linha["cep"];
            dentista.Telefones = linha["telefones"].Equals(System.DBNull.Value) ? "" : (string)linha["telefones"];
            dentista.CPF = linha["cpf"].Equals(System.DBNull.Value) ? "" : (string)linha["cpf"];
            dentista.CRO = linha["cro"].Equals(System.DBNull.Value) ? "" : (string)linha["cro"];
            dentista.ID_TP_Usuario = linha["id_tp_usuario"].Equals(System.DBNull.Value) ? 0 : (int)linha["id_tp_usuario"];
            // Salva o Estado já que ele não estava sendo salvo.
            dentista.Estado = linha["estado"].Equals(System.DBNull.Value) ? "" : (string)linha["estado"];
            
            // Caso o idioma seja inglês
            if (!txtNome.Visible) {
                linha["nome"] = (linha["FirstName"].Equals(System.DBNull.Value) ? "" : (string)linha["FirstName"]) + ' ' + (linha["LastName"].Equals(System.DBNull.Value) ? "" : (string)linha["LastName"]);
                // Remove os espaços do inicio
                linha["nome"] = linha["nome"].ToString().TrimStart(null);
                // Remove os espaços do fim
                linha["nome"] = linha["nome"].ToString().TrimEnd(null);
                dentista.Nome = linha["nome"].Equals(System.DBNull.Value) ? "" : (string)linha["nome"];
            }
        }

        private void ucCadastroDentista_Load(object sender, System.EventArgs e)
        {
            dentista = new DataBase.Dentista();
            tp_usuario = new TP_Usuario();

            this.SetButtonsInternal(true);
            carregar();
        }

        public void carregar()
        {
            // carrega os estados brasileiros
            cmbEstado.DataSource = this.strEstado;
            cmbEstado.SelectedIndex = -1;

            //carregao resultado na caixa de seleção
            cmbTP_Usuario.DataSource = tp_usuario.Selecionar();
            cmbTP_Usuario.DisplayMember = "nome";
            cmbTP_Usuario.ValueMember = "id_tp_usuario";
            cmbTP_Usuario.SelectedIndex = 0;

            this.ReloadData(0);
        }

        public void SetLoad(NorbeNex.General.eVersion app_Version)
        {
            App_Version = app_Version;

            if ((app_Version & NorbeNex.General.eVersion.Limited) == NorbeNex.General.eVersion.Limited)
            {
                btnDelete.Enabled = false;
                btnInsert.Enabled = false;
                btnUpdate.Enabled = false;
            }

            Load -= new System.EventHandler(ucCadastroDentista_Load);
            ucCadastroDentista_Load(this, null);
        }

        #endregion

        #region " Rotinas Auxiliares para os Botões "

        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            this.SetControls(false);
        }

        private void SetControls(bool isReadOnly)
        {
            txtUsuario.ReadOnly = isReadOnly;
            txtSenha.ReadOnly = isReadOnly;
            txtNome.ReadOnly = isReadOnly;
            txtPorcentagem.ReadOnly = isReadOnly;
            txtValorFixo.ReadOnly = isReadOnly;
            txtEndereco.ReadOnly = isReadOnly;
            txtCidade.ReadOnly = isReadOnly;
            txtCEP.ReadOnly = isReadOnly;
            txtTelefone.ReadOnly = isReadOnly;
            txtCPF.ReadOnly = isReadOnly;
            txtCRO.ReadOnly = isReadOnly;
            cmbEstado.Enabled = !isReadOnly;
            cmbTP_Usuario.Enabled = false; //sempre deve ser 'dentista' por enquanto
            txtLastName.ReadOnly = isReadOnly;
            txtFirstName.ReadOnly = isReadOnly;
        }

        #endregion

        #region " Novo registro "

        private void DentistaNewRecord()
        {
            // Seleciona o tipo de usuário como dentista
            for (int i = 0; i < this.cmbTP_Usuario.Items.Count; i++)
            {
                //Testa o valor de Dentista e Dentist
                if (((System.Data.DataRowView)this.cmbTP_Usuario.Items[i])["nome"].ToString().ToLower() == "dentista" || ((System.Data.DataRowView)this.cmbTP_Usuario.Items[i])["nome"].ToString().ToLower() == "dentist")
                {
                    this.cmbTP_Usuario.SelectedIndex = i;
                    break;
                }

            }

            this.dvDados[this.BindingContext[dvDados].Position]["id_tp_usuario"] = (int)((DataRowView)cmbTP_Usuario.SelectedItem)["id_tp_usuario"];
            this.RefreshData(true);
        }

        #endregion

        #region " Salvar "

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Testa se o nome foi inserido
            if (txtNome.Text == "" && txtLastName.Text + txtFirstName.Text == "")
            {
                MessageBox.Show(ml.ml_string(115, "Informe o nome por favor."));
                return;
            } 
            #region " Novo Registro "

            //salva o registro na tabela
            if (btnInsert.Tag is bool && !(ReferenceEquals(btnInsert.Tag, DBNull.Value)) && Convert.ToBoolean(btnInsert.Tag))
            {
                RefreshData(true);

                try
                {
                    if ((dentista.Inserir() > 0))
                    {
                        MessageBox.Show(ml.ml_string(116, "Dados incluídos com sucesso"));
                        int id = dentista.ID_Dentista;
                        ReloadData(BindingContext[dvDados].Position);
                        ID_Dentista = id;
                    }
                    else
                    {
                        MessageBox.Show(ml.ml_string(84, "Erro no cadastro de dentista"));
                    }

                    SetControls(true);

                }
                catch
                {
                    MessageBox.Show(ml.ml_string(85, "Erro na inclusão do Dentista"));
                    return;

                }
            #endregion

            #region " Alterar Registro "
            }
            else if (btnUpdate.Tag is bool && !(ReferenceEquals(btnUpdate.Tag, DBNull.Value)) && Convert.ToBoolean(btnUpdate.Tag))
            {
                if ((MessageBox.Show(ml.ml_string(86, "Confirma a alteração dos dados"), ml.ml_string(117, "Alteração de dados"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                {
                    RefreshData(true);

                    try
                    {
                        if ((dentista.Alterar() > 0))
                        {
                            MessageBox.Show(ml.ml_string(118, "Dados alterados com sucesso"));
                        }
                    }
                    catch (Exception Ex)
                    {
                        MessageBox.Show(ml.ml_string(119, "Erro na alteração dos dados do convênio") + "\r\n" + Ex.Message);
                        return;
                    }

                }
                else
                {
                    // No keeps the stored values: the pending edit is reverted.
                    this.BindingContext[dvDados].CancelCurrentEdit();
                }

                SetControls(true);
            }

            #endregion

            SetButtonsInternal(true);
        }

        private void SetButtonsInternal(bool bSet)
        {
            //reseta os campos endereçáveis.
            SetButtons(bSet);

            if ((App_Version & NorbeNex.General.eVersion.Limited) == NorbeNex.General.eVersion.Limited)
            {
                btnDelete.Enabled = false;
                btnInsert.Enabled = false;
                btnUpdate.Enabled = false;
            }
        }

        #endregion

        #region " Propriedades "

        public int ID_Dentista
        {
            get { return dentista.ID_Dentista; }
            set
            {
                if ((dvDados.Count > 0))
                {
                    dvDados.Sort = "id_dentista";
                    if ((this.BindingContext[dvDados].Position = dvDados.Find(value)) >= 0)
                    {
                        //caso a posição tenha sido alterada, atualiza o foco do dataset de acordo com os dois sorts, o ID e o nome
                        string strID = dvDados[dvDados.Find(value)]["nome"].ToString();
                        dvDados.Sort = "nome";
                        this.BindingContext[dvDados].Position = dvDados.Find(strID);
                        this.RefreshData(false);

                        //garante que o ID será setado
                        this.dentista.ID_Dentista = value;
                    }
                }
            }
        }

        #endregion

        #region " changeSort "

        private void changeSort(string strSort)
        {
            if ((dvDados.Table.Columns.Contains(strSort)))
            {
                System.Object manterPosicao = (BindingContext[dvDados].Current as DataRowView)[strSort];
                dvDados.Sort = strSort;
                BindingContext[dvDados].Position = dvDados.Find(manterPosicao);
                RefreshData(false);
            }
        }

        #endregion

        #region " Delete "

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if ((MessageBox.Show(ml.ml_string(90, "Deseja apagar o registro?"), ml.ml_string(91, "Apagar Dentista"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                if (dentista.ID_Dentista == 1)
                {
                    MessageBox.Show(ml.ml_string(92, "Administrador não pode ser excluído"));
                    return;
                }

                Paciente p = new Paciente();

                if (p.CheckID_Dentista(dentista.ID_Dentista) == true)
                {
                    MessageBox.Show(ml.ml_string(93, "Dentista está sendo usado por algum paciente") + "\r\n" + ml.ml_string(94, "Não pode ser apagado"));
                    return;
                }
                if ((dentista.Deletar() == 1))
                {
                    ReloadData(0);
                }
                else
                {
                    MessageBox.Show(ml.ml_string(95, "Erro ao apagar registro"));
                }

            }
        }

        #endregion

        #endregion

        #region " Events "

        private void txtLastName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Anula o espaço em branco
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void txtEmail_Validating(object sender, CancelEventArgs e)
        {
            if (txtEmail.Text.Length > 0)
            {
                try
                {
                    // Caso o email esteja incompleto.
                    new MailAddress(txtEmail.Text);
                }
                catch
                {
                    MessageBox.Show(ml.ml_string(96, "Favor entrar com um email válido"));
                    e.Cancel = true;
                }
            }
        }

        #endregion
    }
}
