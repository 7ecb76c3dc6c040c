/*
 * Holds one cache record (patient, area, sequence id and start date) and reads or changes an
 * in-memory DataSet instead of the database. InserirXML adds the four values as a row of the
 * "Geral" table through the inherited InserirDataRow. DeletarXML removes a patient's rows from
 * "imagens" and then "Geral", and FindPaciente tests whether the current patient already has a
 * "Geral" row. Only the four-argument constructor sets the inherited XmlPath, so an object made
 * with the empty constructor keeps whatever XmlPath the base gives it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DataBase
{
    public class CacheGeral : DataBase
    {
        #region Variáveis

        private Int32 _id_paciente;
        private Int32 _area_id;
        private Int32 _sequencia_id;
        private DateTime _data_inicio;

        #endregion Variáveis

        #region Construtores

        public CacheGeral()
        {
        }

        public CacheGeral(Int32 id_paciente, Int32 area_id, Int32 sequencia_id, DateTime data_inicio)
        {
            ID_Paciente = id_paciente;
            Area_ID = area_id;
            Sequencia_ID = sequencia_id;
            Data_Inicio = data_inicio;

            // The language setting picks the cache folder under the public profile: "en" uses
            // "DorvoVio", any other value uses "EvviZa".
            if (DataBase.strIdioma.ToLower() == "en")
                XmlPath = Environment.GetEnvironmentVariable("public") + "\\DorvoVio";
            else
                XmlPath = Environment.GetEnvironmentVariable("public") + "\\EvviZa";
        }

        #endregion Construtores

        #region Propriedades

        public Int32 ID_Paciente
        {
            get { return _id_paciente; }
            set { _id_paciente = value; }
        }

        public Int32 Area_ID
        {
            get { return _area_id; }
            set { _area_id = value; }
        }

        public Int32 Sequencia_ID
        {
            get { return _sequencia_id; }
            set { _sequencia_id = value; }
        }

        public DateTime Data_Inicio
        {
            get { return _data_inicio; }
            set { _data_inicio = value; }
        }

        #endregion Propriedades

        #region Métodos
        /// <summary>
        /// The values go to InserirDataRow in the fixed order ID_Paciente, Area_ID, Sequencia_ID,
        /// Data_Inicio, together with the table name "Geral" and the target DataSet, and its result
        /// is returned unchanged.
        /// </summary>
        public int InserirXML(DataSet dsDados)
        {
            List<Object> lo = new List<object>();
            lo.Add(ID_Paciente);
            lo.Add(Area_ID);
            lo.Add(Sequencia_ID);
            lo.Add(Data_Inicio);

            return this.InserirDataRow("Geral", lo, dsDados);
        }
        /// <summary>
        /// The parameter ID_Paciente hides the property of the same name, so rows are matched
        /// against the argument, not this object's patient. A DataSet with no tables returns true
        /// without doing anything.
        /// </summary>
        public bool DeletarXML(DataSet dsDados, Int32 ID_Paciente)
        {
            try
            {
                if (dsDados.Tables.Count > 0)
                {
                    // Walking from the last row down keeps the indexes still to visit valid when
                    // Delete removes a row from the collection.
                    for (Int32 i = dsDados.Tables["imagens"].Rows.Count - 1; i >= 0; i--)
                    {
                        if ((Int32)dsDados.Tables["imagens"].Rows[i]["ID_Paciente"] == ID_Paciente)
                            dsDados.Tables["imagens"].Rows[i].Delete();
                    }
                    // AcceptChanges commits the deletions, so the rows marked deleted leave the
                    // table before "Geral" is processed.
                    dsDados.Tables["imagens"].AcceptChanges();
                    for (Int32 i = dsDados.Tables["Geral"].Rows.Count - 1; i >= 0; i--)
                    {
                        if ((Int32)dsDados.Tables["Geral"].Rows[i]["ID_Paciente"] == ID_Paciente)
                            dsDados.Tables["Geral"].Rows[i].Delete();
                    }
                    dsDados.Tables["Geral"].AcceptChanges();
                }
            }
            catch
            {
                // Any exception, such as a missing "imagens" or "Geral" table or an ID_Paciente
                // value that is not Int32, ends the method with false; rows already deleted stay
                // deleted.
                return false;
            }
            return true;
        }
        public bool FindPaciente(DataSet dsDados)
        {
            // The filter text is built from the property, e.g. ID_Paciente 42 gives "id_paciente
            // =42"; any match returns true.
            if (dsDados.Tables["Geral"].Select("id_paciente =" + this.ID_Paciente).Length > 0)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
