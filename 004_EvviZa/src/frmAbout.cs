/*
 * An About dialog that, on load, adds the product version of EvviZa.exe to a label and lists the
 * .dll, .exe and .com files in the startup folder with their file versions, skipping names that
 * contain any of a fixed set of fragments. OK closes the dialog. The same KeyDown handler is wired
 * to the form and the list box. Ctrl+Shift+V asks for a password, then offers to delete all
 * version-control records and, after that, to rename a CONFIG column for builds older than
 * 1.0.11.0.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using FirebirdSql.Data.FirebirdClient;
using DataBase;

namespace EvviZa
{
    public partial class frmAbout : Form
    {
        public frmAbout()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs after InitializeComponent has created the label and list box, so both can be filled
        /// here.
        /// </summary>
        private void frmAbout_Load(object sender, EventArgs e)
        {
            GetFileVersion();
        }

        private void GetFileVersion()
        {

            // The label keeps its designer text and the product version of EvviZa.exe is
            // appended to it. EvviZa.exe must exist in the startup folder, or GetVersionInfo
            // throws.
            lblProductVersion.Text += " " + FileVersionInfo.GetVersionInfo(Application.StartupPath + @"\EvviZa.exe").ProductVersion;

            // Removes the item loaded from resources by the designer, so the list holds only this
            // scan's entries.
            lsbFiles.Items.Clear();
            FileVersionInfo myFileVersionInfo = null;
            DirectoryInfo myDirectoryInfo = new DirectoryInfo(Application.StartupPath);
            // Only the top level of the startup folder is read; subfolders are not searched.
            foreach (FileSystemInfo myFile in myDirectoryInfo.GetFileSystemInfos())
            {
                // Extension includes the leading dot, and lowercasing makes the test
                // case-insensitive, so "Tool.DLL" matches ".dll".
                if (myFile.Extension.ToLower() == ".dll" || myFile.Extension.ToLower() == ".exe" || myFile.Extension.ToLower() == ".com")
                {
                    // Each test is a substring match on the lowercased name, not an exact match: a
                    // file is skipped if its name contains any fragment anywhere. For example,
                    // "System.Security.dll" is dropped by "security" and "MyInterop.dll" by
                    // "interop".
                    if (myFile.Name.ToLower().IndexOf("unins000.exe") < 0 &&
                        myFile.Name.ToLower().IndexOf("dynamicdatadisplay") < 0 &&
                        myFile.Name.ToLower().IndexOf("acessoremoto") < 0 &&
                        myFile.Name.ToLower().IndexOf("leadtools") < 0 &&
                        myFile.Name.ToLower().IndexOf("medicalconnection") < 0 &&
                        myFile.Name.ToLower().IndexOf("aforge") < 0 &&
                        myFile.Name.ToLower().IndexOf("interop") < 0 &&
                        myFile.Name.ToLower().IndexOf("bouncycastle") < 0 &&
                        myFile.Name.ToLower().IndexOf("dicomobjects.net") < 0 &&
                        myFile.Name.ToLower().IndexOf("security") < 0 &&
                        myFile.Name.ToLower().IndexOf("firebirdclient") < 0 &&
                        myFile.Name.ToLower().IndexOf("msvc") < 0 &&
                        myFile.Name.ToLower().IndexOf("microsoft") < 0 &&
                        myFile.Name.ToLower().IndexOf("system.data.sqlserverce") < 0 &&
                        myFile.Name.ToLower().IndexOf("swscale-2") < 0 &&
                        myFile.Name.ToLower().IndexOf("avfilter-2") < 0 &&
                        myFile.Name.ToLower().IndexOf("avformat-53") < 0 &&
                        myFile.Name.ToLower().IndexOf("avutil-51") < 0 &&
                        myFile.Name.ToLower().IndexOf("avcodec-53") < 0 &&
                        myFile.Name.ToLower().IndexOf("avdevice-53") < 0 &&
                        myFile.Name.ToLower().IndexOf("cmos_usb.dll") < 0 &&
                        myFile.Name.ToLower().IndexOf("freeimage") < 0 &&
                        myFile.Name.ToLower().IndexOf("vintasoft") < 0 &&
                        myFile.Name.ToLower().IndexOf("clearcanvas") < 0)
                    {
                        myFileVersionInfo = FileVersionInfo.GetVersionInfo(myFile.FullName);
                        // Each entry is the file name, then the localized separator text 140, then
                        // FileVersion. If a file has no version resource, FileVersion is null and
                        // concatenation adds nothing after the separator.
                        lsbFiles.Items.Add(myFile.Name + MultiLang.ml.ml_string(140, " - versão do arquivo: ") + myFileVersionInfo.FileVersion);
                    }
                }
            }

            // Lets pending window messages be processed before the first entry is selected.
            Application.DoEvents();
            // SetSelected throws if the list is empty. EvviZa.exe passes every filter and must
            // exist for the label line above, so at least that entry is normally present.
            lsbFiles.SetSelected(0, true);
        }

        private void frmAbout_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+Shift+V is handled; every other key press is ignored.
            if (e.Control &&
                e.Shift &&
                e.KeyCode == Keys.V)
            {
                string strPassword = "";
                // If the input box is not closed with OK, nothing else happens.
                if (NorbeNex.General.InputBox(MultiLang.ml.ml_string(141, "Senha"), MultiLang.ml.ml_string(142, "Favor digitar a senha"), ref strPassword, true) == DialogResult.OK)
                {
                    // The expected password is "version" followed by the current hour (24-hour)
                    // and the day of the month. At 09:30 on the 7th it is "version0907". The
                    // comparison is case-sensitive, and a wrong password also closes the dialog.
                    if (!strPassword.Equals("version" + DateTime.Now.ToString("HHdd")))
                    {
                        MessageBox.Show(MultiLang.ml.ml_string(143, "Senha inválida"));
                        this.Close();
                        return;
                    }

                    // Covers the first prompt and the deletion. Errors from the compatibility step
                    // are caught by the inner catch, so this message refers only to deletion.
                    try
                    {
                        // Button2 (No) is the default, so pressing Enter does not confirm the
                        // deletion.
                        if (MessageBox.Show(MultiLang.ml.ml_string(144, "Deseja deletar todos os registros de controle de versão?"), MultiLang.ml.ml_string(145, "Deletar registros"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            new DataBase.Controle().DeletarTodos();
                            MessageBox.Show(MultiLang.ml.ml_string(146, "Registros deletados com sucesso."));

                            // This step is reached only after the deletion succeeded. It has its
                            // own catch, so a failure here shows message 150 instead of the
                            // deletion error.
                            try
                            {
                                if (MessageBox.Show(MultiLang.ml.ml_string(178, "Deseja que a base de dados volte a ser compativel apenas com versões anteriores?") + "\r\n" +
                                                    MultiLang.ml.ml_string(147, "Será necessário desinstalar essa versão e instalar alguma anterior a 1.0.11.0."),
                                                    MultiLang.ml.ml_string(148, "Retornar compatibilidade"),
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question,
                                                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                {
                                    // Renames CONFIG.FATOR_QUALIDADE1 to FATOR_QUALIDADE, with no
                                    // parameters passed.
                                    new Controle().ExecNonQuery("ALTER TABLE CONFIG " +
                                                                " ALTER COLUMN FATOR_QUALIDADE1 TO FATOR_QUALIDADE ", false, (List<FbParameter>)null);
                                    // The database is only altered here; the user must uninstall
                                    // and reinstall an older build themselves.
                                    MessageBox.Show(MultiLang.ml.ml_string(179, "Base de dados modificada.") + "\r\n" +
                                                    MultiLang.ml.ml_string(149, "Favor desinstalar essa versão e instalar uma anterior a 1.0.11.0."));
                                }
                            }
                            catch
                            {
                                MessageBox.Show(MultiLang.ml.ml_string(150, "Erro ao deixar a base compativel com versões anteriores a 1.0.11.0"));
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show(MultiLang.ml.ml_string(151, "Erro ao deletar os registros"));
                    }
                }
            }
        }
    }
}
