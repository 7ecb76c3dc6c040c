/*
 * Drives Admin's window, its dialogs and Admin.exe's command line against the shared database and
 * DMConfig.xml. Modal windows are answered through CadastroUi callbacks, and hidden Ctrl+Shift
 * shortcuts are reached by calling private key handlers through reflection. A test that changes
 * shared state first reads the old value and writes it back in a finally block: the DMConfig
 * connection, config row 1's access_control, or the first row's Backup_Set. Without that, later
 * tests would run against the changed server, port, access level or backup flag. Command-line
 * tests start Admin.exe under mono and then poll the file system for its effect.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Admin;
using NorbeNex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Admin's jobs, run through frmAdmin, its dialogs and Admin.exe's command line against the
    /// database and DMConfig.xml that test.sh sets up. CadastroUi answers the modal windows.
    /// </summary>
    public class AdminTests
    {
        /// <summary>
        /// Read from the environment on every access and passed to each DMConfig here, so every
        /// test loads and saves the same configuration; an unset variable gives null.
        /// </summary>
        static string Public => Environment.GetEnvironmentVariable("public");

        /// <summary>
        /// xUnit creates a fresh instance for each test, so this runs before every test, just as it
        /// does at the application's start.
        /// </summary>
        public AdminTests()
        {
            // Program.Main points the data classes at DMConfig's database before anything else.
            License.newLicense.SetNewLicense();
        }

        /// <summary>
        /// Calls the form's private frmAdmin_KeyDown directly, always with Control and Shift added
        /// to the key. For example, Keys.R arrives as Ctrl+Shift+R. If the handler is renamed,
        /// GetMethod returns null and Invoke throws NullReferenceException.
        /// </summary>
        static void Press(frmAdmin form, Keys key)
        {
            typeof(frmAdmin).GetMethod("frmAdmin_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, new KeyEventArgs(Keys.Control | Keys.Shift | key) });
        }

        [Fact]
        public void BtnOk_SavesTheConnectionForTheNextStart()
        {
            // The three values are captured before the form runs so the finally block can put the
            // configuration back for the other tests.
            DMDataBase before = new DMConfig(Public).dmDataBase;
            string server = before.Server, root = before.RootDB;
            int port = before.Port;
            try
            {
                // The CadastroUi over an empty Panel is used only to answer any modal window btnOk
                // might open, and it is disposed with the form.
                using (new CadastroUi(new Panel()))
                using (frmAdmin form = new frmAdmin())
                {
                    form.Show();
                    CadastroUi.Get<RadioButton>(form, "rdbRemote").Checked = true;
                    CadastroUi.Type(form, "txtServer", "servidor1");
                    CadastroUi.Get<NumericUpDown>(form, "nudPort").Value = 3051;
                    CadastroUi.Click(form, "btnOk");
                }
                DMDataBase saved = new DMConfig(Public).dmDataBase;
                // Server and port must be the typed values, while RootDB must be left unchanged,
                // so btnOk must not overwrite fields the test did not touch.
                Assert.Equal(new object[] { "servidor1", 3051, "dbImageImagem" }, new object[] { saved.Server, saved.Port, saved.RootDB });
                // A second form reads the saved configuration when it is built, so a checked
                // Remote button shows that the remote mode itself was persisted.
                using (frmAdmin next = new frmAdmin())
                    Assert.True(CadastroUi.Get<RadioButton>(next, "rdbRemote").Checked);
            }
            finally
            {
                // A freshly read configuration gets the remembered values, so the restore happens
                // even when an assertion above has failed.
                DMDataBase dmDataBase = new DMConfig(Public).dmDataBase;
                dmDataBase.Server = server;
                dmDataBase.Port = port;
                dmDataBase.RootDB = root;
            }
        }

        [Fact]
        public void BtnFind_TakesTheChosenFolder()
        {
            // The test assembly's own directory is used because the folder is certain to exist.
            string folder = Path.GetDirectoryName(typeof(AdminTests).Assembly.Location);
            using (CadastroUi ui = new CadastroUi(new Panel()))
            using (frmAdmin form = new frmAdmin())
            {
                form.Show();
                FolderBrowserDialog dialog = CadastroUi.Get<FolderBrowserDialog>(form, "folderBrowserDialog1");
                dialog.SelectedPath = folder;
                // SelectedPath is set before btnFind opens the dialog, and the callback only
                // presses the dialog's control named okButton, so the dialog returns exactly that
                // folder.
                ui.OnDialog = browser => CadastroUi.Get<Button>(dialog, "okButton").PerformClick();
                CadastroUi.Click(form, "btnFind");
                Assert.Equal(folder, CadastroUi.Get<TextBox>(form, "txtRootDB").Text);
            }
        }

        [Fact]
        public void BtnFindServer_TakesTheComputerChosenOnTheNetwork()
        {
            using (CadastroUi ui = new CadastroUi(new Panel()))
            using (frmAdmin form = new frmAdmin())
            {
                form.Show();
                // Remote mode is chosen first, as a user would do before looking up a server.
                CadastroUi.Get<RadioButton>(form, "rdbRemote").Checked = true;
                ui.OnDialog = find =>
                {
                    TreeView tree = CadastroUi.Get<TreeView>(find, "trvComputers");
                    // The computers are listed as children of the tree's first root node. First
                    // throws if the local machine is not among them, which fails the test.
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == Environment.MachineName);
                    CadastroUi.Click(find, "btnOk");
                };
                CadastroUi.Click(form, "btnFindServer");
                Assert.Equal(Environment.MachineName, CadastroUi.Get<TextBox>(form, "txtServer").Text);
            }
        }

        [Fact]
        public void BtnTest_ConnectsToTheServer_AndReportsAWrongPort()
        {
            using (CadastroUi ui = new CadastroUi(new Panel()))
            using (frmAdmin form = new frmAdmin())
            {
                form.Show();
                // The first click uses the port already configured and expects success. The second
                // expects failure, which relies on nothing answering at 3051.
                CadastroUi.Click(form, "btnTest");
                CadastroUi.Get<NumericUpDown>(form, "nudPort").Value = 3051;
                CadastroUi.Click(form, "btnTest");
                Assert.Equal(new[] { "A conexão ao Banco de Dados foi executada com sucesso", "Erro ao conectar ao Banco de Dados" }, ui.Messages);
            }
        }

        [Fact]
        public void About_ListsVersionsAndDMConfig_AndCopiesThem()
        {
            using (new CadastroUi(new Panel()))
            using (frmAbout about = new frmAbout())
            {
                about.Show();
                // The list must show DMConfig.xml's content, so at least one line contains the
                // RootDB element.
                Assert.Contains(CadastroUi.Get<ListBox>(about, "lsbFiles").Items.Cast<string>(), line => line.Contains("<RootDB>"));
                CadastroUi.Click(about, "btnCopyInfo");
                string copied = Clipboard.GetText();
                // The copied text has to begin with the fixed header asserted here and must name
                // DMConfig.xml.
                Assert.StartsWith("EvviZa - Data: ", copied);
                Assert.Contains("DMConfig.xml", copied);
            }
        }

        [Fact]
        public void About_CtrlShiftV_RefusesAWrongPassword()
        {
            using (CadastroUi ui = new CadastroUi(new Panel()))
            using (frmAbout about = new frmAbout())
            {
                about.Show();
                ui.OnDialog = input =>
                {
                    // The input window must hold exactly one TextBox, or Single throws. Setting
                    // DialogResult to OK closes it as if it were accepted.
                    input.Controls.OfType<TextBox>().Single().Text = "version";
                    input.DialogResult = DialogResult.OK;
                };
                typeof(frmAbout).GetMethod("frmAbout_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(about, new object[] { about, new KeyEventArgs(Keys.Control | Keys.Shift | Keys.V) });
                Assert.Equal(new[] { "Senha inválida" }, ui.Messages);
                // After the refusal, the About window itself is closed.
                Assert.False(about.Visible);
            }
        }

        [Fact]
        public void CtrlShiftR_SetsAccessControlReadOnlyFor004()
        {
            // Row 1's current access level is kept for the finally block.
            int before = (int)new DataBase.ConfigImg().Selecionar(1)[0]["access_control"];
            try
            {
                using (CadastroUi ui = new CadastroUi(new Panel()))
                using (frmAdmin form = new frmAdmin())
                {
                    form.Show();
                    ui.OnDialog = access =>
                    {
                        // Choosing the read-only option is expected to store -1.
                        CadastroUi.Get<RadioButton>(access, "rdbSomenteLeitura").Checked = true;
                        CadastroUi.Click(access, "btnOk");
                    };
                    Press(form, Keys.R);
                }
                Assert.Equal(-1, (int)new DataBase.ConfigImg().Selecionar(1)[0]["access_control"]);
            }
            finally
            {
                // The same instance is selected, changed and saved, in that order, so the original
                // level goes back into row 1.
                DataBase.ConfigImg config = new DataBase.ConfigImg();
                config.Selecionar(1);
                config.Access_Control = before;
                config.Alterar();
            }
        }

        [Fact]
        public void CtrlShiftX_ShowsTheHardwareInformation()
        {
            string shown = null;
            using (CadastroUi ui = new CadastroUi(new Panel()))
            using (frmAdmin form = new frmAdmin())
            {
                form.Show();
                ui.OnDialog = info =>
                {
                    // The text is captured inside the callback, while the window is still open,
                    // and the window is then closed so Press can return.
                    shown = info.Controls.OfType<TextBox>().Single().Text;
                    info.Close();
                };
                Press(form, Keys.X);
                // The waiting notice is recorded before the information window appears.
                Assert.Equal(new[] { "Favor aguardar verificação" }, ui.Messages);
            }
            Assert.Contains("GetComputerName: ", shown);
            Assert.Contains("Value: ", shown);
        }

        /// <summary>Runs Admin.exe as the installer does, with the schtasks stand-in on its PATH.</summary>
        static void RunAdmin(string tasks, string arguments)
        {
            // Admin.exe is looked up beside the assembly that holds frmAdmin.
            string bin = Path.GetDirectoryName(typeof(frmAdmin).Assembly.Location);
            // The executable's path is quoted so that a directory containing spaces still reaches
            // mono as one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "Admin.exe") + "\" " + arguments) { UseShellExecute = false };
            // The stubs/schtasks directory is prepended with Unix's ':' separator, so Admin.exe
            // finds the schtasks there before any other. SCHTASKS_DIR tells that program where to
            // keep the task files.
            start.EnvironmentVariables["PATH"] = Path.Combine(bin, "..", "stubs", "schtasks") + ":" + Environment.GetEnvironmentVariable("PATH");
            start.EnvironmentVariables["SCHTASKS_DIR"] = tasks;
            // Admin.exe gets up to 60 seconds to exit; a hang fails the assertion instead of
            // blocking the run.
            using (Process admin = Process.Start(start))
                Assert.True(admin.WaitForExit(60000));
        }

        /// <summary>
        /// Checks up to 100 times, 100 ms apart, and then checks once more, so a condition that
        /// turns true at the last moment still counts. For example, a file appearing after 350 ms
        /// is seen on the fifth check, after four sleeps. A condition that stays false returns
        /// false after about 10 seconds.
        /// </summary>
        static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                System.Threading.Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void CommandLine_CreatesTheBackupTaskOnce_AndDeletesIt()
        {
            // A unique temporary folder keeps runs from seeing each other's task files.
            string tasks = Path.Combine(Path.GetTempPath(), "schtasks-" + Guid.NewGuid().ToString("N"));
            string task = Path.Combine(tasks, "DM Image Backup.task");
            DataBase.ConfigImg config = new DataBase.ConfigImg();
            System.Data.DataView dv = config.Selecionar();
            // The first config row's id and backup flag are read so the flag can be cleared now
            // and restored later.
            int id = (int)dv[0]["ID_Config"], before = (int)dv[0]["Backup_Set"];
            try
            {
                // The flag is cleared first so the assertion below proves that CreateBackupTask
                // set it to 1.
                config.AlterarBackup_Set(id, 0);
                RunAdmin(tasks, "CreateBackupTask ServerInstalation");
                Assert.True(WaitFor(() => File.Exists(task)));
                Assert.Contains("BackupAuto.bat", File.ReadAllText(task));
                // A new ConfigImg re-reads the database, so the value written by the separate
                // Admin.exe process is the one checked.
                Assert.Equal(1, (int)new DataBase.ConfigImg().Selecionar()[0]["Backup_Set"]);

                RunAdmin(tasks, "DeleteBackupTask");
                Assert.True(WaitFor(() => !File.Exists(task)));
            }
            finally
            {
                // Restores the flag and removes the task folder even when an assertion above has
                // failed.
                config.AlterarBackup_Set(id, before);
                if (Directory.Exists(tasks))
                    Directory.Delete(tasks, true);
            }
        }
    }
}
