/*
 * Tests for the patient register, hosted the way the main window hosts it. The connection is
 * passed in before the control is shown, and once it is shown, SetLoad, carregar and the choice of
 * patient run in that order. Rows come from CadastroDados, so the prefix keeps them apart and
 * makes cleanup possible. Each test drives buttons, fields and dialogs through CadastroUi. It then
 * checks the recorded messages, the database rows and the patient the screen ends on.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cadastro;
using DataBase;
using NorbeNex;
using Xunit;

namespace Tests
{
    public class CadastroPacienteTests
    {
        /// <summary>As 004's main window: setStringConn, then on its Load SetLoad, carregar and the patient to show.</summary>
        private static CadastroUi Abre(int idPaciente, bool licenciado = true, General.eVersion versao = General.eVersion.Licensed)
        {
            ucCadastroPaciente uc = new ucCadastroPaciente();
            uc.setStringConn(CadastroDados.Conexao);
            // This lambda does not run here; CadastroUi runs it once the control is shown, which
            // lets the licence, version and patient list be in place before a patient is chosen.
            return new CadastroUi(uc, () => { uc.SetLoad(licenciado, versao); uc.carregar(); uc.Id_Paciente = idPaciente; });
        }

        private static DataRowView Paciente(string coluna, object valor)
        {
            // Re-reads every patient on each call, so each assertion sees the current database;
            // returns null if there is no match.
            return CadastroDados.Linha(new Paciente().Selecionar(), coluna, valor);
        }

        [Fact]
        public void Navegacao_PercorrePacientesPorNome()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                // Both names share the run's prefix and differ only by "A" and "B", so no other
                // patient sorts between them and Next and Prior step straight from one to the
                // other.
                int a = dados.NovoPaciente("A"), b = dados.NovoPaciente("B");
                using (CadastroUi ui = Abre(a))
                {
                    ucCadastroPaciente uc = (ucCadastroPaciente)ui.Control;
                    DataView todos = new Paciente().Selecionar();
                    // Sorted by name like the screen, so the first and last rows are the records
                    // First and Last should reach.
                    todos.Sort = "nome";

                    CadastroUi.Click(uc, "btnNext");
                    Assert.Equal(b, uc.Id_Paciente);
                    CadastroUi.Click(uc, "btnPrior");
                    Assert.Equal(a, uc.Id_Paciente);
                    CadastroUi.Click(uc, "btnLast");
                    Assert.Equal(todos[todos.Count - 1]["id_paciente"], uc.Id_Paciente);
                    CadastroUi.Click(uc, "btnFirst");
                    Assert.Equal(todos[0]["id_paciente"], uc.Id_Paciente);
                }
            }
        }

        [Fact]
        public void Incluir_GravaPacienteComCodigoEPosicionaNele()
        {
            using (CadastroDados dados = new CadastroDados())
            using (CadastroUi ui = Abre(dados.NovoPaciente("A")))
            {
                ucCadastroPaciente uc = (ucCadastroPaciente)ui.Control;
                // A random nine-digit code (Next excludes the upper bound, giving 100000000 to
                // 999999998) is unlikely to clash with an existing code.
                string codigo = new Random().Next(100000000, 999999999).ToString();
                // Answering No declines the offer to register phones, so the save ends with a
                // single message.
                ui.Answer = texto => DialogResult.No;

                CadastroUi.Click(uc, "btnInsert");
                CadastroUi.Type(uc, "txtCodigo", codigo);
                CadastroUi.Type(uc, "txtNome", dados.Prefixo + "Novo");
                CadastroUi.Click(uc, "btnSave");

                Assert.Equal(new[] { "Dados Incluidos com sucesso\r\nDeseja Cadastrar os telefones?" }, ui.Messages);
                DataRowView novo = Paciente("nome", dados.Prefixo + "Novo");
                Assert.Equal(codigo, novo["handle"]);
                Assert.Equal(novo["id_paciente"], uc.Id_Paciente);
            }
        }

        [Fact]
        public void Cancelar_DescartaInclusaoEVoltaAoPaciente()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                int a = dados.NovoPaciente("A");
                using (CadastroUi ui = Abre(a))
                {
                    ucCadastroPaciente uc = (ucCadastroPaciente)ui.Control;
                    CadastroUi.Click(uc, "btnInsert");
                    CadastroUi.Type(uc, "txtNome", dados.Prefixo + "Descartado");
                    CadastroUi.Click(uc, "btnCancel");

                    // Cancel discards the insert without writing it and returns to the patient
                    // shown before.
                    Assert.Null(Paciente("nome", dados.Prefixo + "Descartado"));
                    Assert.Equal(a, uc.Id_Paciente);
                    Assert.True(CadastroUi.Get<Button>(uc, "btnInsert").Enabled);
                }
            }
        }

        /// <summary>The new name sorts before "Ana": the edit still lands on the edited patient and dentist.</summary>
        [Fact]
        public void Alterar_GravaONovoNomeNoRegistroEditado()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                // The second patient's name will be edited to sort before the first's, which moves
                // it to another place in the ordered list while it is being saved.
                int ana = dados.NovoPaciente("Ana"), a = dados.NovoPaciente("Bruno");
                using (CadastroUi ui = Abre(a))
                {
                    ucCadastroPaciente uc = (ucCadastroPaciente)ui.Control;
                    CadastroUi.Click(uc, "btnUpdate");
                    CadastroUi.Type(uc, "txtNome", dados.Prefixo + "Aaa Bruno");
                    CadastroUi.Type(uc, "txtRG", "123");
                    CadastroUi.Click(uc, "btnSave");

                    Assert.Equal(new[] { "Confirma a alteração dos dados?", "Dados Alterados com sucesso" }, ui.Messages);
                    Assert.Equal(dados.Prefixo + "Aaa Bruno", Paciente("id_paciente", a)["nome"]);
                    Assert.Equal("123", Paciente("id_paciente", a)["rg"]);
                    // The RG must land only on the edited row, not on the one that now sorts next
                    // to it.
                    Assert.NotEqual("123", Paciente("id_paciente", ana)["rg"]);
                    Assert.Equal(a, uc.Id_Paciente);
                }

                // The dentist part repeats the same check; the id of the "Ana" dentist is not
                // needed.
                dados.NovoDentista("Ana");
                int d = dados.NovoDentista("Bruno");
                using (CadastroUi ui = CadastroDentistaTests.Abre(d))
                {
                    ucCadastroDentista tela = (ucCadastroDentista)ui.Control;
                    tela.ID_Dentista = d;
                    CadastroUi.Click(tela, "btnUpdate");
                    CadastroUi.Type(tela, "txtNome", dados.Prefixo + "Aaa Bruno");
                    CadastroUi.Type(tela, "txtCRO", "123");
                    CadastroUi.Click(tela, "btnSave");

                    DataRowView dentista = CadastroDados.Linha(new Dentista().Selecionar(), "id_dentista", d);
                    Assert.Equal(dados.Prefixo + "Aaa Bruno", dentista["nome"]);
                    Assert.Equal("123", dentista["cro"]);
                    Assert.Equal(d, tela.ID_Dentista);
                }
            }
        }

        [Fact]
        public void Gravar_RecusaCodigoOuNomeDeOutroPaciente()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                int a = dados.NovoPaciente("A"), b = dados.NovoPaciente("B");
                using (CadastroUi ui = Abre(b))
                {
                    ucCadastroPaciente uc = (ucCadastroPaciente)ui.Control;
                    CadastroUi.Click(uc, "btnUpdate");
                    // First attempt: rename b with a's name. Each refused save is followed by
                    // Cancel to leave edit mode before the next attempt.
                    CadastroUi.Type(uc, "txtNome", dados.Prefixo + "A");
                    CadastroUi.Click(uc, "btnSave");
                    CadastroUi.Click(uc, "btnCancel");
                    CadastroUi.Click(uc, "btnUpdate");
                    // A patient's code equals its id, as the final check shows for b, so typing
                    // a's id duplicates a's code.
                    CadastroUi.Type(uc, "txtCodigo", a.ToString());
                    CadastroUi.Click(uc, "btnSave");
                    CadastroUi.Click(uc, "btnCancel");
                    CadastroUi.Click(uc, "btnInsert");
                    CadastroUi.Type(uc, "txtNome", dados.Prefixo + "A");
                    CadastroUi.Click(uc, "btnSave");

                    Assert.Equal(new[] {
                        "Erro na alteração dos dados do Paciente\r\nNome do paciente já existente.",
                        "Erro na alteração dos dados do Paciente\r\nCódigo do paciente já existente." }, ui.Messages.Take(2));
                    // The insert refusal only has to begin with this text; anything after it is
                    // not checked.
                    Assert.StartsWith("Nome do paciente já existente.", ui.Messages[2]);
                    Assert.Equal(dados.Prefixo + "B", Paciente("id_paciente", b)["nome"]);
                    Assert.Equal(b.ToString(), Paciente("id_paciente", b)["handle"]);
                    // After the three refusals, there is still just one patient with a's name.
                    Assert.Single(new Paciente().Selecionar().Cast<DataRowView>(), r => r["nome"].Equals(dados.Prefixo + "A"));
                }
            }
        }

        [Fact]
        public void Apagar_RemovePacienteSuasImagensESuaLinhaNaBaseDeImagens()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                dados.NovoPaciente("A");
                int b = dados.NovoPaciente("B");
                // One stored image with its thumbnail gives the delete something to remove besides
                // the patient row.
                new ImagemBD { ID_Paciente = b, Imagem = new Bitmap(8, 8), Amostra = new Bitmap(4, 4), Data = DateTime.Now,
                    Descricao = "", Formato = "png", Info = "" }.Inserir();
                Assert.Equal(1, new ImagemBD().Selecionar(b, 0).Count);

                using (CadastroUi ui = Abre(b))
                    CadastroUi.Click(ui.Control, "btnDelete");

                Assert.Null(Paciente("id_paciente", b));
                Assert.Equal(0, new ImagemBD().Selecionar(b, 0).Count);
                // A direct query through DataBase.DataBase confirms that no paciente row is left.
                Assert.Equal(0, new DataBase.DataBase().GetDataView("select * from paciente where id_paciente = " + b).Count);
            }
        }

        [Fact]
        public void Atualizar_RecarregaALista()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                int a = dados.NovoPaciente("A");
                using (CadastroUi ui = Abre(a))
                {
                    ucCadastroPaciente uc = (ucCadastroPaciente)ui.Control;
                    // This patient is created after the screen has loaded its list.
                    int c = dados.NovoPaciente("C");
                    CadastroUi.Click(uc, "btnRefresh");
                    Assert.Equal(a, uc.Id_Paciente);
                    // Choosing the new patient works only if Refresh reloaded the list, while the
                    // refresh itself keeps a selected.
                    uc.Id_Paciente = c;
                    Assert.Equal(c, uc.Id_Paciente);
                }
            }
        }

        [Fact]
        public void CpfEEmail_ValoresInvalidosSaoAvisados()
        {
            using (CadastroDados dados = new CadastroDados())
            using (CadastroUi ui = Abre(dados.NovoPaciente("A")))
            {
                TextBox cpf = CadastroUi.Get<TextBox>(ui.Control, "txtCPF"), email = CadastroUi.Get<TextBox>(ui.Control, "txtEmail");
                // The three numbers differ only in their check digits; two warnings for three
                // numbers mean exactly one is accepted.
                foreach (string numero in new[] { "529.982.247-25", "529.982.247-24", "529.982.247-35" })
                {
                    cpf.Text = numero;
                    // Raise invokes the protected handler directly, as leaving the field would.
                    CadastroUi.Raise(cpf, "OnLeave", EventArgs.Empty);
                }
                email.Text = "paciente@exemplo.com.br";
                CadastroUi.Raise(email, "OnValidating", new CancelEventArgs());
                // The address without an "@" is the only one that gets a warning.
                email.Text = "paciente.exemplo.com.br";
                CadastroUi.Raise(email, "OnValidating", new CancelEventArgs());

                Assert.Equal(new[] { "CPF inválido", "CPF inválido", "Favor entrar com um email válido" }, ui.Messages);
            }
        }

        [Fact]
        public void DentistaEConvenio_MostramOsDoPacienteEGravamAEscolha()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                int dentista = dados.NovoDentista("D"), tabela = dados.NovaTabela("T", "R$", 10, 5);
                int a = dados.NovoPaciente("A", dentista, tabela);
                using (CadastroUi ui = Abre(a))
                {
                    ucCadastroPaciente uc = (ucCadastroPaciente)ui.Control;
                    ComboBox cmbDentista = CadastroUi.Get<ComboBox>(uc, "cmbDentista"), cmbConvenio = CadastroUi.Get<ComboBox>(uc, "cmbConvenio");
                    // Both combos open on the patient's own dentist and table, selected by id.
                    Assert.Equal(dentista, cmbDentista.SelectedValue);
                    Assert.Equal(tabela, cmbConvenio.SelectedValue);

                    CadastroUi.Click(uc, "btnUpdate");
                    cmbDentista.SelectedValue = 1;
                    // WriteValue pushes the combo's value into its data binding, so the save sees
                    // the change without the control losing focus.
                    cmbDentista.DataBindings[0].WriteValue();
                    CadastroUi.Click(uc, "btnSave");

                    Assert.Equal(1, Paciente("id_paciente", a)["id_dentista"]);
                }
            }
        }

        [Fact]
        public void Incluir_CopiaNaoLicenciadaParaEm20Pacientes()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                int a = dados.NovoPaciente("A");
                // Tops the patient list up to exactly 20. For example, with 7 rows it adds L7 to
                // L19, 13 rows in all; with 20 or more it adds none.
                for (int i = new Paciente().Selecionar().Count; i < 20; i++)
                    dados.NovoPaciente("L" + i);
                using (CadastroUi ui = Abre(a, licenciado: false))
                {
                    CadastroUi.Click(ui.Control, "btnInsert");

                    Assert.Equal(new[] { "Desculpe, a licença de demonstração é limitada a 20 pacientes." }, ui.Messages);
                    // After the refusal, Save stays disabled, so no insert can be made.
                    Assert.False(CadastroUi.Get<Button>(ui.Control, "btnSave").Enabled);
                }
            }
        }

        [Fact]
        public void SomenteLeitura_VersaoStartEAcessoMenosUm()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                int a = dados.NovoPaciente("A");
                // In the Start version every patient and phone edit button is disabled.
                using (CadastroUi ui = Abre(a, versao: General.eVersion.Start))
                    foreach (string botao in new[] { "btnInsert", "btnUpdate", "btnDelete", "btnAddFone", "btnUpdateFone", "btnDelFone" })
                        Assert.False(CadastroUi.Get<Button>(ui.Control, botao).Enabled, botao);

                // access_control is static, so -1 affects every screen opened from here on; it is
                // set back to 0 in the finally block so later tests can edit.
                DataBase.DataBase.access_control = -1;
                try
                {
                    using (CadastroUi ui = Abre(a))
                    {
                        Assert.False(CadastroUi.Get<Panel>(ui.Control, "pnlEdit").Enabled);
                        Assert.False(CadastroUi.Get<Panel>(ui.Control, "pnlEditPhone").Enabled);
                        // Read-only access disables both edit panels but leaves Refresh usable.
                        Assert.True(CadastroUi.Get<Button>(ui.Control, "btnRefresh").Enabled);
                    }
                }
                finally
                {
                    DataBase.DataBase.access_control = 0;
                }
            }
        }

        [Fact]
        public void Telefones_IncluiAlteraEApagaPeloDialogo()
        {
            using (CadastroDados dados = new CadastroDados())
            using (CadastroUi ui = Abre(dados.NovoPaciente("A")))
            {
                ucCadastroPaciente uc = (ucCadastroPaciente)ui.Control;
                DataGridView grade = CadastroUi.Get<DataGridView>(uc, "dgvTelefones");
                string lido = null;

                // The phone dialog must host exactly one ucCadastroTelefone, or Single throws. The
                // callback fills it and saves it.
                ui.OnDialog = form =>
                {
                    ucCadastroTelefone tel = form.Controls.OfType<ucCadastroTelefone>().Single();
                    CadastroUi.Type(tel, "txtPessoa", "Casa");
                    CadastroUi.Type(tel, "txtDDD", "11");
                    CadastroUi.Type(tel, "txtNumero", "5555-0000");
                    CadastroUi.Click(tel, "btnSave");
                };
                CadastroUi.Click(uc, "btnAddFone");
                Assert.Equal("5555-0000", grade.Rows.Cast<DataGridViewRow>().Single().Cells["numero"].Value);

                // The same dialog is reused for editing, so the number read on opening must be the
                // stored one.
                ui.OnDialog = form =>
                {
                    ucCadastroTelefone tel = form.Controls.OfType<ucCadastroTelefone>().Single();
                    lido = CadastroUi.Get<TextBox>(tel, "txtNumero").Text;
                    CadastroUi.Type(tel, "txtNumero", "5555-1111");
                    CadastroUi.Click(tel, "btnSave");
                };
                CadastroUi.Click(uc, "btnUpdateFone");
                Assert.Equal("5555-0000", lido);
                Assert.Equal("5555-1111", grade.Rows.Cast<DataGridViewRow>().Single().Cells["numero"].Value);

                // Deleting asks for confirmation once and empties the grid; it is the only message
                // in the whole test.
                CadastroUi.Click(uc, "btnDelFone");
                Assert.Equal(0, grade.Rows.Count);
                Assert.Equal(new[] { "Deseja apagar o registro?" }, ui.Messages);
            }
        }
    }
}
