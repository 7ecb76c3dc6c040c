/*
 * Keeps one image-cache entry (patient, location, date, image id and a teeth value) and reads or
 * writes it as a row of the "Imagens" table inside a DataSet supplied by the caller, not the
 * database. A row is identified by patient, location and teeth together, while date and image id
 * are the data carried. Each method reads the current property values, so set them before calling
 * FindImagem to test whether the key exists, AlterarXML to update that row, or InserirXML to add
 * one.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;

namespace DataBase
{
    public class CacheImagens : DataBase
    {
        private int _id_paciente;
        private int _localizacao_id;
        private DateTime _data;
        private int _id_imagem;   
        private ulong _teeth;

        public CacheImagens()
        {
        }

        public CacheImagens(int id_paciente, int localizacao_id, DateTime data, int id_imagem, ulong teeth)
        {
            this.ID_Paciente = id_paciente;
            this.Localizacao_ID = localizacao_id;
            this.Data = data;
            this.ID_Imagem = id_imagem;
            this.Teeth = teeth;
        }

        public int ID_Paciente
        {
            get { return _id_paciente; }
            set { _id_paciente = value; }
        }

        public int Localizacao_ID
        {
            get { return _localizacao_id; }
            set { _localizacao_id = value; }
        }

        public DateTime Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public int ID_Imagem
        {
            get { return _id_imagem; }
            set { _id_imagem = value; }
        }

        public ulong Teeth
        {
            get { return _teeth; }
            set { _teeth = value; }
        }

        /// <summary>
        /// The list carries no column names, so only this order (patient, location, date, image,
        /// teeth) tells InserirDataRow which value is which for the "Imagens" table. Reorder it
        /// only together with that table's layout; the result is whatever InserirDataRow returns.
        /// </summary>
        public int InserirXML(DataSet dsDados)
        { 
            List<object> listArray = new List<object>();
            listArray.Add(ID_Paciente);
            listArray.Add(Localizacao_ID);
            listArray.Add(Data);
            listArray.Add(ID_Imagem);
            listArray.Add(Teeth);

            return InserirDataRow("Imagens", listArray, dsDados);
        }

        /// <summary>
        /// Matches on the three key fields only, so a row with a different date or image id still
        /// counts, and the result is true when at least one row matches. For example, patient 5,
        /// location 2 and teeth 3 give the filter "id_paciente =5 and localizacao_id =2 and teeth
        /// =3".
        /// </summary>
        public bool FindImagem(DataSet dsDados)
        {
            DataTable dtTabela = dsDados.Tables["Imagens"];            

            // Busca o objeto solicitado
            DataRow[] drWrk1 = dtTabela.Select("id_paciente =" + ID_Paciente + 
                                                                            " and localizacao_id =" + Localizacao_ID + 
                                                                            " and teeth =" + Teeth);
            if (drWrk1.Length > 0)
            {
                return true;
            }
            else
            { 
             return false;
            }
        }

        /// <summary>
        /// Updates the first row with the same key. Indexing [0] on an empty match throws, and so
        /// does a missing "Imagens" table; the catch turns either case into false. The key columns
        /// are not written, so the row keeps the key it was found by.
        /// </summary>
        public bool AlterarXML(DataSet dsDados)
        {
            try
            { 
                DataTable dtTabela = dsDados.Tables["Imagens"];                

                // Busca o objeto solicitado
                DataRow drWrk1 = dtTabela.Select("id_paciente =" + ID_Paciente + 
                                                                                " and localizacao_id =" + Localizacao_ID + 
                                                                                " and teeth =" + Teeth)[0];

                // Modifica os dados
                drWrk1["ID_Imagem"] = ID_Imagem; 
                drWrk1["data"] = Data;
            }
            catch
            {
                return false;
            }
            
            return true;
        }
    }
}
