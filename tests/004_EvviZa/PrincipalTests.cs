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
    /// The main window as Program.Main builds it once its licence checks have passed (ProgramaEvviZa), then new frmPrincipal().
    /// </summary>
    public class PrincipalTests
    {
        private sealed class Principal : IDisposable
        {
            public readonly ProgramaEvviZa Programa = new ProgramaEvviZa();
            public readonly frmPrincipal Form;
            public List<string> Messages { get { return Programa.Messages; } }
            public Action<Form> OnDialog { set { Programa.OnDialog = value; } }

            public Principal()
            {
                Form = new frmPrincipal();
                Application.DoEvents();
            }

            public void Dispose()
            {
                Form.Close();
                Form.Dispose();
                Programa.Dispose();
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
    

        [Fact]
        public void BuscarPaciente_PeloNomeEAbrirSuasImagens()
        {
            using (Principal principal = new Principal())
            {
                DataBase.Paciente paciente = new DataBase.Paciente { Nome = "Principal " + Guid.NewGuid().ToString("N").Substring(0, 8), Handle = "", ID_Dentista = 1,
                    ID_Tabela = CadastroDados.PrimeiraTabela(), Nascimento = DateTime.Today, Inicio_Tratamento = DateTime.Today, Data_de_Retorno = DateTime.Today };
                paciente.Inserir();
                try
                {
                    Cadastro.ucCadastroPaciente cadastro = principal.Form.Controls.Find("ucCadastroPaciente1", true).OfType<Cadastro.ucCadastroPaciente>().Single();
                    principal.OnDialog = selecao =>
                    {
                        selecao.Controls.Find("txtNome", true)[0].Text = paciente.Nome;
                        selecao.GetType().GetMethod("btnFind_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(selecao, new object[] { null, EventArgs.Empty });
                        ((Button)selecao.Controls.Find("btnOk", true)[0]).PerformClick();
                    };
                    ((Button)principal.Form.Controls.Find("btnFind", true).Single()).PerformClick();
                    Assert.Equal(paciente.ID_Paciente, cadastro.Id_Paciente);

                    string aberto = null;
                    principal.OnDialog = captura =>
                    {
                        ProgramaEvviZa.Esperar(() => captura.Enabled && !ProgramaEvviZa.Campo<System.ComponentModel.BackgroundWorker>(captura, "backgroundWorker1").IsBusy);
                        aberto = ProgramaEvviZa.Campo<TextBox>(captura, "txtPaciente").Text;
                        captura.Close();
                    };
                    ((Button)principal.Form.Controls.Find("btnImages", true).Single()).PerformClick();
                    Assert.Equal(paciente.Nome, aberto);
                }
                finally
                {
                    paciente.Deletar();
                }
            }
        }
    }
}
