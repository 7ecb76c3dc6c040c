/*
 * Runs the patient register screen. Patient rows are loaded into a DataView, every form field is
 * bound to it, and the user can browse, insert, edit, delete and save patients and their phone
 * numbers. SetLoad must run before carregar, because it creates the data objects that carregar
 * queries and swaps in the lists for the current language. ReloadData rebuilds the view on each
 * reload and re-attaches the bindings and the position handler. RefreshData copies the current row
 * into the shared paciente object, which the save and delete paths send to the database. The Tag
 * values of btnInsert and btnUpdate record which edit mode is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using DataBase;
using Cadastro.Properties;
using System.Net.Mail;


namespace Cadastro
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ucCadastroPaciente : UserControl
    {
        /// <summary>
        /// Holds a copy of the record at the current position. RefreshData fills it, and Inserir,
        /// Alterar, Deletar and the duplicate checks act on it. It stays null until the Load
        /// handler runs.
        /// </summary>
        private Paciente paciente; 
        /// <summary>
        /// Used only to delete phone rows and to query the phone grid. It is created in the Load
        /// handler like the other data objects.
        /// </summary>
        private Telefone telefone;
        private Dentista dentista;
        private Tabela tabela;
        /// <summary>
        /// Set by SetLoad. When it is false, btnInsert_Click refuses to add a record once the view
        /// already holds 20 patients.
        /// </summary>
        private bool isLicenced;


        /// <summary>
        /// Position saved by btnInsert_Click before the blank row is added, so that cancelling an
        /// insert can return to the record the user was on.
        /// </summary>
        int lastPosition = -1;

        /// <summary>
        /// ReloadData replaces this view with a new one on every reload. Anything tied to it
        /// (control bindings, the PositionChanged handler, the ListChanged handler) must be
        /// attached again afterwards, which is why setDataBinding clears and re-adds every binding.
        /// </summary>
        private DataView dvPaciente = new DataView();
        /// <summary>
        /// Overwritten by setStringConn with whatever array the host passes in.
        /// </summary>
        private string[] strConnection = new string[5];

        /// <summary>
        /// The trailing empty string gives the combo a blank choice, so a row with no civil status
        /// still has a matching item. SetLoad swaps this array for an English or Spanish one.
        /// </summary>
        private string[] strEstadoCivil =
        { "Solteiro","Casado","Divorciado","Desquitado","Outros",""};
        /// <summary>
        /// The empty last entry works as a blank choice here and in the two lists below. In English
        /// mode SetLoad replaces all three lists with US state codes before carregar binds them.
        /// </summary>
        private string[] strEstado =
        { "AC", "AL", "AM", "AP", "BA", "CE", "DF", "ES", "GO", "MA", "MG", "MS",
            "MT", "PA", "PB", "PE", "PI", "PR", "RJ", "RN", "RO", "RR", "RS", "SC",
            "SE", "SP", "TO" , ""};
        private string[] strEstadoComercial =
        { "AC", "AL", "AM", "AP", "BA", "CE", "DF", "ES", "GO", "MA", "MG", "MS",
            "MT", "PA", "PB", "PE", "PI", "PR", "RJ", "RN", "RO", "RR", "RS", "SC",
            "SE", "SP", "TO" , ""};
        private string[] strEstadoResp =
        { "AC", "AL", "AM", "AP", "BA", "CE", "DF", "ES", "GO", "MA", "MG", "MS",
            "MT", "PA", "PB", "PE", "PI", "PR", "RJ", "RN", "RO", "RR", "RS", "SC",
            "SE", "SP", "TO", "" };

        /// <summary>
        /// This list puts the empty entry first rather than last. The combo is bound by text, so a
        /// row with no relationship still matches an item.
        /// </summary>
        private string[] strRelacionamento =
        { "", "Irmã", "Irmão", "Mãe", "Pai", "Filha", "Filho", "Tia", "Tio", "Sobrinha",
            "Sobrinho", "Prima", "Primo", "Avó", "Avô", "Neta", "Neto", "Madrasta", "Padrasto", 
            "Enteada", "Enteado", "Cunhada", "Cunhado", "Sogra", "Sogro", "Nora", "Genro"};

        public ucCadastroPaciente()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the connection strings locally and also in the static DataBase.strConnection.
        /// Every DataBase-based object created afterwards can then reach them.
        /// </summary>
        public void setStringConn(string[] strConn)
        {
            strConnection = strConn;
            DataBase.DataBase.strConnection = strConn;
        }

        /// <summary>
        /// Re-queries the insurance tables and the dentists and rebinds each combo's SelectedValue
        /// to the current patient view. The old binding is cleared first because a control property
        /// cannot carry two bindings. Call this after dvPaciente exists, otherwise the binding
        /// points at an outdated view.
        /// </summary>
        public void atualizaConvenioDentista()
        {
            cmbConvenio.DataSource = tabela.Selecionar();
            cmbConvenio.DisplayMember = "nome";
            cmbConvenio.ValueMember = "id_tabela";
            cmbConvenio.DataBindings.Clear();
            cmbConvenio.DataBindings.Add(new Binding("SelectedValue", dvPaciente, "id_tabela"));

            cmbDentista.DataSource = dentista.Selecionar();
            cmbDentista.DisplayMember = "Nome";
            cmbDentista.ValueMember = "ID_Dentista";
            cmbDentista.DataBindings.Clear();
            cmbDentista.DataBindings.Add(new Binding("SelectedValue", dvPaciente, "id_dentista"));
        }

        /// <summary>
        /// Prepares the control for the current language and product edition. The order matters:
        /// the data objects must exist and the translated lists must be in place before carregar
        /// binds them.
        /// </summary>
        public void SetLoad(bool isLicenced, NorbeNex.General.eVersion App_Version)
        {
            // The Load handler is also called directly here, so the Dentista, Paciente, Telefone
            // and Tabela objects exist before carregar is called. When Load later fires, the
            // existing objects are kept and the buttons are reset to browse mode.
            this.Load += new EventHandler(ucCadastroPaciente_Load);
            ucCadastroPaciente_Load(this, null);
            this.isLicenced = isLicenced;

            // English mode swaps the label and box positions of the responsible-party CPF, RG and
            // relationship fields and hides the Brazilian-only fields: CPF, health plan and plan
            // card number.
            if (DataBase.DataBase.strIdioma.ToLower() == "en" || DataBase.DataBase.strIdioma.ToLower() == "en-us")
            {
                strEstadoCivil = new string[] { "Single", "Married", "Divorced", "Widowed", "Other", "" };
                strEstado =
                        new string[] { "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS", "KY",
                            "LA", "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE","NV", "NH", "NJ", "NM", "NY", "NC", "ND", "OH", "OK",
                            "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY", ""};
                strEstadoComercial =
                       new string[] { "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS", "KY",
                            "LA", "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE","NV", "NH", "NJ", "NM", "NY", "NC", "ND", "OH", "OK",
                            "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY", ""};
                strEstadoResp =
                        new string[] { "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS", "KY",
                            "LA", "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE","NV", "NH", "NJ", "NM", "NY", "NC", "ND", "OH", "OK",
                            "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY", ""};
                strRelacionamento =
                        new string[] { "", "Sister", "Brother", "Mother", "Father", "Daughter", "Son", "Aunt", "Uncle", "Niece", "Nephew",
                        "Cousin (female)", "Cousin (male)", "Grandmother", "Grandfather", "Granddaughter", "Grandson",
                        "Stepsister", "Stepbrother", "Stepmother", "Stepfather", "Stepdaughter", "Stepson", "Sister-in-law",
                        "Brother-in-law", "Mother-in-law", "Father-in-law", "Daughter-in-law", "Son-in-law"};

                // The Tag temporarily holds the CPF label's original location, so the RG label can
                // move into that spot after the CPF label has taken the RG label's place.
                lblCPFResponsavel.Tag = lblCPFResponsavel.Location;
                lblCPFResponsavel.Location = lblRGResponsavel.Location;
                lblCPFResponsavel.Text = "RelationShip:";
                lblRGResponsavel.Location = (Point)lblCPFResponsavel.Tag;

                txtCPF_Responsavel.Visible = false;
                lblCPFResponsavel.Visible = true;
                cmbRelacionamento.Location = txtRG_Responsavel.Location;
                txtRG_Responsavel.Location = txtCPF_Responsavel.Location;
                cmbRelacionamento.Visible = true;

                lblCPF.Visible = false;
                txtCPF.Visible = false;
                txtCPF_Responsavel.Visible = false;
                lblConvenio.Visible = false;
                cmbConvenio.Visible = false;
                lblNumero.Visible = false;
                txtNumero.Visible = false;
            }
            else if (DataBase.DataBase.strIdioma.ToLower() == "es")
            {
                strEstadoCivil = new string[] { "Solo", "Casado", "Divorciado", "Viudo", "Otro", "" };
            }


            // Checks the Start flag bit-wise, so the flag still matches when other edition flags
            // are also set. These buttons are disabled after the direct Load call, so the
            // SetButtons(true) inside that call does not turn them back on.
            if ((App_Version & NorbeNex.General.eVersion.Start) == NorbeNex.General.eVersion.Start)
            {
                btnAddFone.Enabled = false;
                btnDelete.Enabled = false;
                btnDelFone.Enabled = false;
                btnInsert.Enabled = false;
                btnUpdate.Enabled = false;
                btnUpdateFone.Enabled = false;
            }

        }

        /// <summary>
        /// Reads the dentist of the record last loaded by RefreshData. It needs paciente to exist,
        /// so it is valid only after SetLoad has run.
        /// </summary>
        public int ID_Dentista
        {
            get
            {
                return paciente.ID_Dentista;
            }
        }

        /// <summary>
        /// Getting the value returns the id loaded by RefreshData, or 0 before SetLoad. Setting it
        /// moves the form to the patient with that id and leaves the view sorted the way carregar
        /// sorts it.
        /// </summary>
        public int Id_Paciente
        {            
            get
            {
                if (paciente != null) return paciente.ID_Paciente;
                else return 0;
            }
            set
            {
                // An empty view is left alone. Find needs a sort on the searched column, so the
                // view is sorted by id first.
                if (dvPaciente.Count > 0)
                {
                    dvPaciente.Sort = "id_paciente";
                    // The position is assigned inside the test. If Find returns -1 because the id
                    // is not in the view, the rest is skipped. For example, id 42 found at index 5
                    // moves the form to row 5.
                    if ((this.BindingContext[dvPaciente].Position = dvPaciente.Find(value)) >= 0)
                    {
                        // Captures the name so that, after re-sorting by nome, Find can locate the
                        // same row again. Two patients with the same name could make this land on
                        // either one.
                        string strNome = dvPaciente[dvPaciente.Find(value)]["nome"].ToString();
                        dvPaciente.Sort = "nome";
                        this.BindingContext[dvPaciente].Position = dvPaciente.Find(strNome);

                        if (DataBase.DataBase.strIdioma.ToLower() == "en" || DataBase.DataBase.strIdioma.ToLower() == "en-us")
                        {
                            changeSort("LastName", "FirstName");
                        }
                        else
                        {
                            changeSort("nome");
                        }

                        // Copies the newly current row into paciente before the id is written
                        // back.
                        RefreshData(false);

                       this.paciente.ID_Paciente = value;
                    }
                }
            }
        }

        /// <summary>
        /// The null-coalescing assignments let this handler run twice, once directly from SetLoad
        /// and once when Load fires, without replacing objects that already exist. SetButtons(true)
        /// puts the screen in browse mode.
        /// </summary>
        private void ucCadastroPaciente_Load(object sender, EventArgs e)
        {
            dentista = dentista ?? new Dentista();
            paciente = paciente ?? new Paciente();
            telefone = telefone ?? new Telefone();
            tabela = tabela ?? new Tabela();

            SetButtons(true);
        }

        /// <summary>
        /// Fills the fixed lists and the lookup combos, then loads the patient rows through
        /// ReloadData. It runs again on every Refresh click.
        /// </summary>
        public void carregar()
        {
            cmbEstadoCivil.DataSource = strEstadoCivil;
            // Civil status starts on its first entry. The state and relationship combos start on
            // -1, so nothing is selected until setDataBinding binds them to the row.
            cmbEstadoCivil.SelectedIndex = 0;
            cmbEstado.DataSource = strEstado;
            cmbEstado.SelectedIndex = -1;
            cmbEstadoComercial.DataSource = strEstadoComercial;
            cmbEstadoComercial.SelectedIndex = -1;
            cmbEstadoResponsavel.DataSource = strEstadoResp;
            cmbEstadoResponsavel.SelectedIndex = -1;
            cmbRelacionamento.DataSource = strRelacionamento;
            cmbRelacionamento.SelectedIndex = -1;

            cmbDentista.DataSource = dentista.Selecionar();
            cmbDentista.DisplayMember = "Nome";
            cmbDentista.ValueMember = "ID_Dentista";
            // Preselects id 1 in both lookups. If no item has that value, the selection is simply
            // not changed.
            cmbDentista.SelectedValue = 1;

            cmbConvenio.DataSource = tabela.Selecionar();
            cmbConvenio.DisplayMember = "nome";
            cmbConvenio.ValueMember = "id_tabela";
            cmbConvenio.SelectedValue = 1;
            // Loads the patients at position 0. If the table is empty, this goes into insert mode
            // with a blank record.
            ReloadData(0);


            if (DataBase.DataBase.strIdioma.ToLower() == "en" || DataBase.DataBase.strIdioma.ToLower() == "en-us")
            {
                // The txtNome.Visible test makes the English layout run only once. The first pass
                // hides txtNome, so a later carregar from btnRefresh_Click does not move controls
                // again. Without it, the += 25 steps below would add up on each refresh.
                if (txtNome.Visible)
                {
                    txtNome.Visible = false;
                    this.txtLastName.Visible = true;
                    this.txtFirstName.Visible = true;
                    this.lblNome.Text = "Last Name:";
                    this.lblCPF.Location = lblRG.Location;
                    this.lblCPF.Visible = true;
                    this.lblCPF.Text = "First Name:";
                    this.txtFirstName.Location = txtRG.Location;

                    this.txtRG.Location = txtEmail.Location;
                    this.lblRG.Location = lblEmail.Location; 

                    this.txtEmail.Location = dtpNascimento.Location;
                    this.lblEmail.Location = lblNascimento.Location;
                  

                    this.dtpNascimento.Location = this.cmbEstadoCivil.Location;
                    this.lblNascimento.Location = this.lblEstadoCivil.Location;


                    // Both radio buttons sit one pixel below the birth-date picker, which now
                    // occupies the old civil-status row.
                    this.rdbFeminino.Top = this.rdbMasculino.Top = dtpNascimento.Top + 1;

                    this.cmbEstadoCivil.Location = this.cmbDentista.Location;
                    this.lblEstadoCivil.Location = lblDentista.Location;

                    this.chkTitular.Top = this.chkTemFilhos.Top = this.cmbEstadoCivil.Top + 2;
                    this.cmbDentista.Location = this.txtIndicacao.Location;
                    this.lblDentista.Location = this.lblIndicacao.Location;

                    this.txtIndicacao.Location = this.cmbConvenio.Location;
                    this.lblIndicacao.Location = this.lblConvenio.Location;


                    // The responsible party also gets separate last-name and first-name boxes. The
                    // RG, relationship, address and CEP rows below are shifted down to make room.
                    txtReponsavel.Visible = false;
                    txtLastNameResp.Visible = true;
                    txtFirstNameResp.Visible = true;

                    this.lblResponsavel.Text = "Last Name:";
                    this.lblFirstNameResp.Top = this.lblRGResponsavel.Top;
                    this.lblFirstNameResp.Left = this.lblResponsavel.Left;
                    this.lblFirstNameResp.Visible = true;
                    this.lblFirstNameResp.Text = "First Name:";
                    this.txtFirstNameResp.Top = this.txtRG_Responsavel.Top;
                    this.txtFirstNameResp.Left = this.txtLastNameResp.Left;

                    this.txtRG_Responsavel.Top = this.txtEnderecoResponsavel.Top;
                    this.lblRGResponsavel.Top = this.lblEnderecoResponsavel.Top;
                    this.lblCPFResponsavel.Top = this.lblRGResponsavel.Top;
                    this.cmbRelacionamento.Top = this.txtEnderecoResponsavel.Top;

                    this.txtEnderecoResponsavel.Location = this.txtBairroResponsavel.Location;
                    this.lblEnderecoResponsavel.Location = this.lblBairroResponsavel.Location;

                    this.txtBairroResponsavel.Location = this.cmbEstadoResponsavel.Location;
                    this.lblBairroResponsavel.Location = this.lblEstadoResponsavel.Location;

                    this.txtCidadeResponsavel.Top = this.txtCEP_Responsavel.Top;
                    this.lblCidadeResponsavel.Top = this.lblCEPResponsavel.Top;

                    // Moves the state and CEP rows one 25-pixel step lower. This is needed because
                    // city now takes the CEP row.
                    this.cmbEstadoResponsavel.Top += 25;
                    this.lblEstadoResponsavel.Top += 25;
                    this.txtCEP_Responsavel.Top += 25;
                    this.lblCEPResponsavel.Top += 25;
                }
            }
        }

        /// <summary>
        /// Attaches every form control to the current dvPaciente. Each control's bindings are
        /// cleared before being re-added, because ReloadData and btnInsert_Click call this again
        /// after the view is replaced or a row is added.
        /// </summary>
        private void setDataBinding()
        {
            // Verifica se foi carregado o controle
            if (dvPaciente != null)
            {

                txtCodigo.DataBindings.Clear();
                txtNome.DataBindings.Clear();
                txtRG.DataBindings.Clear();
                txtCPF.DataBindings.Clear();
                txtEmail.DataBindings.Clear();
                cmbDentista.DataBindings.Clear();
                txtIndicacao.DataBindings.Clear();
                cmbConvenio.DataBindings.Clear();
                txtNumero.DataBindings.Clear();
                txtPai.DataBindings.Clear();
                txtMae.DataBindings.Clear();
                txtObservacoes.DataBindings.Clear();
                txtEndereco.DataBindings.Clear();
                txtBairro.DataBindings.Clear();
                txtCidade.DataBindings.Clear();
                txtCEP.DataBindings.Clear();
                txtProfissao.DataBindings.Clear();
                txtEmpresa.DataBindings.Clear();
                txtEnderecoComercial.DataBindings.Clear();
                txtBairroComercial.DataBindings.Clear();
                txtCidadeComercial.DataBindings.Clear();
                txtCEP_Comercial.DataBindings.Clear();
                txtReponsavel.DataBindings.Clear();
                txtRG_Responsavel.DataBindings.Clear();
                txtCPF_Responsavel.DataBindings.Clear();
                txtEnderecoResponsavel.DataBindings.Clear();
                txtBairroResponsavel.DataBindings.Clear();
                txtCidadeResponsavel.DataBindings.Clear();
                txtCEP_Responsavel.DataBindings.Clear();

                chkAtivo.DataBindings.Clear();
                // The flag columns hold "S" or "N" text. Format turns the stored text into the
                // bool that Checked needs, and Parse turns it back. OnPropertyChanged writes the
                // row as soon as the box is clicked.
                Binding bond = new Binding("checked", dvPaciente, "ativo", true, DataSourceUpdateMode.OnPropertyChanged);
                bond.Format += new ConvertEventHandler(binding_Format);
                bond.Parse += new ConvertEventHandler(binding_Parse);
                chkAtivo.DataBindings.Add(bond);

                chkTitular.DataBindings.Clear();
                bond = new Binding("checked", dvPaciente, "titular", true, DataSourceUpdateMode.OnPropertyChanged);
                bond.Format += new ConvertEventHandler(binding_Format);
                bond.Parse += new ConvertEventHandler(binding_Parse);
                chkTitular.DataBindings.Add(bond);

                chkTemFilhos.DataBindings.Clear();
                bond = new Binding("checked", dvPaciente, "tem_filhos", true, DataSourceUpdateMode.OnPropertyChanged);
                bond.Format += new ConvertEventHandler(binding_Format);
                bond.Parse += new ConvertEventHandler(binding_Parse);
                chkTemFilhos.DataBindings.Add(bond);

                rdbMasculino.DataBindings.Clear();
                // Only the male radio button is bound. rdbMasculino_CheckedChanged keeps the
                // female button opposite to it.
                bond = new Binding("checked", dvPaciente, "masculino", true, DataSourceUpdateMode.OnPropertyChanged);
                bond.Format += new ConvertEventHandler(binding_Format);
                bond.Parse += new ConvertEventHandler(binding_Parse);
                rdbMasculino.DataBindings.Add(bond);

                cmbEstadoCivil.DataBindings.Clear();
                // The DataSource is assigned again before the text binding. In English mode the
                // list may have been replaced since carregar bound it.
                cmbEstadoCivil.DataSource = strEstadoCivil;
                cmbEstadoCivil.DataBindings.Add(new Binding("text", dvPaciente, "estcivil", true));

                cmbEstado.DataBindings.Clear();
                cmbEstado.DataSource = strEstado;
                cmbEstado.DataBindings.Add(new Binding("text", dvPaciente, "estado", true));

                cmbEstadoComercial.DataBindings.Clear();
                cmbEstadoComercial.DataSource = strEstadoComercial;
                cmbEstadoComercial.DataBindings.Add(new Binding("text", dvPaciente, "estado_comercial", true));

                cmbEstadoResponsavel.DataBindings.Clear();
                cmbEstadoResponsavel.DataSource = strEstadoResp;
                cmbEstadoResponsavel.DataBindings.Add(new Binding("text", dvPaciente, "estado_resp", true));
                cmbRelacionamento.DataBindings.Clear();
                cmbRelacionamento.DataSource = strRelacionamento;
                cmbRelacionamento.DataBindings.Add(new Binding("text", dvPaciente, "relacionamento", true));

                dtpNascimento.DataBindings.Clear();
                // The true argument enables formatting, so the converted value types can be bound
                // to the pickers. RefreshData writes a date into these three columns whenever they
                // are null.
                dtpNascimento.DataBindings.Add(new Binding("value", dvPaciente, "nascimento", true));
                dtpInicio.DataBindings.Clear();
                dtpInicio.DataBindings.Add(new Binding("value", dvPaciente, "inicio_tratamento", true));
                dtpRetorno.DataBindings.Clear();
                dtpRetorno.DataBindings.Add(new Binding("value", dvPaciente, "data_de_retorno", true));

                // The code column is bound as "Handle". RefreshData reads the same value as
                // "handle".
                txtCodigo.DataBindings.Add(new Binding("Text", dvPaciente, "Handle"));
                txtNome.DataBindings.Add(new Binding("Text", dvPaciente, "Nome"));
                txtRG.DataBindings.Add(new Binding("Text", dvPaciente, "rg"));
                txtCPF.DataBindings.Add(new Binding("Text", dvPaciente, "cpf"));
                txtEmail.DataBindings.Add(new Binding("Text", dvPaciente, "email"));
                cmbDentista.DataBindings.Add(new Binding("SelectedValue", dvPaciente, "id_dentista"));
                txtIndicacao.DataBindings.Add(new Binding("Text", dvPaciente, "indicacao"));
                cmbConvenio.DataBindings.Add(new Binding("SelectedValue", dvPaciente, "id_tabela"));
                txtNumero.DataBindings.Add(new Binding("Text", dvPaciente, "carteira_convenio"));
                txtPai.DataBindings.Add(new Binding("Text", dvPaciente, "pai"));
                txtMae.DataBindings.Add(new Binding("Text", dvPaciente, "mae"));
                txtObservacoes.DataBindings.Add(new Binding("Text", dvPaciente, "observacoes"));
                txtEndereco.DataBindings.Add(new Binding("Text", dvPaciente, "endereco"));
                txtBairro.DataBindings.Add(new Binding("Text", dvPaciente, "bairro"));
                txtCidade.DataBindings.Add(new Binding("Text", dvPaciente, "cidade"));
                txtCEP.DataBindings.Add(new Binding("Text", dvPaciente, "cep"));
                txtProfissao.DataBindings.Add(new Binding("Text", dvPaciente, "profissao"));
                txtEmpresa.DataBindings.Add(new Binding("Text", dvPaciente, "empresa"));
                txtEnderecoComercial.DataBindings.Add(new Binding("Text", dvPaciente, "endereco_comercial"));
                txtBairroComercial.DataBindings.Add(new Binding("Text", dvPaciente, "bairro_comercial"));
                txtCidadeComercial.DataBindings.Add(new Binding("Text", dvPaciente, "cidade_comercial"));
                txtCEP_Comercial.DataBindings.Add(new Binding("Text", dvPaciente, "cep_comercial"));
                txtReponsavel.DataBindings.Add(new Binding("Text", dvPaciente, "responsavel"));
                txtRG_Responsavel.DataBindings.Add(new Binding("Text", dvPaciente, "rg_resp"));
                txtCPF_Responsavel.DataBindings.Add(new Binding("Text", dvPaciente, "cpf_resp"));
                txtEnderecoResponsavel.DataBindings.Add(new Binding("Text", dvPaciente, "endereco_resp"));
                txtBairroResponsavel.DataBindings.Add(new Binding("Text", dvPaciente, "bairro_resp"));
                txtCidadeResponsavel.DataBindings.Add(new Binding("Text", dvPaciente, "cidade_resp"));
                txtCEP_Responsavel.DataBindings.Add(new Binding("Text", dvPaciente, "cep_resp"));

                
                this.txtLastName.DataBindings.Clear();
                this.txtFirstName.DataBindings.Clear();
                this.txtLastNameResp.DataBindings.Clear();
                this.txtFirstNameResp.DataBindings.Clear();

                // The split-name columns are bound in every language. Only English mode shows
                // these boxes and composes nome and responsavel from them in RefreshData.
                this.txtFirstName.DataBindings.Add(new Binding("text", dvPaciente, "firstname", true));
                this.txtLastName.DataBindings.Add(new Binding("text", dvPaciente, "lastname", true));
                this.txtLastNameResp.DataBindings.Add(new Binding("text", dvPaciente, "lastnameresp", true));
                this.txtFirstNameResp.DataBindings.Add(new Binding("text", dvPaciente, "firstnameresp", true));

            }
        }

        /// <summary>
        /// Attached to each new view's currency manager by ReloadData. Every record change reloads
        /// paciente from the row and then the phone grid for that patient. RefreshData must come
        /// first, because the grid uses paciente.ID_Paciente.
        /// </summary>
        private void ucCadastroPaciente_PositionChanged(object sender, EventArgs e)
        {
            RefreshData(false);
            dgvTelefonesSetDataSource(paciente.ID_Paciente);
        }

        /// <summary>
        /// Copies the row at the current position into paciente. DBNull becomes "" for text, "N"
        /// for S/N flags, 1 for the dentist and table ids, and 1753-01-01 for dates. The view must
        /// not be empty, since the position is used as an index.
        /// </summary>
        private void RefreshData(bool EditMode)
        {
            DataRowView auxView = dvPaciente[this.BindingContext[dvPaciente].Position];
            paciente.Handle = auxView["handle"].Equals(System.DBNull.Value) ? "" : (string)auxView["handle"];
            paciente.ID_Paciente = auxView["id_paciente"].Equals(System.DBNull.Value) ? 0 : (int)auxView["id_paciente"];
            paciente.Nome = auxView["nome"].Equals(System.DBNull.Value) ? "" : (string)auxView["nome"];
            paciente.RG = auxView["rg"].Equals(System.DBNull.Value) ? "" : (string)auxView["rg"];
            paciente.CPF = auxView["cpf"].Equals(System.DBNull.Value) ? "" : (string)auxView["cpf"];
            paciente.Email = auxView["email"].Equals(System.DBNull.Value) ? "" : (string)auxView["email"];
            paciente.Estcivil = auxView["estcivil"].Equals(System.DBNull.Value) ? "" : (string)auxView["estcivil"];
            paciente.Titular = auxView["titular"].Equals(System.DBNull.Value) ? "N" : (string)auxView["titular"];
            paciente.Tem_Filhos = auxView["tem_filhos"].Equals(System.DBNull.Value) ? "N" : (string)auxView["tem_filhos"];
            paciente.Ativo = auxView["ativo"].Equals(System.DBNull.Value) ? "N" : (string)auxView["ativo"];
            paciente.Masculino = auxView["masculino"].Equals(System.DBNull.Value) ? "N" : (string)auxView["masculino"];
            paciente.Nascimento = auxView["nascimento"].Equals(System.DBNull.Value) ? new DateTime(1753, 1, 1) : (DateTime)auxView["nascimento"];
            // In edit mode, a birth date later than now is cut back to today at midnight. For
            // example, a date one day ahead gives a positive hour difference of about 24, so
            // today's date is used instead.
            if (EditMode)
            {
                paciente.Nascimento = (paciente.Nascimento - System.DateTime.Now).TotalHours > 0 ? new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day) : paciente.Nascimento;
            }
            // The defaulted dates are written back to the row, so the bound pickers never receive
            // DBNull and the row matches paciente.
            auxView["nascimento"] = paciente.Nascimento;
            paciente.Inicio_Tratamento = auxView["inicio_tratamento"].Equals(DBNull.Value) ? new DateTime(1753, 1, 1) : (DateTime)auxView["inicio_tratamento"];
            paciente.Data_de_Retorno = auxView["data_de_retorno"].Equals(DBNull.Value) ? new DateTime(1753, 1, 1) : (DateTime)auxView["data_de_retorno"];

            auxView["inicio_tratamento"] = paciente.Inicio_Tratamento;
            auxView["data_de_retorno"] = paciente.Data_de_Retorno;
            paciente.ID_Dentista = auxView["id_dentista"].Equals(System.DBNull.Value) ? 1 : (int)auxView["id_dentista"];
            paciente.Indicacao = auxView["indicacao"].Equals(System.DBNull.Value) ? "" : (string)auxView["indicacao"];
            paciente.ID_Tabela = auxView["id_tabela"].Equals(System.DBNull.Value) ? 1 : (int)auxView["id_tabela"];
            paciente.Carteira_Convenio = auxView["carteira_convenio"].Equals(System.DBNull.Value) ? "" : (string)auxView["carteira_convenio"];
            paciente.Pai = auxView["pai"].Equals(System.DBNull.Value) ? "" : (string)auxView["pai"];
            paciente.Mae = auxView["mae"].Equals(System.DBNull.Value) ? "" : (string)auxView["mae"];
            paciente.Observacoes = auxView["observacoes"].Equals(System.DBNull.Value) ? "" : (string)auxView["observacoes"];
            paciente.Endereco = auxView["endereco"].Equals(System.DBNull.Value) ? "" : (string)auxView["endereco"];
            paciente.Bairro = auxView["bairro"].Equals(System.DBNull.Value) ? "" : (string)auxView["bairro"];
            paciente.Cidade = auxView["cidade"].Equals(System.DBNull.Value) ? "" : (string)auxView["cidade"];
            paciente.Estado = auxView["estado"].Equals(System.DBNull.Value) ? "" : (string)auxView["estado"];
            paciente.Cep = auxView["cep"].Equals(System.DBNull.Value) ? "" : (string)auxView["cep"];
            paciente.Profissao = auxView["profissao"].Equals(System.DBNull.Value) ? "" : (string)auxView["profissao"];
            paciente.Empresa = auxView["empresa"].Equals(System.DBNull.Value) ? "" : (string)auxView["empresa"];
            paciente.Endereco_Comercial = auxView["endereco_comercial"].Equals(System.DBNull.Value) ? "" : (string)auxView["endereco_comercial"];
            paciente.Bairro_Comercial = auxView["bairro_comercial"].Equals(System.DBNull.Value) ? "" : (string)auxView["bairro_comercial"];
            paciente.Cidade_Comercial = auxView["cidade_comercial"].Equals(System.DBNull.Value) ? "" : (string)auxView["cidade_comercial"];
            paciente.Estado_Comercial = auxView["estado_comercial"].Equals(System.DBNull.Value) ? "" : (string)auxView["estado_comercial"];
            paciente.Cep_Comercial = auxView["cep_comercial"].Equals(System.DBNull.Value) ? "" : (string)auxView["cep_comercial"];
            paciente.Responsavel = auxView["responsavel"].Equals(System.DBNull.Value) ? "" : (string)auxView["responsavel"];
            paciente.RG_Resp = auxView["rg_resp"].Equals(System.DBNull.Value) ? "" : (string)auxView["rg_resp"];
            paciente.CPF_Resp = auxView["cpf_resp"].Equals(System.DBNull.Value) ? "" : (string)auxView["cpf_resp"];
            paciente.Endereco_Resp = auxView["endereco_resp"].Equals(System.DBNull.Value) ? "" : (string)auxView["endereco_resp"];
            paciente.Bairro_Resp = auxView["bairro_resp"].Equals(System.DBNull.Value) ? "" : (string)auxView["bairro_resp"];
            paciente.Cidade_Resp = auxView["cidade_resp"].Equals(System.DBNull.Value) ? "" : (string)auxView["cidade_resp"];
            paciente.Estado_Resp = auxView["estado_resp"].Equals(System.DBNull.Value) ? "" : (string)auxView["estado_resp"];
            paciente.Cep_Resp = auxView["cep_resp"].Equals(System.DBNull.Value) ? "" : (string)auxView["cep_resp"];
            paciente.Relacionamento = auxView["relacionamento"].Equals(System.DBNull.Value) ? "" : (string)auxView["relacionamento"];

            // When txtNome is hidden (English layout), nome is rebuilt as first name, a space,
            // then last name, and trimmed. For example, a null FirstName with LastName "Smith"
            // gives " Smith" and then "Smith". The responsible-party name is built the same way.
            if (!txtNome.Visible)
            {
                auxView["nome"] = (auxView["FirstName"].Equals(System.DBNull.Value) ? "" : (string)auxView["FirstName"]) + " " +
                    (auxView["LastName"].Equals(System.DBNull.Value) ? "" : (string)auxView["LastName"]);
                auxView["nome"] = ((String)auxView["nome"]).TrimStart().TrimEnd();
                paciente.Nome = auxView["nome"].Equals(System.DBNull.Value) ? "" : (string)auxView["nome"];

                auxView["responsavel"] = (auxView["FirstNameResp"].Equals(System.DBNull.Value) ? "" : (string)auxView["FirstNameResp"]) + " " +
                    (auxView["LastNameResp"].Equals(System.DBNull.Value) ? "" : (string)auxView["LastNameResp"]);
                auxView["responsavel"] = ((String)auxView["responsavel"]).TrimStart().TrimEnd();
                paciente.Responsavel = auxView["responsavel"].Equals(System.DBNull.Value) ? "" : (string)auxView["responsavel"];
            }
        }

        /// <summary>
        /// Loads the given patient's phones into the grid. Both join columns are removed, while
        /// id_telefone is only hidden, because the phone edit and delete handlers still read it
        /// from the selected row.
        /// </summary>
        private void dgvTelefonesSetDataSource(int id_paciente)
        {
            dgvTelefones.DataSource = telefone.Selecionar(id_paciente);
            dgvTelefones.Columns.Remove("id_paciente");
            dgvTelefones.Columns["id_telefone"].Visible = false;
            dgvTelefones.Columns.Remove("id_tipo_fone");
            // Column widths are set per language. English mode uses wider type, area-code and
            // extension columns for the translated headers.
            if (DataBase.DataBase.strIdioma.ToLower() != "en" && DataBase.DataBase.strIdioma.ToLower() != "en-us")
            {
                dgvTelefones.Columns["pessoa"].Width = 70;
                dgvTelefones.Columns["tipo"].Width = 30;
                dgvTelefones.Columns["ddd"].Width = 35;
                dgvTelefones.Columns["numero"].Width = 100;
                dgvTelefones.Columns["ramal"].Width = 50;
            }
            else
            {
                dgvTelefones.Columns["pessoa"].Width = 70;
                dgvTelefones.Columns["tipo"].Width = 35;
                dgvTelefones.Columns["ddd"].Width = 40;
                dgvTelefones.Columns["numero"].Width = 100;
                dgvTelefones.Columns["ramal"].Width = 60;
            }
            // Deixa sem borda
            dgvTelefones.BorderStyle = BorderStyle.None;
            // Titulos das colunas
            dgvTelefones.RowHeadersVisible = false;
            // Every header except "DDD" becomes capitalised with the rest in lower case, for
            // example "numero" becomes "Numero". The translation switch below compares lower-cased
            // headers, so it matches either way.
            foreach (DataGridViewTextBoxColumn col in dgvTelefones.Columns)
            {
                if (col.HeaderText != "DDD")
                {
                    col.HeaderText = FirstUpper(col.HeaderText);
                }
            }
            // English and Spanish rename the known headers. Any other header keeps its capitalised
            // column name.
            if (DataBase.DataBase.strIdioma == "en" || DataBase.DataBase.strIdioma.ToLower() == "en-us")

            {
                foreach (DataGridViewTextBoxColumn col in dgvTelefones.Columns)
                {
                    switch (col.HeaderText.ToLower())
                    {
                        case "pessoa":
                            col.HeaderText = "Person";
                            break;
                        case "tipo":
                            col.HeaderText = "Type";
                            break;
                        case "ddd":
                            col.HeaderText = "Code";
                            break;
                        case "numero":
                            col.HeaderText = "Number";
                            break;
                        case "ramal":
                            col.HeaderText = "Extension";
                            break;
                        case "observacao":
                            col.HeaderText = "Comments";
                            break;
                    }
                }
            }
            else if (DataBase.DataBase.strIdioma == "es")
            {
                foreach (DataGridViewTextBoxColumn col in dgvTelefones.Columns)
                {
                    switch (col.HeaderText.ToLower())
                    {
                        case "pessoa":
                            col.HeaderText = "Persona";
                            break;
                        case "tipo":
                            col.HeaderText = "Tipo";
                            break;
                        case "ddd":
                            col.HeaderText = "Código";
                            break;
                        case "numero":
                            col.HeaderText = "Número";
                            break;
                        case "ramal":
                            col.HeaderText = "Extensión";
                            break;
                        case "observacao":
                            col.HeaderText = "Observación";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Upper-cases the first character and lower-cases the rest. For example, "RAMAL" becomes
        /// "Ramal". The text must not be empty, because First() and Substring(1) need at least one
        /// character.
        /// </summary>
        private string FirstUpper(string strText)
        {
            return strText.First().ToString().ToUpper() + strText.ToLower().Substring(1);
        }

        #region CheckStringBool
        /// <summary>
        /// Only an exact upper-case "S" counts as true. "s", "N", "" and any other text give false.
        /// </summary>
        private bool CheckStringBool(string strBool)
        {
            if (strBool.Equals("S"))
                return true;
            return false;
        }
        #endregion

        /// <summary>
        /// Switches every data field between browse (read-only) and edit mode. Text boxes use
        /// ReadOnly, and pickers, combos and check boxes use Enabled.
        /// </summary>
        private void SetControls(bool isReadOnly)
        {
            chkTitular.Enabled = !isReadOnly;
            chkTemFilhos.Enabled = !isReadOnly;

            txtCodigo.ReadOnly = isReadOnly;
            chkAtivo.Enabled = !isReadOnly;
            txtNome.ReadOnly = isReadOnly;
            txtRG.ReadOnly = isReadOnly;
            txtCPF.ReadOnly = isReadOnly;
            txtEmail.ReadOnly = isReadOnly;
            dtpNascimento.Enabled = !isReadOnly;
            rdbMasculino.Enabled = !isReadOnly;
            rdbFeminino.Enabled = !isReadOnly;
            cmbEstadoCivil.Enabled = !isReadOnly;

            cmbDentista.Enabled = !isReadOnly;
            txtIndicacao.ReadOnly = isReadOnly;
            cmbConvenio.Enabled = !isReadOnly;
            // In English mode the plan combo and the card number box stay disabled whatever
            // isReadOnly is. Those fields are hidden there anyway.
            if (DataBase.DataBase.strIdioma.ToLower() == "en" || DataBase.DataBase.strIdioma.ToLower() == "en-us")
            {
                cmbConvenio.Enabled = false;
                txtNumero.Enabled = false;
            }
            txtNumero.ReadOnly = isReadOnly;
            dtpInicio.Enabled = !isReadOnly;
            dtpRetorno.Enabled = !isReadOnly;
            txtPai.ReadOnly = isReadOnly;
            txtMae.ReadOnly = isReadOnly;
            dgvTelefones.ReadOnly = isReadOnly;
            txtObservacoes.ReadOnly = isReadOnly;

            txtEndereco.ReadOnly = isReadOnly;
            txtBairro.ReadOnly = isReadOnly;
            txtCidade.ReadOnly = isReadOnly;
            cmbEstado.Enabled = !isReadOnly;
            txtCEP.ReadOnly = isReadOnly;
            txtProfissao.ReadOnly = isReadOnly;
            txtEmpresa.ReadOnly = isReadOnly;
            txtEnderecoComercial.ReadOnly = isReadOnly;
            txtBairroComercial.ReadOnly = isReadOnly;
            txtCidadeComercial.ReadOnly = isReadOnly;
            cmbEstadoComercial.Enabled = !isReadOnly;
            txtCEP_Comercial.ReadOnly = isReadOnly;
            txtReponsavel.ReadOnly = isReadOnly;
            txtRG_Responsavel.ReadOnly = isReadOnly;
            txtCPF_Responsavel.ReadOnly = isReadOnly;
            txtEnderecoResponsavel.ReadOnly = isReadOnly;
            txtBairroResponsavel.ReadOnly = isReadOnly;
            txtCidadeResponsavel.ReadOnly = isReadOnly;
            cmbEstadoResponsavel.Enabled = !isReadOnly;
            txtCEP_Responsavel.ReadOnly = isReadOnly;
            cmbRelacionamento.Enabled = !isReadOnly;
            txtLastName.ReadOnly = isReadOnly;
            txtFirstName.ReadOnly = isReadOnly;
            txtLastNameResp.ReadOnly = isReadOnly;
            txtFirstNameResp.ReadOnly = isReadOnly;
        }

        /// <summary>
        /// Navigation changes the currency manager's position. Its PositionChanged handler then
        /// refreshes paciente and the phone grid.
        /// </summary>
        private void btnFirst_Click(object sender, EventArgs e)
        {
            this.BindingContext[dvPaciente].Position = 0;
        }

        private void btnPrior_Click(object sender, EventArgs e)
        {
            this.BindingContext[dvPaciente].Position--;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            this.BindingContext[dvPaciente].Position++;
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            this.BindingContext[dvPaciente].Position = this.BindingContext[dvPaciente].Count - 1;
        }

        /// <summary>
        /// Enters edit mode on the current row. The true Tag is what btnSave_Click and
        /// btnCancel_Click use to tell an edit from an insert.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            SetButtons(false);
            SetControls(false);
            btnUpdate.Tag = true;
        }

        private bool CheckMaxPatient()
        {
            bool free = false;
            

            return free;
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Unlicensed copies stop at 20 patients. For example, with 20 rows in the view, the
            // message is shown and no row is added.
            if (!isLicenced && dvPaciente.Count >= 20)
            {
                MessageBox.Show(Localizer.ml_string(97, "Desculpe, a licença de demonstração é limitada a 20 pacientes."), Localizer.ml_string(120, "Licença de Demonstração"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            lastPosition = this.BindingContext[dvPaciente].Position;
            // The dentist is read before AddNew and setDataBinding, which change the combo's bound
            // selection. It is restored afterwards so the new record keeps the dentist that was
            // showing. If nothing is selected, the first listed dentist is used.
            int iIndex = cmbDentista.SelectedValue != null ? (int)(cmbDentista.SelectedValue) :
                (int)(cmbDentista.Items[0] as DataRowView)["id_dentista"];

            // English mode puts the cursor in the last-name box, because txtNome is hidden there.
            this.ActiveControl = txtNome;
            if(DataBase.DataBase.strIdioma.ToLower() == "en" || DataBase.DataBase.strIdioma.ToLower() =="en-us")
            {
                this.ActiveControl = txtLastName;
            }
            SetButtons(false);
            dvPaciente.AddNew();
            //fill default values (before binding: a new row's empty values cannot be bound to the check boxes)
            PacienteNewRecord();
            setDataBinding();
            cmbDentista.SelectedValue = iIndex;
            SetControls(false);
            btnInsert.Tag = true;
        }

        /// <summary>
        /// Fills the defaults of the row just added by AddNew, which is the last row of the view.
        /// Active, holder and male are set to "S" and has-children to "N". The dentist, the first
        /// insurance table and today for all three dates come after, and finally paciente is loaded
        /// in edit mode.
        /// </summary>
        private void PacienteNewRecord()
        {
            dvPaciente[dvPaciente.Count - 1]["ativo"] = "S";
            dvPaciente[dvPaciente.Count - 1]["tem_filhos"] = "N";
            dvPaciente[dvPaciente.Count - 1]["masculino"] = "S";
            dvPaciente[dvPaciente.Count - 1]["titular"] = "S";
            dvPaciente[dvPaciente.Count - 1]["id_dentista"] = cmbDentista.SelectedValue != null ? (int)(cmbDentista.SelectedValue) :
                (int)(cmbDentista.Items[0] as DataRowView)["id_dentista"];
            // Moves the form onto the new row before writing through the position, so the
            // remaining writes and RefreshData target that row.
            this.BindingContext[dvPaciente].Position = dvPaciente.Count - 1;
            cmbConvenio.SelectedIndex = 0;
            dvPaciente[this.BindingContext[dvPaciente].Position]["id_tabela"] = (int)(cmbConvenio.SelectedItem as DataRowView)["id_tabela"];
            dvPaciente[this.BindingContext[dvPaciente].Position]["inicio_tratamento"] = DateTime.Now;
            dvPaciente[this.BindingContext[dvPaciente].Position]["data_de_retorno"] = DateTime.Now;
            // The pickers are set directly as well as in the row, because the bindings are
            // attached only after this method returns.
            dtpInicio.Value = System.DateTime.Now;
            dtpRetorno.Value = System.DateTime.Now;
            dvPaciente[this.BindingContext[dvPaciente].Position]["nascimento"] = DateTime.Now;
            dtpNascimento.Value = System.DateTime.Now;
            dvPaciente[this.BindingContext[dvPaciente].Position]["id_dentista"] =
                (int)(cmbDentista.SelectedItem as DataRowView)["id_dentista"];
            RefreshData(true);        
        }

        private void btnAddFone_Click(object sender, EventArgs e)
        {
            // Passes 0 as the first argument, where btnUpdateFone_Click passes the selected
            // phone's id, together with the current patient's id.
            ucCadastroTelefone ucCadTelefone = new ucCadastroTelefone(0, paciente.ID_Paciente);
            CreateFormFone(ucCadTelefone);
        }

        /// <summary>
        /// Shows the phone editor in a borderless modal form sized to the control. The form is
        /// disposed when ShowDialog returns. Its FormClosed handler reloads the phone grid, so
        /// changes show up right away.
        /// </summary>
        private void CreateFormFone(ucCadastroTelefone CadTelefone)
        {
            using (Form frmTemp = new Form())
            {
                CadTelefone.SetLoad();

                frmTemp.ShowIcon = false;
                frmTemp.ShowInTaskbar = false;

                frmTemp.Text = Localizer.ml_string(98, "Cadastro de Telefone");
                frmTemp.Width = CadTelefone.Width;
                frmTemp.Height = CadTelefone.Height;
                frmTemp.FormBorderStyle = FormBorderStyle.None;
                frmTemp.StartPosition = FormStartPosition.CenterParent;
                frmTemp.Controls.Add(CadTelefone);
                CadTelefone.Dock = DockStyle.Fill;
                frmTemp.FormClosed += new FormClosedEventHandler(frmTemp_FormClosed);
                frmTemp.ShowDialog();
            }
        }

        private void frmTemp_FormClosed(object sender, FormClosedEventArgs e)
        {
            dgvTelefonesSetDataSource(paciente.ID_Paciente);
        }

        private void btnUpdateFone_Click(object sender, EventArgs e)
        {
            // Editing needs at least one phone. The grid allows one full-row selection at a time,
            // so SelectedRows[0] is the chosen phone.
            if ((dgvTelefones.DataSource as DataView).Count > 0)
            {
                ucCadastroTelefone ucCadTelefone = new ucCadastroTelefone((int)(dgvTelefones.SelectedRows[0].Cells["ID_Telefone"].Value), paciente.ID_Paciente);
                CreateFormFone(ucCadTelefone);
            }
        }

        /// <summary>
        /// Deletes the selected phone after confirmation. It runs only when the grid has rows and
        /// the user answers Yes. A result below 0 is reported as an error, and the grid is reloaded
        /// in either case.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if ((dgvTelefones.DataSource as DataView).Count > 0 && MessageBox.Show(Localizer.ml_string(90, "Deseja apagar o registro?"), Localizer.ml_string(31, "Apagar Telefone"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                telefone.ID_Paciente = paciente.ID_Paciente;
                telefone.ID_Telefone = (int)(dgvTelefones.SelectedRows[0].Cells["ID_Telefone"].Value);
                if (telefone.Deletar() < 0)
                    MessageBox.Show(Localizer.ml_string(95, "Erro ao apagar registro"));
                dgvTelefonesSetDataSource(paciente.ID_Paciente);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Localizer.ml_string(90, "Deseja apagar o registro?"), Localizer.ml_string(61, "Apagar Paciente"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Deleting the patient counts as success only when Deletar returns exactly 1. Any
                // other count shows the error and keeps the current data.
                if (paciente.Deletar() != 1)
                {
                    MessageBox.Show(Localizer.ml_string(95, "Erro ao apagar registro"));
                    return;
                }

                // After a delete, the patients are reloaded from the database and the form returns
                // to the first record.
                ReloadData(0);

            }
        }

        /// <summary>
        /// Queries the patients into a new view and positions it at initPosition. The sort, the
        /// event handlers and the bindings all have to be set up again on the new view. An empty
        /// result leads straight into insert mode, so the form always has a row to show.
        /// </summary>
        private void ReloadData(int initPosition)
        {
            //Selecionar registros de paciente
            dvPaciente = paciente.Selecionar();
            // Verifica se tem somente 1 registro para remover opção de excluir
            if (dvPaciente.Count == 1)
            {
                // With a single record, delete stays disabled. This runs before the branches
                // below, which do not re-enable it.
                btnDelete.Enabled = false;
            }

            // Verifica se retornou conteúdo
            if (dvPaciente.Count > 0)
            {
                if (DataBase.DataBase.strIdioma.ToLower() == "en" || DataBase.DataBase.strIdioma.ToLower() == "en-us")
                {
                    changeSort("LastName", "FirstName");
                }
                else
                {
                    changeSort("nome");
                }
                // Guarda qual evento usar ao trocar de registro
                this.BindingContext[dvPaciente].PositionChanged += new EventHandler(ucCadastroPaciente_PositionChanged);
                // Mono commits an edited name at once and its position does not follow the row when the sort moves it
                dvPaciente.ListChanged += (s, e) => { if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemMoved && e.OldIndex == this.BindingContext[s].Position) this.BindingContext[s].Position = e.NewIndex; };
                // Preenche os campos
                setDataBinding();
                // The form opens read-only, in browse mode.
                SetControls(true);
                //Posicionar no primeiro registro
                this.BindingContext[dvPaciente].Position = initPosition;
                // Preenche o grid dos telefones
                dgvTelefonesSetDataSource(paciente.ID_Paciente);
                // Reloads paciente explicitly, because setting the position to the value it
                // already has does not raise PositionChanged.
                RefreshData(false);
            }
            else // Se não retornou conteudo, cria um registro vazio primeiro
            {
                // Starts insert mode with a blank record. btnCancel_Click closes the thread if
                // that blank record is still the only row when cancelled.
                btnInsert_Click(null, null);
            }
        }

        /// <summary>
        /// true gives browse mode (navigation, insert, update, delete, phone buttons and refresh
        /// enabled) and false gives edit mode (only save and cancel enabled). Going back to browse
        /// mode clears both mode tags.
        /// </summary>
        private void SetButtons(bool firstStatus)
        {
            pnlNavigation.Enabled = firstStatus;
            btnInsert.Enabled = firstStatus;
            btnUpdate.Enabled = firstStatus;
            btnDelete.Enabled = firstStatus;
            btnSave.Enabled = !firstStatus;
            btnCancel.Enabled = !firstStatus;
            btnAddFone.Enabled = firstStatus;
            btnDelFone.Enabled = firstStatus;
            btnUpdateFone.Enabled = firstStatus;
            btnRefresh.Enabled = firstStatus;

            if (firstStatus)
            {
                btnUpdate.Tag = null;
                btnInsert.Tag = null;
            }

            // Subscribers receive the edit state as a boxed bool in the sender argument: true
            // while editing, false in browse mode.
            if (EditMode != null)
                EditMode(!firstStatus, new EventArgs());

            // When access_control is -1, only refresh and navigation remain usable, and the record
            // and phone editing panels stay disabled whatever mode was just set.
            if (DataBase.DataBase.access_control == -1)
            {
                pnlControls.Enabled = true;
                pnlEdit.Enabled = false;
                pnlEditPhone.Enabled = false;
            }
        }

        /// <summary>
        /// Saves an insert or an edit, depending on which mode tag is set, then returns to browse
        /// mode.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (btnInsert.Tag is bool && (bool)btnInsert.Tag) // Incluir
            {
                // Loads the form's row into paciente before inserting. Edit mode also corrects a
                // future birth date. Controls are locked while the insert runs.
                RefreshData(true);
                SetControls(true);
                try
                {
                    if (paciente.Inserir() > 0)
                    {
                        // Shows the code assigned by the insert before the reload.
                        txtCodigo.Text = paciente.Handle;
                        if (MessageBox.Show(Localizer.ml_string(99, "Dados Incluidos com sucesso") + "\r\n" +
                                Localizer.ml_string(100, "Deseja Cadastrar os telefones?"),
                                Localizer.ml_string(101, "Cadastro do Paciente"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            btnAddFone_Click(sender, e);
                        }
                        // The new id is kept because ReloadData calls RefreshData, which
                        // overwrites paciente with the row at the restored position. Setting
                        // Id_Paciente then moves the form to the inserted patient.
                        int auxId = paciente.ID_Paciente;
                        ReloadData(this.BindingContext[dvPaciente].Position); 
                        Id_Paciente = auxId;
                    }
                    else
                    {
                        SetControls(false);
                        // A zero or negative result is raised as an exception so that it goes
                        // through the same catch path: controls unlocked and the message shown.
                        throw new Exception(Localizer.ml_string(102, "Erro na inclusão do Paciente") + "\r\n" + Localizer.ml_string(103, "Favor verificar os dados."));
                    }

                }
                catch (Exception ex)
                {
                    SetControls(false);
                    MessageBox.Show(ex.Message);
                    return;
                }
            }
            else if (btnUpdate.Tag is bool && (bool)btnUpdate.Tag) // Alterar
            {
                // The code and name from the text boxes are placed into paciente only for the
                // duplicate checks. The originals are restored whenever a check fails or the
                // change is declined.
                string strAux = paciente.Handle;
                string strAux2 = paciente.Nome;
                paciente.Handle = txtCodigo.Text;
                paciente.Nome = txtNome.Text;
                // A true result from GetHandle or CheckNome means another patient already uses the
                // code or name, and the save stops while edit mode stays on.
                if (paciente.GetHandle())
                {
                    paciente.Handle = strAux;
                    paciente.Nome = strAux2;
                    MessageBox.Show(Localizer.ml_string(104, "Erro na alteração dos dados do Paciente") + "\r\n" + Localizer.ml_string(105, "Código do paciente já existente."));
                    return;
                }

                if (paciente.CheckNome())
                {
                    paciente.Handle = strAux;
                    paciente.Nome = strAux2;
                    MessageBox.Show(Localizer.ml_string(104, "Erro na alteração dos dados do Paciente") + "\r\n" + Localizer.ml_string(106, "Nome do paciente já existente."));
                    return;
                }

                if (MessageBox.Show(Localizer.ml_string(107, "Confirma a alteração dos dados?"), Localizer.ml_string(108, "Alteração de Dados"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Loads the edited row, birth-date correction included, into paciente. The id
                    // is saved so the form can return to this patient however the update ends.
                    RefreshData(true);
                    int iAuxId = paciente.ID_Paciente;
                    try
                    {
                        if (paciente.Alterar() > 0)
                        {
                            MessageBox.Show(Localizer.ml_string(109, "Dados Alterados com sucesso"));
                        }
                        else
                        {
                            // A failed update undoes the pending edit on the current row and
                            // reloads paciente from the restored values.
                            this.BindingContext[dvPaciente].CancelCurrentEdit();
                            RefreshData(true);
                            MessageBox.Show(Localizer.ml_string(104, "Erro na alteração dos dados do Paciente") + "\r\n" + Localizer.ml_string(103, "Favor verificar os dados."));
                        }

                        Id_Paciente = iAuxId;
                    }
                    catch (Exception ex)
                    {
                        this.BindingContext[dvPaciente].CancelCurrentEdit();
                        MessageBox.Show(Localizer.ml_string(104, "Erro na alteração dos dados do Paciente") + "\r\n" + ex.Message);
                        Id_Paciente = iAuxId;
                        return;
                    }
                }
                else
                {
                    // Declining the confirmation discards the form's edits and puts back the code
                    // and name used for the checks.
                    this.BindingContext[dvPaciente].CancelCurrentEdit();
                    paciente.Handle = strAux;
                    paciente.Nome = strAux2;
                }
                SetControls(true);
            }

            // Every path that reaches this point ends in browse mode. Delete stays off when only
            // one record exists.
            SetButtons(true);
            if (dvPaciente.Count == 1)
            {
                btnDelete.Enabled = false;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The mode is read before SetButtons(true) clears the tags. 1 means insert and 2 means
            // edit.
            int iStateInsert = 0;

            if (btnInsert.Tag is bool && (bool)btnInsert.Tag)
                iStateInsert = 1;
            else if (btnUpdate.Tag is bool && (bool)btnUpdate.Tag)
                iStateInsert = 2;

            SetButtons(true);
            SetControls(true);
            if (iStateInsert == 1)
            {
                // RejectChanges discards every pending change in the table, including the added
                // row. After an insert, the form returns to the position saved when insert began.
                dvPaciente.Table.RejectChanges();
                ReloadData(lastPosition);
            }
            else if (iStateInsert == 2)
            {
                dvPaciente.Table.RejectChanges();

                ReloadData(this.BindingContext[dvPaciente].Position);
            }

            if (dvPaciente.Count == 1)
            {
                btnDelete.Enabled = false;
            }

            // If, after the cancel, the only record is one with a null name (the blank row
            // ReloadData creates for an empty table), the thread's message loop is ended instead
            // of showing an empty form.
            if (dvPaciente.Count == 1 && dvPaciente[0]["Nome"] == System.DBNull.Value)
            {
                System.Windows.Forms.Application.ExitThread();
                return;
            }
        }

        /// <summary>
        /// Converts a stored flag into a check state. Only the text "S" gives true, so "N", DBNull
        /// (whose text is empty) and any other value give false.
        /// </summary>
        private void binding_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value.ToString() == "S")
                e.Value = true;
            else
                e.Value = false;
        }

        /// <summary>
        /// Converts the check state back into the stored text: true becomes "S" and false becomes
        /// "N".
        /// </summary>
        private void binding_Parse(object sender, ConvertEventArgs e)
        {
            if ((bool)e.Value)
                e.Value = "S";
            else
                e.Value = "N";
        }

        /// <summary>
        /// Only the male button is bound to the row, so the female button is kept as its opposite.
        /// </summary>
        private void rdbMasculino_CheckedChanged(object sender, EventArgs e)
        {
            rdbFeminino.Checked = !rdbMasculino.Checked;
        }

        #region EditMode
        /// <summary>
        /// Raised by SetButtons on every mode change, so a host can react to the control entering
        /// or leaving edit mode.
        /// </summary>
        public event EventHandler EditMode;
        #endregion

        /// <summary>
        /// Shared by the patient and responsible-party CPF boxes through sender. A non-empty value
        /// that fails the check shows a message and takes focus back. The check runs only when the
        /// language is exactly "pt-br" after lower-casing.
        /// </summary>
        private void txtCPF_Leave(object sender, EventArgs e)
        {
            if (DataBase.DataBase.strIdioma.ToLower() == "pt-br")
            {
                if ((sender as Control).Text.Length > 0 && !Validacao.ValidaCPF.CPFisOK((sender as Control).Text))
                {
                    MessageBox.Show("CPF inválido");
                    (sender as Control).Focus();
                }

            }
        }

        /// <summary>
        /// Shared by the patient and responsible-party last-name boxes.
        /// </summary>
        private void txtLastName_KeyDown(object sender, KeyEventArgs e)
        {
            // Disable space
            if (e.KeyCode == Keys.Space)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Changes the sort and stays on the same record. The current row's value is read before
        /// the sort changes and then looked up again with Find. If several rows share that value,
        /// Find returns one of them. Columns missing from the table leave the view untouched.
        /// </summary>
        private void changeSort(string strSort)
        {
            if (dvPaciente.Table.Columns.Contains(strSort))
            {
                object rowSearch = ((DataRowView)this.BindingContext[dvPaciente].Current)[strSort];
                dvPaciente.Sort = strSort;
                this.BindingContext[dvPaciente].Position = dvPaciente.Find(rowSearch);
                RefreshData(false);
            }
        }

        /// <summary>
        /// The two-key version sorts by both columns and looks up the current row by both values.
        /// For example, "LastName, FirstName" with ("Silva", "Ana") finds that exact pair.
        /// </summary>
        private void changeSort(string strSort1, string strSort2)
        {
            if (dvPaciente.Table.Columns.Contains(strSort1) && dvPaciente.Table.Columns.Contains(strSort2))
            {
                object[] rowSearch = { ((DataRowView)this.BindingContext[dvPaciente].Current)[strSort1],
                                         ((DataRowView)this.BindingContext[dvPaciente].Current)[strSort2]};
                dvPaciente.Sort = strSort1 + ", " + strSort2;
                this.BindingContext[dvPaciente].Position = dvPaciente.Find(rowSearch);
                RefreshData(false);
            }
        }

        /// <summary>
        /// Reloads all lists and patients from the database and then moves back to the patient that
        /// was showing, found by id.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            int auxPos = Id_Paciente;
            carregar();
            Id_Paciente = auxPos;
        }

        /// <summary>
        /// Uses the MailAddress constructor as the check: any exception it throws shows a message
        /// and cancels validation, so focus stays in the box. An empty box passes without a check.
        /// </summary>
        private void txtEmail_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (txtEmail.Text.Length > 0)
            {
                try
                {
                    MailAddress addr = new MailAddress(txtEmail.Text);
                }
                catch
                {
                    MessageBox.Show(Localizer.ml_string(96, "Favor entrar com um email válido"));
                    e.Cancel = true;
                }
            }
        }
    }
}
