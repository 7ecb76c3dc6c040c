using System;
using FirebirdSql.Data.FirebirdClient;

namespace DataBase
{
    //*****************************************
    // Singleton padrão Eager Initialization
    //*****************************************
    public class daoFireBird
    {
        private static readonly daoFireBird instanciaFireBird = new daoFireBird();
        /// <summary>
        /// Captured once when the class is initialized, so Teste returns the same time for the
        /// whole life of the process.
        /// </summary>
        private static readonly string iTeste = DateTime.Now.ToString("HH:mm:ss");


        //********************************
        // Construtor privado
        //*******************************
        private daoFireBird()
        {

        }

        public static string Teste()
        {
            return iTeste;
        }


        //*********************************************
        // Método para retornar uma instancia da classe
        //*********************************************
        public static daoFireBird getInstancia()
        {
            // The instance is created eagerly by the static initializer, so every call returns the
            // same object.
            return instanciaFireBird;
        }


        //******************************************
        // Método para retornar uma conexão com o
        // banco de dados
        //******************************************
        public FbConnection getConexao(string strConnection)
        {

            // monta a string de conexão
            string strCon = strConnection;

            // cria a instancia da conexão
            FbConnection conDados = new FbConnection (strCon);

            // retorna a conexão criada
            return conDados;
        }



    }
}
