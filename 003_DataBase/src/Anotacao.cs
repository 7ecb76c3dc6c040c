/*
 * Maps rows of the anotacao table to an object that holds the image and patient ids and the
 * annotation content as a stream. Its commands run through the inherited ExecNonQuery and
 * GetDataView. Alterar, Deletar() and Inserir build their Firebird parameters from the current
 * property values through PrepareParams, so the properties must be set before calling them.
 * Inserir writes ID back after a successful insert, and SelecionarImagem fills the properties from
 * a matching row. The Selecionar overloads return a DataView and leave the object's properties
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using FirebirdSql.Data.FirebirdClient;

namespace DataBase
{
    public class Anotacao : DataBase
    {
        private int _id;
        private int _id_imagem;
        private int _id_paciente;
        private Stream _anotacao_file;

        public Anotacao()
        {
        }

        public Anotacao(int id, int id_imagem, int id_paciente, System.IO.Stream anotacao_file)
        {
            ID = id;
            ID_Imagem = id_imagem;
            ID_Paciente = id_paciente;
            Anotacao_File = anotacao_file;
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int ID_Imagem
        {
            get { return _id_imagem; }
            set { _id_imagem = value; }
        }

        public int ID_Paciente
        {
            get { return _id_paciente; }
            set { _id_paciente = value; }
        }

        public Stream Anotacao_File
        {
            get { return _anotacao_file; }
            set { _anotacao_file = value; }
        }


        public int Alterar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            return ExecNonQuery("Update anotacao set id_imagem=@id_imagem, id_paciente=@id_paciente, anotacao_file=@anotacao_file  where id=@id", false, fbParam);
        }

        public int Deletar(string strIds, int ID_Paciente)
        {

            // Deletes only when the caller's where-clause contains " ID_Paciente= " followed by
            // this patient id at a position past the start. For example, "id=3 and ID_Paciente= 7"
            // with ID_Paciente 7 runs the delete, and any other input returns -1.
            if (strIds.IndexOf(" ID_Paciente= " + ID_Paciente.ToString()) > 0)
            {
                return ExecNonQuery("Delete from anotacao  where " + strIds, false, null);
            }
            return -1;

        }

        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            return ExecNonQuery("Delete from Anotacao  where id=@id", false, fbParam);
        }

        public int Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            // The insert leaves id out of the column list, so the table supplies it.
            int _ret = ExecNonQuery("Insert into anotacao ( id_imagem, id_paciente, anotacao_file) values ( @id_imagem, @id_paciente, @anotacao_file)", false, fbParam);

            // On success ID becomes the highest id in the table, which is taken to be the row just
            // inserted.
            if (_ret > 0)
                ID = (int)GetDataView("Select Max(id) from anotacao", false, null)[0][0];

            return _ret; ;
        }


        public bool SelecionarImagem(int ID_Paciente, int ID_Imagem)
        {
            bool _ret = false;
            string strSQL = "select *  from anotacao " +
                " where id_paciente = " + ID_Paciente + " and id_imagem = " + ID_Imagem +
                " order by id";

            DataView dv = GetDataView(strSQL, false, null);

            // When no row matches, the method returns false and every property keeps its previous
            // value.
            if (dv.Count > 0)
            {
                // Rows are ordered by id, so the properties come from the lowest-id annotation for
                // this patient and image.
                ID = (int)dv[0]["ID"];

                this.ID_Imagem = (int)dv[0]["ID_Imagem"];

                this.ID_Paciente = (int)dv[0]["ID_Paciente"];

                // A NULL column becomes a null stream, and otherwise the bytes are wrapped in a
                // new MemoryStream.
                Anotacao_File = dv[0]["anotacao_file"] == DBNull.Value ? null : new MemoryStream((byte[])dv[0]["anotacao_file"]);

                _ret = true;
            }
            
            return _ret;
        }

        public DataView Selecionar(int Anotacao_ID)
        {

            string strSQL = "select *  from anotacao " +
            " where id = " + Anotacao_ID + " order by id";

            return GetDataView(strSQL, false, null);

        }

        public DataView Selecionar()
        {

            string strSQL = "select *  from anotacao " +
            " order by id";

            return GetDataView(strSQL, false, null);

        }

        private void PrepareParams(ref List<FbParameter> fbParam)
        {


            fbParam.Clear();

            fbParam.Add(new FbParameter("@id", FbDbType.Integer));
            // An ID of 0 is sent as a database null.
            if (ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = ID;

            fbParam.Add(new FbParameter("@id_imagem", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = ID_Imagem;

            fbParam.Add(new FbParameter("@id_paciente", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = ID_Paciente;

            fbParam.Add(new FbParameter("@anotacao_file", FbDbType.Binary));
            if (Anotacao_File != null)
            {
                try
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The stream is rewound and copied whole into a byte array, so its current
                        // position does not matter. The length is cast to int, which limits how
                        // much content one read can take.
                        ms.SetLength(Anotacao_File.Length);
                        Anotacao_File.Position = 0;
                        Anotacao_File.Read(ms.GetBuffer(), 0, (int)Anotacao_File.Length);

                        fbParam[fbParam.Count - 1].Value = ms.ToArray();
                    }
                }
                catch
                {
                }
            }
            else
                fbParam[fbParam.Count - 1].Value = null;
        }
    }
}
