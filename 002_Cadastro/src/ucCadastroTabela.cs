/*
 * Lets the user browse, insert, edit and delete the rows that Tabela returns, one record at a
 * time. ReloadData fetches a DataView, sorts it by nome and binds the text boxes and the day
 * picker to it. Each move of the binding position runs RefreshData, which copies the current row
 * into the shared tabela object that Inserir, Alterar and Deletar are called on. SetButtons
 * switches between browse mode and edit mode, and the Tag of btnInsert or btnUpdate records which
 * edit is pending, so Save and Cancel take the matching branch. In insert mode the cmbOrigem list
 * can copy values from an existing record into the new row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DataBase;
using NorbeNex;

namespace Cadastro
{
    [ToolboxItem(false)]
    public class ucCadastroTabela : UserControl
    {
        #region Variables Declaration
        
        /// <summary>
        /// Flag set given to SetLoad; when it has cadastroMedico, SetButtons keeps insert, update
        /// and delete disabled.
        /// </summary>
        General.eVersion App_Version;
        /// <summary>
        /// Rows being shown; ReloadData replaces this view on every reload, so the binding manager
        /// and the bindings are rebuilt for each new view.
        /// </summary>
        private DataView dvTabela = new DataView();
        /// <summary>
        /// Binding position when the last insert began; cancelling that insert reloads at this
        /// position.
        /// </summary>
        private int Lastposition = -1;
        /// <summary>
        /// Holds the fields of the row at the current position, copied by RefreshData; created anew
        /// on each Load.
        /// </summary>
        private Tabela tabela;
        private string[] strConnection = new string[5];
        
        #endregion // Variables Declaration

        #region Main

        public ucCadastroTabela()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Besides keeping its own copy, this sets the static DataBase.DataBase.strConnection,
        /// which is shared by every reader of that field.
        /// </summary>
        public void setStringConn(string[] strConn)
        {
            this.strConnection = strConn;
            DataBase.DataBase.strConnection = strConn;
        }
        /// <summary>
        /// Stores the version flags before loading, because SetButtons reads them during the load
        /// it triggers here.
        /// </summary>
        public void SetLoad(General.eVersion app_Version)
        {
            this.App_Version = app_Version;
            this.Load += new EventHandler(this.ucCadastroTabela_Load);
            this.ucCadastroTabela_Load(this, null);
        }
        /// <summary>
        /// Write-only selection by id: moves to the row with this id and leaves the view sorted by
        /// nome; reading returns the id RefreshData last copied.
        /// </summary>
        public int ID_Tabela
        {
            set
            {
                // On an empty view the setter does nothing.
                if (dvTabela.Count > 0)
                {
                    dvTabela.Sort = "id_tabela";

                    // The test uses the value of the assignment, which is the Find result, so an
                    // id that is not found (-1) skips the block.
                    if ((this.BindingContext[dvTabela].Position = dvTabela.Find(value)) >= 0)
                    {
                        string lastRecord = dvTabela[dvTabela.Find(value)]["nome"].ToString();

                        // The view goes back to name order, the order ReloadData set and
                        // navigation uses, and the row is found again by its name.
                        dvTabela.Sort = "nome";
                        this.BindingContext[dvTabela].Position = dvTabela.Find(lastRecord);
                        this.RefreshData(false);

                        tabela.ID_Tabela = value;
                    }
                }
            }
            get { return tabela.ID_Tabela; }
        }
        /// <summary>
        /// Reloads from the database and shows the first record in name order.
        /// </summary>
        public void carregar()
        {
            this.ReloadData(0);
        }

        #region Eventos
        private void cmbOrigem_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Detached while the fields are filled and attached again at the end, so one
            // subscription is removed and one added.
            cmbOrigem.SelectedIndexChanged -= new System.EventHandler(this.cmbOrigem_SelectedIndexChanged);

            Tabela Origem = new Tabela();

            Origem.Selecionar((string)cmbOrigem.SelectedItem);
            this.txtIndice.Text = Origem.Indice;
            this.txtValor.Text = Origem.Valor.ToString();
            // Particular only goes to the checkbox, not the row; Save's RefreshData(true) takes it
            // from the checkbox.
            this.chkParticular.Checked = Origem.Particular;
            // The cast feeds a NumericUpDown limited to 1 through 31, and a value outside that
            // range makes the assignment throw.
            this.nudPagamento.Value = (decimal)Origem.Data_de_Pagamento;
            // The new row gets the same values, because Save reads the row, not the fields.
            DataRowView novo = dvTabela[this.BindingContext[dvTabela].Position];
            novo["indice"] = Origem.Indice;
            novo["valor"] = Origem.Valor;
            novo["data_de_pagamento"] = Origem.Data_de_Pagamento;
            
            cmbOrigem.SelectedIndexChanged += new System.EventHandler(this.cmbOrigem_SelectedIndexChanged);
        }
        
        /// <summary>
        /// True locks the fields for browsing, false opens them for editing; the checkbox uses
        /// Enabled because it has no ReadOnly.
        /// </summary>
        private void SetControls(bool isReadOnly)
        {
            this.txtNome.ReadOnly = isReadOnly;
            this.txtIndice.ReadOnly = isReadOnly;
            this.txtValor.ReadOnly = isReadOnly;
            this.nudPagamento.ReadOnly = isReadOnly;

            this.chkParticular.Enabled = !isReadOnly;
        }

        /// <summary>
        /// Precondition: the position must point at a row, so the view must not be empty. DBNull
        /// becomes id 0, empty nome and indice, valor 1 and day 1.
        /// </summary>
        private void RefreshData(bool EditMode)
        {
            DataRowView drv = dvTabela[this.BindingContext[dvTabela].Position];

            this.tabela.ID_Tabela = drv["id_tabela"].Equals(System.DBNull.Value) ? 0 : (int)drv["id_tabela"];
            this.tabela.Nome = drv["nome"].Equals(System.DBNull.Value) ? "" : (string)drv["nome"];
            this.tabela.Indice = drv["indice"].Equals(System.DBNull.Value) ? "" : (string)drv["indice"];
            this.tabela.Valor = drv["valor"].Equals(System.DBNull.Value) ? 1 : (decimal)drv["valor"];
            this.tabela.Data_de_Pagamento = drv["data_de_pagamento"].Equals(System.DBNull.Value) ? (short)1 : (short)drv["data_de_pagamento"];
            // Only the text "S" counts as true; any other value, DBNull included, gives false.
            this.tabela.Particular = drv["particular"].Equals("S") ? true : false;

            // The checkbox has no data binding, so in browse mode it is set from the row, while in
            // edit mode the user's choice overrides the row's value.
            if (!EditMode)
            {
                this.chkParticular.Checked = this.tabela.Particular;
            }
            else
            {
                this.tabela.Particular = this.chkParticular.Checked;
            }
        }
        
        
        private void ReloadData(int initPosition)
        {
            // Replaces the view with a fresh query; any rows added or changed in memory are
            // dropped with the old view.
            dvTabela = (DataView)tabela.Selecionar();

            cmbOrigem.Items.Clear();

            // The list is filled before the view is sorted below.
            for (int i = 0; i < dvTabela.Count; i++)
            {
                cmbOrigem.Items.Add(dvTabela[i]["nome"]);
            }

            // A single remaining record cannot be deleted.
            if (dvTabela.Count == 1)
            {
                btnDelete.Enabled = false;
            }

            if (dvTabela.Count > 0)
            {
                dvTabela.Sort = "nome";
                // Keeps tabela and the checkbox in step with each move made by the navigation
                // buttons.
                this.BindingContext[dvTabela].PositionChanged += new EventHandler(this.ucCadastroTabela_PositionChanged);
                setDataBinding();
                SetControls(true);
                // The CurrencyManager clamps the position into range, so a stale initPosition
                // lands on the first or last row.
                this.BindingContext[dvTabela].Position = initPosition;
                RefreshData(false);
            }
            else
            {
                // With no rows at all, the control goes straight into insert mode.
                this.btnInsert_Click(null, null);
            }
        }
                
        private void setDataBinding()
        {
            if (dvTabela != null)
            {
                // Each reload and insert calls this, and adding a second binding to the same
                // property would throw, so the old bindings are removed first.
                this.txtNome.DataBindings.Clear();
                this.txtIndice.DataBindings.Clear();
                this.txtValor.DataBindings.Clear();
                this.nudPagamento.DataBindings.Clear();

                this.txtNome.DataBindings.Add(new Binding("Text", dvTabela, "nome"));
                this.txtIndice.DataBindings.Add(new Binding("Text", dvTabela, "indice"));
                this.txtValor.DataBindings.Add(new Binding("Text", dvTabela, "valor"));
                // A new row has no day yet; it shows as 1, the default RefreshData also gives it.
                this.nudPagamento.DataBindings.Add(new Binding("Value", dvTabela, "data_de_pagamento", true, DataSourceUpdateMode.OnValidation, 1));
            }
        }
        
        /// <summary>
        /// Runs after every position change, so tabela always mirrors the row on screen.
        /// </summary>
        private void ucCadastroTabela_PositionChanged(object sender, EventArgs e)
        {
            this.RefreshData(false);
        }

        private void ucCadastroTabela_Load(object sender, EventArgs e)
        {
            // SetButtons(true) runs before carregar, so an empty table's automatic insert is not
            // switched back to browse mode.
            tabela = new Tabela();
            SetButtons(true);
            carregar();
        }
        #endregion //Eventos

        #endregion //Main

        #region Buttons
        /// <summary>
        /// True is browse mode and false is edit mode, which enables Save and the origin list and
        /// turns Close into Cancel.
        /// </summary>
        private void SetButtons(bool firstStatus)
        {
            this.cmbOrigem.Enabled = !firstStatus;
            this.pnlNavigation.Enabled = firstStatus;
            this.btnInsert.Enabled = firstStatus;
            this.btnUpdate.Enabled = firstStatus;
            this.btnDelete.Enabled = firstStatus;
            this.btnSave.Enabled = !firstStatus;

            if (!firstStatus)
            {
                this.btnFecharCancelar.Image = Cadastro.Properties.Resources.cancelar1;
                // btnFecharCancelar_Click compares this tooltip, lower-cased, with string 81 to
                // tell cancel from close, so the two texts must match.
                this.toolTip1.SetToolTip(this.btnFecharCancelar, Localizer.ml_string(62, "Cancelar"));
            }
            else
            {
                this.btnFecharCancelar.Image = Cadastro.Properties.Resources.fechar1;
                this.toolTip1.SetToolTip(this.btnFecharCancelar, Localizer.ml_string(21, "Fechar"));
            }

            if (firstStatus)
            {
                // Clearing both tags leaves no pending insert or update for Save or Cancel to act
                // on.
                this.btnUpdate.Tag = null;
                this.btnInsert.Tag = null;
            }

            if(firstStatus && dvTabela.Count == 1)
            {
                this.btnDelete.Enabled = false;
            }

            // A bitwise flag test: any version with cadastroMedico set can only browse.
            if ((App_Version & General.eVersion.cadastroMedico) == General.eVersion.cadastroMedico)
            {
                this.btnDelete.Enabled = false;
                this.btnInsert.Enabled = false;
                this.btnUpdate.Enabled = false;
            }
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            this.BindingContext[dvTabela].Position = 0;
        }

        private void btnPrior_Click(object sender, EventArgs e)
        {
            // At the first row the CurrencyManager clamps -1 back to 0; btnNext is clamped the
            // same way at the end.
            this.BindingContext[dvTabela].Position = this.BindingContext[dvTabela].Position - 1;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            this.BindingContext[dvTabela].Position = this.BindingContext[dvTabela].Position + 1;
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            this.BindingContext[dvTabela].Position = this.BindingContext[dvTabela].Count - 1;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            SetButtons(false);
            // SetButtons(false) enabled the origin list; an update may not copy from another
            // record, so it is disabled again.
            this.cmbOrigem.Enabled = false;
            SetControls(false);
            this.btnUpdate.Tag = true;
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            this.ActiveControl = this.txtNome;
            // Saved before AddNew moves the position, so a cancel can return to the record shown
            // before.
            this.Lastposition = this.BindingContext[dvTabela].Position;
            cmbOrigem.SelectedIndexChanged += new System.EventHandler(this.cmbOrigem_SelectedIndexChanged);
            cmbOrigem.Enabled = true;

            //Altera status dos botões de navegação
            SetButtons(false);

            // Cria um novo registro para ser incluído
            dvTabela.AddNew();
            // Desbloqueia os dados para edição
            setDataBinding();
            // Navega para o ultimo registro
            btnLast_Click(sender, e);
            // Seta valores default no novo datarows
            TabelaNewRecord();
            //Define o modo de edição nos campos de TextBox  
            SetControls(false);
            //Seta a incidincia para mostrar a operação que foi feita
            this.btnInsert.Tag = true;
        }

        /// <summary>
        /// Fills the new row at the current position with defaults: indice "R$", valor 1, day 1,
        /// particular "S" and an empty name, then copies it into tabela.
        /// </summary>
        private void TabelaNewRecord()
        {
            dvTabela[this.BindingContext[dvTabela].Position]["indice"] = "R$";
            dvTabela[this.BindingContext[dvTabela].Position]["valor"] = 1;
            dvTabela[this.BindingContext[dvTabela].Position]["data_de_pagamento"] = 1;
            dvTabela[this.BindingContext[dvTabela].Position]["particular"] = "S";
            dvTabela[this.BindingContext[dvTabela].Position]["nome"] = "";
            this.txtNome.Text = "";
            RefreshData(true);
        }

        /// <summary>
        /// Deletar acts through tabela, which RefreshData keeps filled from the row on screen; only
        /// a return of 1 counts as success and reloads at the first record.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Localizer.ml_string(90, "Deseja apagar o registro?"), Localizer.ml_string(70, "Apagar Convênio"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (tabela.Deletar() != 1)
                {
                    MessageBox.Show(Localizer.ml_string(95, "Erro ao apagar registro"));
                }
                else
                {
                    ReloadData(0);
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // An empty name stops the save and leaves edit mode as it is.
            if (this.txtNome.Text == "")
            {
                MessageBox.Show(Localizer.ml_string(82, "Informe o nome por favor."));
                return;
            }

            //Inclusão de dados
            if (btnInsert.Tag is bool && (bool)btnInsert.Tag)
            {
                // Copies the row, edited through the bindings, into tabela before Inserir reads
                // it.
                RefreshData(true);

                try
                {
                    if (tabela.Inserir() > 0)
                    {
                        cmbOrigem.Enabled = false;
                        MessageBox.Show(Localizer.ml_string(83, "Dados incluídos com sucesso"));
                        // Holds an id, not a position; after the reload the ID_Tabela setter moves
                        // back to the inserted record in name order.
                        int lastpos = tabela.ID_Tabela;
                        ReloadData(this.BindingContext[dvTabela].Position);
                        ID_Tabela = lastpos;
                    }
                    SetControls(true);
                }
                catch 
                {
                    MessageBox.Show(Localizer.ml_string(111, "Erro na inclusão do Convênio"));
                    // Returning here keeps edit mode and the insert tag, so the user can fix the
                    // data and save again.
                    return;
                }
            }
            //Alteração de dados
            else if (btnUpdate.Tag is bool && (bool)btnUpdate.Tag)
            {
                if (MessageBox.Show(Localizer.ml_string(86, "Confirma a alteração dos dados"), Localizer.ml_string(87, "Alteração de dados"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    RefreshData(true);
                    try
                    {
                        if (tabela.Alterar() > 0)
                        {
                            MessageBox.Show(Localizer.ml_string(88, "Dados alterados com sucesso"));
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(Localizer.ml_string(89, "Erro na alteração dos dados do convênio") + "\r\n" + ex.Message);
                        // As with an insert, a failure keeps edit mode so the change can be
                        // retried.
                        return;
                    }
                }
                else
                {
                    // No keeps the stored values: the pending edit is reverted and shown again.
                    this.BindingContext[dvTabela].CancelCurrentEdit();
                    RefreshData(false);
                }
                SetControls(true);
            }

            // Any save that got this far, successful or not, returns the control to browse mode.
            SetButtons(true);
        }

        private void btnFecharCancelar_Click(object sender, EventArgs e)
        {
            // The tooltip set by SetButtons shows the mode: "cancelar" means an edit is pending,
            // anything else means close.
            if (this.toolTip1.GetToolTip(this.btnFecharCancelar).ToLower() == Localizer.ml_string(81, "cancelar"))
            {
                if (btnInsert.Tag is bool && (bool)btnInsert.Tag)
                {
                    // RejectChanges undoes every uncommitted change in the table, including the
                    // row AddNew appended, before the reload.
                    this.dvTabela.Table.RejectChanges();
                    ReloadData(this.Lastposition);
                }
                else if (btnUpdate.Tag is bool && (bool)btnUpdate.Tag)
                {
                    this.dvTabela.Table.RejectChanges();
                    ReloadData(this.BindingContext[dvTabela].Position);
                }
            }
            else if (this.Parent is Form)
            {
                (this.Parent as Form).Close();
            }
            
            SetButtons(true);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The day picker is limited to 1 through 31 and starts at 1; the origin list is a
        /// DropDownList, so only names from the list can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCadastroTabela));
            this.grbTabela = new System.Windows.Forms.GroupBox();
            this.nudPagamento = new System.Windows.Forms.NumericUpDown();
            this.chkParticular = new System.Windows.Forms.CheckBox();
            this.lblPagamento = new System.Windows.Forms.Label();
            this.txtValor = new System.Windows.Forms.TextBox();
            this.lblValor = new System.Windows.Forms.Label();
            this.txtIndice = new System.Windows.Forms.TextBox();
            this.lblIndice = new System.Windows.Forms.Label();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.lblNome = new System.Windows.Forms.Label();
            this.cmbOrigem = new System.Windows.Forms.ComboBox();
            this.lblOrigem = new System.Windows.Forms.Label();
            this.btnFecharCancelar = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnLast = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrior = new System.Windows.Forms.Button();
            this.btnFirst = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.pnlNavigation = new System.Windows.Forms.Panel();
            this.grbTabela.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPagamento)).BeginInit();
            this.pnlNavigation.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbTabela
            // 
            this.grbTabela.Controls.Add(this.nudPagamento);
            this.grbTabela.Controls.Add(this.chkParticular);
            this.grbTabela.Controls.Add(this.lblPagamento);
            this.grbTabela.Controls.Add(this.txtValor);
            this.grbTabela.Controls.Add(this.lblValor);
            this.grbTabela.Controls.Add(this.txtIndice);
            this.grbTabela.Controls.Add(this.lblIndice);
            this.grbTabela.Controls.Add(this.txtNome);
            this.grbTabela.Controls.Add(this.lblNome);
            this.grbTabela.Controls.Add(this.cmbOrigem);
            this.grbTabela.Controls.Add(this.lblOrigem);
            resources.ApplyResources(this.grbTabela, "grbTabela");
            this.grbTabela.Name = "grbTabela";
            this.grbTabela.TabStop = false;
            // 
            // nudPagamento
            // 
            resources.ApplyResources(this.nudPagamento, "nudPagamento");
            this.nudPagamento.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.nudPagamento.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPagamento.Name = "nudPagamento";
            this.nudPagamento.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // chkParticular
            // 
            resources.ApplyResources(this.chkParticular, "chkParticular");
            this.chkParticular.Name = "chkParticular";
            this.chkParticular.UseVisualStyleBackColor = true;
            // 
            // lblPagamento
            // 
            resources.ApplyResources(this.lblPagamento, "lblPagamento");
            this.lblPagamento.Name = "lblPagamento";
            // 
            // txtValor
            // 
            resources.ApplyResources(this.txtValor, "txtValor");
            this.txtValor.Name = "txtValor";
            // 
            // lblValor
            // 
            resources.ApplyResources(this.lblValor, "lblValor");
            this.lblValor.Name = "lblValor";
            // 
            // txtIndice
            // 
            resources.ApplyResources(this.txtIndice, "txtIndice");
            this.txtIndice.Name = "txtIndice";
            // 
            // lblIndice
            // 
            resources.ApplyResources(this.lblIndice, "lblIndice");
            this.lblIndice.Name = "lblIndice";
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
            // cmbOrigem
            // 
            this.cmbOrigem.BackColor = System.Drawing.SystemColors.Window;
            this.cmbOrigem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbOrigem, "cmbOrigem");
            this.cmbOrigem.FormattingEnabled = true;
            this.cmbOrigem.Name = "cmbOrigem";
            // 
            // lblOrigem
            // 
            resources.ApplyResources(this.lblOrigem, "lblOrigem");
            this.lblOrigem.Name = "lblOrigem";
            // 
            // btnFecharCancelar
            // 
            this.btnFecharCancelar.BackColor = System.Drawing.Color.Transparent;
            this.btnFecharCancelar.FlatAppearance.BorderSize = 0;
            this.btnFecharCancelar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            resources.ApplyResources(this.btnFecharCancelar, "btnFecharCancelar");
            this.btnFecharCancelar.Image = Cadastro.Properties.Resources.fechar1;
            this.btnFecharCancelar.Name = "btnFecharCancelar";
            this.toolTip1.SetToolTip(this.btnFecharCancelar, resources.GetString("btnFecharCancelar.ToolTip"));
            this.btnFecharCancelar.UseVisualStyleBackColor = false;
            this.btnFecharCancelar.Click += new System.EventHandler(this.btnFecharCancelar_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnSave.Image = Cadastro.Properties.Resources.salvar;
            this.btnSave.Name = "btnSave";
            this.toolTip1.SetToolTip(this.btnSave, resources.GetString("btnSave.ToolTip"));
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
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
            // btnPrior
            // 
            resources.ApplyResources(this.btnPrior, "btnPrior");
            this.btnPrior.Image = Cadastro.Properties.Resources.seta_1;
            this.btnPrior.Name = "btnPrior";
            this.toolTip1.SetToolTip(this.btnPrior, resources.GetString("btnPrior.ToolTip"));
            this.btnPrior.UseVisualStyleBackColor = true;
            this.btnPrior.Click += new System.EventHandler(this.btnPrior_Click);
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
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = Cadastro.Properties.Resources.apagar;
            this.btnDelete.Name = "btnDelete";
            this.toolTip1.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnInsert
            // 
            this.btnInsert.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.btnInsert.Image = Cadastro.Properties.Resources.incluir;
            this.btnInsert.Name = "btnInsert";
            this.toolTip1.SetToolTip(this.btnInsert, resources.GetString("btnInsert.ToolTip"));
            this.btnInsert.UseVisualStyleBackColor = false;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Image = Cadastro.Properties.Resources.alterar;
            this.btnUpdate.Name = "btnUpdate";
            this.toolTip1.SetToolTip(this.btnUpdate, resources.GetString("btnUpdate.ToolTip"));
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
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
            // ucCadastroTabela
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(193, 229, 245);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.pnlNavigation);
            this.Controls.Add(this.grbTabela);
            this.Controls.Add(this.btnFecharCancelar);
            this.Controls.Add(this.btnSave);
            this.Name = "ucCadastroTabela";
            this.Load += new System.EventHandler(this.ucCadastroTabela_Load);
            this.grbTabela.ResumeLayout(false);
            this.grbTabela.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPagamento)).EndInit();
            this.pnlNavigation.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grbTabela;
        private System.Windows.Forms.ComboBox cmbOrigem;
        private System.Windows.Forms.Label lblOrigem;
        private System.Windows.Forms.Button btnFecharCancelar;
        /// <summary>
        /// Besides showing hints, its text on btnFecharCancelar records the mode that the
        /// close/cancel handler reads.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnSave;
        /// <summary>
        /// Not data-bound; RefreshData moves its state to and from the row's particular column.
        /// </summary>
        private System.Windows.Forms.CheckBox chkParticular;
        private System.Windows.Forms.Label lblPagamento;
        private System.Windows.Forms.TextBox txtValor;
        private System.Windows.Forms.Label lblValor;
        private System.Windows.Forms.TextBox txtIndice;
        private System.Windows.Forms.Label lblIndice;
        private System.Windows.Forms.TextBox txtNome;
        private System.Windows.Forms.Label lblNome;
        private System.Windows.Forms.Panel pnlNavigation;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrior;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.NumericUpDown nudPagamento;

    }
    
}
