using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvviZa;
using NorbeNex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main window as Program.Main builds it once its licence checks have passed: the state it
    /// leaves in clsGeneral on a demonstration copy within its trial days, then new frmPrincipal().
    /// A timer on the test thread keeps running inside the modal loops: it records and confirms each
    /// message box (the exit question included) and hands other modal forms to OnDialog.
    /// </summary>
    public class PrincipalTests
    {
        private sealed class Principal : IDisposable
        {
            public readonly List<string> Messages = new List<string>();
            public Action<Form> OnDialog;
            public readonly frmPrincipal Form;
            private readonly Timer timer = new Timer { Interval = 100 };

            public Principal()
            {
                timer.Tick += Tick;
                timer.Start();

                DataBase.DataBase.strIdioma = "pt-BR";
                License.newLicense.SetNewLicense();
                General.eVersion newVersion = General.eVersion.eMonoUser;
                clsGeneral.isLicenced = true;
                clsGeneral.isDICOMPrint = false;
                clsGeneral.App_NewVersion = newVersion;
                clsGeneral.dmConfig = new DMConfig(Environment.GetEnvironmentVariable("public"));
                clsGeneral.strRootDir = clsGeneral.dmConfig.dmApplication.RootDir;
                clsGeneral.strConnection[0] = "Database=" + clsGeneral.dmConfig.dmDataBase.RootDB;
                clsGeneral.strConnection[1] = clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb; ";
                clsGeneral.strConnection[2] = "DataSource=" + clsGeneral.dmConfig.dmDataBase.Server + ";Port=" + clsGeneral.dmConfig.dmDataBase.Port + ";" + clsGeneral.dmConfig.dmDataBase.ConnectionString;
                clsGeneral.stringConnection = "Database=" + clsGeneral.dmConfig.dmDataBase.RootDB + (clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb;") + clsGeneral.dmConfig.dmDataBase.ConnectionString;
                clsGeneral.dmConfig.dmApplication.isDICOMPrint = false;
                clsGeneral.dmConfig.dmApplication.App_Version = (int)newVersion;

                Form = new frmPrincipal();
                Application.DoEvents();
            }

            private void Tick(object sender, EventArgs e)
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                        form.DialogResult = DialogResult.OK;
                    }
                    else if (OnDialog != null)
                    {
                        Action<Form> dialog = OnDialog;
                        OnDialog = null;
                        dialog(form);
                    }
                }
            }

            public void Dispose()
            {
                Form.Close();
                Form.Dispose();
                timer.Dispose();
            }
        }

        [Fact]
        public void Principal_HospedaOCadastroDePacientes()
        {
            using (Principal principal = new Principal())
            {
                Cadastro.ucCadastroPaciente cadastro = principal.Form.Controls.Find("ucCadastroPaciente1", true).OfType<Cadastro.ucCadastroPaciente>().Single();
                Assert.Empty(principal.Messages);
                Assert.True(principal.Form.Visible);
                Assert.True(cadastro.Visible);
                Assert.Equal(clsGeneral.dmConfig.dmApplication.LastCode, cadastro.Id_Paciente);
                Assert.Equal("EvviZa", principal.Form.Text);
            }
        }

        [Fact]
        public void Ajuda_Sobre_MostraAVersaoEOsArquivosDoPrograma()
        {
            // frmAbout reads the version of EvviZa.exe in the program folder (Application.StartupPath).
            Assert.True(File.Exists(Path.Combine(Application.StartupPath, "EvviZa.exe")), "the test runner must run from the program folder (bin)");
            using (Principal principal = new Principal())
            {
                string versao = null;
                string[] arquivos = null;
                principal.OnDialog = form =>
                {
                    versao = form.Controls.Find("lblProductVersion", true).Single().Text;
                    arquivos = ((ListBox)form.Controls.Find("lsbFiles", true).Single()).Items.Cast<string>().ToArray();
                    form.Close();
                };
                ContextMenuStrip ajuda = principal.Form.Controls.Find("pnlHelp", true).Single().ContextMenuStrip;
                ajuda.Items.OfType<ToolStripMenuItem>().Single(i => i.Name == "tmnuAbout").PerformClick();

                Assert.EndsWith(" " + FileVersionInfo.GetVersionInfo(typeof(frmPrincipal).Assembly.Location).ProductVersion, versao);
                Assert.Contains(arquivos, a => a.StartsWith("EvviZa.exe - "));
                Assert.Contains(arquivos, a => a.StartsWith("NorbeNex.dll - "));
            }
        }
    }
}
