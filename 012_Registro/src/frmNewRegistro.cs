/*
 * Runs a license registration window backed by database record classes. On load it shows this
 * machine's key, checks the configuration table layout and may upgrade it, then fills three grids:
 * identifiers, licenses with a computed available count, and activated computers. The user pastes
 * encrypted text. Identifier text is decrypted with a key built from the machine key, and license
 * text with a key built from the stored identifier. Each decrypted string goes through
 * PreparaDados into a record object that inserts or alters a row. RefreshData then rebinds the
 * grids, and the DataBindingComplete handlers relabel columns and enable buttons. Ctrl+Shift
 * shortcuts open history, a hardware report, password-gated resets and a SQL window, and the
 * process exit code reports demo exit (1) or activation (0).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DataBase;
using NorbeNex;
using License;
using FirebirdSql.Data.FirebirdClient;

namespace Registro
{
    public partial class frmNewRegistro : Form
    {
        /// <summary>
        /// Set once by the constructor and read later: it decides whether the demo button is shown,
        /// whether the form closes after a successful activation, and whether the expired-demo
        /// warning can appear on load.
        /// </summary>
        private bool bShowDemoMode;
        #region constructors
        /// <summary>
        /// Only builds the controls and stores the flag; all database work waits for the Load
        /// event, so the flag is already set when initClass runs.
        /// </summary>
        public frmNewRegistro(bool bshowDemoMode)
        {
            this.Cursor = Cursors.WaitCursor;
            InitializeComponent();
            this.bShowDemoMode = bshowDemoMode;
            this.Cursor = Cursors.Default;
        }
        #endregion
        #region private methods
        /// <summary>
        /// Called from the Load handler; the order matters because the machine key must be in
        /// txtPcID before any add button is used, and the layout check runs before the first data
        /// load.
        /// </summary>
        private void initClass()
        {
            // With the items checkbox unchecked, the computers panel is hidden and the split
            // container's second pane collapsed, so only the license list shows; the form is
            // recentred because its visible layout changed.
            if (!this.chbShowItems.Checked)
            {
                this.pnlLicenca_Item.Visible = false;
                this.splLicencaComputer.Panel2Collapsed = true;
                this.CenterToScreen();
            }

            // The machine key shown here is reused as part of the identifier decryption key and as
            // the Comp_Key looked up when activating a computer, so every later step reads it from
            // this text box.
            txtPcID.Text = (new Licenca_Item()).GetCompKey();
            this.txtIdentificador.Focus();

            //VERIFICA E ATUALIZA BASE DE DADOS EXISTENTE SE NECESSÁRIO
            DataView dv = (new Controle()).Selecionar(System.Diagnostics.FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\EvviZa.exe").FileVersion);
            // A failure inside this check shows its message and calls Application.Exit, but this
            // method still goes on to RefreshData in the same call.
            this.CheckDataBaseDMImage();
            RefreshData();
        }
        
        /// <summary>
        /// Rebuilds all three grids from fresh Selecionar queries, and every handler that changes
        /// data calls it afterwards; each assignment to DataSource raises that grid's
        /// DataBindingComplete handler, which relabels the columns and enables buttons.
        /// </summary>
        private void RefreshData()
        {
            try
            {
                DataView dvIdentif = (new Licenca_Identificador()).Selecionar();
                dgvIdentificador.DataSource = dvIdentif;
                // Tag serves as a one-time flag: the panel shrinks by 20 pixels only the first
                // time identifier rows exist, and later refreshes skip this because Tag is no
                // longer null.
                if (pnlIdentificador.Tag == null && dgvIdentificador.Rows.Count >= 1)
                {
                    pnlIdentificador.Height -= 20;
                    pnlIdentificador.Tag = true;
                }
                DataView dvLic = (new Licenca()).Selecionar();
                // The view is copied into a table so that a Qt_Disp column, which the query does
                // not return, can be added and filled per row; dgvLicenca_DataBindingComplete
                // relies on this column existing.
                DataTable dt = dvLic.ToTable();
                dt.Columns.Add("Qt_Disp", typeof(Int32));
                foreach(DataRow dr in dt.Rows)
                {
                    // The available count is the licensed quantity minus the number of activated
                    // computers recorded for that license id. For example, quantidade 5 with 2
                    // items gives Qt_Disp 3. This runs one count query per license row.
                    int disp= ((int)dr["quantidade"])- (new Licenca_Item().GetID_LicencaCount((int)dr["id"]));
                    dr["Qt_Disp"] =disp;
                }                
                dgvLicenca.DataSource = dt.DefaultView;

                DataView dvLicItem = (new Licenca_Item()).Selecionar();
                dgvLicenca_Item.DataSource = dvLicItem;

                // The DataBindingComplete handlers only ever enable buttons, so this is the line
                // that disables the delete button again when the computer list becomes empty.
                btnLicenca_ItemExcluir.Enabled = (dgvLicenca_Item.Rows.Count > 0);
         
            }
            catch (Exception err)
            {
                // Exceptions whose Source is "database", compared case-insensitively, get the
                // connection message; any other exception shows its own text. In both cases the
                // form closes.
                if (err.Source.ToLower() == "database")
                {
                    MessageBox.Show(LocalizedStrings.ml_string(36, "Erro ao conectar a Base de Dados"));
                }
                else
                {
                    MessageBox.Show(LocalizedStrings.ml_string(37, "Erro: ") + err.Message);
                }
                this.Close();
            }

        }
        #endregion
        #region form events
        /// <summary>
        /// Showing the items pane expands the split container and disables the license command
        /// panel, so licenses cannot be added or altered while computers are listed. Hiding it
        /// reverses all three settings. SuspendLayout and ResumeLayout batch the changes into one
        /// layout pass.
        /// </summary>
        private void chbShowItems_CheckedChanged(object sender, EventArgs e)
        {
            this.SuspendLayout();
            this.CenterToScreen();
            this.pnlLicenca_Item.Visible = this.chbShowItems.Checked;
            this.splLicencaComputer.Panel2Collapsed = !this.chbShowItems.Checked;
            this.pnlLicencaCommands.Enabled = !this.chbShowItems.Checked;
            this.ResumeLayout();
        }

        /// <summary>
        /// KeyPreview is set on the form, so these Ctrl+Shift shortcuts fire whichever control has
        /// focus: H opens history, V resets version control, L deletes license records, X shows
        /// computer info and S opens the SQL window.
        /// </summary>
        private void frmNewRegistro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Shift && e.KeyCode == Keys.H)
            {
                frmLicencaHistorico frmLicHist = new frmLicencaHistorico();
                frmLicHist.ShowDialog(); 
            }
            else if (e.Control && e.Shift && e.KeyCode == Keys.V)
            {
                // The version reset is refused while any identifier row exists; the DataSource is
                // the DataView assigned by RefreshData.
                if ((dgvIdentificador.DataSource as DataView).Count <= 0)
                {
                    string strSenha = "";
                    if (NorbeNex.General.InputBox(LocalizedStrings.ml_string(38, "Senha"), LocalizedStrings.ml_string(39, "Favor digitar a senha"), ref strSenha, true) == DialogResult.OK)
                    {
                        // The expected password is a fixed prefix followed by the current time
                        // formatted as HHdd, meaning the 24-hour hour and then the day of the
                        // month. At 09:15 on the 3rd, for instance, the suffix is "0903". A wrong
                        // entry closes the form.
                        if (!strSenha.Equals("<VERSION_RESET_PASSWORD>" + System.DateTime.Now.ToString("HHdd")))
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(40, "Senha inválida"));
                            this.Close();
                            return;
                        }
                        try
                        {
                            // The second button, No, is the default, so pressing Enter does not
                            // confirm the deletion.
                            if (MessageBox.Show(LocalizedStrings.ml_string(41, "Deseja deletar todos os registros de controle de versão?"), LocalizedStrings.ml_string(42, "Deletar registros"), 
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                (new Controle()).DeletarTodos();
                                MessageBox.Show(LocalizedStrings.ml_string(43, "Registros deletados com sucesso."));
                                try
                                {
                                    // This optional step has its own try, so if the column rename
                                    // fails its own message is shown, while the version records
                                    // have already been deleted.
                                    if (MessageBox.Show(LocalizedStrings.ml_string(44, "Deseja que a base de dados volte a ser compativel apenas com versões anteriores?")
                                          + "\r\n" + LocalizedStrings.ml_string(45, "Será necessário desinstalar essa versão e instalar alguma anterior a 1.0.11.0."), LocalizedStrings.ml_string(46, "Retornar compatibilidade"),
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                    {
                                        (new Controle()).ExecNonQuery("ALTER TABLE CONFIG  ALTER COLUMN FATOR_QUALIDADE1 TO FATOR_QUALIDADE ", false, null);
                                        MessageBox.Show(LocalizedStrings.ml_string(47, "Base de dados modificada.") + LocalizedStrings.ml_string(48, "\r\n")
                                            + LocalizedStrings.ml_string(49, "Favor desinstalar essa versão e instalar uma anterior a 1.0.11.0."));
                                    }
                                }
                                catch
                                {
                                    MessageBox.Show(LocalizedStrings.ml_string(50, "Erro ao deixar a base compativel com versões anteriores a 1.0.11.0"));
                                }
                            }
                        }
                        catch
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(51, "Erro ao deletar os registros."));
                        }
                    }
                }
                else
                {
                    MessageBox.Show(LocalizedStrings.ml_string(52, "Os registros de licença precisam ser removidos primeiro."));
                    return;
                }
            }
            else if (e.Control && e.Shift && e.KeyCode == Keys.L)
            {
                // The license reset needs at least one identifier row, which is the opposite of
                // the condition for Ctrl+Shift+V.
                if ((dgvIdentificador.DataSource as DataView).Count > 0)
                {
                    string strSenha = "";
                    if (NorbeNex.General.InputBox(LocalizedStrings.ml_string(38, "Senha"), LocalizedStrings.ml_string(39, "Favor digitar a senha"), ref strSenha, true) == DialogResult.OK)
                    {
                        // Uses the same time suffix as the version reset (hour then day of month,
                        // as HHdd) but with a different prefix; a wrong entry closes the form.
                        if (!strSenha.Equals("<LICENSE_RESET_PASSWORD>" + System.DateTime.Now.ToString("HHdd")))
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(40, "Senha inválida"));
                            this.Close();
                            return;
                        }
                        try
                        {
                            if (MessageBox.Show(LocalizedStrings.ml_string(53, "Deseja deletar todos os registros de controle de licença e identificador?"), LocalizedStrings.ml_string(42, "Deletar registros"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                // This is a three-way choice with Cancel as the default. Yes
                                // deletes the selected identifier row and closes the form, No
                                // deletes the selected license row, and Cancel only reports that
                                // the operation was cancelled.
                                DialogResult result = MessageBox.Show(LocalizedStrings.ml_string(54, "Deseja apagar registro de Identificador?"), LocalizedStrings.ml_string(55, "Apagar Identificador"),
                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                                if (result == DialogResult.Yes)
                                {
                                    Licenca_Identificador licIdent = new Licenca_Identificador();
                                    // MultiSelect is off in the grid, so SelectedRows holds at
                                    // most one row. If none is selected, indexing throws and the
                                    // outer catch shows the generic delete error.
                                    licIdent.ID = (int)dgvIdentificador.SelectedRows[0].Cells["id"].Value;
                                    if (licIdent.Deletar() >= 1)
                                    {
                                        RefreshData();
                                        MessageBox.Show(LocalizedStrings.ml_string(43, "Registros deletados com sucesso."));
                                        this.Close();
                                    }
                                    else
                                    {
                                        MessageBox.Show(LocalizedStrings.ml_string(56, "Erro ao deletar registros."));
                                    }
                                }
                                else if (result == DialogResult.No)
                                {
                                    // The No branch acts only when a license row is selected;
                                    // otherwise it reports the delete error without touching the
                                    // database.
                                    if (dgvLicenca.SelectedRows.Count > 0)
                                    {
                                        Licenca Lic = new Licenca();
                                        Lic.ID = (int)dgvLicenca.SelectedRows[0].Cells["id"].Value;
                                        if (Lic.Deletar() >= 1)
                                        {
                                            RefreshData();
                                            MessageBox.Show(LocalizedStrings.ml_string(43, "Registros deletados com sucesso."));
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(LocalizedStrings.ml_string(56, "Erro ao deletar registros."));
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(LocalizedStrings.ml_string(57, "Operação Cancelada."));
                                }
                            }
                        }
                        catch
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(56, "Erro ao deletar registros."));
                        }
                    }
                }
            }
            else if (e.Control && e.Shift && e.KeyCode == Keys.X)
            {
                // Static, so it reads no form state and can also be called without an instance of
                // this form.
                ShowComputerInfo();
            }
            else if (e.Control && e.Shift && e.KeyCode == Keys.S)
            {
                // Opens the SQL window behind the same HHdd time-suffixed password scheme with
                // another prefix, and its prompts are not localized.
                string strPassword = "";
                if (NorbeNex.General.InputBox("Password", "Please input your password", ref strPassword, true) == DialogResult.OK)
                {
                    if (!strPassword.Equals(@"<SQL_CONSOLE_PASSWORD>" + System.DateTime.Now.ToString("HHdd")))
                    {
                        MessageBox.Show("Invalid password.");
                        this.Close();
                        return;
                    }
                    try
                    {
                        frmSQL frmsql = new frmSQL();
                        frmsql.ShowDialog();
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(LocalizedStrings.ml_string(98, "Error: ") + err.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Builds a labelled list of account, BIOS, board, CPU, disk, network, memory and OS values
        /// from the HardCheck helpers and shows it in a modal text window. If any call throws,
        /// collection stops there, the error is shown, and the window still opens with the lines
        /// gathered so far.
        /// </summary>
        public static void ShowComputerInfo()
        {
            
            //create a form with a textbox to display all info from computer
            MessageBox.Show(LocalizedStrings.ml_string(58, "Favor aguardar verificação"));
            List<string> lstString = new List<string>();
            try
            {
                // The wait cursor is set for the whole application and is reset in the finally
                // block, so it is cleared even when a hardware query throws.
                Application.UseWaitCursor = true;
                lstString.Add("AccountName: " + NorbeNex.HardCheck.GetAccountName());
                lstString.Add("GetBIOScaption: " + NorbeNex.HardCheck.GetBIOScaption());
                lstString.Add("GetBIOSmaker: " + NorbeNex.HardCheck.GetBIOSmaker());
                lstString.Add("GetBIOSserNo: " + NorbeNex.HardCheck.GetBIOSserNo());
                lstString.Add("GetBoardMaker: " + NorbeNex.HardCheck.GetBoardMaker());
                lstString.Add("GetBoardProductId: " + NorbeNex.HardCheck.GetBoardProductId());
                lstString.Add("GetBoardSerialNo: " + NorbeNex.HardCheck.GetBoardSerialNo());
                lstString.Add("GetCdRomDrive: " + NorbeNex.HardCheck.GetCdRomDrive());
                lstString.Add("GetComputerName: " + NorbeNex.HardCheck.GetComputerName());
                lstString.Add("GetCPUCurrentClockSpeed: " + NorbeNex.HardCheck.GetCPUCurrentClockSpeed());
                lstString.Add("GetCPUManufacturer: " + NorbeNex.HardCheck.GetCPUManufacturer());
                lstString.Add("GetCpuSpeedInGHz: " + NorbeNex.HardCheck.GetCpuSpeedInGHz());
                lstString.Add("GetCurrentLanguage: " + NorbeNex.HardCheck.GetCurrentLanguage());
                lstString.Add("GetDefaultIPGateway: " + NorbeNex.HardCheck.GetDefaultIPGateway());
                lstString.Add("GetHDDModel: " + NorbeNex.HardCheck.GetHDDModel());
                lstString.Add("GetHDDSerialNo: " + NorbeNex.HardCheck.GetHDDSerialNo());
                lstString.Add("GetHDDVolumeSerialNo: " + NorbeNex.HardCheck.GetHDDVolumeSerialNo());
                lstString.Add("GetMACAddress: " + NorbeNex.HardCheck.GetMACAddress());
                lstString.Add("GetNoRamSlots: " + NorbeNex.HardCheck.GetNoRamSlots());
                lstString.Add("GetOSInformation: " + NorbeNex.HardCheck.GetOSInformation());
                lstString.Add("GetPhysicalMemory: " + NorbeNex.HardCheck.GetPhysicalMemory());
                lstString.Add("GetProcessorId: " + NorbeNex.HardCheck.GetProcessorId());
                lstString.Add("GetProcessorInformation: " + NorbeNex.HardCheck.GetProcessorInformation());
                lstString.Add("DiskInfo: " + NorbeNex.HardCheck.DiskInfo);
                lstString.Add("CPU: " + NorbeNex.HardCheck.ProcessorInfo);
                lstString.Add("MotherBoard: " + NorbeNex.HardCheck.MotherBoardInfo);
                lstString.Add("Bios Serial Number: " + NorbeNex.HardCheck.BiosSerialNumber);
                lstString.Add("InstallHash: " + NorbeNex.HardCheck.InstallHash);
                lstString.Add("OsHardInfo: " + NorbeNex.HardCheck.GetOsHardInfo());
                lstString.Add("Value: " + NorbeNex.HardCheck.Value(1));
            }
            catch (Exception err)
            {
                MessageBox.Show("Error: " + err.Message);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
            // Each collected line is appended with a CRLF into a multiline text box, which is
            // docked to fill a 600 by 500 modal form centred on the screen.
            TextBox textBox = new TextBox();
            textBox.Multiline = true;
            foreach (string str in lstString)
                textBox.Text += str + "\r\n";

            Form form = new Form();
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Width = 600;
            form.Height = 500;
            form.Controls.Add(textBox);
            textBox.Dock = DockStyle.Fill;
            form.ShowDialog();
        }


        /// <summary>
        /// Registers an identifier. The pasted text is decrypted with a key formed from a fixed
        /// prefix plus the machine key in txtPcID, and PreparaDados parses it into fields. A row is
        /// inserted only when Identificador is positive and Responsavel is non-empty. Otherwise
        /// nothing happens and no message is shown.
        /// </summary>
        private void btnLicenca_IdentificadorAdd_Click(object sender, EventArgs e)
        {
            if (txtIdentificador.Text.Length > 0)
            {
                try
                {
                    Licenca_Identificador licIdent = new Licenca_Identificador();
                    // The decryption key includes the machine key, so the value in txtPcID must be
                    // set before this runs, which initClass does on load.
                    string Decrypted=NorbeNex.General.Decrypt(this.txtIdentificador.Text, "<IDENTIFIER_KEY_PREFIX>" + this.txtPcID.Text);
                    licIdent.PreparaDados(Decrypted);
                    if (licIdent.Identificador > 0 && licIdent.Responsavel.Length > 0)
                    {
                        licIdent.Data = DateTime.Now;
                        if (licIdent.Inserir() == 1)
                        {
                            RefreshData();

                            // A decrypted string with six or more semicolon-separated fields also
                            // carries a license. It is added only after RefreshData, because
                            // AddLicenca reads the new identifier's id from row 0 of the refreshed
                            // identifier view.
                            if (Decrypted.Split(';').Length >= 6)
                                AddLicenca(Decrypted, true);
                        }
                        else
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(59, "Erro ao adicionar identificador."));
                        }
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(LocalizedStrings.ml_string(59, "Erro ao adicionar identificador.") + "\r\n" + err.Message);
                }
            }
        }

        /// <summary>
        /// License text is decrypted with a key built from a fixed prefix plus the identificador
        /// value of the first identifier row, so an identifier must already be registered;
        /// dgvIdentificador_DataBindingComplete enables this input only in that case.
        /// </summary>
        private void btnLicencaAdd_Click(object sender, EventArgs e)
        {
            if (txtLicenca.Text.Length > 0)
            {
                AddLicenca(NorbeNex.General.Decrypt(this.txtLicenca.Text,
                        "<TRANSFER_KEY_PREFIX>" + (dgvIdentificador.DataSource as DataView)[0]["identificador"].ToString())
                    , false);

            }
        }

        /// <summary>
        /// Adds a license from a decrypted string. strText is either a license string, or the full
        /// identifier string when isIdentifier is true, and in that case the fields are first
        /// rearranged into the license layout PreparaDados expects.
        /// </summary>
        private void AddLicenca(string strText, Boolean isIdentifier)
        {
            if (strText.Length > 0)
            {
                try
                {
                    // From an identifier string, fields 3, 4, 1 and 5 are kept in that order with
                    // a trailing semicolon. For example, "a;b;c;d;e;f" becomes "d;e;b;f;".
                    if (isIdentifier && strText.Split(';').Length >= 6)
                        strText = strText.Split(';')[3] + ";" +
                                  strText.Split(';')[4] + ";" +
                                  strText.Split(';')[1] + ";" +
                                  strText.Split(';')[5] + ";";

                    Licenca licenca = new Licenca();
                    licenca.PreparaDados(strText);
                    // The license must have a positive quantity, a non-empty version and a
                    // responsible name; if any of these checks fails, the method returns without a
                    // message.
                    if (licenca.Quantidade > 0 && licenca.Versao != NorbeNex.General.eVersion.version_Empty && licenca.Responsavel.Length > 0)
                    {
                        // Only the Model30Node and Model141Node versions are accepted. A version
                        // that already has a license registered is rejected with a duplicate
                        // message, so each version has at most one license row added here.
                        if (licenca.Versao != NorbeNex.General.eVersion.Model30Node && licenca.Versao != NorbeNex.General.eVersion.Model141Node)
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(117, "Erro ao adicionar licença") + "\r\n"
                                    + LocalizedStrings.ml_string(118, "Tipo de licença inválido"));
                        }
                        else if (licenca.QuantidadeVersao(licenca.Versao) > 0)
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(60, "Já existe a licenca ") + licenca.Versao + LocalizedStrings.ml_string(61, " cadastrada, favor verificar"));
                        }
                        else
                        {
                            // The new license is tied to the id in the first identifier row. After
                            // the refresh, the last grid row is selected and scrolled into view as
                            // the newly added license.
                            licenca.Data = DateTime.Now;
                            licenca.ID_Licenca_Identificador = (int)(dgvIdentificador.DataSource as DataView)[0]["id"];
                            licenca.Inserir();
                            RefreshData();
                            this.dgvLicenca.Rows[this.dgvLicenca.Rows.Count - 1].Selected = true;
                            this.dgvLicenca.FirstDisplayedScrollingRowIndex = this.dgvLicenca.Rows.Count - 1;
                        }
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(LocalizedStrings.ml_string(62, "Erro ao adicionar licença: ") + "\r\n"
                                + err.Message);
                }
            }
        }

        /// <summary>
        /// Updates the selected license from freshly pasted license text decrypted with the same
        /// identifier-based key. The decoded version must equal the selected row's version.
        /// </summary>
        private void btnLicencaAlterar_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtLicenca.Text.Length > 0)
                {
                    Licenca licenca = new Licenca();
                    licenca.PreparaDados(NorbeNex.General.Decrypt(this.txtLicenca.Text, "<TRANSFER_KEY_PREFIX>" + (dgvIdentificador.DataSource as DataView)[0]["identificador"].ToString()));
                    if (licenca.Quantidade > 0 && licenca.Versao != NorbeNex.General.eVersion.version_Empty && licenca.Responsavel.Length > 0)
                    {
                        if (licenca.Versao == (NorbeNex.General.eVersion)dgvLicenca.SelectedRows[0].Cells["versao"].Value)
                        {
                            // A new quantity lower than the number of computers already activated
                            // is refused. For example, 4 activated computers with a new quantity
                            // of 3 is rejected, while a new quantity of 4 passes.
                            if (new Licenca_Item().GetID_LicencaCount((int)dgvLicenca.SelectedRows[0].Cells["id"].Value) > licenca.Quantidade)
                            {
                                MessageBox.Show(LocalizedStrings.ml_string(63, "Existe uma quantidade maior de computadores ativos para essa licença, favor verificar."));
                            }
                            else if (licenca.Quantidade == (int)dgvLicenca.SelectedRows[0].Cells["quantidade"].Value
                                && licenca.Dt_Vencto == (DateTime)dgvLicenca.SelectedRows[0].Cells["DT_Vencto"].Value)
                            {
                                MessageBox.Show(LocalizedStrings.ml_string(64, "Quantidade e data de vencimento iguais a cadastrada."));
                            }
                            else if (MessageBox.Show(LocalizedStrings.ml_string(65, "Deseja alterar os dados da licença?"),
                                LocalizedStrings.ml_string(66, "Alterar Dados"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                licenca.ID = (int)dgvLicenca.SelectedRows[0].Cells["id"].Value;
                                if (licenca.Alterar() == 1)
                                {
                                    RefreshData();
                                    MessageBox.Show(LocalizedStrings.ml_string(67, "Licenca Alterada"));
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(68, "Favor selecionar a mesma versão que deseja alterar.") + licenca.Versao.ToString());
                        }
                    }
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(LocalizedStrings.ml_string(69, "Erro ao alterar a licença.") + "\r\n"
                                    + err.Message);
            }
        }

        /// <summary>
        /// Only reloads the three grids from the database; it makes no changes to any data.
        /// </summary>
        private void btnLicenca_ItemAtualizar_Click(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Runs after each rebind and relabels the columns with localized headers. Once an
        /// identifier exists, it hides the entry header and enables license entry. The grid is then
        /// undocked and centred vertically: a panel 80 high with a grid 40 high gives a Top of 20.
        /// </summary>
        private void dgvIdentificador_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvIdentificador.Columns["DATA"].HeaderText = LocalizedStrings.ml_string(81, "Data");
            dgvIdentificador.Columns["IDENTIFICADOR"].HeaderText = LocalizedStrings.ml_string(5, "Identificador");
            dgvIdentificador.Columns["RESPONSAVEL"].HeaderText = LocalizedStrings.ml_string(70, "Responsável");
           
            this.txtIdentificador.Text = "";
            if ((dgvIdentificador.DataSource as DataView).Count > 0)
            {
                this.pnlIdentificadorHeader.Visible = false;
                this.btnLicencaAdd.Enabled = true;
                this.txtLicenca.Enabled = true;

                dgvIdentificador.Dock = DockStyle.None;
                dgvIdentificador.Width = pnlIdentificador.Width - 2;
                dgvIdentificador.Top = (this.pnlIdentificador.Height - dgvIdentificador.Height) / 2;
                dgvIdentificador.Left = 0;
                
            }
        }

        /// <summary>
        /// Hides the Dump and ID columns, localizes the headers, and puts Data, Versao, Quantidade
        /// and Qt_Disp first in that order. Qt_Disp exists only because RefreshData adds it, so
        /// this handler expects that exact table.
        /// </summary>
        private void dgvLicenca_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvLicenca.Columns["Dump"].Visible = false;
            dgvLicenca.Columns["ID"].Visible = false;
            dgvLicenca.Columns["Versao"].HeaderText = LocalizedStrings.ml_string(29, "Versão");
            dgvLicenca.Columns["Responsavel"].HeaderText = LocalizedStrings.ml_string(70, "Responsável");
            dgvLicenca.Columns["Observacao"].HeaderText = LocalizedStrings.ml_string(31, "Observação");
            dgvLicenca.Columns["DT_ULT_ATUALIZACAO"].HeaderText = LocalizedStrings.ml_string(71, "Data Ult.Atualiz.");
            dgvLicenca.Columns["RESP_ULT_ATUALIZACAO"].HeaderText = LocalizedStrings.ml_string(72, "Resp. Ult.Atualiz.");
            dgvLicenca.Columns["Dt_Vencto"].HeaderText = LocalizedStrings.ml_string(73, "Data Vencimento");
            dgvLicenca.Columns["Data"].HeaderText = LocalizedStrings.ml_string(81, "Data");
            dgvLicenca.Columns["Quantidade"].HeaderText = LocalizedStrings.ml_string(90, "Quantidade");
            dgvLicenca.Columns["Qt_Disp"].HeaderText = LocalizedStrings.ml_string(74, "Quant. Dispon.");

            dgvLicenca.Columns["Data"].DisplayIndex = 0;
            dgvLicenca.Columns["Versao"].DisplayIndex = 1;
            dgvLicenca.Columns["Quantidade"].DisplayIndex = 2;
            dgvLicenca.Columns["Qt_Disp"].DisplayIndex = 3;



            this.txtLicenca.Text = "";
            // This only enables controls when licenses exist and never disables them, so an empty
            // result after a delete leaves them in their previous state.
            if ((dgvLicenca.DataSource as DataView).Count > 0)
            {
                this.chbShowItems.Enabled = true;
                this.btnLicencaAlterar.Enabled = true;
                this.btnLicenca_ItemAtualizar.Enabled = true;
            }
        }

        /// <summary>
        /// Hides the two id columns of the activated-computer grid, localizes the remaining headers
        /// and clears the item input.
        /// </summary>
        private void dgvLicenca_Item_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvLicenca_Item.Columns["ID_Licenca"].Visible = false;
            dgvLicenca_Item.Columns["ID"].Visible = false;
            dgvLicenca_Item.Columns["Versao"].HeaderText = LocalizedStrings.ml_string(29, "Versão");
            dgvLicenca_Item.Columns["Comp_Key"].HeaderText = LocalizedStrings.ml_string(30, "ID do Computador");
            dgvLicenca_Item.Columns["Observacao"].HeaderText = LocalizedStrings.ml_string(31, "Observação");
            dgvLicenca_Item.Columns["Data"].HeaderText = LocalizedStrings.ml_string(81, "Data");
            dgvLicenca_Item.Columns["Equipamento"].HeaderText = LocalizedStrings.ml_string(89, "Equipamento");

            this.txtLicenca_Item.Text = "";
            if ((dgvLicenca_Item.DataSource as DataView).Count > 0)
            {
                this.btnLicenca_ItemExcluir.Enabled = true;
            }
        }

        /// <summary>
        /// Activates this computer against the selected license. Only the two accepted versions are
        /// allowed, and the observation prompt is prefilled with the computer name. Cancelling the
        /// prompt leaves everything unchanged.
        /// </summary>
        private void btnLicenca_ItemAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (((NorbeNex.General.eVersion)dgvLicenca.SelectedRows[0].Cells["Versao"].Value != NorbeNex.General.eVersion.Model30Node)
                    && ((NorbeNex.General.eVersion)dgvLicenca.SelectedRows[0].Cells["Versao"].Value != NorbeNex.General.eVersion.Model141Node))
                {
                    MessageBox.Show(LocalizedStrings.ml_string(119, "Tipo de licença não permitido"));
                    return;
                }
                string strObs = NorbeNex.HardCheck.GetComputerName();
                if (General.InputBox(LocalizedStrings.ml_string(24, "Confirma ativação para a versão ")
                        + ((NorbeNex.General.eVersion)dgvLicenca.SelectedRows[0].Cells["Versao"].Value).ToString(), LocalizedStrings.ml_string(25, "Observação: (opcional)"), ref strObs, false) == DialogResult.OK)
                {
                    Licenca_Item licItem = new Licenca_Item();
                    // Loads the rows already activated for this machine key, so that conflicting
                    // activations can be counted.
                    DataView dv = licItem.Selecionar(this.txtPcID.Text);
                    int i = 0;
                    if (dv.Count > 0)
                    {
                        foreach (DataRowView dr in dv)
                        {
                            // Counts this machine's existing rows whose version shares any bit
                            // with the mask 0x0111.
                            if (((NorbeNex.General.eVersion)dr["versao"] & (NorbeNex.General.eVersion)0x0111) > 0)
                                i++;
                        }
                    }
                    // Activation is allowed when no existing row matches the mask, or when the
                    // selected license's version has none of the mask bits. If both this machine
                    // and the selected license match the mask, the activation is refused as
                    // similar.
                    if (i == 0 || ((NorbeNex.General.eVersion)dgvLicenca.SelectedRows[0].Cells["versao"].Value & (NorbeNex.General.eVersion)0x0111) == 0)
                    {
                       
                        // The new item uses id 0, the selected license id, the current time, the
                        // machine key and the collected computer info, followed by the observation
                        // text.
                        licItem = new Licenca_Item(0, (int)dgvLicenca.SelectedRows[0].Cells["ID"].Value,
                                DateTime.Now,
                                this.txtPcID.Text,
                                licItem.GetComputerInfo(), 
                                strObs);
                        if (licItem.Inserir() == 1)
                        {
                            RefreshData();
                            MessageBox.Show(LocalizedStrings.ml_string(26, "Computador ativado com sucesso"));
                            // The exit code is set to 0 on success. The form closes only when it
                            // was opened in demo mode; otherwise it stays open showing the
                            // refreshed lists.
                            System.Environment.ExitCode = 0;
                            if (this.bShowDemoMode)
                                this.Close();
                        }
                        else
                        {
                            MessageBox.Show(LocalizedStrings.ml_string(27, "Erro ao ativar o computador"));
                        }
                    }
                    else
                    {
                        MessageBox.Show(LocalizedStrings.ml_string(28, "Erro: Computador já está ativado para licenças semelhantes"));
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(LocalizedStrings.ml_string(27, "Erro ao ativar o computador") + "\r\n" + err.Message);
            }
        }

        /// <summary>
        /// Removes the selected activated computer by its ID after a confirmation that defaults to
        /// No. Success is counted only when exactly one row is deleted.
        /// </summary>
        private void btnLicenca_ItemExcluir_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(LocalizedStrings.ml_string(75, "Deseja desativar o computador selecionado?"), LocalizedStrings.ml_string(76, "Desativar Computador"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                Licenca_Item licenca_item = new Licenca_Item();
                licenca_item.ID = (int)dgvLicenca_Item.SelectedRows[0].Cells["ID"].Value;
                if (licenca_item.Deletar() == 1)
                {
                    RefreshData();
                    MessageBox.Show(LocalizedStrings.ml_string(77, "Computador desativado com sucesso."));
                }
                else
                {
                    MessageBox.Show(LocalizedStrings.ml_string(78, "Computador não desativado."));
                }
            }
        }
        /// <summary>
        /// Sets exit code 1 before exiting, which differs from the 0 set by a successful
        /// activation, so the exit code tells which path ended the program.
        /// </summary>
        private void btnDemoMode_Click(object sender, EventArgs e)
        {
            System.Environment.ExitCode = 1;
            Application.Exit();
        }

        /// <summary>
        /// The wait cursor covers the whole initialisation. GetCommandLineArgs includes the program
        /// path, so a count above 1 means at least one argument was passed. With the demo button
        /// hidden and an argument present, the expired-demo warning is shown and also appended to
        /// the title.
        /// </summary>
        private void frmNewRegistro_Load(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            initClass();
            this.btnDemoMode.Visible = this.bShowDemoMode;
            if (!this.bShowDemoMode && System.Environment.GetCommandLineArgs().Count<string>() > 1)
            {
                MessageBox.Show(LocalizedStrings.ml_string(79, "Periodo de Modo de Demonstração expirado, Favor Registrar."),
                    LocalizedStrings.ml_string(80, "Aviso"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Text = LocalizedStrings.ml_string(14, "Registro") + " - " + LocalizedStrings.ml_string(79, "Periodo de Modo de Demonstração expirado, Favor Registrar.");
            }
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Copies the text box contents to the clipboard. A clipboard error is ignored so that the
        /// text is still selected afterwards.
        /// </summary>
        private void TextBox_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetText((sender as TextBox).Text);
            }
            catch { }
            (sender as TextBox).SelectAll();
            
        }
        #endregion
        #region private methods
        /// <summary>
        /// Decides by the columns in ConfigImg's view. Without Fator_Qualidade1 it throws the
        /// new-version error. With both Fator_Qualidade1 and Porta_Serial1 it does nothing. With
        /// only Fator_Qualidade1 it offers an upgrade. Every throw lands in the catch below, which
        /// shows the message and exits the application.
        /// </summary>
        private void CheckDataBaseDMImage()
        {
            try
            {
                DataView dv = (new ConfigImg()).Selecionar();
                if (dv.Table.Columns.Contains("Fator_Qualidade1"))
                {
                    if (!dv.Table.Columns.Contains("Porta_Serial1"))
                    {
                        bool bContinua = false;
                        Anotacao anot;
                        DataView dvAnot;

                        if (MessageBox.Show(LocalizedStrings.ml_string(107, "Base de Dados incompatível") + "\r\n"
                                + LocalizedStrings.ml_string(108, "Layouts e anotações poderão ser perdidos.") + "\r\n"
                                + LocalizedStrings.ml_string(116, "Verifique com seu técnico a execução do Backup.") + "\r\n"
                                + LocalizedStrings.ml_string(109, "Deseja atualizar?"), LocalizedStrings.ml_string(110, "Erro em Base de Dados"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            bContinua = false;
                            // The second warning appears only when annotation rows exist; with
                            // none, the upgrade continues without asking again.
                            if ((new Anotacao()).Selecionar().Count > 0)
                            {
                                bContinua = MessageBox.Show(LocalizedStrings.ml_string(111, "Existem anotações associadas as imagens, elas serão perdidas.") + "\r\n"
                                        + LocalizedStrings.ml_string(112, "Deseja realmente continuar?"), "", MessageBoxButtons.YesNo) == DialogResult.Yes;
                            }
                            else
                            {
                                bContinua = true;
                            }
                            if (bContinua)
                            {
                                (new ConfigImg()).ExecNonQuery("ALTER TABLE CONFIG  ALTER COLUMN PORTA_SERIAL TO PORTA_SERIAL1 ", false, null);
                                (new Controle()).DeletarTodos();
                                anot = new Anotacao();
                                dvAnot = anot.Selecionar();
                                foreach (DataRowView dr in dvAnot)
                                {
                                    // Each annotation file is decoded as UTF-16 text, and rows
                                    // that lack the fixed marker string are deleted. The same
                                    // Anotacao object is reused, with its ID reset for each row.
                                    if (!System.Text.Encoding.Unicode.GetString((byte[])dr["anotacao_file"]).Contains("Vintasoft"))
                                    {
                                        anot.ID = (int)dr["id"];
                                        anot.Deletar();
                                    }
                                }
                                // Runs only after the column rename, the deletion of all control
                                // rows and the annotation cleanup.
                                RefreshLayoutValues();
                            }
                            else
                            {
                                throw new ArgumentException(LocalizedStrings.ml_string(57, "Operação Cancelada."));
                            }
                        }
                        else
                        {
                            throw new ArgumentException(LocalizedStrings.ml_string(57, "Operação Cancelada."));
                        }
                    }

                }
                else
                {
                    throw new ArgumentException(LocalizedStrings.ml_string(105, "Uma nova versão é necessária para utilizar essas configurações") + "\r\n"
                        + LocalizedStrings.ml_string(106, "Favor verificar."), "DBNewVersionError");
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Application.Exit();
            }


        }
        /// <summary>
        /// Loads the annotation resource named by localized string 113 and writes it into the
        /// listed layout ids. It then writes the resource named by string 114 into layout 50, and
        /// finally runs the scriptLayout_Item_Pos SQL script. One stream is shared across calls
        /// because AtualizaLayout rewinds it each time.
        /// </summary>
        private void RefreshLayoutValues()
        {
            System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("Registro.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
            Stream stmAnnotation = new MemoryStream((byte[])resManager.GetObject(LocalizedStrings.ml_string(113, "Layout_Annot_pt_br")));
            AtualizaLayout(19, stmAnnotation);
            AtualizaLayout(21, stmAnnotation);
            AtualizaLayout(23, stmAnnotation);
            AtualizaLayout(24, stmAnnotation);
            AtualizaLayout(30, stmAnnotation);
            AtualizaLayout(32, stmAnnotation);
            AtualizaLayout(33, stmAnnotation);
            AtualizaLayout(34, stmAnnotation);
            AtualizaLayout(35, stmAnnotation);
            AtualizaLayout(37, stmAnnotation);
            AtualizaLayout(38, stmAnnotation);
            AtualizaLayout(39, stmAnnotation);

            stmAnnotation = new MemoryStream((byte[])resManager.GetObject(LocalizedStrings.ml_string(114, "Layout_Annot_12in2_pt_br")));
            AtualizaLayout(50, stmAnnotation);

            string strScriptLayoutItem = (string)resManager.GetObject("scriptLayout_Item_Pos");
            (new Layout_Item()).ExecNonQuery(strScriptLayoutItem, false, null);

        }

        /// <summary>
        /// Rewinds the shared stream to position 0 before each use, so every layout receives the
        /// full annotation. Ids with no existing layout row are skipped without notice.
        /// </summary>
        private static void AtualizaLayout(int id, Stream stmAnnotation)
        {
            stmAnnotation.Position = 0;
            Layout layout = new Layout();
            if (layout.Selecionar(id).Count > 0)
            {
                layout.Anotacao_File = stmAnnotation;
                layout.Alterar();
            }
        }

        #endregion
    }
}
