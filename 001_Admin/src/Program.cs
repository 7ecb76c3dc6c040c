/*
 * Entry point that allows one running instance, shows the language selection and license setup,
 * then either handles a backup scheduled-task command line and exits or runs the connection
 * settings form. The backup path reads the first ConfigImg row and uses its Backup_Set counter so
 * the daily task is registered only once.
 */
using System;
using System.Windows.Forms;
using MultiLang;
using System.Diagnostics;
using System.IO;
using DataBase;
using License;
using System.Threading;
using NorbeNex;


namespace Admin
{
    #region Program
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool bCreateNew;

            // The using block keeps the named mutex owned for all of Main, so a second launch sees
            // bCreateNew false and exits at once.
            using (Mutex mixMutex = new Mutex(true, "Admin", out bCreateNew))
            {
                if (!bCreateNew) return;

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                SelectLanguage _s = new SelectLanguage();
                _s.LoadSettingsAndShow();
                _s.Dispose();
                _s = null;

                newLicense.SetNewLicense();

                //caso seja criação da tarefa de backup na instalação do servidor
                if (System.Environment.GetCommandLineArgs().Length > 1 && System.Environment.GetCommandLineArgs()[1] == "CreateBackupTask" && System.Environment.GetCommandLineArgs().Length > 2 && System.Environment.GetCommandLineArgs()[2] == "ServerInstalation" && System.IO.File.Exists(Application.StartupPath + "\\BackupAuto.bat"))
                {
                    ConfigImg oImg = new ConfigImg();

                    System.Data.DataView dv = oImg.Selecionar();

                    // When ID_Config is null or not positive, control falls through to
                    // Application.Run, where frmAdmin's constructor sees the arguments and calls
                    // CheckBackup_Set.
                    if (dv[0]["ID_Config"] != System.DBNull.Value && (int)dv[0]["ID_Config"] > 0)
                    {
                        try
                        {
                            if (dv[0]["backup_set"] != System.DBNull.Value &&
                                (int) dv[0]["Backup_Set"] == 0)
                            {
                                // The /F switch replaces any existing task of the same name; the
                                // counter is raised afterwards so later runs with Backup_Set above
                                // 0 skip creation.
                                Process.Start("schtasks",
                                              "/Create /F /SC DAILY /ST 17:00 /TN \"DM Image Backup\" /TR \"'" +
                                              Application.StartupPath +
                                              "\\BackupAuto.bat'\"");
                                oImg.AlterarBackup_Set((int) dv[0]["ID_Config"],
                                                       (int) dv[0]["Backup_Set"] + 1);
                            }
                            // Returns whether or not the task was created, so the form is not
                            // shown in this mode.
                            return;
                        }
                        catch
                        {
                            MessageBox.Show(MultiLang.ml.ml_string(56,"Erro ao criar tarefa de backup"));
                            return;
                        }
                    }
                }
                else if (System.Environment.GetCommandLineArgs().Length > 1 && System.Environment.GetCommandLineArgs()[1] == "DeleteBackupTask")
                {
                    //apaga a tarefa anterior
                    Process.Start("schtasks", "/Delete /F /TN \"DM Image Backup\"");
                    return;
                }

                Application.Run(new frmAdmin());
            }
        }
    }
    #endregion
}
