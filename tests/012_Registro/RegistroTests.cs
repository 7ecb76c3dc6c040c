/*
 * Drives Registro's windows (registration, computer activation, SQL console) through RegistroUi on
 * test data built by RegistroDados, then checks the message box texts recorded in ui.Messages, the
 * state of controls and rows read back with the DataBase classes. In each nested using the data is
 * created before the window and disposed after it. Handlers for modal forms are queued in
 * ui.Dialogs before the click or key that opens them, because that call blocks inside the modal
 * loop. Tests that change Environment.ExitCode restore it to 0 in finally, since it is a static
 * value for the whole process.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DataBase;
using NorbeNex;
using Registro;
using Xunit;

namespace Tests
{
    public class RegistroTests
    {
        /// <summary>
        /// Combined with a letter this gives the maintenance shortcuts, sent through
        /// RegistroUi.Press to the form's OnKeyDown.
        /// </summary>
        private const Keys CtrlShift = Keys.Control | Keys.Shift;

        /// <summary>
        /// Opens the registration window as Program does. The test runner has command-line arguments, so outside demo
        /// mode Load first warns that the demo period expired: that message is checked and cleared.
        /// </summary>
        private static RegistroUi Abre(bool demo = false)
        {
            // The RegistroUi constructor shows the form and pumps events, so Load has already run
            // when the asserts below execute.
            RegistroUi ui = new RegistroUi(new frmNewRegistro(demo));
            try
            {
                // Load reads the version of Application.StartupPath\EvviZa.exe (Mono closes a window whose Load throws)
                Assert.True(ui.Form.Visible, "Load closed the window: is EvviZa.exe beside the test runner?");
                // Demo mode expects no message at all; otherwise exactly the expiry warning is
                // expected.
                Assert.Equal(demo ? new string[0] : new[] { "Periodo de Modo de Demonstração expirado, Favor Registrar." }, ui.Messages);
            }
            catch
            {
                // Disposing here stops the timer and the form, so a failed open does not leave
                // them behind for later tests.
                ui.Dispose();
                throw;
            }
            // Cleared so that each test's Messages assertions see only what its own actions
            // produced.
            ui.Messages.Clear();
            return ui;
        }

        [Fact]
        public void IdDoComputador_MostradoECopiadoComCliqueDuplo()
        {
            using (new RegistroDados())
            using (RegistroUi ui = Abre())
            {
                TextBox txtPcID = RegistroUi.Get<TextBox>(ui.Form, "txtPcID");
                Assert.Equal(HardCheck.Value(1), txtPcID.Text);
                // Guards against both sides being empty, which would let the equality above pass
                // without showing anything.
                Assert.NotEqual("", txtPcID.Text);

                // The handler is invoked by reflection with the text box as sender, as a double
                // click would invoke it.
                RegistroUi.Call(ui.Form, "TextBox_DoubleClick", txtPcID, EventArgs.Empty);

                Assert.Equal(txtPcID.Text, txtPcID.SelectedText);
                Assert.Equal(txtPcID.Text, Clipboard.GetText());
            }
        }

        [Fact]
        public void Identificador_CodigoInventadoTerminaNaRecusaDoCodigo()
        {
            using (new RegistroDados())
            using (RegistroUi ui = Abre())
            {
                // A well-formed but invented code: the expected message comes from preparing the
                // data, and the identifier table stays empty.
                RegistroUi.Get<TextBox>(ui.Form, "txtIdentificador").Text = "QUJDREVGR0hJSktMTU5PUA==";
                ui.Click("btnIdentificadorAdd");

                Assert.Equal(new[] { "Erro ao adicionar identificador.\r\nErro ao preparar os dados" }, ui.Messages);
                Assert.Equal(0, new Licenca_Identificador().Selecionar().Count);
                // without an identifier no licence can be added or changed
                Assert.False(RegistroUi.Get<Button>(ui.Form, "btnLicencaAdd").Enabled);
                Assert.False(RegistroUi.Get<Button>(ui.Form, "btnLicencaAlterar").Enabled);
            }
        }

        [Fact]
        public void Licenca_ChaveInventadaNaoAdicionaNemAltera()
        {
            using (RegistroDados dados = new RegistroDados(comLicencaSemVaga: true))
            using (RegistroUi ui = Abre())
            {
                TextBox txtLicenca = RegistroUi.Get<TextBox>(ui.Form, "txtLicenca");
                // Only the alter error is expected, so the add click must produce no message; the
                // text is set again so that alter receives the key whatever add did to the box.
                txtLicenca.Text = "QUJDREVGR0hJSktMTU5PUA==";
                ui.Click("btnLicencaAdd");
                txtLicenca.Text = "QUJDREVGR0hJSktMTU5PUA==";
                ui.Click("btnLicencaAlterar");

                Assert.Equal(new[] { "Erro ao alterar a licença.\r\nErro ao preparar os dados" }, ui.Messages);
                DataView licencas = new Licenca().Selecionar();
                Assert.Equal(1, licencas.Count);
                // The seeded licence still has quantidade 0, so the refused alter changed nothing.
                Assert.Equal(0, licencas[0]["quantidade"]);
            }
        }

        [Fact]
        public void Ativacao_MostraListaERecusaSemVagaLivre()
        {
            using (RegistroDados dados = new RegistroDados(comLicencaSemVaga: true))
            using (RegistroUi ui = Abre())
            {
                CheckBox chbShowItems = RegistroUi.Get<CheckBox>(ui.Form, "chbShowItems");
                Panel pnlLicenca_Item = RegistroUi.Get<Panel>(ui.Form, "pnlLicenca_Item");
                DataGridView dgvLicenca = RegistroUi.Get<DataGridView>(ui.Form, "dgvLicenca");
                // The grid shows 0 free activations for the seeded licence.
                Assert.Equal(0, dgvLicenca.Rows[0].Cells["Qt_Disp"].Value);
                Assert.False(pnlLicenca_Item.Visible);

                // The item buttons sit on this panel; Click does nothing while the panel is
                // hidden, so it must be shown first.
                chbShowItems.Checked = true;
                Assert.True(pnlLicenca_Item.Visible);
                ui.Click("btnLicenca_ItemAtualizar");
                // The handler answers OK on the next modal form other than a message box; the
                // activation is then refused for lack of a free slot.
                ui.Dialogs.Enqueue(box => box.DialogResult = DialogResult.OK);
                ui.Click("btnLicenca_ItemAdd");

                Assert.Equal(new[] { "Erro ao ativar o computador\r\nAtingido numero maximo de ativações." }, ui.Messages);
                Assert.Equal(0, new Licenca_Item().Selecionar().Count);
                // With no activation row, delete stays disabled.
                Assert.False(RegistroUi.Get<Button>(ui.Form, "btnLicenca_ItemExcluir").Enabled);
                chbShowItems.Checked = false;
                Assert.False(pnlLicenca_Item.Visible);
            }
        }

        [Fact]
        public void AtivaComp_RecusaSemVagaLivre_CancelarEDemoDefinemCodigoDeSaida()
        {
            using (new RegistroDados(comLicencaSemVaga: true))
            {
                try
                {
                    using (RegistroUi ui = new RegistroUi(new frmAtivaComp("30")))
                    {
                        // Showing the form has already set the exit code to -1, before any click.
                        Assert.Equal(-1, Environment.ExitCode);
                        ui.Dialogs.Enqueue(box => box.DialogResult = DialogResult.OK);
                        ui.Click("btnLicenca_ItemAtivar");
                        Assert.Equal(new[] { "Erro ao ativar o computador\r\nAtingido numero maximo de ativações." }, ui.Messages);

                        // Set to 0 first, so that -1 afterwards proves the cancel button set it
                        // again.
                        Environment.ExitCode = 0;
                        ui.Click("btnLicenca_ItemCancelar");
                        Assert.Equal(-1, Environment.ExitCode);
                        Assert.False(ui.Form.Visible);
                    }
                    using (RegistroUi ui = new RegistroUi(new frmAtivaComp("30")))
                    {
                        ui.Click("btnDemo");
                        Assert.Equal(1, Environment.ExitCode);
                    }
                }
                finally
                {
                    // Restored so that neither the runner's exit code nor later tests see the
                    // value set here.
                    Environment.ExitCode = 0;
                }
            }
        }

        [Fact]
        public void Demo_SaiComCodigo1()
        {
            using (new RegistroDados())
            using (RegistroUi ui = Abre(demo: true))
            {
                try
                {
                    Assert.True(RegistroUi.Get<Button>(ui.Form, "btnDemoMode").Visible);
                    ui.Click("btnDemoMode");
                    Assert.Equal(1, Environment.ExitCode);
                }
                finally
                {
                    Environment.ExitCode = 0;
                }
            }
        }

        [Fact]
        public void Historico_CtrlShiftH_MostraValoresDaOperacao()
        {
            using (RegistroDados dados = new RegistroDados(comLicencaSemVaga: true))
            using (RegistroUi ui = Abre())
            {
                string operacao = null;
                object novo = null, antigo = null;
                // Selects the last history row, pumps events so the selection handler fills the
                // label and property grids, captures them and closes the window so Press can
                // return.
                ui.Dialogs.Enqueue(frm =>
                {
                    DataGridView dgv = RegistroUi.Get<DataGridView>(frm, "dgvLicencaHistorico");
                    dgv.CurrentCell = dgv.Rows[dgv.Rows.Count - 1].Cells["historico"];
                    Application.DoEvents();
                    operacao = RegistroUi.Get<Label>(frm, "lblOperacao").Text;
                    novo = RegistroUi.Get<PropertyGrid>(frm, "prgNew").SelectedObject;
                    antigo = RegistroUi.Get<PropertyGrid>(frm, "prgOld").SelectedObject;
                    frm.Close();
                });
                ui.Press(CtrlShift | Keys.H);

                Assert.StartsWith("Operação: ", operacao);
                Assert.Contains("insert", operacao.ToLower());
                Assert.NotNull(novo);
                // An insert has a new value and no old one.
                Assert.Null(antigo);
            }
        }

        [Fact]
        public void Manutencao_SenhasErradasRecusadas()
        {
            using (new RegistroDados())
            {
                using (RegistroUi ui = Abre())
                {
                    ui.Press(CtrlShift | Keys.L);   // licence delete: only with an identifier
                    ui.Dialogs.Enqueue(RegistroUi.Type("errada"));
                    ui.Press(CtrlShift | Keys.V);
                    Assert.Equal(new[] { "Senha inválida" }, ui.Messages);
                    // A wrong password closes the registration window.
                    Assert.False(ui.Form.Visible);
                }
                using (RegistroUi ui = Abre())
                {
                    ui.Dialogs.Enqueue(RegistroUi.Type("errada"));
                    ui.Press(CtrlShift | Keys.S);
                    // This shortcut reports in English.
                    Assert.Equal(new[] { "Invalid password." }, ui.Messages);
                    Assert.False(ui.Form.Visible);
                }
            }
            using (new RegistroDados(comLicencaSemVaga: true))
            {
                using (RegistroUi ui = Abre())
                {
                    ui.Press(CtrlShift | Keys.V);   // version reset: only without one
                    ui.Dialogs.Enqueue(RegistroUi.Type("errada"));
                    ui.Press(CtrlShift | Keys.L);
                    Assert.Equal(new[] { "Os registros de licença precisam ser removidos primeiro.", "Senha inválida" }, ui.Messages);
                }
                // The identifier row survives the refused licence request.
                Assert.Equal(1, new Licenca_Identificador().Selecionar().Count);
            }
        }

        [Fact]
        public void Sql_ListaTabelasDasTresBasesEExecuta()
        {
            using (new RegistroDados())
            using (RegistroUi ui = new RegistroUi(new frmSQL()))
            {
                ComboBox cmbDataBase = RegistroUi.Get<ComboBox>(ui.Form, "cmbDataBase");
                ListBox lstTable = RegistroUi.Get<ListBox>(ui.Form, "lstTable");
                TextBox txtSQL = RegistroUi.Get<TextBox>(ui.Form, "txtSQL");
                DataGridView dgvDados = RegistroUi.Get<DataGridView>(ui.Form, "dgvDados");

                // The console opens on Imagem.fdb; changing SelectedIndex reloads lstTable for the
                // chosen base, index 0 holding PACIENTE and index 1 LAYOUT.
                Assert.Equal("Imagem.fdb", cmbDataBase.Text);
                Assert.Contains("LAYOUT", Tabelas(lstTable));
                cmbDataBase.SelectedIndex = 0;
                Assert.Contains("PACIENTE", Tabelas(lstTable));
                cmbDataBase.SelectedIndex = 2;
                Assert.NotEmpty(Tabelas(lstTable));

                cmbDataBase.SelectedIndex = 1;
                txtSQL.Text = "select id, descricao from layout where id = 50";
                ui.Click("btnExecSQL");
                // Layout 50's description in the test data is "12 in 2".
                Assert.Equal("12 in 2", dgvDados.Rows[0].Cells["descricao"].Value);

                // The update writes the value that is already stored, so the row is the same
                // whether it runs or not.
                txtSQL.Text = "update layout set descricao = '12 in 2' where id = 50";
                // Answering No produces the confirmation and then "Operação cancelada"; answering
                // Yes produces the confirmation and then the success message, in that order.
                ui.Answer = text => DialogResult.No;
                ui.Click("btnExecSQL");
                ui.Answer = text => DialogResult.Yes;
                ui.Click("btnExecSQL");
                Assert.Equal(new[] { "Confirmação de execução de SQL", "Operação cancelada", "Confirmação de execução de SQL", "SQL executada com sucesso." }, ui.Messages);

                // a line break after the keyword still asks first
                ui.Messages.Clear();
                txtSQL.Text = "update\r\nlayout set descricao = 'outro' where id = 50";
                // Answered No, so 'outro' is never written.
                ui.Answer = text => DialogResult.No;
                ui.Click("btnExecSQL");
                Assert.Equal(new[] { "Confirmação de execução de SQL", "Operação cancelada" }, ui.Messages);
            }
        }

        private static string[] Tabelas(ListBox lst)
        {
            // Names come from the list's DataView column Tabela and are trimmed so padded names
            // still match.
            return ((DataView)lst.DataSource).Cast<DataRowView>().Select(r => r["Tabela"].ToString().Trim()).ToArray();
        }

        [Fact]
        public void InfoHardware_CtrlShiftX_ListaOsValoresDoComputador()
        {
            using (new RegistroDados())
            using (RegistroUi ui = Abre())
            {
                string lista = null;
                // The hardware list is the first TextBox of the modal form; it is read and the
                // form closed so Press returns.
                ui.Dialogs.Enqueue(frm => { lista = frm.Controls.OfType<TextBox>().First().Text; frm.Close(); });
                ui.Press(CtrlShift | Keys.X);

                // A wait message box appears before the list.
                Assert.Equal(new[] { "Favor aguardar verificação" }, ui.Messages);
                // Each entry ends in \r\n, so Contains matches the whole line and not just a
                // prefix.
                Assert.Contains("GetComputerName: " + HardCheck.GetComputerName() + "\r\n", lista);
                Assert.Contains("Value: " + HardCheck.Value(1) + "\r\n", lista);
            }
        }

        [Fact]
        public void Atualizacao_BaseAnteriorGanhaColunaENovosLayouts()
        {
            using (new RegistroDados())
            using (RegistroUi ui = Abre())
            {
                ConfigImg config = new ConfigImg();
                // Renaming PORTA_SERIAL1 to PORTA_SERIAL makes the CONFIG table look like an
                // earlier base, which CheckDataBaseDMImage is expected to upgrade.
                config.ExecNonQuery("ALTER TABLE CONFIG ALTER COLUMN PORTA_SERIAL1 TO PORTA_SERIAL", false, null);
                try
                {
                    RegistroUi.Call(ui.Form, "CheckDataBaseDMImage");
                }
                finally
                {
                    // Renames back only when the check left the column missing, so a failed
                    // upgrade still leaves the database usable for later tests.
                    if (!config.Selecionar().Table.Columns.Contains("Porta_Serial1"))
                        config.ExecNonQuery("ALTER TABLE CONFIG ALTER COLUMN PORTA_SERIAL TO PORTA_SERIAL1", false, null);
                }

                Assert.StartsWith("Base de Dados incompatível\r\n", ui.Messages[0]);
                Assert.True(new ConfigImg().Selecionar().Table.Columns.Contains("Porta_Serial1"));
                // The upgrade must also store the annotation file of layout 50 as the
                // Layout_Annot_12in2_pt_br resource of the Registro assembly.
                Assert.Equal(new System.Resources.ResourceManager("Registro.Properties.Resources", typeof(frmNewRegistro).Assembly).GetObject("Layout_Annot_12in2_pt_br"),
                    new Layout().Selecionar(50)[0]["anotacao_file"]);
            }
        }
    }
}
