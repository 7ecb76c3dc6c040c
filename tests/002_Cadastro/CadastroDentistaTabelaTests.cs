/*
 * Tests for the dentist register and the table register. Each screen is opened the way the main
 * application opens it, and CadastroDados supplies the connection and removes the rows the test
 * creates. Every message shown is recorded in ui.Messages, and the tests compare the whole
 * sequence in order, so any added, missing or reordered prompt fails them. ui.Answer decides the
 * reply to confirmation prompts; without it, the expected success messages show the prompts being
 * accepted.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Cadastro;
using DataBase;
using NorbeNex;
using Xunit;

namespace Tests
{
    public class CadastroDentistaTests
    {
        /// <summary>As 004's btnCadastroDentista: built with the patient's dentist, SetLoad, then shown in a borderless form.</summary>
        internal static CadastroUi Abre(int idDentista, General.eVersion versao = General.eVersion.Licensed)
        {
            // The dentist to show is passed to the constructor, and SetLoad applies the version
            // before the control is hosted.
            ucCadastroDentista tela = new ucCadastroDentista(idDentista);
            tela.SetLoad(versao);
            return new CadastroUi(tela);
        }

        private static DataRowView Dentista(string coluna, object valor)
        {
            // Re-reads the whole dentist list on every call, so assertions see what is in the
            // database rather than what the screen holds; returns null if there is no match.
            return CadastroDados.Linha(new Dentista().Selecionar(), coluna, valor);
        }

        [Fact]
        public void IncluirAlterarApagar_GravamNoCadastro()
        {
            using (CadastroDados dados = new CadastroDados())
            using (CadastroUi ui = Abre(1))
            {
                ucCadastroDentista tela = (ucCadastroDentista)ui.Control;
                // an edit answered No is dropped from the screen
                CadastroUi.Click(tela, "btnUpdate");
                CadastroUi.Type(tela, "txtNome", dados.Prefixo + "Desistido");
                ui.Answer = text => DialogResult.No;
                CadastroUi.Click(tela, "btnSave");
                // A rejected edit brings back the stored name, so the screen does not keep a
                // change that was never saved.
                Assert.Equal("Administrador", CadastroUi.Get<TextBox>(tela, "txtNome").Text);
                ui.Answer = text => DialogResult.Yes;

                // Inserting asks nothing: the only prompt recorded for it is the success message.
                CadastroUi.Click(tela, "btnInsert");
                CadastroUi.Type(tela, "txtNome", dados.Prefixo + "Novo");
                CadastroUi.Click(tela, "btnSave");
                int id = (int)Dentista("nome", dados.Prefixo + "Novo")["id_dentista"];
                // After saving, the screen moves to the new row.
                Assert.Equal(id, tela.ID_Dentista);

                CadastroUi.Click(tela, "btnUpdate");
                CadastroUi.Type(tela, "txtNome", dados.Prefixo + "Alterado");
                CadastroUi.Click(tela, "btnSave");
                Assert.Equal(dados.Prefixo + "Alterado", Dentista("id_dentista", id)["nome"]);

                // The delete confirmation is still answered Yes, so the row is gone afterwards.
                CadastroUi.Click(tela, "btnDelete");
                Assert.Null(Dentista("id_dentista", id));
                Assert.Equal(new[] { "Confirma a alteração dos dados", "Dados incluídos com sucesso", "Confirma a alteração dos dados", "Dados alterados com sucesso", "Deseja apagar o registro?" }, ui.Messages);
            }
        }

        [Fact]
        public void Apagar_RecusaOAdministradorEDentistaEmUso()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                // A dentist linked to a patient cannot be deleted, so both refusals can be checked
                // in one test.
                int emUso = dados.NovoDentista("D");
                dados.NovoPaciente("P", emUso);
                using (CadastroUi ui = Abre(1))
                {
                    ucCadastroDentista tela = (ucCadastroDentista)ui.Control;
                    // Setting ID_Dentista switches the screen to that record before each delete.
                    tela.ID_Dentista = 1;
                    CadastroUi.Click(tela, "btnDelete");
                    tela.ID_Dentista = emUso;
                    CadastroUi.Click(tela, "btnDelete");

                    // Each refusal comes only after the user confirms the delete, and both rows
                    // remain in the database.
                    Assert.Equal(new[] { "Deseja apagar o registro?", "Administrador não pode ser excluído",
                        "Deseja apagar o registro?", "Dentista está sendo usado por algum paciente\r\nNão pode ser apagado" }, ui.Messages);
                    Assert.NotNull(Dentista("id_dentista", 1));
                    Assert.NotNull(Dentista("id_dentista", emUso));
                }
            }
        }

        [Fact]
        public void VersaoLimited_NaoEdita()
        {
            // The fixture only supplies the connection; nothing is created. The button name is
            // passed as the assertion's message so a failure names the button.
            using (new CadastroDados())
            using (CadastroUi ui = Abre(1, General.eVersion.Limited))
                foreach (string botao in new[] { "btnInsert", "btnUpdate", "btnDelete" })
                    Assert.False(CadastroUi.Get<Button>(ui.Control, botao).Enabled, botao);
        }
    }

    public class CadastroTabelaTests
    {
        /// <summary>As 004's btnCadastroConvenio: SetLoad, then shown in a borderless form.</summary>
        private static CadastroUi Abre(General.eVersion versao = General.eVersion.Licensed)
        {
            ucCadastroTabela tela = new ucCadastroTabela();
            tela.SetLoad(versao);
            return new CadastroUi(tela);
        }

        private static DataRowView Tabela(string coluna, object valor)
        {
            return CadastroDados.Linha(new Tabela().Selecionar(), coluna, valor);
        }

        [Fact]
        public void IncluirCopiandoAlterarApagar_GravamNoCadastro()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                // The source table supplies the index, value and payment day that a new table
                // copies when it is chosen as origin.
                dados.NovaTabela("Origem", "US$", 12.5m, 10);
                using (CadastroUi ui = Abre())
                {
                    ucCadastroTabela tela = (ucCadastroTabela)ui.Control;
                    CadastroUi.Click(tela, "btnInsert");
                    // Items in cmbOrigem are table names, so the prefixed name picks the row
                    // created above.
                    CadastroUi.Get<ComboBox>(tela, "cmbOrigem").SelectedItem = dados.Prefixo + "Origem";
                    CadastroUi.Type(tela, "txtNome", dados.Prefixo + "Nova");
                    CadastroUi.Click(tela, "btnSave");
                    DataRowView nova = Tabela("nome", dados.Prefixo + "Nova");
                    Assert.Equal("US$", nova["indice"]);
                    Assert.Equal(12.5m, nova["valor"]);
                    // The payment day is stored as a short, so the expected value must be a short
                    // too for the object comparison to match.
                    Assert.Equal((short)10, nova["data_de_pagamento"]);
                    Assert.Equal(nova["id_tabela"], tela.ID_Tabela);

                    CadastroUi.Click(tela, "btnUpdate");
                    // The text "20" must reach the database as the decimal 20.
                    CadastroUi.Type(tela, "txtValor", "20");
                    CadastroUi.Click(tela, "btnSave");
                    Assert.Equal(20m, Tabela("id_tabela", nova["id_tabela"])["valor"]);

                    CadastroUi.Click(tela, "btnDelete");
                    Assert.Null(Tabela("id_tabela", nova["id_tabela"]));
                    Assert.Equal(new[] { "Dados incluídos com sucesso", "Confirma a alteração dos dados", "Dados alterados com sucesso", "Deseja apagar o registro?" }, ui.Messages);
                }
            }
        }

        [Fact]
        public void Abrir_MostraEGravaATabelaParticular()
        {
            using (CadastroDados dados = new CadastroDados())
            {
                // "0" sorts it first, where the dialog opens.
                Tabela particular = new Tabela { Nome = "0" + dados.Prefixo, Indice = "R$", Valor = 1, Data_de_Pagamento = 1, Particular = true };
                particular.Inserir();
                try
                {
                    using (CadastroUi ui = Abre())
                    {
                        ucCadastroTabela tela = (ucCadastroTabela)ui.Control;
                        // The screen opens on this table without any navigation.
                        Assert.Equal(particular.ID_Tabela, tela.ID_Tabela);
                        Assert.True(CadastroUi.Get<CheckBox>(tela, "chkParticular").Checked);
                        CadastroUi.Click(tela, "btnUpdate");
                        CadastroUi.Click(tela, "btnSave");
                        // Saving unchanged data keeps the private flag, which is stored as "S".
                        Assert.Equal("S", Tabela("id_tabela", particular.ID_Tabela)["particular"]);

                        // an edit answered No is dropped from the screen, as it is from the table
                        CadastroUi.Click(tela, "btnUpdate");
                        // The new name keeps the row outside the prefix as well, but the edit is
                        // refused anyway.
                        CadastroUi.Type(tela, "txtNome", "1" + dados.Prefixo);
                        ui.Answer = text => DialogResult.No;
                        CadastroUi.Click(tela, "btnSave");
                        Assert.Equal(particular.Nome, CadastroUi.Get<TextBox>(tela, "txtNome").Text);
                    }
                }
                finally
                {
                    particular.Deletar();
                }
            }
        }

        [Fact]
        public void VersaoCadastroMedico_SoConsulta()
        {
            // In the cadastroMedico version the screen is consult-only, so the three edit buttons
            // stay disabled.
            using (new CadastroDados())
            using (CadastroUi ui = Abre(General.eVersion.cadastroMedico))
                foreach (string botao in new[] { "btnInsert", "btnUpdate", "btnDelete" })
                    Assert.False(CadastroUi.Get<Button>(ui.Control, botao).Enabled, botao);
        }
    }
}
