/*
 * Stores and reads patient video records in a Firebird table named video, each row holding the
 * movie bytes, a sample image, a date, format, description and info text. Callers fill the
 * properties, then call Inserir, Alterar or Deletar, and each of these turns the current property
 * values into named parameters through PrepareParams. The parameterless constructor picks the
 * connection: when strConnection[0] has no backslash it names the database dbImageVideo, otherwise
 * it points to Video.fdb in that folder, and strConnection[2] is appended either way. The two
 * Selecionar reads first add the info column to the table if a loaded result lacks it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Data.OleDb;
using System.IO;
using Vintasoft.Imaging;
using System.Drawing;
using System.Drawing.Imaging;

namespace DataBase
{
    public class Video : DataBase
    {

        #region PROPERTIES

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O id_paciente DESTA IMAGEM
        /// </summary>
        private int _id_paciente=0;
        public int ID_Paciente
        {
            get { return _id_paciente; }
            set { _id_paciente = value; }
        }

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O id DESTA IMAGEM
        /// </summary>
        private int _id_imagem = 0;
        public int ID_Imagem
        {
            get { return _id_imagem; }
            set { _id_imagem = value; }
        }

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O id DESTE VIDEO
        /// </summary>
        private int _id_video = 0;
        public int ID_Video
        {
            get { return _id_video; }
            set
            {
                _id_video = value;
                // The image id follows the video id, so every assignment to ID_Video also
                // overwrites ID_Imagem with the same value.
                ID_Imagem = value;
            }
        }


        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O ARQUIVO DE VIDEO A SER GRAVADO
        /// </summary>
        private System.IO.MemoryStream _filme;
        public System.IO.MemoryStream Filme
        {
            get { return _filme; }
            set { _filme = value; }
        }

        private System.Drawing.Image _amostra;
        public System.Drawing.Image Amostra
        {
            get { return _amostra; }
            set { _amostra = value; }
        }

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA A DATA DA IMAGEM
        /// </summary>
        private DateTime _data;
        public DateTime Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O FORMATO DA IMAGEM
        /// </summary>
        private string _formato;
        public string Formato
        {
            get { return _formato; }
            set { _formato = value; }
        }


        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA A DESCRIÇÃO  DA IMAGEM
        /// </summary>
        private string _descricao;
        public string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }
        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA AS INFORMAÇÕES DO VIDEO
        /// </summary>
        private string _info;
        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }
        #endregion

        #region CONSTRUTORES
        /// <summary>
        /// CONSTRUTOR
        /// </summary>
        public Video() : base((strConnection[0].IndexOf(@"\") < 0 ? "DataBase = dbImageVideo; " : strConnection[0] + @"\Video.fdb; ") + strConnection[2])
        {
        }

        /// <summary>
        /// CONSTRUTOR
        /// ATRIBUI file A _filme
        /// </summary>
        public Video(int id_imagem, int id_video
            , System.IO.MemoryStream filme, Image amostra
            , DateTime data, string formato, string descricao
            , string info)
        {
            ID_Imagem = id_imagem;
            // Because ID_Video also sets ID_Imagem, the id_imagem assigned just above is replaced;
            // for example, arguments (7, 12) leave both IDs at 12.
            ID_Video = id_video;
            Filme = filme;
            Amostra = amostra;
            Data = data;
            Formato = formato;
            Descricao = descricao;
            Info = info;
        }


        /// <summary>
        /// CONSTRUTOR
        /// ATRIBUI file A _filme
        /// </summary>
        public Video(int id_paciente, int id_imagem, int id_video
            , System.IO.MemoryStream filme, Image amostra
            , DateTime data, string formato, string descricao
            , string info)
            : this(id_imagem, id_video, filme, amostra, data, formato, descricao, info)
        {
            // The patient id is only set here, after the chained constructor has run, so the
            // shorter constructor leaves it at 0.
            this.ID_Paciente = id_paciente;
        }
        #endregion

        #region metodos
        public int Inserir()
        {
            int iRetorno = 0;
            // The new id is the highest stored id_video plus one: with a maximum of 41 the row
            // gets 42, and ID_Imagem becomes 42 as well through the ID_Video setter. On an empty
            // table GetMaxID gives 0, so the first video gets 1.
            this.ID_Video = GetMaxID() + 1;
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            iRetorno = this.ExecNonQuery("Insert into video " +
                "(id_video, id_imagem, id_paciente, filme, amostra, data, formato, descricao, info) " +
              "values " +
              "(@id_video, @id_imagem, @id_paciente, @filme, @amostra, @data, @formato, @descricao, @info)"
               , false, fbParam);
            
            return iRetorno;

        }
        /// <summary>
        /// Returns 0 when the query yields no row or a NULL maximum, which is what an empty table
        /// gives; the cast expects the column to come back as an int.
        /// </summary>
        private int GetMaxID()
        {
            string strSQL = "select Max(id_video) MaxID_Video "+
                " from video ";
            using (DataView dv = GetDataView(strSQL, false))
            {
                if ((dv.Count > 0) && (dv[0]["MaxID_Video"] != DBNull.Value))
                {
                    return (int)dv[0]["MaxID_Video"];
                }
            }
            return 0;
        }

        /// <summary>
        /// Lists the current ID_Paciente's videos without the filme column, ordered by date and
        /// then video id.
        /// </summary>
        public DataView Selecionar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            string strSQL = "select id_paciente, id_imagem, id_video, amostra, data, formato, descricao, info "+
                " from video " +
                " where ID_Paciente = @ID_Paciente " +
                " order by ID_Paciente, data, id_video";

            fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.ID_Paciente;
			
            DataView dv = GetDataView(strSQL, false, fbParam);
            
            // If the result lacks an info column, UpdateData adds it to the table and the query
            // runs again, so the returned view has that column.
            if (UpdateData(dv.Table.Columns))
                dv = GetDataView(strSQL, false, fbParam);

            return dv;
        }

        public DataView Selecionar(int iID_paciente, int iID_video)
        {
            string strSQL = "";
            // A video id of zero or less selects every video of the patient; both queries use
            // select *, so the filme bytes come back as well.
            if (iID_video > 0)
            {
                strSQL = "select *  from video " +
                " where ID_Paciente = " + iID_paciente.ToString() +
                    " and id_video = " + iID_video.ToString() +" order by ID_Paciente, data, id_video";
            }
            else
            {
                strSQL = "select *  from video " +
                " where ID_Paciente = " + iID_paciente.ToString() +
                " order by ID_Paciente, data, id_video";
            }

            DataView dv = GetDataView(strSQL, false);
            if (UpdateData(dv.Table.Columns))
                dv = GetDataView(strSQL, false);

            return dv;
        }

        /// <summary>
        /// Returns the same columns as the parameterless Selecionar, for the given patient, but
        /// without the info-column check.
        /// </summary>
        public DataView SelecionarAmostra(int iID_Paciente)
        {
            string strSQL = "";

            strSQL = "select id_paciente, id_imagem, id_video, amostra, data, descricao, formato, info " +
                " from video " +
                " where ID_Paciente = " + iID_Paciente.ToString() +
                " order by ID_Paciente, data, id_video";

            DataView dv = GetDataView(strSQL, false);

            return dv;
        }
        /// <summary>
        /// Rewrites every stored field of the row matching ID_Paciente and ID_Video from the
        /// current properties; the key columns themselves are not changed.
        /// </summary>
        public int Alterar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            return ExecNonQuery(
                "Update VIDEO "+
                "set AMOSTRA = @amostra, DATA = @data, DESCRICAO= @descricao, FORMATO=@formato, FILME=@filme, INFO=@info "+
                " where ID_Paciente=@ID_Paciente and ID_VIDEO=@id_VIDEO"
                   , false, fbParam
                   );
            
        }

        /// <summary>
        /// FUNÇÃO PARA EXCLUIR VIDEOS DA BASE
        /// </summary>
        /// <param name="strIds">CONDIÇÃO COM OS VIDEOS A SEREM EXCLUIDOS, CONTENDO O ID DO PACIENTE</param>
        /// <returns> RETORNAR O NÚMERO DE LINHAS AFETADAS </returns>
        /// 
        public int Deletar(string strIds)
        {
            // The delete runs only when the condition contains " ID_Paciente= " followed by this
            // object's patient id, starting after its first character. For ID_Paciente 5,
            // "id_video in (3,4) and ID_Paciente= 5" passes. A condition without that exact
            // spacing returns -1 without touching the database.
            if (strIds.IndexOf(" ID_Paciente= " + ID_Paciente.ToString()) > 0)
            {
                return ExecNonQuery("Delete from video  where " + strIds, false);
            }

            return -1;

        }
        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            // Deletes the single row keyed by the current ID_Paciente and ID_Video.
            return ExecNonQuery("Delete from Video  where ID_Paciente=@ID_Paciente and ID_Video=@id_video", false, fbParam);

        }
        #endregion
        #region Auxiliares

        private bool UpdateData(DataColumnCollection dtColumn)
        {
            // Inspects the columns of a result that has already been loaded; a missing info column
            // is added as varchar(200) with WIN1252 character set and WIN_PTBR collation.
            if (dtColumn.IndexOf("info") < 0)
            {
                // Any result of -1 or higher counts as success, which tells the caller to run its
                // query again.
                if (ExecNonQuery("ALTER TABLE video ADD info varchar(200) CHARACTER SET WIN1252 COLLATE WIN_PTBR", false) >= -1)
                    return true;
            }
            return false;
        }
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            // This stream only holds the encoded Amostra bytes and is closed once all parameters
            // are built.
            MemoryStream imageStream = new MemoryStream();
            fbParam.Clear();

            if (Amostra != null)
            {
                // The sample image is always stored as JPEG bytes, whatever format it was loaded
                // from.
                Amostra.Save(imageStream, ImageFormat.Jpeg);
                fbParam.Add(new FbParameter("@amostra", FbDbType.Binary));
                fbParam[fbParam.Count - 1].Value = imageStream.ToArray();
            }
            else
            {
                fbParam.Add(new FbParameter("@amostra", FbDbType.Binary));
                fbParam[fbParam.Count - 1].Value = null;

            }

            if (Filme != null)
            {
                fbParam.Add(new FbParameter("@filme", FbDbType.Binary));
                // ToArray copies the whole contents of the stream, regardless of its current
                // Position.
                fbParam[fbParam.Count - 1].Value = Filme.ToArray();
            }
            else
            {
                fbParam.Add(new FbParameter("@filme", FbDbType.Binary));
                fbParam[fbParam.Count - 1].Value = null;
            }

            fbParam.Add(new FbParameter("@data", FbDbType.Date));
            fbParam[fbParam.Count - 1].Value = Data;

            fbParam.Add(new FbParameter("@descricao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Descricao;

            fbParam.Add(new FbParameter("@formato", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Formato;

            fbParam.Add(new FbParameter("@id_video", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = ID_Video;

            fbParam.Add(new FbParameter("@id_imagem", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = ID_Imagem;

            // These parameter names must match the placeholders used in the SQL text of Inserir,
            // Alterar and Deletar.
            fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = ID_Paciente;

            fbParam.Add(new FbParameter("@info", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Info;


            imageStream.Close();
        }
        #endregion
    }
}
