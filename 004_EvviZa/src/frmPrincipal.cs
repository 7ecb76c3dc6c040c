/*
 * Runs the application's main window: the constructor registers the imaging libraries, picks the
 * view mode, shows a splash screen on its own thread, and checks the database, licence limits and
 * schema, exiting the process on any failure. Once loaded, the form hosts the patient registration
 * control and opens modal windows from it for image capture, patient search, insurance and dentist
 * registration. Static state in clsGeneral and DataBase.DataBase (current patient id, connection
 * strings, licence flags, access level) is shared with those windows. The control's EditMode event
 * switches the buttons on and off. The closing handler reads the button states to tell whether an
 * edit is pending.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using PrgSetting = EvviZa.Properties.Settings;
using NorbeNex;
using System.Security.Cryptography;

namespace EvviZa
{
    public partial class frmPrincipal : Form
    {

        #region Construtor e destrutor
        /// <summary>
        /// Startup order matters: licences are registered before any imaging type is used, and the
        /// view mode is chosen before the form is built. Connection strings are copied into
        /// DataBase before the first query. Every fatal problem ends the process with exit code 1
        /// instead of returning an unusable form.
        /// </summary>
        public frmPrincipal()
        {          

            #region RegisterImaging
            // Registers the Vintasoft imaging licences once per process, ahead of every imaging,
            // WPF, annotation or DICOM call the capture windows make.
            Vintasoft.Imaging.ImagingGlobalSettings.RegisterImaging(
                "REGISTERED USER", 
                "licensee@company.example", 
                "<VINTASOFT_IMAGING_REG_CODE>"
                );
            Vintasoft.Imaging.ImagingGlobalSettings.RegisterWpfImaging(
                "<VINTASOFT_WPF_IMAGING_REG_CODE>"
                );
            Vintasoft.Imaging.ImagingGlobalSettings.RegisterAnnotation(
                "<VINTASOFT_ANNOTATION_REG_CODE>"
                );
            Vintasoft.Imaging.ImagingGlobalSettings.RegisterDicom(
                "<VINTASOFT_DICOM_REG_CODE>"
                );
            #endregion

            //verifica a resolucao de video
            CheckResolution();
            //abre tela de abertura
            System.Threading.Thread fig = new System.Threading.Thread(new System.Threading.ThreadStart(this.ShowSplashScreen));

            //verifica a versão da cultura utilizada para variaveis e data
            clsGeneral.dmConfig.dmApplication.Language = DataBase.DataBase.strIdioma;
            // The culture is compared case-insensitively and set on the splash thread before
            // Start, so the splash form is built with the configured language.
            if (fig.CurrentCulture.ToString().ToLower() != DataBase.DataBase.strIdioma.ToLower())
            {
                fig.CurrentCulture = new System.Globalization.CultureInfo(DataBase.DataBase.strIdioma);
                fig.CurrentUICulture = new System.Globalization.CultureInfo(DataBase.DataBase.strIdioma);
            }
            fig.Start();

            // Runs while the splash thread is already running its own message loop, so both
            // windows are created in parallel.
            InitializeComponent();//inicia componentes

            //traduz controles nativos
            if (DataBase.DataBase.strIdioma.ToLower() == "en")
            {
                // For English, forces a repaint so native controls are redrawn after
                // InitializeComponent.
                this.Invalidate();
            }

            // Blocks this thread for 5000 ms (5 seconds) so the splash screen can finish before
            // the database checks and the main form appear.
            System.Threading.Thread.Sleep(5000);//tenho que esperar o splashscreen abrir todos componentes

            // The DataBase layer reads these static strings, so they must be set before the first
            // query below.
            DataBase.DataBase.stringConnection = clsGeneral.stringConnection;
            DataBase.DataBase.strConnection = clsGeneral.strConnection;

            try
            {
                //pega acesso inicial
                System.Data.DataView dv = new DataBase.ConfigImg().Selecionar(1);
                // If the config row is missing, access_control keeps whatever value it already
                // had.
                if (dv.Count > 0)//se existir
                {
                    DataBase.DataBase.access_control = (int)dv[0]["access_control"];
                }

                //verifica se a versão free e maior que vinte pacientes
                if (!clsGeneral.isLicenced)
                {
                    // With 21 patients CheckCountPatient returns true and the process exits; with
                    // exactly 20 the free mode still runs.
                    if (CheckCountPatient())
                    {
                        MessageBox.Show(MultiLang.ml.ml_string(293, "Não é permitido o uso de mais de 20 pacientes em modo demonstrativo"));
                        Environment.Exit(1);
                    }
                }

                //pega o tamanho da observação
                DataBase.Paciente Paciente = new DataBase.Paciente();
                // Loads the last-used patient only to read ObsSize, the size of the observation
                // field.
                Paciente.Selecionar(clsGeneral.dmConfig.dmApplication.LastCode);

                // MaxLength only grows: a smaller database size leaves the control's limit as
                // designed.
                if (Paciente.ObsSize > ucCadastroPaciente1.txtObservacoes.MaxLength)
                {
                    ucCadastroPaciente1.txtObservacoes.MaxLength = Paciente.ObsSize;
                }

                ucCadastroPaciente1.setStringConn(clsGeneral.strConnection);
                clsGeneral.id_paciente = clsGeneral.dmConfig.dmApplication.LastCode;               

                //verifica compatibilidade de DB
                try
                {
                    // Probe query: any exception here is taken to mean the schema does not match
                    // this program, and the process exits.
                    new DataBase.Area().GetDataView("Select * from area");
                }
                catch
                {
                    MessageBox.Show(MultiLang.ml.ml_string(294, "Erro: Base de Dados incompatível"));
                    Environment.Exit(1);
                }
                
                // Brings the main form to the front once the splash wait is over and all checks
                // have passed.
                this.Show();//faz o form aparecer
                Activate();
            }
            catch(Exception exp)
            {
                //verifica se é erro incompatibilidade
                if (exp is ArgumentException && (exp as ArgumentException).ParamName == "DBNewVersionError")
                {
                    // For the DBNewVersionError argument exception, text from the last line feed
                    // onward is dropped, so the trailing line that ArgumentException adds naming
                    // the parameter is not shown.
                    MessageBox.Show(exp.Message.Substring(0, exp.Message.LastIndexOf("\n")),
                               MultiLang.ml.ml_string(295, "Erro"),
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(MultiLang.ml.ml_string(296, "Erro de conexão ao Banco de Dados..."),
                               MultiLang.ml.ml_string(295, "Erro"),
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Environment.Exit(1);//finaliza aplicação
            }


            // Inserts a bold, non-clickable label at index 0 as the help menu's title, above the
            // items added by the designer.
            cmnuHelp.Items.Insert(0, new ToolStripLabel(MultiLang.ml.ml_string(87, "Ajuda")));
            cmnuHelp.Items[0].Font = new Font(cmnuHelp.Font.FontFamily, cmnuHelp.Font.Size, FontStyle.Bold);

            // Manual, remote access and support are offered only for the pt-br language; every
            // other language hides them.
            if (DataBase.DataBase.strIdioma.ToLower() != "pt-br")
            {
                tmnuManual.Visible = false;
                tmnuRemoteAccess.Visible = false;
                tmnuSuporte.Visible = false;
            }

            // Syncs the check marks with the mode CheckResolution already derived from the saved
            // setting.
            normalToolStripMenuItem.Checked = !General.TabletView;
            tabletToolStripMenuItem.Checked = General.TabletView;
        }

        /// <summary>
        /// Derives a 16-byte AES key from a fixed passphrase and the given salt with
        /// Rfc2898DeriveBytes, uses the same bytes as the IV, and decrypts Base64 text into a UTF-8
        /// string. Any failure (bad Base64, wrong salt, bad padding) returns string.Empty, not an
        /// exception.
        /// </summary>
        public static string Decrypt(string text, string salt)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes("<DECRYPT_KEY_PLACEHOLDER>");

            try
            {
                using (Aes aesAlg = new AesManaged())
                {
                    Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(Encoding.UTF8.GetString(keyBytes, 0, keyBytes.Length), Encoding.UTF8.GetBytes(salt));
                    // 16 bytes gives AES-128.
                    aesAlg.Key = rfc.GetBytes(16);
                    aesAlg.IV = aesAlg.Key;
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(stream, aesAlg.CreateDecryptor(), CryptoStreamMode.Write))
                        {

                            byte[] b = Convert.FromBase64String(text);

                            // The decryptor writes its plain text into the memory stream;
                            // disposing the CryptoStream at the end of this block flushes the
                            // final padded block, so the stream is read only after that.
                            cryptoStream.Write(b, 0, b.Length);
                            cryptoStream.Flush();

                        }
                        byte[] decryptedData = stream.ToArray();
                        return Encoding.UTF8.GetString(decryptedData, 0, decryptedData.Length);
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Verifica se é maior que os 20 pacientes free
        /// </summary>
        /// <returns></returns>
        private bool CheckCountPatient()
        {
            // Connects on its own to the patient database file DM.fdb: either through the
            // dbImagedDM alias or in the folder held in strConnection[0], with the options in
            // strConnection[2] appended.
            try
            {
                //verifica se o banco de dados do paciente corresponde ao cadastro de pacientes
                DataBase.DataBase DB = new DataBase.DataBase();
                
                DB.conecta((clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "DataBase = dbImagedDM; " : clsGeneral.strConnection[0] + "\\DM.fdb; ") + clsGeneral.strConnection[2]);


                System.Data.DataView dv = DB.GetDataView("Select Count(*) from paciente");
                // True only for more than 20 rows; any connection or query error returns false, so
                // the limit is then not applied.
                if (Convert.ToInt32(dv[0][0]) > 20) { return true; }
                else { return false; }
            }
            catch{ return false; }
        }

        #endregion

        #region Metodos e Funções

        /// <summary>
        /// Cria janela de abertura
        /// </summary>
        public void ShowSplashScreen()
        {
            // Runs on the splash thread; Application.Run gives the splash its own message loop
            // until it closes. The boolean passed is true when the version has expired or is
            // unlicensed. An expired version also clears isLicenced, so later reads of the flag
            // treat the app as unlicensed.
            if(clsGeneral.App_NewVersion == General.eVersion.Versao_Expirada)
            {
                clsGeneral.isLicenced = false;
                Application.Run(new SplashScreen.frmSplashScreen(clsGeneral.dmConfig.dmApplication.Language, true, clsGeneral.App_NewVersion));
            }
            else if (!clsGeneral.isLicenced)
                Application.Run(new SplashScreen.frmSplashScreen(clsGeneral.dmConfig.dmApplication.Language, true, clsGeneral.App_NewVersion));
            else
                Application.Run(new SplashScreen.frmSplashScreen(clsGeneral.dmConfig.dmApplication.Language, false, clsGeneral.App_NewVersion));
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Botão para capturar imagem
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            //Abre tela de captura de imagens
            if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == General.eVersion.None)
            {
                // Blocks capture when SetLicencaParams reports no valid version for this machine.
                MessageBox.Show(MultiLang.ml.ml_string(173, "Computador não ativado, Favor verificar."),
                        MultiLang.ml.ml_string(174, "Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The placeholder form is replaced in both branches below.
            Form frmImage = new Form();
            if (General.TabletView)
            {
                 // Tablet mode uses a fixed 1024 x 600 window; normal mode keeps frmCapturaBase's
                 // own size.
                 frmImage = NewCapturaTablet(ucCadastroPaciente1.Id_Paciente);
                frmImage.Width = 1024;
                frmImage.Height = 600;
            }
            else
                frmImage = new frmCapturaBase(ucCadastroPaciente1.Id_Paciente);

            // Records the shown patient as current and as LastCode, so the choice carries over to
            // the next startup once the settings are saved.
            clsGeneral.id_paciente = ucCadastroPaciente1.Id_Paciente;
            clsGeneral.dmConfig.dmApplication.LastCode = clsGeneral.id_paciente;

            frmImage.ShowDialog(this);
        }

        // (Mono cannot load WPF types: the tablet workspace is built in its own method so that button1_Click loads.)
        private static Form NewCapturaTablet(int id_paciente)
        {
            return new frmCapturaTablet(id_paciente);
        }

        /// <summary>
        /// Botão para buscar paciente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFind_Click(object sender, EventArgs e)
        {
            // The current id is kept so it can be restored if the search is cancelled.
            int last_id_paciente = ucCadastroPaciente1.Id_Paciente;

            // Reloads the control before the dialog, then points it at the shared current id.
            ucCadastroPaciente1.carregar();
            ucCadastroPaciente1.Id_Paciente = clsGeneral.id_paciente;

            //abre tela para selecionar o paciente
            frmSelecionaPaciente selecionaPaciente = new frmSelecionaPaciente();

            //mostra janela
            if (sender != null && selecionaPaciente.ShowDialog() == DialogResult.OK)
            {
                // On OK the control takes clsGeneral.id_paciente as it stands after the dialog.
                // Cancel, or a null sender (which skips the dialog), restores the earlier id in
                // both places.
                ucCadastroPaciente1.Id_Paciente = clsGeneral.id_paciente;
            }
            else
            {
                ucCadastroPaciente1.Id_Paciente = last_id_paciente;
                clsGeneral.id_paciente = last_id_paciente;
            }
        }

        /// <summary>
        /// Mostra form quando carrega o usercontrol
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucCadastroPaciente1_Load(object sender, EventArgs e)
        {
            // Makes the main form visible and brings it to the front when this handler runs.
            this.Show();//faz o form aparecer
            Activate();
        }

        #endregion

        /// <summary>
        /// Controla a caixa de texto informativo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmPrincipal_Load(object sender, EventArgs e)
        {
            //acesso
            switch (DataBase.DataBase.access_control)
            { 
                // Access level -1 disables insurance and dentist registration; other values leave
                // them enabled.
                case -1://desabilita todas opções de edição
                    this.btnCadastroConvenio.Enabled = false;
                    this.btnCadastroDentista.Enabled = false;                    
                    break;
            }

            // The insurance button is hidden for en and en-us.
            if (DataBase.DataBase.strIdioma.ToLower() == "en" || DataBase.DataBase.strIdioma.ToLower() == "en-us")
                btnCadastroConvenio.Visible = false;

            //carrega e manda pro UltimoID
            ucCadastroPaciente1.SetLoad(clsGeneral.isLicenced, clsGeneral.App_NewVersion);
            // SetLoad is called before carregar so the control loads with the licence state;
            // EditMode is hooked before the last patient is selected.
            ucCadastroPaciente1.carregar();
            ucCadastroPaciente1.EditMode += new EventHandler(ucCadastroPaciente1_EditMode);
           
            ucCadastroPaciente1.Id_Paciente = clsGeneral.dmConfig.dmApplication.LastCode;

            if (!clsGeneral.isLicenced)
            {
                // Title suffixes: unlicensed adds the demo label; otherwise both the Versao_Wpf
                // and DicomPrint flag bits must be set to add " / DicomPrint". An App_Version of 0
                // or less also appends the expired notice.
                Text += " - " + MultiLang.ml.ml_string(297, "Modo Demonstrativo");
            }
            else if (((clsGeneral.App_NewVersion & General.eVersion.Versao_Wpf) == General.eVersion.Versao_Wpf)
                && ((clsGeneral.App_NewVersion & General.eVersion.DicomPrint) == General.eVersion.DicomPrint))
                Text += " / DicomPrint";

            //verifica se a versão esta expirada
            if (clsGeneral.dmConfig.dmApplication.App_Version <= 0)
                Text += " - ("+MultiLang.ml.ml_string(298, "Expirado")+") - "+MultiLang.ml.ml_string(299, "Favor Registrar");
        }

        /// <summary>
        /// The control passes its edit state as a boxed bool in sender: true disables search,
        /// capture and both registration buttons; false enables them again. Any other sender type
        /// is ignored.
        /// </summary>
        private void ucCadastroPaciente1_EditMode(object sender, EventArgs e)
        {
            if (sender is bool)
            {
                btnFind.Enabled = !((bool)sender);
                btnImages.Enabled = !((bool)sender);

                btnCadastroConvenio.Enabled = !((bool)sender);
                btnCadastroDentista.Enabled = !((bool)sender);

                //acesso
                switch (DataBase.DataBase.access_control)
                {
                    // Applied after the re-enable above so access level -1 keeps both registration
                    // buttons off even when editing ends.
                    case -1://desabilita todas opções de edição
                        this.btnCadastroConvenio.Enabled = false;
                        this.btnCadastroDentista.Enabled = false;
                        break;
                }
            }
        }

        private void frmPrincipal_FormClosing(object sender, FormClosingEventArgs e)
        {
            String strMensagem = "";
            // Both search and capture disabled is the sign, set by EditMode, that a patient edit
            // is open, so the unsaved-changes warning is shown.
            if (!btnFind.Enabled && !btnImages.Enabled)
            {
                strMensagem = MultiLang.ml.ml_string(300, "Paciente em modo de edição.") + "\r\n" +
                              MultiLang.ml.ml_string(301, " Deseja sair sem salvar as modificações?");
            }
            else
            {
                strMensagem = MultiLang.ml.ml_string(562, "Sempre verifique com seu técnico a execução do Backup.") + "\r\n\r\n" +
                              MultiLang.ml.ml_string(302, "Deseja fechar o aplicativo?");
            }

            if (MessageBox.Show(strMensagem, MultiLang.ml.ml_string(303, "Saida do Sistema"), 
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.OK)
            {
                // Anything other than OK cancels the close.
                e.Cancel = true;
            }
            else
            {
                // On confirm, the shown patient is stored as LastCode for the next startup.
                clsGeneral.dmConfig.dmApplication.LastCode = ucCadastroPaciente1.Id_Paciente;
            }
        }

        /// <summary>
        /// Hosts the table registration control in a borderless, centred form sized to the control;
        /// the using block disposes the form and the control it holds after the dialog closes.
        /// </summary>
        private void btnCadastroConvenio_Click(object sender, EventArgs e)
        {
            //Abre tela de cadastro de tabelas
            Cadastro.ucCadastroTabela tela = new Cadastro.ucCadastroTabela();

            using (Form frm = new Form())
            {
                tela.SetLoad(clsGeneral.App_NewVersion);
                frm.ShowIcon = false;
                frm.ShowInTaskbar = false;
                frm.Text = MultiLang.ml.ml_string(83, "Cadastro de Convênio");
                frm.Width = tela.Width;
                frm.Height = tela.Height;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.StartPosition = FormStartPosition.CenterScreen;

                frm.Controls.Add(tela);
                tela.Dock = DockStyle.Fill;

                // Modal; the patient control's insurance and dentist lists are refreshed only
                // after the dialog returns.
                frm.ShowDialog();

                //atualiza a tabela que foi selecionado
                ucCadastroPaciente1.atualizaConvenioDentista();
            }
        }

        /// <summary>
        /// Same hosting pattern as insurance registration; the control is created with the
        /// patient's current dentist id so it opens on that dentist.
        /// </summary>
        private void btnCadastroDentista_Click(object sender, EventArgs e)
        {
            //Abre tela de cadastro de dentista
            Cadastro.ucCadastroDentista telaDentista = new Cadastro.ucCadastroDentista(ucCadastroPaciente1.ID_Dentista);

            using (Form frm = new Form())
            {
                telaDentista.SetLoad(clsGeneral.App_NewVersion);
                frm.ShowIcon = false;
                frm.ShowInTaskbar = false;
                frm.Text = MultiLang.ml.ml_string(84, "Cadastro de Dentista");
                frm.Width = telaDentista.Width;
                frm.Height = telaDentista.Height;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.StartPosition = FormStartPosition.CenterScreen;

                frm.Controls.Add(telaDentista);
                telaDentista.Dock = DockStyle.Fill;

                frm.ShowDialog(this);

                //atualiza a tabela que foi selecionado
                ucCadastroPaciente1.atualizaConvenioDentista();
            }
        }


        private void pnlHelp_Click(object sender, EventArgs e)
        {
            // Opens the help menu at the mouse position in screen coordinates, so left-click works
            // like the right-click menu.
            cmnuHelp.Show(Cursor.Position);
        }

        private void tmnuRemoteAccess_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts the remote access program from the application folder only if the file
                // exists; any launch error is ignored.
                if (System.IO.File.Exists(Application.StartupPath + @"\acessoremoto.exe"))
                {
                    Process.Start(Application.StartupPath + @"\acessoremoto.exe");
                }
            }
            catch { }
        }

        private void tmnuAbout_Click(object sender, EventArgs e)
        {
            frmAbout about = new frmAbout();
            about.ShowDialog();
        }

        private void tmnuSuporte_Click(object sender, EventArgs e)
        {
            // Opens the support address through the shell, so the default browser handles it.
            Process.Start("http://www.vendor-support.example/");
        }

        private void tmnuManual_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the PDF through its file association; a missing file does nothing, and a
                // launch failure shows an error message.
                if (System.IO.File.Exists(Application.StartupPath + @"\Manual_EvviZa.pdf"))
                {
                    Process.Start(Application.StartupPath + @"\Manual_EvviZa.pdf");
                }
            }
            catch
            { MessageBox.Show(MultiLang.ml.ml_string(304, "Erro ao abrir o arquivo."), MultiLang.ml.ml_string(305, "Manual"), MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void tmnuSuporte_MouseEnter(object sender, EventArgs e)
        {
            // A hand cursor over the support item marks it as a link; MouseLeave restores the
            // default cursor.
            cmnuHelp.Cursor = Cursors.Hand;
        }

        private void tmnuSuporte_MouseLeave(object sender, EventArgs e)
        {
            cmnuHelp.Cursor = Cursors.Default;
        }

        /// <summary>
        /// ViewerMode is 0 until a choice is made, 1 for normal and 2 for tablet. Below 1280 x 720
        /// the user is asked only if no mode is saved (e.g. 1024 x 768 prompts, since 1024 &lt;
        /// 1280). At 1366 x 768 or above an unset mode becomes normal. A saved mode is never
        /// changed here.
        /// </summary>
        private void CheckResolution()
        {
            Rectangle resolution = Screen.PrimaryScreen.Bounds;
            if (resolution.Width < 1280 || Screen.PrimaryScreen.Bounds.Height < 720)
            {
                if (PrgSetting.Default.ViewerMode == 0)
                {
                    //Item for notify if user want use the View Tablet
                    if (MessageBox.Show(MultiLang.ml.ml_string(306, "A resolução do seu monitor é menor que a indicada,") + "\r\n"
                        + MultiLang.ml.ml_string(307, "é recomendado o uso da Visualização Modo Tablet.") + "\r\n"
                        + MultiLang.ml.ml_string(308, "Deseja utilizá-la?"), MultiLang.ml.ml_string(309, "Definir Visualização"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        PrgSetting.Default.ViewerMode = 2;
                    }
                    else
                        PrgSetting.Default.ViewerMode = 1;
                }
            }
            else
            {
                //Set first execution with a normal mode
                if (PrgSetting.Default.ViewerMode == 0)
                {
                    PrgSetting.Default.ViewerMode = 1;
                }
            }

            //Remembe this value to the user.config
            try
            {
                // A failed save is ignored; the mode still applies for this run.
                PrgSetting.Default.Save();
            }
            catch
            { }

            //Set the value for use in the system
            General.TabletView = (PrgSetting.Default.ViewerMode == 2);
        }

        /// <summary>
        /// Both view items share this handler. CheckOnClick toggles Checked before Click is raised,
        /// so the test sees the new state. Only a click that leaves Normal checked selects normal
        /// mode; any other case selects tablet. The other item is unchecked by hand, and the choice
        /// is saved. Errors are ignored.
        /// </summary>
        private void NormalTabletToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //It is not possible to uncheck de other manual and need to set the other manual option
                if (sender.Equals(normalToolStripMenuItem) && normalToolStripMenuItem.Checked)
                {
                    PrgSetting.Default.ViewerMode = 1;
                    General.TabletView = false;
                    tabletToolStripMenuItem.Checked = false;
                }
                else
                {
                    PrgSetting.Default.ViewerMode = 2;
                    General.TabletView = true;
                    normalToolStripMenuItem.Checked = false;
                }
                PrgSetting.Default.Save();
            }
            catch 
            { }
        }
    }
}
