/*
 * Runs startup for a single-instance Windows Forms application: it picks the language, reads
 * licence data, settles on licensed, demo or blocked mode, publishes the outcome and the
 * connection strings in clsGeneral static state, and checks the version-control record before
 * opening frmPrincipal. Licence expiry and demo days are counted in whole days from the licence's
 * due date and the install date. An unlicensed start may run Registro.exe through
 * LaunchCommandLineApp, and its exit code steers the rest of Main. Every early return ends the
 * process without opening the main form. Decrypt is a standalone helper that turns Base64
 * ciphertext back into text with AES and a salt-derived key.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Threading;
using DataBase;
using System.Data;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using Cadastro;
using NorbeNex;
using License;
using System.Security.Cryptography;
using MultiLang;

namespace EvviZa
{
    /// <summary>
    /// Holds the process entry point plus two static helpers, and no instance state.
    /// </summary>
    static class Program
    {
        
        /// <summary>
        /// Windows Forms and its dialogs need the UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            //declaracoes de variaveis
            bool blnIsLicensed = false;
            // Exit code of the registration program: negative aborts startup, 0 rereads the
            // licence, 5 and 1 continue as eMonoUser, and anything else continues unlicensed.
            int res = -1;
            bool blnisDICOMPrint = false;
            General.eVersion newVersion = new General.eVersion();

            // The named mutex is created already owned, and the using keeps it alive until
            // Application.Run returns, so the name stays taken for the whole session.
            using (Mutex mutex = new Mutex(true, "EvviZa", out bool createdNew))
            {
                // Another running instance holds the name, so this one exits without any message.
                if (!createdNew)
                {
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                SelectLanguage slFrmLang = new SelectLanguage();
                slFrmLang.LoadSettingsAndShow();
                // The chosen culture goes into DataBase.strIdioma before any of the ml.ml_string
                // lookups below.
                DataBase.DataBase.strIdioma = slFrmLang.lstCultures.SelectedItem.ToString();
                slFrmLang.Dispose();
                slFrmLang = null;

                //Verificar licenças
                frmLicSplashScreen frmBackGround = new frmLicSplashScreen(ml.ml_string(318, "Iniciando sistema..."));
                frmBackGround.TopMost = true;
                frmBackGround.Show();
                // The licence object is set up before anything below reads dt_Vencto,
                // CheckInstallDate or GetLicencaParams.
                newLicense.SetNewLicense();

                //Carregar dados de controle de versões

                DataBase.Controle objCheckForNewVersion = new Controle();

                try
                {
                    // This first query runs before any licence check, and if it throws, its
                    // message is shown and startup stops.
                    new ConfigImg().Selecionar(1);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }

                // The version-control row is looked up by the executable's file version string and
                // only read again at the Count check further down.
                DataView dvTable = objCheckForNewVersion.Selecionar(System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath).FileVersion);

                try
                {
                    newLicense.GetLicencaParams(ref newVersion, out blnIsLicensed, out blnisDICOMPrint);
                }
                catch (Exception ex)
                {
                    // Exceptions whose Source is "database" in any letter case get the connection
                    // message, and every other failure shows its own text.
                    if (ex.Source.ToLower() == "database")
                        MessageBox.Show(ml.ml_string(319, "Erro ao conectar a Base de Dados"));
                    else
                    {
                        MessageBox.Show(ml.ml_string(172, "Erro: ") + ex.Message, ml.ml_string(320, "Erro ao verificar licenças"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }

                // Licensed installs are checked against their due date, and TimeSpan.Days
                // truncates toward zero, so 3.5 days past due gives -3 while 0.5 days past due
                // gives 0.
                if (blnIsLicensed) //Verificação de data de Validade da licença
                {
                    CheckboxDialog ckDontShow = new CheckboxDialog();
                    // The box starts as the inverse of the stored setting: a true
                    // LicenseDisplayWarn means "keep showing", so the box is unchecked.
                    ckDontShow.Chk.Checked = !Properties.Settings.Default.LicenseDisplayWarn;
                    ckDontShow.btnNo.Visible = false;
                    ckDontShow.btnOk.Text = "Ok";
                    ckDontShow.frmForm.BackgroundImage = Properties.Resources.fundo_tela;
                    ckDontShow.frmForm.BackgroundImageLayout = ImageLayout.Stretch;
                    ckDontShow.label.Font = new System.Drawing.Font(ckDontShow.label.Font.FontFamily, ckDontShow.label.Font.Size, System.Drawing.FontStyle.Bold);

                    // Seven or more whole days past due: the message can't be suppressed and
                    // startup stops after it.
                    if ((newLicense.dt_Vencto - DateTime.Now).Days <= -7)//muito vencida
                    {
                        ckDontShow.Chk.Enabled = false;
                        ckDontShow.Chk.Checked = false;
                        ckDontShow.ShowDialog(ml.ml_string(242, "Não mostrar esta mensagem novamente."), ml.ml_string(321, "Licença com data vencida.") + "\r\n" + ml.ml_string(322, "Favor entrar em contato."), ml.ml_string(323, "Licença Vencida"), 350, 150);
                        return;
                    }
                    else if ((newLicense.dt_Vencto - DateTime.Now).Days < 0) //Muito recente, avisa a qualquer inicialização
                    {
                        ckDontShow.Chk.Enabled = false;
                        ckDontShow.Chk.Checked = false;
                        // One to six whole days past due, with the grace left shown as 7 plus
                        // Days, so -3 reads "4 dia(s)".
                        ckDontShow.ShowDialog(ml.ml_string(242, "Não mostrar esta mensagem novamente."), ml.ml_string(324, "Licença com data vencida. Você tem ") + (7 + (newLicense.dt_Vencto - DateTime.Now).Days) + ml.ml_string(325, " dia(s) de uso.") + "\r\n" + ml.ml_string(326, "Favor verificar."), ml.ml_string(323, "Licença Vencida"), 350, 150);
                    }
                    else if ((newLicense.dt_Vencto - DateTime.Now).Days < 7) //Menos de 7 dias para vencer
                    {
                        // Zero to six whole days before the due date, the warning shows only while
                        // the setting allows it, and otherwise the box is checked to match the
                        // setting.
                        if (Properties.Settings.Default.LicenseDisplayWarn)
                            ckDontShow.ShowDialog(ml.ml_string(242, "Não mostrar esta mensagem novamente."), ml.ml_string(327, "Licença prestes a vencer.") + "\r\n" + ml.ml_string(326, "Favor verificar."), ml.ml_string(328, "Licença a vencer"), 350, 150);
                        else
                            ckDontShow.Chk.Checked = true;
                    }
                    else
                    {
                        // With seven or more days left, the box is cleared so the saved setting
                        // below goes back to showing warnings.
                        ckDontShow.Chk.Checked = false;
                    }

                    // The setting is written only when it disagrees with the dialog's choice,
                    // which avoids saving on every start.
                    if (ckDontShow.bDontShow == Properties.Settings.Default.LicenseDisplayWarn)
                    {
                        Properties.Settings.Default.LicenseDisplayWarn = !ckDontShow.bDontShow;
                        Properties.Settings.Default.Save();
                    }
                }
                else //Verificação de datas da instalação e do último contato com o aplicativo e Registro automático
                {
                    // Unlicensed installs run registration when the patient-count check is true or
                    // the install is more than 23 days old; Math.Abs also counts a clock set
                    // before the install date.
                    if (new Paciente().CheckCountPatient() || Math.Abs((DateTime.Now - newLicense.CheckInstallDate()).Days) > 23) //Verifica a quantidade de pacientes cadastrados e a data da instalação
                    {
                        // The topmost splash is closed so it doesn't cover the external
                        // registration window.
                        frmBackGround.Close();
                        // Registro gets the real day count when it exceeds 23, and 24 otherwise,
                        // so a 10-day-old install with too many patients passes 24 and a
                        // 30-day-old install passes 30.
                        res = LaunchCommandLineApp(Math.Abs((DateTime.Now - newLicense.CheckInstallDate()).Days) > 23 ? Math.Abs((DateTime.Now - newLicense.CheckInstallDate()).Days) : 24);
                        
                        if (res == 1)
                        {
                            newVersion = General.eVersion.eMonoUser;
                        }
                    }
                    else
                    {
                        // Registration isn't needed yet, so the result is treated as a normal
                        // unlicensed continue.
                        res = 1;
                        newVersion = General.eVersion.eMonoUser;
                    }
                    if (res < 0) //abortar inicializacao: res == -1
                    {
                        return;
                    }
                    else if (res == 0)
                    {

                        blnIsLicensed = true;
                        // After a successful registration the licence is read again, and its out
                        // value replaces the true set just above.
                        newLicense.GetLicencaParams(ref newVersion, out blnIsLicensed, out blnisDICOMPrint);
                    }
                    else if (res == 5)
                    {
                        // Code 5 is folded into the same path as 1: unlicensed and eMonoUser.
                        blnIsLicensed = false;
                        res = 1;
                        newVersion = General.eVersion.eMonoUser;
                    }
                    else //Continua sem licenca
                    {
                        blnIsLicensed = false;
                    }
                }
                // Covers every path still unlicensed, including a reread after registration that
                // came back false.
                if (!blnIsLicensed)
                {
                    DateTime installdate = newLicense.CheckInstallDate();

                    // Demo window in whole days since install: up to 30 runs as eMonoUser, 31 to
                    // 37 warns, and more than 37 stops startup.
                    if (Math.Abs((DateTime.Now - installdate).Days) > 30)
                    {
                        if (Math.Abs((DateTime.Now - installdate).Days) > 37)
                        {
                            MessageBox.Show(ml.ml_string(329, "Período de Demonstração Expirado, favor registrar o software."), ml.ml_string(330, "Demonstração Expirado"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        else
                        {
                            // The days left are 37 minus the age, with two digits, so an install
                            // 33 days old shows "04".
                            MessageBox.Show(ml.ml_string(329, "Período de Demonstração Expirado, favor registrar o software.") + "\r\n" +
                                            (37 - Math.Abs((DateTime.Now - installdate).Days)).ToString("00") + ml.ml_string(331, " dias restantes de uso em Modo Demonstrativo"), ml.ml_string(330, "Demonstração Expirado"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            blnIsLicensed = false;
                        }
                    }
                    else 
                    {
                        blnIsLicensed = true;
                        newVersion = General.eVersion.eMonoUser;
                    }
                }

                // This value is overwritten a few lines below by the RootDir from DMConfig, which
                // is the one that stays.
                clsGeneral.strRootDir = clsGeneral.GetIniConf();
                clsGeneral.isLicenced = blnIsLicensed;
                clsGeneral.isDICOMPrint = blnisDICOMPrint;
                clsGeneral.App_NewVersion = newVersion;
                // The configuration is loaded from the folder named by the PUBLIC environment
                // variable.
                clsGeneral.dmConfig = new DMConfig(Environment.GetEnvironmentVariable("public"));
                clsGeneral.strRootDir = clsGeneral.dmConfig.dmApplication.RootDir;
                // A first full connection string is built here, and the lines below replace it.
                clsGeneral.stringConnection = "User ID=sysdba;Password=masterkey;Database=" + clsGeneral.dmConfig.dmDataBase.RootDB + (clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb; ") +
                                       "DataSource=" + clsGeneral.dmConfig.dmDataBase.Server + ";Port=" + clsGeneral.dmConfig.dmDataBase.Port + ";Dialect=3;Charset=WIN1252;";

                // The connection is also kept in three parts: database path, file suffix, and
                // server settings.
                clsGeneral.strConnection[0] = "User ID=sysdba;Password=masterkey;Database=" + clsGeneral.dmConfig.dmDataBase.RootDB;
                // An alias is used as given, while a folder gets the database file name appended,
                // so a RootDB of C:\Dados becomes C:\Dados\imagem.fdb.
                clsGeneral.strConnection[1] = clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb; ";
                clsGeneral.strConnection[2] = "DataSource=" + clsGeneral.dmConfig.dmDataBase.Server + ";Port=" + clsGeneral.dmConfig.dmDataBase.Port + ";Dialect=3;Charset=WIN1252;";


                // Parts 0 and 2 are rebuilt so the remaining parameters come from the configured
                // ConnectionString, and part 1 keeps its suffix.
                clsGeneral.strConnection[0] = "Database=" + clsGeneral.dmConfig.dmDataBase.RootDB;
                clsGeneral.strConnection[2] = "DataSource=" + clsGeneral.dmConfig.dmDataBase.Server + ";Port=" + clsGeneral.dmConfig.dmDataBase.Port + ";" + clsGeneral.dmConfig.dmDataBase.ConnectionString;

                // The final string holds only the database location followed by ConnectionString,
                // while server and port appear only in strConnection[2].
                clsGeneral.stringConnection = "Database=" + clsGeneral.dmConfig.dmDataBase.RootDB + (clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb;") + clsGeneral.dmConfig.dmDataBase.ConnectionString;

                clsGeneral.dmConfig.dmApplication.isDICOMPrint = blnisDICOMPrint;
                // The configuration stores the edition as the enum's integer value.
                clsGeneral.dmConfig.dmApplication.App_Version = (int)newVersion;


                // Without a row for this executable's version, only error #1 is shown and the main
                // form never opens.
                if (dvTable.Count > 0)
                {
                    int blnCanOpenApplication = -1;
                    // If the control data fails its check, error #2 is shown and startup ends
                    // without opening the main form.
                    if (!objCheckForNewVersion.CheckDados())
                        MessageBox.Show(ml.ml_string(332, "Erro na verificação dos dados de controle de versão.") + " #2");
                    else
                    {
                        // A result of -1 means a newer version exists, 0 together with a past
                        // DataLimite means the deadline has passed, and any other value opens the
                        // application directly.
                        blnCanOpenApplication = objCheckForNewVersion.CheckVersion(objCheckForNewVersion.Versao, System.Windows.Forms.Application.ExecutablePath);
                        if (blnCanOpenApplication == -1) //Existe atualizações disponíveis, mas podem ser carregadas normalmente.
                        {
                            // Tipo "Allow" lets an outdated version run, and any other value shows
                            // a minimum-version notice and then ends startup.
                            if (objCheckForNewVersion.Tipo == "Allow")
                            {
                                // The reminder comes back only after more than 30 days since
                                // VersionMsg, which is stamped only when the user keeps the box
                                // checked.
                                if ((DateTime.Now - Properties.Settings.Default.VersionMsg).Days > 30) //sistema guarda o ultimo contato da primeira mensagem            
                                {
                                    CheckboxDialog ckDontShow = new CheckboxDialog();
                                    ckDontShow.Chk.Checked = true;
                                    ckDontShow.btnNo.Visible = false;
                                    ckDontShow.btnOk.Text = "Ok";
                                    ckDontShow.frmForm.BackgroundImage = Properties.Resources.fundo_tela;
                                    ckDontShow.frmForm.BackgroundImageLayout = ImageLayout.Stretch;
                                    ckDontShow.label.Font = new System.Drawing.Font(ckDontShow.label.Font.FontFamily, ckDontShow.label.Font.Size, System.Drawing.FontStyle.Bold);
                                    ckDontShow.ShowDialog(ml.ml_string(242, "Não mostrar esta mensagem novamente."), ml.ml_string(333, "Nova versão ( ") + objCheckForNewVersion.Versao + ml.ml_string(334, " ) disponível. Favor Verificar."), ml.ml_string(335, "Nova versão disponível"), 350, 150);
                                    if (ckDontShow.bDontShow)
                                    {
                                        Properties.Settings.Default.VersionMsg = DateTime.Now;
                                        Properties.Settings.Default.Save();
                                    }
                                }                                
                                frmBackGround.Close();
                                // Application.Run blocks until the main form closes, and the using
                                // then releases the mutex.
                                Application.Run(new frmPrincipal());
                            }
                            else
                            {
                                CheckboxDialog ckDontShow = new CheckboxDialog();
                                ckDontShow.Chk.Checked = true;
                                ckDontShow.btnNo.Visible = false;
                                ckDontShow.btnOk.Text = "Ok";
                                ckDontShow.frmForm.BackgroundImage = Properties.Resources.fundo_tela;
                                ckDontShow.frmForm.BackgroundImageLayout = ImageLayout.Stretch;
                                ckDontShow.label.Font = new System.Drawing.Font(ckDontShow.label.Font.FontFamily, ckDontShow.label.Font.Size, System.Drawing.FontStyle.Bold);
                                // The checkbox is hidden and its label left empty, because this
                                // notice is not optional and the application doesn't start after
                                // it.
                                ckDontShow.Chk.Visible = false;
                                ckDontShow.ShowDialog("", ml.ml_string(336, "Versão ") + Application.ProductVersion + ml.ml_string(337, " desatualizada, favor verificar.") + "\r\n" + ml.ml_string(338, "Versão mínima: ") + objCheckForNewVersion.Versao, ml.ml_string(335, "Nova versão disponível"), 350, 150);
                            }
                        }
                        else if (blnCanOpenApplication == 0 && objCheckForNewVersion.DataLimite < DateTime.Now) //Existe versão nova e a data limite para utilizar a verão atual foi atingida.
                        {
                            // Same 30-day reminder rule as above, but the application still opens
                            // once the deadline has passed.
                            if ((DateTime.Now - Properties.Settings.Default.VersionMsg).Days > 30) //sistema guarda o ultimo contato da primeira mensagem
                            {
                                CheckboxDialog ckDontShow = new CheckboxDialog();
                                ckDontShow.Chk.Checked = true;
                                ckDontShow.btnNo.Visible = false;
                                ckDontShow.btnOk.Text = ml.ml_string(339, "Ok");
                                ckDontShow.frmForm.BackgroundImage = Properties.Resources.fundo_tela;
                                ckDontShow.frmForm.BackgroundImageLayout = ImageLayout.Stretch;
                                ckDontShow.label.Font = new System.Drawing.Font(ckDontShow.label.Font.FontFamily, ckDontShow.label.Font.Size, System.Drawing.FontStyle.Bold);
                                ckDontShow.ShowDialog(ml.ml_string(242, "Não mostrar esta mensagem novamente."), ml.ml_string(340, "Data limite para essa versão atingida. Favor verificar uma atualização."), ml.ml_string(341, "Data Limite Atingida"), 350, 150);
                                if (ckDontShow.bDontShow)
                                {
                                    Properties.Settings.Default.VersionMsg = DateTime.Now;
                                    Properties.Settings.Default.Save();
                                }
                            }
                            frmBackGround.Close();
                            Application.Run(new frmPrincipal());
                        }
                        else
                        {
                            frmBackGround.Close();
                            Application.Run(new frmPrincipal());
                        }
                    }
                }
                else
                    MessageBox.Show(ml.ml_string(342, "Erro na verificação do controle de versão.") + " #1");
            }
        }

        /// <summary>
        /// Runs Registro.exe from the startup folder with the day count as its only argument and
        /// returns its exit code, or -1 if it can't be started.
        /// </summary>
        private static int LaunchCommandLineApp(int iDays)
        {
            int iRes = -1;
            try
            {
                
                // Create the ProcessInfo object
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.CreateNoWindow = false;
                // With UseShellExecute set, the program is started through the Windows shell in a
                // normal visible window.
                startInfo.UseShellExecute = true;
                startInfo.FileName = Path.Combine(Application.StartupPath, "Registro.exe");
                startInfo.WindowStyle = ProcessWindowStyle.Normal;

                startInfo.Arguments = iDays.ToString();

                // Start the process.
                using (System.Diagnostics.Process exeProcess = System.Diagnostics.Process.Start(startInfo))
                {
                    // The startup thread blocks until Registro exits, and because the code is cast
                    // to sbyte, any value from 128 to 255 turns negative (200 gives -56), so Main
                    // aborts as it does for -1.
                    exeProcess.WaitForExit();
                    // Registro's -1 (abort) comes back as 255 where exit codes are one byte
                    iRes = (sbyte)exeProcess.ExitCode;
                }

            }
            catch (Exception ex)
            {
                // A launch failure, such as a missing Registro.exe, is reported and mapped to the
                // abort code.
                MessageBox.Show("Error: " + ex.Message);
                iRes = -1;
            }

            return iRes;
        }

        /// <summary>
        /// Decodes Base64 text and decrypts it with AES, using a 16-byte key derived from a fixed
        /// passphrase and the caller's salt, then returns UTF-8 text, or an empty string on any
        /// failure.
        /// </summary>
        public static string Decrypt(string text, string salt)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER");

            try
            {
                using (var aes = new AesManaged())
                {
                    // Rfc2898DeriveBytes throws for salts shorter than eight bytes, and that lands
                    // in the catch, so such calls return an empty string.
                    var deriveBytes = new Rfc2898DeriveBytes(Encoding.UTF8.GetString(bytes, 0, bytes.Length), Encoding.UTF8.GetBytes(salt));

                    // Sixteen derived bytes give AES-128, and the IV reuses those same bytes.
                    aes.Key = deriveBytes.GetBytes(16);
                    aes.IV = aes.Key;

                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            // Invalid Base64 or a null text throws here and is turned into the
                            // empty result.
                            byte[] input = Convert.FromBase64String(text);
                            cryptoStream.Write(input, 0, input.Length);
                            // Flush doesn't finish decryption: the final block and padding are
                            // handled when the inner using disposes the CryptoStream, so ToArray
                            // must stay after it.
                            cryptoStream.Flush();
                        }
                        // ToArray still works after the CryptoStream has closed the MemoryStream,
                        // and it returns the full plaintext.
                        var output = memoryStream.ToArray();
                        return Encoding.UTF8.GetString(output, 0, output.Length);
                    }
                }
            }
            catch
            {
                // Wrong key, bad padding and every other error give an empty string, so callers
                // can't tell a failure apart from empty plaintext.
                return string.Empty;
            }
        }

    }
}
