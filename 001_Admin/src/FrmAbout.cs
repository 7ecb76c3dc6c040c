/*
 * Shows an about dialog that lists version details for the executables and libraries in the
 * startup folder, followed by the raw lines of a configuration file under the PUBLIC path. Load
 * fills a filtered list, and Ctrl+Shift+L refills it unfiltered, adding two subfolders.
 * Ctrl+Shift+V asks for a password, then offers to delete version-control records and to rename a
 * CONFIG column; the static connection strings are set first. The copy button puts a timestamped
 * header and every list line on the clipboard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using System.IO;


namespace Admin
{
    public partial class frmAbout : System.Windows.Forms.Form
    {
        

        public frmAbout()
        {
            InitializeComponent();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            // On load the short, filtered list is shown; the full list is shown only through the
            // Ctrl+Shift+L shortcut in frmAbout_KeyDown.
            GetFileVersion(false);
        
        }

        /// <summary>
        /// Rebuilds the list from scratch. With bFull true it lists every .dll, .exe and .com in
        /// the startup folder and in its LibFit and LibEvo subfolders. With bFull false it lists
        /// only startup-folder files whose names contain none of the excluded substrings. Either
        /// way the config lines are appended and the first item is selected.
        /// </summary>
        public void GetFileVersion(bool bFull)
        {            
            lsbFiles.Items.Clear();
            FileVersionInfo oVersion = null;
            // The same variable is reassigned to each folder in turn when bFull is true.
            DirectoryInfo oFolder = new DirectoryInfo(Application.StartupPath);
            if (bFull)
            {
                foreach (FileSystemInfo oObject in oFolder.GetFileSystemInfos())
                {
                    // The extension is lowercased before comparing, so ".DLL" and ".Exe" match as
                    // well.
                    if (oObject.Extension.ToLower() == ".dll" || oObject.Extension.ToLower() == ".exe" || oObject.Extension.ToLower() == ".com")
                    {
                        oVersion = FileVersionInfo.GetVersionInfo(oObject.FullName);
                        lsbFiles.Items.Add(oObject.Name + MultiLang.ml.ml_string(2, " - versão do produto ") + oVersion.ProductVersion + MultiLang.ml.ml_string(1, " - versão do arquivo ") + oVersion.FileVersion);
                    }
                }
                // Entries from this subfolder get a "\LibFit\" prefix so they stay distinct from
                // startup-folder files with the same name. If the subfolder does not exist,
                // GetFileSystemInfos throws DirectoryNotFoundException.
                oFolder = new DirectoryInfo(Application.StartupPath + "\\LibFit");
                foreach (FileSystemInfo oObject in oFolder.GetFileSystemInfos())
                {
                    if (oObject.Extension.ToLower() == ".dll" || oObject.Extension.ToLower() == ".exe" || oObject.Extension.ToLower() == ".com")
                    {
                        oVersion = FileVersionInfo.GetVersionInfo(oObject.FullName);
                        lsbFiles.Items.Add("\\LibFit\\" + oObject.Name + MultiLang.ml.ml_string(2, " - versão do produto ") + oVersion.ProductVersion + MultiLang.ml.ml_string(1, " - versão do arquivo ") + oVersion.FileVersion);
                    }
                }
                oFolder = new DirectoryInfo(Application.StartupPath + "\\LibEvo");
                foreach (FileSystemInfo oObject in oFolder.GetFileSystemInfos())
                {
                    if (oObject.Extension.ToLower() == ".dll" || oObject.Extension.ToLower() == ".exe" || oObject.Extension.ToLower() == ".com")
                    {
                        oVersion = FileVersionInfo.GetVersionInfo(oObject.FullName);
                        lsbFiles.Items.Add("\\LibEvo\\" + oObject.Name + MultiLang.ml.ml_string(2, " - versão do produto ") + oVersion.ProductVersion + MultiLang.ml.ml_string(1, " - versão do arquivo ") + oVersion.FileVersion);
                    }
                }
            }
            else
            {
                foreach (FileSystemInfo oObject in oFolder.GetFileSystemInfos())
                {
                    if (oObject.Extension.ToLower() == ".dll" || oObject.Extension.ToLower() == ".exe" ||
                        oObject.Extension.ToLower() == ".com")
                    {
                        // Matching uses substrings of the lowercased name, so any name containing,
                        // for example, "security" or "microsoft" anywhere is dropped. Example:
                        // "AForge.Video.dll" lowers to "aforge.video.dll", where IndexOf("aforge")
                        // is 0, which is not below 0, so the file is skipped.
                        if (oObject.Name.ToLower().IndexOf("leadtools") < 0 &&
                            oObject.Name.ToLower().IndexOf("medicalconnection") < 0 &&                            
                            oObject.Name.ToLower().IndexOf("aforge") < 0 &&
                            oObject.Name.ToLower().IndexOf("interop") < 0 &&
                            oObject.Name.ToLower().IndexOf("bouncycastle") < 0 &&
                            oObject.Name.ToLower().IndexOf("dicomobjects.net") < 0 &&
                            oObject.Name.ToLower().IndexOf("security") < 0 &&
                            oObject.Name.ToLower().IndexOf("firebirdclient") < 0 &&
                            oObject.Name.ToLower().IndexOf("msvc") < 0 &&
                            oObject.Name.ToLower().IndexOf("microsoft") < 0 &&
                            oObject.Name.ToLower().IndexOf("system.data.sqlserverce") < 0 &&
                            oObject.Name.ToLower().IndexOf("swscale-2") < 0 &&
                            oObject.Name.ToLower().IndexOf("avfilter-2") < 0 &&
                            oObject.Name.ToLower().IndexOf("avformat-53") < 0 &&
                            oObject.Name.ToLower().IndexOf("avutil-51") < 0 &&
                            oObject.Name.ToLower().IndexOf("avcodec-53") < 0 &&
                            oObject.Name.ToLower().IndexOf("avdevice-53") < 0 &&
                            oObject.Name.ToLower().IndexOf("cmos_usb.dll") < 0 &&
                            oObject.Name.ToLower().IndexOf("dynamicdatadisplay.dll") < 0 &&
                            oObject.Name.ToLower().IndexOf("unins000.exe") < 0 &&
                            oObject.Name.ToLower().IndexOf("vintasoft") < 0 &&
                            oObject.Name.ToLower().IndexOf("freeimage") < 0 &&
                            oObject.Name.ToLower().IndexOf("clearcanvas") < 0
                            )
                        {
                            oVersion = FileVersionInfo.GetVersionInfo(oObject.FullName);
                            lsbFiles.Items.Add(oObject.Name + MultiLang.ml.ml_string(2, " - versão do produto ") +
                                               oVersion.ProductVersion +
                                               MultiLang.ml.ml_string(1, " - versão do arquivo ") +
                                               oVersion.FileVersion);
                        }
                    }
                }
            }
            // ReadConfig runs after the file scan in both modes, so the config lines always come
            // last in the list.
            ReadConfig();
            Application.DoEvents();
            // Selecting index 0 needs at least one item. SetSelected throws
            // ArgumentOutOfRangeException if neither the scan nor ReadConfig added anything.
            lsbFiles.SetSelected(0,true);
        }


        /// <summary>
        /// Appends a heading framed by separator lines, then DMConfig.xml from the EvviZa folder,
        /// line by line and without parsing.
        /// </summary>
        private void ReadConfig()
        {
            // An unset PUBLIC variable concatenates as empty, leaving the root-relative path
            // \EvviZa.
            string strPath = Environment.GetEnvironmentVariable("public") + "\\EvviZa";

            // If the folder is absent, nothing is appended. If the folder exists but DMConfig.xml
            // does not, the StreamReader constructor throws FileNotFoundException.
            if (!Directory.Exists(strPath))
                return;

            lsbFiles.Items.Add("--------------------------");
            lsbFiles.Items.Add("DMConfig.xml");
            lsbFiles.Items.Add("--------------------------");
            String line = ""; 

            using (StreamReader reader = new StreamReader(strPath + "\\DMConfig.xml"))
            {
                // ReadLine returns null at the end of the stream, which ends the loop; empty lines
                // are added as empty items.
                while ((line = reader.ReadLine()) != null)
                {
                    lsbFiles.Items.Add(line);
                }
            }
        }

        /// <summary>
        /// Both shortcuts need Ctrl and Shift held. KeyPreview is set on the form, so these keys
        /// reach this handler even while the list box has focus.
        /// </summary>
        void frmAbout_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Shift && e.KeyCode == Keys.L)
            {
                GetFileVersion(true);                
            }

            if (e.Control && e.Shift && e.KeyCode == Keys.V)
            {
                string strPassword = "";
                if (NorbeNex.General.InputBox(MultiLang.ml.ml_string(39,"Senha"), MultiLang.ml.ml_string(40,"Favor digitar a senha")
                    , ref strPassword, true) == DialogResult.OK)
                {
                    // The expected text is "version" followed by the current two-digit 24-hour
                    // hour and day of month, taken at the moment of comparison. A wrong entry
                    // closes the whole dialog, while cancelling the input box does nothing.
                    if (!strPassword.Equals("version" + DateTime.Now.ToString("HHdd")))
                    {
                        MessageBox.Show(MultiLang.ml.ml_string(41, "Senha inválida"));
                        Close();
                        return;
                    }

                    try
                    {
                        // The default button is No (Button2), so pressing Enter alone declines the
                        // deletion.
                        if (MessageBox.Show(
                                MultiLang.ml.ml_string(42,
                                                       "Deseja deletar todos os registros de controle de versão?"),
                                MultiLang.ml.ml_string(43, "Deletar registros"), MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            // Stores the static DataBase connection strings built from DMConfig
                            // before any DataBase.Controle call in this handler.
                            setConnection();
                            new DataBase.Controle().DeletarTodos();
                            MessageBox.Show(MultiLang.ml.ml_string(44, "Registros deletados com sucesso."));

                            // This inner try reports an ALTER failure with its own message instead
                            // of reaching the outer handler, because the deletion has already
                            // succeeded by this point.
                            try
                            {
                                if (MessageBox.Show(MultiLang.ml.ml_string(45, "Deseja que a base de dados volte a ser compativel apenas com versões anteriores?") + "\r\n" +
                                    MultiLang.ml.ml_string(46, "Será necessário desinstalar essa versão e instalar alguma anterior a 1.0.11.0."),
                                    MultiLang.ml.ml_string(47, "Retornar compatibilidade"), MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                {
                                    new DataBase.Controle().ExecNonQuery(
                                        "ALTER TABLE CONFIG  ALTER COLUMN FATOR_QUALIDADE1 TO FATOR_QUALIDADE ",false,null);
                                    MessageBox.Show(MultiLang.ml.ml_string(48,"Base de dados modificada.") + "\r\n" + MultiLang.ml.ml_string(49,"Favor desinstalar essa versão e instalar uma anterior a 1.0.11.0."));
                                }
                            }
                            catch
                            {
                                MessageBox.Show(MultiLang.ml.ml_string(50, "Erro ao deixar a base compativel com versões anteriores a 1.0.11.0"));
                            }

                            
                        }
                    }
                    catch 
                    {
                        // Reached by any exception from setConnection, DeletarTodos or the success
                        // message box.
                        MessageBox.Show(MultiLang.ml.ml_string(51,"Erro ao deletar os registros"));
                    }
                }
            }
        }


        /// <summary>
        /// Reads database settings through NorbeNex.DMConfig from the PUBLIC path and writes the
        /// results to the static DataBase.DataBase.stringConnection and strConnection fields.
        /// </summary>
        private void setConnection()
        {

            NorbeNex.DMConfig dmConfig = new NorbeNex.DMConfig(Environment.GetEnvironmentVariable("public"));
            
            string strConnection;
            string[] strtmpConnection;

            strConnection = @"User ID=sysdba;Password=masterkey;Database=" + dmConfig.dmDataBase.RootDB +
                (dmConfig.dmDataBase.RootDBisAlias()? "; " : "\\imagem.fdb; ") +
                        @"DataSource=" + dmConfig.dmDataBase.Server +
                        @";Port=" + dmConfig.dmDataBase.Port + @";Dialect=3;Charset=WIN1252;";
            // Index 0 holds the database part, and index 2 holds the server, port and the extra
            // ConnectionString settings.
            strtmpConnection = new string[5];
            strtmpConnection[0] = @"Database=" + dmConfig.dmDataBase.RootDB; 
            strtmpConnection[2] = @"DataSource=" + dmConfig.dmDataBase.Server +
                                  @";Port=" + dmConfig.dmDataBase.Port + ";" +
                                  dmConfig.dmDataBase.ConnectionString;
            // An alias RootDB is used as it is; otherwise "\imagem.fdb" is appended. Example: a
            // RootDB of "D:\db" that is not an alias gives "Database=D:\db\imagem.fdb;" followed
            // by ConnectionString.
            strConnection = @"Database=" + dmConfig.dmDataBase.RootDB + (dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb;") +
                dmConfig.dmDataBase.ConnectionString;

            DataBase.DataBase.stringConnection = strConnection;
            DataBase.DataBase.strConnection = strtmpConnection;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCopyInfo_Click(object sender, EventArgs e)
        {
            // The header carries the copy time as day/month/year with a 24-hour clock, then a
            // blank line. Each list item follows on its own CRLF-terminated line.
            string strText = MultiLang.ml.ml_string(4,"EvviZa - Data: ") + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "\r\n\r\n";

            foreach (string strTmp in lsbFiles.Items)
               strText += strTmp + "\r\n";

            // Any exception from Clipboard.SetText, such as when the clipboard is held by another
            // process, is swallowed, so the button then has no visible effect.
            try
            {
                Clipboard.SetText(strText);
            }
            catch
            {}
        }

    }
}
