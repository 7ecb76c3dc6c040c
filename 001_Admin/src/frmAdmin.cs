/*
 * Edits the database connection held in a DMConfig built from the PUBLIC environment variable:
 * initClass copies server, port and database location into the controls, the radio buttons switch
 * between local and remote defaults, btnTest opens a Firebird connection from the control values,
 * and btnOk writes changed values back before closing. Ctrl+Shift key combinations open access
 * control, a hardware report and the backup routine. CheckBackup_Set, called from the constructor
 * when arguments exist and from Ctrl+Shift+B, reads the first ConfigImg row and uses its
 * Backup_Set counter to decide whether to register a daily scheduled task.
 */
using System;
using System.Windows.Forms;
using NorbeNex;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using License;
using MultiLang;


namespace Admin
{
    public partial class frmAdmin : Form
    {
        /// <summary>
        /// One finder dialog is kept for the form's lifetime and reused on each btnFindServer
        /// click.
        /// </summary>
        frmFindNetwork frmFind = new frmFindNetwork();
        /// <summary>
        /// Settings are loaded once at construction; the controls can be edited freely and only
        /// btnOk assigns their values back.
        /// </summary>
        DMConfig dmConfig = new DMConfig(Environment.GetEnvironmentVariable("public"));

        #region Construtor
        public frmAdmin()
        {
            InitializeComponent();
            initClass();

            // Any argument triggers the backup check; Main returns before building this form for
            // DeleteBackupTask and for a ServerInstalation run with BackupAuto.bat present and a
            // positive ID_Config.
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                //chama rotina para criar a tarefa de backup e atualizar o backup_set do ConfigImg
                CheckBackup_Set();
            }
        }
        #endregion


        //inicializa o Objeto dmConfig
        #region initClass
        void initClass()
        {           
            // Checking rdbRemote unchecks rdbLocal in the same panel, firing both CheckedChanged
            // handlers; a loopback server leaves the designer's local selection and fires nothing.
            if (dmConfig.dmDataBase.Server.Equals("127.0.0.1"))
                rdbRemote.Checked = false;
            else rdbRemote.Checked = true;


            // Set explicitly because in the loopback case no CheckedChanged event runs to do it.
            txtServer.Enabled = !rdbLocal.Checked;

            // These assignments come after the radio changes so the stored values replace any text
            // the handlers wrote.
            txtServer.Text = dmConfig.dmDataBase.Server;
            nudPort.Value = dmConfig.dmDataBase.Port;
            txtRootDB.Text = dmConfig.dmDataBase.RootDB;

            bool isNew = dmConfig.isNew;
            // The bindings keep the server finder visible only in remote mode and the folder
            // browser only in local mode.
            btnFindServer.DataBindings.Add("Visible", rdbRemote, "Checked");
            btnFind.DataBindings.Add("Visible", rdbLocal, "Checked");
        }
        #endregion


        #region btnOk_Click
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Each setting is assigned only when it differs from the stored value; the port is
            // cast to int from the control's 1 to 99999 range.
            if (!txtServer.Text.Equals(dmConfig.dmDataBase.Server))
                dmConfig.dmDataBase.Server = txtServer.Text;

            if (nudPort.Value != dmConfig.dmDataBase.Port)
                dmConfig.dmDataBase.Port = (int)nudPort.Value;

            if (!txtRootDB.Text.Equals(dmConfig.dmDataBase.RootDB))
                dmConfig.dmDataBase.RootDB = txtRootDB.Text;

