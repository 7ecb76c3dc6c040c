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
            /// <summary>
            /// Field initializers run before the constructor body, so Programa is set up before
            /// frmPrincipal is built.
            /// </summary>
            public readonly ProgramaEvviZa Programa = new ProgramaEvviZa();
            public readonly frmPrincipal Form;
            public List<string> Messages { get { return Programa.Messages; } }
            public Action<Form> OnDialog { set { Programa.OnDialog = value; } }

            public Principal()
            {
                Form = new frmPrincipal();
                // Lets the messages queued while the window loaded run before the test looks at
                // it.
                Application.DoEvents();
            }

            public void Dispose()
            {
                // The window closes while Programa is still alive to answer its closing question;
                // Programa is disposed last.
                Form.Close();
                Form.Dispose();
                Programa.Dispose();
            }
        }

        [Fact]
        public void Principal_HospedaOCadastroDePacientes()
        {
            // the register opens on the last patient saved in DMConfig: one that exists (other tests delete theirs)
            using (CadastroDados dados = new CadastroDados())
            {
            // LastCode is set before the window is built, because the register opens on it while
            // loading.
            new DMConfig(Environment.GetEnvironmentVariable("public")).dmApplication.LastCode = dados.NovoPaciente("Principal");
            using (Principal principal = new Principal())
            {
                Cadastro.ucCadastroPaciente cadastro = principal.Form.Controls.Find("ucCadastroPaciente1", true).OfType<Cadastro.ucCadastroPaciente>().Single();
                Assert.Empty(principal.Messages);
                Assert.True(principal.Form.Visible);
                Assert.True(cadastro.Visible);
                // The register shows the patient that was saved in LastCode.
                Assert.Equal(clsGeneral.dmConfig.dmApplication.LastCode, cadastro.Id_Paciente);
                Assert.Equal("EvviZa", principal.Form.Text);
            }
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
                // The click opens frmAbout modally; OnDialog reads it and closes it before
                // PerformClick returns.
                ajuda.Items.OfType<ToolStripMenuItem>().Single(i => i.Name == "tmnuAbout").PerformClick();

                // The label ends with a space followed by the product version of the assembly.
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
                        // The search handler is called directly with a null sender, then OK picks
                        // the patient that was found.
                        selecao.GetType().GetMethod("btnFind_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(selecao, new object[] { null, EventArgs.Empty });
                        ((Button)selecao.Controls.Find("btnOk", true)[0]).PerformClick();
                    };
                    ((Button)principal.Form.Controls.Find("btnFind", true).Single()).PerformClick();
                    Assert.Equal(paciente.ID_Paciente, cadastro.Id_Paciente);

                    string aberto = null;
                    principal.OnDialog = captura =>
                    {
                        // The patient's name is read only after loading ends: the form is enabled
                        // and backgroundWorker1 is idle.
                        ProgramaEvviZa.Esperar(() => captura.Enabled && !ProgramaEvviZa.Campo<System.ComponentModel.BackgroundWorker>(captura, "backgroundWorker1").IsBusy);
                        aberto = ProgramaEvviZa.Campo<TextBox>(captura, "txtPaciente").Text;
                        captura.Close();
                    };
                    ((Button)principal.Form.Controls.Find("btnImages", true).Single()).PerformClick();
                    Assert.Equal(paciente.Nome, aberto);
                }
                finally
                {
                    // The patient is deleted even when an assertion fails.
                    paciente.Deletar();
                }
            }
        }

        private static ToolStripItem Ajuda(Principal principal, string item)
        {
            ToolStripItemCollection itens = principal.Form.Controls.Find("pnlHelp", true).Single().ContextMenuStrip.Items;
            // (Mono's Find does not look into the drop-down of "Visualização")
            return itens[item] ?? ((ToolStripMenuItem)itens["vizualicaoToolStripMenuItem"]).DropDownItems[item];
        }

        [Fact]
        public void CadastroConvenio_IncluiTabelaQueOPacienteJaOferece()
        {
            using (Principal principal = new Principal())
            {
                string nome = "Convenio " + Guid.NewGuid().ToString("N").Substring(0, 8);
                try
                {
                    bool semBorda = false;
                    principal.OnDialog = dialogo =>
                    {
                        // The register of tables is expected to open borderless.
                        semBorda = dialogo.FormBorderStyle == FormBorderStyle.None;
                        Cadastro.ucCadastroTabela tela = dialogo.Controls.OfType<Cadastro.ucCadastroTabela>().Single();
                        CadastroUi.Click(tela, "btnInsert");
                        CadastroUi.Type(tela, "txtNome", nome);
                        CadastroUi.Click(tela, "btnSave");
                        CadastroUi.Click(tela, "btnFecharCancelar");
                    };
                    ((Button)principal.Form.Controls.Find("btnCadastroConvenio", true).Single()).PerformClick();

                    Assert.True(semBorda);
                    // Saving gives exactly one message, and nothing else asks anything.
                    Assert.Equal(new[] { "Dados incluídos com sucesso" }, principal.Messages);
                    ComboBox convenios = ProgramaEvviZa.Campo<ComboBox>(principal.Form.Controls.Find("ucCadastroPaciente1", true).Single(), "cmbConvenio");
                    Assert.Contains(((System.Data.DataView)convenios.DataSource).Cast<System.Data.DataRowView>(), r => nome.Equals(r["nome"]));
                }
                finally
                {
                    // The matching rows are collected with ToList before any of them is deleted.
                    foreach (System.Data.DataRowView r in new DataBase.Tabela().Selecionar().Cast<System.Data.DataRowView>().Where(r => nome.Equals(r["nome"])).ToList())
                        new DataBase.Tabela { ID_Tabela = (int)r["id_tabela"] }.Deletar();
                }
            }
        }

        [Fact]
        public void CadastroDentista_IncluiDentistaQueOPacienteJaOferece()
        {
            using (Principal principal = new Principal())
            {
                string nome = "Dentista " + Guid.NewGuid().ToString("N").Substring(0, 8);
                try
                {
                    principal.OnDialog = dialogo =>
                    {
                        Cadastro.ucCadastroDentista tela = dialogo.Controls.OfType<Cadastro.ucCadastroDentista>().Single();
                        CadastroUi.Click(tela, "btnInsert");
                        CadastroUi.Type(tela, "txtNome", nome);
                        CadastroUi.Click(tela, "btnSave");
                        CadastroUi.Click(tela, "btnFecharCancelar");
                    };
                    ((Button)principal.Form.Controls.Find("btnCadastroDentista", true).Single()).PerformClick();

                    Assert.Equal(new[] { "Dados incluídos com sucesso" }, principal.Messages);
                    ComboBox dentistas = ProgramaEvviZa.Campo<ComboBox>(principal.Form.Controls.Find("ucCadastroPaciente1", true).Single(), "cmbDentista");
                    Assert.Contains(((System.Data.DataView)dentistas.DataSource).Cast<System.Data.DataRowView>(), r => nome.Equals(r["nome"]));
                }
                finally
                {
                    // The matching rows are collected with ToList before any of them is deleted.
                    foreach (System.Data.DataRowView r in new DataBase.Dentista().Selecionar().Cast<System.Data.DataRowView>().Where(r => nome.Equals(r["nome"])).ToList())
                        new DataBase.Dentista { ID_Dentista = (int)r["id_dentista"] }.Deletar();
                }
            }
        }

        [Fact]
        public void Ajuda_Visualizacao_AlternaEntreTabletENormal()
        {
            using (Principal principal = new Principal())
            {
                try
                {
                    Ajuda(principal, "tabletToolStripMenuItem").PerformClick();
                    Assert.True(General.TabletView);
                    Assert.False(((ToolStripMenuItem)Ajuda(principal, "normalToolStripMenuItem")).Checked);
                }
                finally
                {
                    // the choice is kept in user.config: back to normal, as the other tests start
                    if (General.TabletView) Ajuda(principal, "normalToolStripMenuItem").PerformClick();
                }
                // Checked after the finally: clicking "normal" must both switch the view back and
                // clear the tablet check.
                Assert.False(General.TabletView);
                Assert.False(((ToolStripMenuItem)Ajuda(principal, "tabletToolStripMenuItem")).Checked);
            }
        }

        [Fact]
        public void Ajuda_ManualEAcessoRemoto_SemOArquivoNaPastaNadaAbrem()
        {
            // Manual_EvviZa.pdf and acessoremoto.exe are looked for in the program folder; this build ships neither.
            Assert.False(File.Exists(Path.Combine(Application.StartupPath, "Manual_EvviZa.pdf")));
            Assert.False(File.Exists(Path.Combine(Application.StartupPath, "acessoremoto.exe")));
            using (Principal principal = new Principal())
            {
                Ajuda(principal, "tmnuManual").PerformClick();
                Ajuda(principal, "tmnuRemoteAccess").PerformClick();
                // Without the files, neither item shows a message.
                Assert.Empty(principal.Messages);
            }
        }

        [Fact]
        public void Ajuda_Suporte_EntregaOEnderecoAoSistema()
        {
            using (Principal principal = new Principal())
            {
                Exception erro = Record.Exception(() => Ajuda(principal, "tmnuSuporte").PerformClick());
                // with no browser on this machine Mono cannot start the address (the handler has no error handling)
                Assert.True(erro == null || erro is System.ComponentModel.Win32Exception, erro?.ToString());
            }
        }

        [Fact]
        public void Sair_PerguntaAntesDeFechar()
        {
            using (Principal principal = new Principal())
            {
                // Cancel keeps the window open; the same question is asked again at the next
                // Close.
                principal.Programa.Resposta = DialogResult.Cancel;
                principal.Form.Close();
                Assert.True(principal.Form.Visible);

                principal.Programa.Resposta = DialogResult.OK;
                principal.Form.Close();
                Assert.False(principal.Form.Visible);
                // One question was asked for each Close, both with the same ending.
                Assert.Equal(2, principal.Messages.Count);
                Assert.All(principal.Messages, m => Assert.EndsWith("Deseja fechar o aplicativo?", m));
            }
        }
    }
}
