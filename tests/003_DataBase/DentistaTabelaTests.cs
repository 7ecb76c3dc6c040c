using System;
using System.Data;
using System.Linq;
using DataBase;
using Xunit;

namespace Tests
{
    public class DentistaTabelaTests
    {
        public DentistaTabelaTests() { Banco.Conectar(); }

        [Fact]
        public void The_administrator_is_a_dentist_and_dentists_are_inserted_updated_and_deleted()
        {
            Dentista admin = new Dentista();
            // The administrator always has id 1 and is listed among the dentists.
            Assert.Single(admin.Selecionar(1));
            Assert.Contains(admin.SelecionarDentista().Cast<DataRowView>(), r => (int)r["id_dentista"] == 1);

            // the programs fill a Dentista made with the default constructor, which opens DM.fdb
            Dentista dentista = new Dentista { Nome = "Dra Teste " + Guid.NewGuid().ToString("N").Substring(0, 8), Usuario = "", Senha = "senha",
                Porcentagem = 10.5, Valor_Fixo = 150.25m, ID_TP_Usuario = 1, Endereco = "Rua A", Cidade = "Cidade", Estado = "SP",
                Cep = "01000-000", Telefones = "1111-2222", CPF = "123", CRO = "CRO-1" };
            Assert.Equal(1, dentista.Inserir());
            Assert.True(dentista.ID_Dentista > 1);

            Dentista lido = new Dentista();
            lido.Selecionar(dentista.ID_Dentista);
            // Usuario was inserted empty but comes back equal to the name.
            Assert.Equal(dentista.Nome, lido.Usuario);
            Assert.Equal(150.25m, lido.Valor_Fixo);
            lido.CRO = "CRO-2";
            Assert.Equal(1, lido.Alterar());
            Assert.Equal("CRO-2", new Dentista().Selecionar(dentista.Nome)[0]["cro"]);

            Assert.Equal(1, lido.Deletar());
            Assert.Empty(new Dentista().Selecionar(dentista.ID_Dentista));
        }

        [Fact]
        public void Insurance_tables_are_inserted_read_updated_and_deleted()
        {
            // The random suffix lets Selecionar by name find exactly this table.
            Tabela tabela = new Tabela { Nome = "Convênio " + Guid.NewGuid().ToString("N").Substring(0, 8), Indice = "CH", Valor = 12.5m,
                Particular = true, Data_de_Pagamento = 10 };
            Assert.Equal(1, tabela.Inserir());
            Assert.True(tabela.ID_Tabela > 0);

            Tabela lida = new Tabela();
            lida.Selecionar(tabela.Nome);
            Assert.Equal(tabela.ID_Tabela, lida.ID_Tabela);
            Assert.True(lida.Particular);
            // Data_de_Pagamento is read back as a short, so the expected value is cast to match.
            Assert.Equal((short)10, lida.Data_de_Pagamento);

            lida.Valor = 20m;
            lida.Particular = false;
            Assert.Equal(1, lida.Alterar());
            Tabela relida = new Tabela();
            relida.Selecionar(tabela.ID_Tabela);
            Assert.Equal(20m, relida.Valor);
            Assert.False(relida.Particular);

            Assert.Equal(1, relida.Deletar());
            Assert.Empty(new Tabela().Selecionar(tabela.ID_Tabela));
        }
    }
}