            this.Close();
        }
        #endregion


        #region btnFind_Click
        private void btnFind_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtRootDB.Text = this.folderBrowserDialog1.SelectedPath;
            }
        }
        #endregion


        #region btnCancel_Click
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion


        #region btnTest_Click
        private void btnTest_Click(object sender, EventArgs e)
        {

            this.Cursor = Cursors.WaitCursor;

            try
            {
                string strConnDB = "";

                if (txtRootDB.Text.IndexOf("\\")<0)
                    strConnDB = "Database=" + txtRootDB.Text + "; DataSource=" + txtServer.Text + ";Port=" + nudPort.Value + "; " + this.dmConfig.dmDataBase.ConnectionString;
                else
                    strConnDB = "Database=" + txtRootDB.Text + "\\imagem.fdb; DataSource=" + txtServer.Text + ";Port=" + nudPort.Value + "; " + this.dmConfig.dmDataBase.ConnectionString;
                
                FbConnection conn = new FbConnection(strConnDB);

                // The inner finally disposes the connection even when Open throws; the outer catch
                // then reports the failure and the outer finally restores the cursor.
                try
                {
                    conn.Open();

                    if (conn.State == System.Data.ConnectionState.Open)
                        MessageBox.Show(ml.ml_string(3, "A conexão ao Banco de Dados foi executada com sucesso"));
                    else
                        MessageBox.Show(ml.ml_string(7, "Não foi possível conectar ao Banco de Dados") + "\r\n" + ml.ml_string(6, "Favor verificar as configurações"));

                    // The state is checked again so Close runs only on a connection that actually
                    // opened.
                    if (conn.State == System.Data.ConnectionState.Open)
                        conn.Close();
                }
                finally
                {
                    conn.Dispose();
                }
            }
            catch
            {
                MessageBox.Show(ml.ml_string(5, "Erro ao conectar ao Banco de Dados"));
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }
        #endregion


        #region rdbRemote_CheckedChanged
        private void rdbRemote_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the server box only in remote mode; local mode uses the loopback address
            // that rdbLocal_CheckedChanged writes.
            txtServer.Enabled = rdbRemote.Checked;
        }
        #endregion


        #region rdbLocal_CheckedChanged
        private void rdbLocal_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck: checking local sets the loopback server and a Data
            // folder under the process's current directory, which can differ from the executable
            // folder; unchecking it, once remote is checked, sets the default remote database
            // name.
            if (rdbLocal.Checked)
            {
                txtServer.Text = "127.0.0.1";
                txtRootDB.Text = System.Environment.CurrentDirectory + "\\Data";
            }
            else if (rdbRemote.Checked)
            {
                txtRootDB.Text = "dbImageImagem";
            }
        }
        #endregion


        #region sobreToolStripMenuItem_Click
        private void sobreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmAbout inf = new frmAbout();
            inf.ShowDialog();
        }
        #endregion


        #region frmAdmin_KeyDown
        /// <summary>
        /// Receives keys even while a child control has focus because KeyPreview is set on the
        /// form.
        /// </summary>
        private void frmAdmin_KeyDown(object sender, KeyEventArgs e)
        {
            //ctrl + shift + r -> abre tela de controle de acesso
            if (e.Control && e.Shift && e.KeyCode == Keys.R)
            {
                frmAccessControl frmAcesso = new frmAccessControl();
                frmAcesso.ShowDialog();
            }
            //ctrl + shift + x -> mostra a tela de informações do computador
            else if (e.Control && e.Shift && e.KeyCode == Keys.X)
            {
                ShowComputerInfo();
            }
            //ctrl + shift + b -> cria a tarefa de backup
            else if (e.Control && e.Shift && e.KeyCode == Keys.B)
            {
                CheckBackup_Set();
            }
        }
        #endregion


        #region btnFindServer_Click
        private void btnFindServer_Click(object sender, EventArgs e)
        {
            // The wait cursor stays for the whole modal dialog; strServer is read only when the
            // dialog returns OK.
            this.Cursor = Cursors.WaitCursor;
            if (frmFind.ShowDialog() == DialogResult.OK)
                this.txtServer.Text = frmFind.strServer;
            this.Cursor = Cursors.Default;
        }
        #endregion


        #region GetComputerName
        /// <summary>
        /// mostra os dados do computador que está sendo configurado
        /// </summary>
        public static void ShowComputerInfo()
        {
            // The notice is modal, so collection starts only after the user dismisses it.
            MessageBox.Show(ml.ml_string(55,"Favor aguardar verificação"));
            List<string> SC = new List<string>();

            // An exception stops collection at that item; entries gathered before it are still
            // shown.
            try
            {
                Application.UseWaitCursor = true;
                SC.Add("AccountName: " + HardCheck.GetAccountName());
                SC.Add("GetBIOScaption: " + HardCheck.GetBIOScaption());
                SC.Add("GetBIOSmaker: " + HardCheck.GetBIOSmaker());
                SC.Add("GetBIOSserNo: " + HardCheck.GetBIOSserNo());
                SC.Add("GetBoardMaker: " + HardCheck.GetBoardMaker());
                SC.Add("GetBoardProductId: " + HardCheck.GetBoardProductId());
                SC.Add("GetBoardSerialNo: " + HardCheck.GetBoardSerialNo());
                SC.Add("GetCdRomDrive: " + HardCheck.GetCdRomDrive());
                SC.Add("GetComputerName: " + HardCheck.GetComputerName());
                SC.Add("GetCPUCurrentClockSpeed: " + HardCheck.GetCPUCurrentClockSpeed());
                SC.Add("GetCPUManufacturer: " + HardCheck.GetCPUManufacturer());
                SC.Add("GetCpuSpeedInGHz: " + HardCheck.GetCpuSpeedInGHz());
                SC.Add("GetCurrentLanguage: " + HardCheck.GetCurrentLanguage());
                SC.Add("GetDefaultIPGateway: " + HardCheck.GetDefaultIPGateway());
                SC.Add("GetHDDModel: " + HardCheck.GetHDDModel());
                SC.Add("GetHDDSerialNo: " + HardCheck.GetHDDSerialNo());
                SC.Add("GetHDDVolumeSerialNo: " + HardCheck.GetHDDVolumeSerialNo());
                SC.Add("GetMACAddress: " + HardCheck.GetMACAddress());
                SC.Add("GetNoRamSlots: " + HardCheck.GetNoRamSlots());
                SC.Add("GetOSInformation: " + HardCheck.GetOSInformation());
                SC.Add("GetPhysicalMemory: " + HardCheck.GetPhysicalMemory());
                SC.Add("GetProcessorId: " + HardCheck.GetProcessorId());
                SC.Add("GetProcessorInformation: " + HardCheck.GetProcessorInformation());
                SC.Add("DiskInfo: " + HardCheck.DiskInfo);
                SC.Add("CPU: " + HardCheck.ProcessorInfo);
                SC.Add("MotherBoard: " + HardCheck.MotherBoardInfo);
                SC.Add("Bios Serial Number: " + HardCheck.BiosSerialNumber);
                SC.Add("InstallHash: " + HardCheck.InstallHash);
                SC.Add("OsHardInfo: " + HardCheck.GetOsHardInfo());
                SC.Add("Value: " + HardCheck.Value(1));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }

            // Lines are joined with CRLF into a multiline text box docked to fill a temporary 600
            // by 500 form shown modally.
            TextBox txt = new TextBox();
            txt.Multiline = true;

            foreach (string item in SC)
            {
                txt.Text = txt.Text + item + "\r\n";
            }

            Form tmp = new Form();
            tmp.StartPosition = FormStartPosition.CenterScreen;
            tmp.Width = 600;
            tmp.Height = 500;
            tmp.Controls.Add(txt);
            txt.Dock = DockStyle.Fill;

            tmp.ShowDialog();;
        }
        #endregion


        #region CheckBackup_Set
        /// <summary>
        /// Cria Task de Backup
        /// </summary>
        private void CheckBackup_Set()
        {
            //verifica se abriu o admin passando parametro
            if (System.Environment.GetCommandLineArgs().Length > 1)
            {
                //caso seja criação da tarefa de backup e exista o arquivo de backup
                if (System.Environment.GetCommandLineArgs()[1] == "CreateBackupTask" && System.IO.File.Exists(Application.StartupPath + "\\BackupAuto.bat"))
                {
                    // Argument mode mirrors Main's ServerInstalation path without requiring the
                    // second argument; it acts only for CreateBackupTask when BackupAuto.bat
                    // exists next to the executable, and otherwise does nothing.
                    DataBase.ConfigImg oImg = new DataBase.ConfigImg();

                    System.Data.DataView dv = oImg.Selecionar();

                    // An empty view or an ID_Config that is null or not positive skips task
                    // creation without a message.
                    if (dv.Count > 0 && dv[0]["ID_Config"] != System.DBNull.Value && (int)dv[0]["ID_Config"] > 0)
                    {
                        try
                        {
                            // Backup_Set acts as a counter: the task is created only at 0, then
                            // raised to 1 so later argument runs skip it.
                            if (dv[0]["backup_set"] != System.DBNull.Value && (int)dv[0]["Backup_Set"] == 0)
                            {
                                Process.Start("schtasks", "/Create /F /SC DAILY /ST 17:00 /TN \"DM Image Backup\" /TR \"'" + Application.StartupPath + "\\BackupAuto.bat'\"");
                                oImg.AlterarBackup_Set((int)dv[0]["ID_Config"], (int)dv[0]["Backup_Set"] + 1);
                            }
                        }
                        catch
                        {
                            // Covers failures of Process.Start, the casts and the counter update
                            // alike.
                            MessageBox.Show(ml.ml_string(56, "Erro ao criar tarefa de backup"));
                        }
                    }
                }
            }
            else if (System.IO.File.Exists(Application.StartupPath + "\\BackupAuto.bat"))
            {
                // Interactive mode, reached from Ctrl+Shift+B without arguments, asks before
                // creating the task whatever the counter holds.
                DataBase.ConfigImg oImg = new DataBase.ConfigImg();

                System.Data.DataView dv = oImg.Selecionar();

                // With no ConfigImg rows the method returns without any message.
                if (dv.Count>0)
                {
                    string strMsg = "";

                    // A non-zero counter selects the warning text; for example Backup_Set 1 shows
                    // messages 57 and 58, and a Yes raises it to 2.
                    if (dv[0]["backup_set"] != System.DBNull.Value && (int)dv[0]["backup_set"] != 0)
                    {
                        strMsg = ml.ml_string(57, "Tarefa de Backup já criada para outro computador") + "\r\n" +
                                      ml.ml_string(58, "Deseja continuar e criar a tarefa?");
                    }
                    else
                    {
                        strMsg = ml.ml_string(59, "Deseja continuar e criar a tarefa de backup?");
                    }

                    if (MessageBox.Show(
                            strMsg,
                            ml.ml_string(60, "Tarefa de Backup"), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        try
                        {
                            //cria a task
                            Process.Start("schtasks", "/Create /F /SC DAILY /ST 17:00 /TN \"DM Image Backup\" /TR \"'" + Application.StartupPath + "\\BackupAuto.bat'\"");

                            // The counter is raised after each confirmed creation, even when the
                            // task already existed and /F replaced it.
                            oImg.AlterarBackup_Set((int)dv[0]["ID_Config"], (int)dv[0]["Backup_Set"] + 1);
                        }
                        catch
                        {
                            MessageBox.Show(ml.ml_string(56, "Erro ao criar tarefa de backup"));
                        }
                    }
                    else
                    {
                        // Choosing No shows a cancellation notice and leaves the counter
                        // unchanged.
                        MessageBox.Show(ml.ml_string(61, "Operação cancelada."));
                        return;
                    }
                }
            }
            else
            {
                // Reached only without arguments; in argument mode a missing BackupAuto.bat
                // produces no message.
                MessageBox.Show(ml.ml_string(62, "Arquivo de backup faltante"));
            }
        }
        #endregion
    }
}
