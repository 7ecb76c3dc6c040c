/*
 * Fixture for the register tests. Building one sets the static DataBase.strConnection from
 * DMConfig, and every data class in the process then uses that connection. The New* helpers insert
 * rows whose names begin with this instance's random prefix and return their new ids. Dispose
 * removes every prefixed row, deleting patients first, then dentists, then tables, since patients
 * refer to a dentist and a table.
 */
using System;
using System.Data;
using System.Linq;
using DataBase;
using NorbeNex;

namespace Tests
{
    /// <summary>
    /// Connects the data classes to the test server the way 004's Program does (from DMConfig),
    /// creates the rows a register test starts from, all named with one prefix, and on Dispose
    /// deletes every patient, dentist and table whose name carries that prefix.
    /// </summary>
    internal sealed class CadastroDados : IDisposable
    {
        /// <summary>
        /// "Cad", six hex digits of a new GUID and a space, for example "Cad3f9a1c ". That gives
        /// about 16.7 million prefixes, so leftovers from other runs are not mistaken for this
        /// run's rows.
        /// </summary>
        public readonly string Prefixo = "Cad" + Guid.NewGuid().ToString("N").Substring(0, 6) + " ";

        public CadastroDados()
        {
            DMConfig config = new DMConfig(Environment.GetEnvironmentVariable("public"));
            // Builds a five-element array: element 0 names the database, element 2 holds
            // DataSource, Port and the extra connection string, and the others stay empty. Because
            // the field is static, the last fixture built sets the connection for every data
            // class.
            DataBase.DataBase.strConnection = new[] { "Database=" + config.dmDataBase.RootDB, "",
                "DataSource=" + config.dmDataBase.Server + ";Port=" + config.dmDataBase.Port + ";" + config.dmDataBase.ConnectionString, "", "" };
        }

        public static string[] Conexao { get { return DataBase.DataBase.strConnection; } }

        public int NovoPaciente(string nome, int idDentista = 1, int idTabela = 0)
        {
            // An idTabela of 0 means "use the first table". All three dates are today, and Handle
            // starts empty.
            Paciente paciente = new Paciente { Nome = Prefixo + nome, Handle = "", ID_Dentista = idDentista, ID_Tabela = idTabela != 0 ? idTabela : PrimeiraTabela(),
                Nascimento = DateTime.Today, Inicio_Tratamento = DateTime.Today, Data_de_Retorno = DateTime.Today };
            paciente.Inserir();
            return paciente.ID_Paciente;
        }

        public int NovoDentista(string nome)
        {
            // The user type comes from the first row SelecionarDentista returns; an empty result
            // makes the indexer throw.
            Dentista dentista = new Dentista { Nome = Prefixo + nome, Usuario = "", Senha = "", ID_TP_Usuario = (int)new TP_Usuario().SelecionarDentista()[0]["id_tp_usuario"] };
            dentista.Inserir();
            return dentista.ID_Dentista;
        }

        public int NovaTabela(string nome, string indice, decimal valor, short dia)
        {
            Tabela tabela = new Tabela { Nome = Prefixo + nome, Indice = indice, Valor = valor, Data_de_Pagamento = dia, Particular = false };
            tabela.Inserir();
            return tabela.ID_Tabela;
        }

        public static int PrimeiraTabela()
        {
            // Takes the first row of the table list; with no tables, the DataView indexer throws
            // IndexOutOfRangeException.
            return (int)new Tabela().Selecionar()[0]["id_tabela"];
        }

        public static DataRowView Linha(DataView dv, string coluna, object valor)
        {
            // Returns null when no row matches. Equals compares boxed values with their types, so
            // an int value never matches a long column (5 against 5L is false).
            return dv.Cast<DataRowView>().FirstOrDefault(r => r[coluna].Equals(valor));
        }

        public void Dispose()
        {
            // ToList materialises the matching rows before any delete, so the view is not
            // enumerated while rows are being removed.
            foreach (DataRowView r in new Paciente().Selecionar().Cast<DataRowView>().Where(Nosso).ToList())
                new Paciente { ID_Paciente = (int)r["id_paciente"] }.Deletar();
            foreach (DataRowView r in new Dentista().Selecionar().Cast<DataRowView>().Where(Nosso).ToList())
                new Dentista { ID_Dentista = (int)r["id_dentista"] }.Deletar();
            foreach (DataRowView r in new Tabela().Selecionar().Cast<DataRowView>().Where(Nosso).ToList())
                new Tabela { ID_Tabela = (int)r["id_tabela"] }.Deletar();
        }

        private bool Nosso(DataRowView r)
        {
            // A DBNull name turns into an empty string and never matches the prefix.
            return r["nome"].ToString().StartsWith(Prefixo);
        }
    }
}
