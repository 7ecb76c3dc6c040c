using System;
using System.Data;
using System.Linq;
using DataBase;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Banco.Conectar runs before every test.
    /// </summary>
    public class ControleLicencaTests
    {
        public ControleLicencaTests() { Banco.Conectar(); }

        [Fact]
        public void Selecionar_version_creates_the_control_and_licence_tables_once_and_keeps_the_version_row()
        {
            Controle controle = new Controle();
            DataView dv = controle.Selecionar("1.0.0.0");
            Assert.Single(dv);
            Assert.True(controle.CheckDados());
            Assert.Equal("1.0.0.0", controle.Versao);

            // A second Controle asking for the same version must see the one existing row with the
            // same ID, not a new row or new tables.
            Controle outra = new Controle();
            Assert.Single(outra.Selecionar("1.0.0.0"));
            Assert.Equal(controle.ID, outra.ID);
        }

        [Fact]
        public void The_licence_history_written_by_the_triggers_is_read_back()
        {
            new Controle().Selecionar("1.0.0.0");
            Licenca_Identificador identificador = new Licenca_Identificador(0, DateTime.Today, 4321, "Teste");
            Assert.Equal(1, identificador.Inserir());
            try
            {
                // The trigger logs the insert in the history table, and its row is taken as the
                // last one.
                DataRowView linha = new Licenca_Historico().Selecionar().Cast<DataRowView>().Last();
                Licenca_Historico historico = new Licenca_Historico();
                historico.ID = (int)linha["id"];
                historico.Historico = linha["historico"].ToString();
                historico.New_Aux = (byte[])linha["new_aux"];
                string operacao = "";
                Licenca_Identificador lido = (Licenca_Identificador)historico.GetHistorico(true, ref operacao);
                Assert.Equal("Insert", operacao);
                Assert.Equal(identificador.ID, lido.ID);
                Assert.Equal(4321, lido.Identificador);
                Assert.Equal("Teste", lido.Responsavel);
                Assert.Equal(DateTime.Today, lido.Data);
            }
            finally
            {
                // The identifier is deleted in finally so a failed assertion does not leave it in
                // the license tables.
                identificador.Deletar();
            }
        }

        [Fact]
        public void Conecta_reports_a_refused_login()
        {
            DataBase.DataBase db = new DataBase.DataBase("User ID=sysdba;Password=errada;Database=dbImageImagem;DataSource=127.0.0.1;Port=3050;");
            // Assert.Throws matches the exact type, so a subclass of ApplicationException would
            // fail this test.
            ApplicationException erro = Assert.Throws<ApplicationException>(() => db.conecta(""));
            Assert.StartsWith("Erro ao conectar o Banco de Dados. - ", erro.Message);
        }
    }
}
