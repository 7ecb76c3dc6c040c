/*
 * Stores and loads patient photos in the `imagem` table of a Firebird database, keeping three
 * versions of each photo: the original, a processed copy and a 150-pixel-wide sample. Each
 * instance holds one row's values. The `Imagem` and `Imagem_Processada` setters shrink pictures to
 * the configured `ImgMaxSize`, and the second setter also rebuilds the sample. `Inserir`,
 * `Alterar` and `Deletar()` pass through `PrepareParams`, which turns the current fields into
 * Firebird parameters and fills in any missing image versions from the ones present. Reads either
 * fill the fields (`GetImagemBD`) or return a `DataView` or a list of images for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MultiLang;
using NorbeNex;
using System.Data;

namespace DataBase
{
    /// <summary>
    /// Classe responsável pelo tratamento de imagens (Fotos).
    /// </summary>
    public class ImagemBD : DataBase
    {
        /// <summary>
        /// Owner of the row; combined with `_id_imagem` it forms the WHERE key of every update and
        /// delete here.
        /// </summary>
        private int _id_paciente;
        private int _id_imagem;
        /// <summary>
        /// Original picture. Through the `Imagem` setter it is already limited to `ImgMaxSize` on
        /// its longer side.
        /// </summary>
        private Image _imagem;
        /// <summary>
        /// Small preview. The `Imagem_Processada` setter overwrites it whenever a processed image
        /// is assigned.
        /// </summary>
        private Image _amostra;
        private DateTime _data;
        /// <summary>
        /// Position of the photo within the patient's photos; `Inserir` sets it to one past the
        /// current maximum.
        /// </summary>
        private int _id_ordem_imagem;
        private int _id_servico;
        private string _descricao;
        private string _formato;
        private int _seq_controle_id;
        /// <summary>
        /// Processed version of the photo. The constructors assign it directly, skipping the resize
        /// and sample rebuild that its setter performs.
        /// </summary>
        private Image _imagem_processada;
        private string _info;
        /// <summary>
        /// Bitmap wrapper saved as the `IMAGEM` column. When it is null, `PrepareParams` builds it
        /// from `Imagem` as a PNG.
        /// </summary>
        private BitmapEx _imagemEx;
        /// <summary>
        /// `PrepareParams` resets this public flag to false after each parameter build.
        /// </summary>
        public bool bOriginal;


        /// <summary>
        /// Leaves every field at its default; callers set `ID_Paciente` and the other properties
        /// before calling `Inserir` or `Selecionar`.
        /// </summary>
        public ImagemBD() : base() { }

        /// <summary>
        /// The original goes through the resizing `Imagem` setter, and the sample is kept as given
        /// because the processed image is stored straight into its field. Through the setter it
        /// would replace the sample.
        /// </summary>
        public ImagemBD(int id_imagem, Image imagem, Image amostra, DateTime data, int id_ordem_imagem, int id_servico, string descricao, string formato, int seq_controle_id, Image imagem_processada ,string info)
        {
            ID_Imagem = id_imagem;
            Imagem = imagem;
            Amostra = amostra;
            Data = data;
            ID_Ordem_Imagem = id_ordem_imagem;
            ID_Servico = id_servico;
            Descricao = descricao;
            Formato = formato;
            Seq_Controle_ID = seq_controle_id;
            // A direct field write, so `imagem_processada` is neither capped at `ImgMaxSize` nor
            // used to regenerate `_amostra`.
            _imagem_processada = imagem_processada;
            _info = info;
        }

        /// <summary>
        /// Same as the overload above but also takes a ready `BitmapEx`, which `PrepareParams` will
        /// then encode instead of deriving one from `Imagem`.
        /// </summary>
        public ImagemBD(int id_imagem, Image imagem, Image amostra, DateTime data, int id_ordem_imagem, int id_servico, string descricao, string formato, int seq_controle_id, Image imagem_processada, BitmapEx imagemEx, string info)
        {
            ID_Imagem = id_imagem;
            Imagem = imagem;
            Amostra = amostra;
            Data = data;
            ID_Ordem_Imagem = id_ordem_imagem;
            ID_Servico = id_servico;
            Descricao = descricao;
            Formato = formato;
            Seq_Controle_ID = seq_controle_id;
            _imagem_processada = imagem_processada;
            this.ImagemEx = imagemEx;
            _info = info;
        }

        /// <summary>
        /// Runs the chained constructor first, then sets the patient id, which that constructor
        /// leaves at zero.
        /// </summary>
        public ImagemBD(int id_paciente, int id_imagem, Image imagem, Image amostra, DateTime data, int id_ordem_imagem, int id_servico, string descricao, string formato, int seq_controle_id, Image imagem_processada,string info)
            : this(id_imagem, imagem, amostra, data, id_ordem_imagem, id_servico, descricao, formato, seq_controle_id, imagem_processada, info)
        
        { 
            ID_Paciente = id_paciente; 
        }

        /// <summary>
        /// Patient-aware variant of the `BitmapEx` constructor; the chained call fills every other
        /// field before `ID_Paciente` is set.
        /// </summary>
        public ImagemBD(int id_paciente, int id_imagem, Image imagem, Image amostra, DateTime data, int id_ordem_imagem, int id_servico, string descricao, string formato, int seq_controle_id, Image imagem_processada, BitmapEx imagemEx ,string info)
            : this(id_imagem, imagem, amostra, data, id_ordem_imagem, id_servico, descricao, formato, seq_controle_id, imagem_processada, imagemEx, info)
        
        { 
            ID_Paciente = id_paciente; 
        }


        public int ID_Paciente
        {
            get { return _id_paciente;  }
            set { _id_paciente = value; }
        }

        public int ID_Imagem
        {
            get { return _id_imagem; }
            set { _id_imagem = value; }
        }

        public Image Imagem
        {
            get {
                return _imagem; 
            }
            set
            {
                // Reads the size limit from a fresh `DMConfig` on every assignment. The config is
                // located by the `public` environment variable.
                int Maximo = new DMConfig(Environment.GetEnvironmentVariable("public")).dmCaptura.ImgMaxSize;
                // A null value stays null, and a picture already within the limit is kept as the
                // same instance rather than copied.
                _imagem = imgResize(value, Maximo); 
            }
        }

        public Image Amostra
        {
            get { return _amostra; }
            set { _amostra = value; }
        }

        public DateTime Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public int ID_Ordem_Imagem
        {
            get { return _id_ordem_imagem; }
            set { _id_ordem_imagem = value; }
        }

        public int ID_Servico
        {
            get { return _id_servico; }
            set { _id_servico = value; }
        }

        public string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }

        public string Formato
        {
            get { return _formato; }
            set { _formato = value; }
        }

        public int Seq_Controle_ID
        {
            get { return _seq_controle_id; }
            set { _seq_controle_id = value; }
        }

        public Image Imagem_Processada
        {
            get 
            {
                return _imagem_processada;
            }
            set 
            { 
                // Same limit as the `Imagem` setter, read anew from configuration on each
                // assignment.
                int Maximo = new DMConfig(Environment.GetEnvironmentVariable("public")).dmCaptura.ImgMaxSize;
                _imagem_processada = imgResize(value, Maximo); 
                // Any processed-image assignment also replaces the sample with a 150-pixel-wide
                // copy of the resized picture, discarding a sample loaded or set earlier.
                // Assigning null makes the sample null.
                _amostra = imgResize(_imagem_processada);
            }
        }

        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public BitmapEx ImagemEx
        {
            get 
            {
                return _imagemEx; 
            }
            set { _imagemEx = value; }
        }

        /// <summary>
        /// Bit flags for `GetImagemBD(int, List&lt;int&gt;, eImage)`. Values can be combined, for
        /// example `imgAmostra | imgProcessada` equals 5.
        /// </summary>
        [Flags]
        public enum eImage : byte
        {
            imgAmostra = 1,
            imgOriginal = 2,
            imgProcessada = 4,
        }
           

        /// <summary>
        /// Returns the affected-row count from the insert, or -1 when the patient cannot be found
        /// or copied locally. It throws when the photo limit is exceeded. On success it also sets
        /// `ID_Ordem_Imagem` and tries to recover the new `ID_Imagem`.
        /// </summary>
        public int Inserir()
        {
            int result = 0;

            List<FbParameter> fbParam = new List<FbParameter>();

            // The patient row must exist in the local `paciente` table before a photo can
            // reference it; `SincPaciente` copies it in when it is missing.
            if (SincPaciente())
            {
                // Throws only when the stored count is already above `MaxImage`. With `MaxImage`
                // 10 and 10 stored photos the insert still proceeds.
                if (ContaImagens(this.ID_Paciente) > new DMConfig(Environment.GetEnvironmentVariable("public")).dmCaptura.MaxImage)
                {
                    throw new Exception(ml.ml_string(8, "Número maximo de imagens atingido."));
                }

                // Rows with a negative `id_servico` do not count toward the next order number.
                string strSelect = "select max(id_ordem_imagem) as max_ordem " +
                                 " from imagem " +
                                 " where ID_Paciente = @ID_Paciente and id_servico >= 0 ";

                fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Paciente;

                DataView DataView = this.GetDataView(strSelect, false, fbParam);

                // `MAX` returns NULL when no rows match, which starts numbering at 1. With
                // existing orders 1, 2 and 5 the new row gets 6.
                if (DataView[0][0] != DBNull.Value)
                {
                    ID_Ordem_Imagem = (int)DataView[0][0] + 1;
                }
                else
                {
                    ID_Ordem_Imagem = 1;
                }

                // `PrepareParams` clears `fbParam`, so the `@ID_Paciente` value added for the
                // select above does not carry over.
                PrepareParams(ref fbParam, dbOperator.dbInsert);

                // The parameters are already built at this point, so this assignment changes only
                // the object, including its sample through the setter.
                if (Imagem_Processada == null)
                {
                    Imagem_Processada = Imagem;
                }

                // The insert does not name `id_imagem`, so the database supplies it. The block
                // below reads the value back.
                result =  this.ExecNonQuery("Insert into IMAGEM (AMOSTRA, DATA, DESCRICAO, FORMATO, ID_ORDEM_IMAGEM, ID_PACIENTE, ID_SERVICO, " +
                                             " IMAGEM, SEQ_CONTROLE_ID, IMAGEM_PROCESSADA, INFO) " +
                                 " values (@AMOSTRA, @DATA, @DESCRICAO, @FORMATO, @ID_ORDEM_IMAGEM, " +
                                      " @ID_PACIENTE, @ID_SERVICO, @IMAGEM, @SEQ_CONTROLE_ID, @IMAGEM_PROCESSADA, @INFO) ", true, fbParam);

                if (result > 0)
                {
                    // Reads back every photo of the patient, ordered by date, to find the row just
                    // inserted.
                    DataView = this.Selecionar(this.ID_Paciente, 0);

                    foreach (DataRowView row in DataView)
                    {
                        DateTime dtSelect = (DateTime)row["data"];

                        // Dates are compared at day precision through the `dd/MM/yyyy` text, so
                        // the time of day plays no part in the match.
                        if (dtSelect.ToString("dd/MM/yyyy").Equals(this.Data.ToString("dd/MM/yyyy")))
                        {
                            int iIdOrdemImagem = (int)row["ID_Ordem_Imagem"];

                            if (iIdOrdemImagem.Equals(this.ID_Ordem_Imagem))
                            {
                                // A row must also match on service, description and format. The
                                // first such row in date order supplies `ID_Imagem`; when none
                                // matches, `ID_Imagem` keeps its earlier value.
                                if ((((int)row["ID_Servico"]).Equals(this.ID_Servico) && (row["Descricao"].ToString().Equals(this.Descricao)) && (row["formato"].ToString().Equals(this.Formato))))
                                {
                                    this.ID_Imagem = (int)row["id_imagem"];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Returns every column of every photo of the current `ID_Paciente`.
        /// </summary>
        public DataView Selecionar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            string strSelect = "select * " +
                             " from imagem " +
                             " where ID_Paciente = @ID_Paciente order by ID_Paciente, id_imagem, id_ordem_imagem";

            // Runs before the query so that the `info` column is handled before `select *` reads
            // it.
            this.UpdateData();
            
            fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Paciente;

            DataView dataView = GetDataView(strSelect, false, fbParam);
           
            // Rows with no processed image show the original in its place. The change is made only
            // in the returned `DataView`, not in the database.
            foreach (DataRowView row in dataView)
            {
                    
                if (row["imagem_processada"] == DBNull.Value) 
                {
                    row["imagem_processada"] = row["imagem"];
                }
            }
                     

            return dataView;
        }

        /// <summary>
        /// Passes the table `imagem`, column `info`, type `varchar` of 400 and the charset and
        /// collation to the base `UpdateDataEx`. Any exception is swallowed, so the callers'
        /// queries still run.
        /// </summary>
        private bool UpdateData()
        {
              try
              {
                  this.UpdateDataEx("imagem", "info", "varchar", 400, "CHARACTER SET WIN1252 COLLATE WIN_PTBR");
              }
              catch
              { }

              return false;
              
          } 
           

        /// <summary>
        /// Counts the photos of the given patient across all services; an empty result gives 0.
        /// </summary>
        public int ContaImagens(int iID_Paciente)
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            string strSelect = "select Count(id_imagem) " +
                             " from imagem " +
                             " where ID_Paciente = @ID_Paciente";

            fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = iID_Paciente;

            DataView DataView = GetDataView(strSelect, false, fbParam);

            if (DataView.Count > 0)
            {
                return Convert.ToInt32(DataView[0][0]);
            }

            return 0;
        }

        /// <summary>
        /// Loads one photo into this instance and returns true, or returns false without touching
        /// the fields when either id is zero or less or no row matches.
        /// </summary>
        public bool GetImagemBD(int iID_Paciente, int iID_Imagem)
        {
            bool bResult = false;
            string strSelect = "";

            if ((iID_Paciente > 0) && (iID_Imagem > 0))
            {
                List<FbParameter> fbParam = new List<FbParameter>();

                strSelect = "select *" +
                            " from imagem " +
                            " where ID_Paciente = @ID_Paciente" + 
                            " and id_imagem = @ID_Imagem" +
                            " order by ID_Paciente, id_imagem, id_ordem_imagem";

                fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = iID_Paciente;
                fbParam.Add(new FbParameter("@ID_Imagem", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = iID_Imagem;

                DataView DataView = this.GetDataView(strSelect, false, fbParam);

                if (DataView.Count > 0)
                {
                    MemoryStream MemoryStream;

                    // The sample is loaded first, but the processed-image assignment further down
                    // replaces it through the `Imagem_Processada` setter.
                    MemoryStream = new MemoryStream((byte[])DataView[0]["amostra"]);        Amostra = Image.FromStream(MemoryStream);
                    // Assigned through the `Imagem` setter, so a stored picture larger than
                    // `ImgMaxSize` comes back reduced.
                    MemoryStream = new MemoryStream((byte[])DataView[0]["Imagem"]);         Imagem = Image.FromStream(MemoryStream);
                    // `ImagemEx` is built from the stored bytes and does not pass through the
                    // `Imagem` setter's size limit.
                    ImagemEx = new BitmapEx(MemoryStream);
                    // A row without a processed image takes the original's bytes in the `DataView`
                    // only, so the next line always has bytes to read.
                    if (DataView[0]["Imagem_processada"] == DBNull.Value)
                    {
                        DataView[0]["Imagem_processada"] = DataView[0]["Imagem"];
                    }
                    MemoryStream = new MemoryStream((byte[])DataView[0]["Imagem_processada"]); Imagem_Processada = Image.FromStream(MemoryStream);

                    Data = (DateTime)DataView[0]["Data"];
                    Descricao = (string)DataView[0]["descricao"];
                    Formato = (string)DataView[0]["Formato"];
                    ID_Imagem = (int)DataView[0]["ID_Imagem"];
                    ID_Ordem_Imagem = (int)DataView[0]["ID_Ordem_Imagem"];
                    ID_Paciente = (int)DataView[0]["ID_Paciente"];
                    ID_Servico = (int)DataView[0]["ID_Servico"];
                    // A NULL `seq_controle_id` becomes 0, because a direct cast of `DBNull` to int
                    // would throw.
                    if (DataView[0]["Seq_Controle_Id"] == DBNull.Value)
                    {
                        Seq_Controle_ID = 0;
                    }
                    else
                    {
                        Seq_Controle_ID = (int)DataView[0]["Seq_Controle_Id"];
                    }

                    // When `info` is NULL the property keeps whatever value this instance already
                    // had.
                    if (DataView[0]["Info"] != DBNull.Value)
                        Info = (string)DataView[0]["Info"];
                    
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Returns one image per matching row, tagged with its `id_imagem`. Rows whose chosen
        /// column is NULL are skipped, so the list can be shorter than `lstID_Imagem`. An id of
        /// zero or less, or an empty list, gives an empty list.
        /// </summary>
        public List<Image> GetImagemBD(int iID_Paciente, List<int> lstID_Imagem, eImage enumImg)
        {
            List<Image> lstImage = new List<Image>();
            string strSelect = "";

            if ((iID_Paciente > 0) && (lstID_Imagem.Count > 0))
            {
                List<FbParameter> fbParam = new List<FbParameter>();

                // Builds the column list in the fixed order amostra, imagem, imagem_processada.
                // Only the last chosen column is read back below.
                if ((enumImg & eImage.imgAmostra) == eImage.imgAmostra) { strSelect += "amostra"; }
                if ((enumImg & eImage.imgOriginal) == eImage.imgOriginal) { strSelect += (strSelect.Equals("")) ? "imagem" : ", imagem"; }
                if ((enumImg & eImage.imgProcessada) == eImage.imgProcessada) { strSelect += (strSelect.Equals("")) ? "imagem_processada" : ", imagem_processada"; }

                strSelect = "select " + strSelect + ", id_imagem" +
                            " from imagem " +
                            " where ID_Paciente = @ID_Paciente" +
                            " and ( ";

                fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = iID_Paciente;

                // Parameter names take their suffix from the running parameter count, which starts
                // at 1 after `@ID_Paciente`. For ids {7, 9} the clause becomes `id_imagem =
                // @id_imagem1 or id_imagem = @id_imagem2 or`.
                foreach (int id_imagem in lstID_Imagem)
                {
                    string strParam = "@id_imagem" + fbParam.Count.ToString();
                    strSelect += " id_imagem = " + strParam + " or ";
                    fbParam.Add(new FbParameter(strParam, FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = id_imagem;
                }

                // Cuts the text from the final ` or` onward so that the closing parenthesis
                // follows the last comparison.
                strSelect = strSelect.Substring(0, strSelect.LastIndexOf(" or"));

                strSelect += " ) ";

                strSelect += " order by ID_Paciente, id_imagem, id_ordem_imagem";

                using (DataView DataView = this.GetDataView(strSelect, false, fbParam))

                    for (int i = 0; i < DataView.Count; i++)
                    {
                        // the last image column chosen above (imagem_processada when it is asked for)
                        int col = DataView.Table.Columns.Count - 2;
                        if (DataView[i][col] != DBNull.Value)
                        {
                            MemoryStream MemoryStream = new MemoryStream((byte[])DataView[i][col]);
                            lstImage.Add(Image.FromStream(MemoryStream));
                            // The `Tag` carries the row's `id_imagem`, so callers can match each
                            // image to its id even when rows were skipped.
                            lstImage.Last().Tag = DataView[i]["id_imagem"];
                        }
                    }
            }

            return lstImage;
        }

        /// <summary>
        /// With an `iID_Imagem` above zero it returns that single photo. Otherwise it returns all
        /// the patient's photos ordered by date. Both forms return metadata and the sample, not the
        /// full pictures.
        /// </summary>
        public DataView Selecionar(int iID_Paciente, int iID_Imagem)
        {
            string strSelect = "";
            List<FbParameter> fbParam = new List<FbParameter>();

            fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = iID_Paciente;

            if (iID_Imagem > 0)
            {
                strSelect = "select id_paciente, " +
                            "id_imagem, amostra, data, " +
                            "id_ordem_imagem, id_servico, " +
                            "descricao, formato, seq_controle_id, info " +
                            " from imagem " +
                            " where ID_Paciente = @ID_Paciente" +
                            " and id_imagem = @ID_Imagem" +
                            " order by ID_Paciente, id_imagem, id_ordem_imagem";

                fbParam.Add(new FbParameter("@ID_Imagem", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = iID_Imagem;
            }
            else
            {              
                strSelect = "select id_paciente, " +
                            "id_imagem, amostra, data, " +
                            "id_ordem_imagem, id_servico, " +
                            "descricao, formato, seq_controle_id, info " +
                            " from imagem " +
                            " where ID_Paciente = @ID_Paciente" +
                            " order by ID_Paciente, data, id_imagem, id_ordem_imagem";
            }

            // Same `info` column handling as in `Selecionar()`, run before the query that reads
            // `info`.
            this.UpdateData();

            DataView DataView = this.GetDataView(strSelect, false, fbParam);

            if (DataView.Table.Columns.IndexOf("imagem_processada") >= 0)
                foreach (DataRowView row in DataView)
                {
                    if (row["imagem_processada"] == DBNull.Value) { row["imagem_processada"] = row["imagem"]; }
                }

            return DataView;
        }

        /// <summary>
        /// Same column list and date ordering as `Selecionar(id, 0)`, but it skips the `UpdateData`
        /// call.
        /// </summary>
        public DataView SelecionarAmostra(int iID_Paciente)
        {
            string strSelect = "";
            List<FbParameter> fbParam = new List<FbParameter>();
            
            strSelect = "select id_paciente, " +
                        "id_imagem, amostra, data, " +
                        "id_ordem_imagem, id_servico, " +
                        "descricao, formato, seq_controle_id, info " +
                        " from imagem " +
                        " where ID_Paciente = @ID_Paciente" +
                        " order by ID_Paciente, data, id_imagem, id_ordem_imagem";

            fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = iID_Paciente;

            DataView DataView = this.GetDataView(strSelect, false, fbParam);

            return DataView;
        }

        /// <summary>
        /// Rewrites the sample, date, description, format, order, service, location, processed
        /// image and info of the row identified by `ID_Paciente` and `ID_Imagem`. The `IMAGEM`
        /// column is left as stored.
        /// </summary>
        public int Alterar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam, dbOperator.dbUpdate);

            return ExecNonQuery("Update IMAGEM " +
                                " set AMOSTRA = @amostra, DATA = @data, " +
                                " DESCRICAO= @descricao, FORMATO=@formato, ID_ORDEM_IMAGEM=@id_ordem_imagem, " +
                                " ID_SERVICO=@id_servico, SEQ_CONTROLE_ID=@seq_controle_id, IMAGEM_PROCESSADA=@IMAGEM_PROCESSADA, " +
                                " INFO=@INFO "+
                                " where ID_Paciente=@ID_Paciente and ID_IMAGEM=@id_imagem", false, fbParam);
        }

        /// <summary>
        /// Does nothing and returns 0 when the value is unchanged. Otherwise it updates the field
        /// first, then the row, and returns the affected-row count.
        /// </summary>
        public int AtualizarLocalizacao(int New_Seq_Controle_ID)
        {
            if (Seq_Controle_ID != New_Seq_Controle_ID)
            {
                Seq_Controle_ID = New_Seq_Controle_ID;

                List<FbParameter> fbParam = new List<FbParameter>();
                fbParam.Add(new FbParameter("@Seq_Controle_ID", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = New_Seq_Controle_ID;
                fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Paciente;
                fbParam.Add(new FbParameter("@ID_Imagem", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Imagem;

                return ExecNonQuery( "Update IMAGEM set Seq_Controle_ID = @Seq_Controle_ID" +
                                     " where ID_Paciente = @ID_Paciente" + 
                                     " and id_imagem = @ID_Imagem", false, fbParam);
            }
            return 0;
        }

        /// <summary>
        /// Follows the same pattern as `AtualizarLocalizacao`, applied to `ID_SERVICO`.
        /// </summary>
        public int AtualizarServico(int New_ID_Servico)
        {
            if (ID_Servico != New_ID_Servico)
            {
                ID_Servico = New_ID_Servico;

                List<FbParameter> fbParam = new List<FbParameter>();
                fbParam.Add(new FbParameter("@ID_Servico", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = New_ID_Servico;
                fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Paciente;
                fbParam.Add(new FbParameter("@ID_Imagem", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Imagem;

                return ExecNonQuery("Update IMAGEM set ID_SERVICO = @ID_Servico" +
                                     " where ID_Paciente = @ID_Paciente" +
                                     " and id_imagem = @ID_Imagem", false, fbParam);
            }
            return 0;
        }

        /// <summary>
        /// `strIds` is a WHERE fragment. It must contain ` ID_Paciente= ` followed by this
        /// instance's patient id somewhere after its first character, or nothing is deleted and -1
        /// is returned.
        /// </summary>
        public int Deletar(string strIds)
        {
            if (strIds.IndexOf(" ID_Paciente= " + ID_Paciente) > 0)
            {
                // Annotations are removed before the photo rows, using the same fragment.
                Anotacao anotacao = new Anotacao();
                anotacao.ID_Paciente = ID_Paciente;

                anotacao.Deletar(strIds, ID_Paciente);

                Template_Item templateItem = new Template_Item();

                // Template items get the fragment with everything from `and ID_Paciente= ` onward
                // removed, together with the patient id as a separate argument.
                templateItem.DeletarImagem(strIds.Remove(strIds.IndexOf("and ID_Paciente= ")), ID_Paciente);

                // The caller's fragment is used as the whole WHERE clause of the delete.
                return ExecNonQuery("Delete from Imagem " +
                                     " where " + strIds, false, null);
            }
            return -1;
        }

        /// <summary>
        /// Removes the annotation linked to this photo if one exists, then its template items, then
        /// the photo row itself. It returns the affected-row count of the final delete.
        /// </summary>
        public int Deletar()
        {
            Anotacao anotacao = new Anotacao();

            if (anotacao.SelecionarImagem(this.ID_Paciente, ID_Imagem))
            {
                anotacao.Deletar();
            }

            Template_Item templateItem = new Template_Item();

            templateItem.DeletarImagem(ID_Imagem, ID_Paciente);

            List<FbParameter> fbParam = new List<FbParameter>();

            // Builds the full parameter set, including encoded images, although the delete uses
            // only `@ID_Paciente` and `@id_imagem`.
            PrepareParams(ref fbParam, dbOperator.dbDelete);

            if (Imagem_Processada == null)
            {
                Imagem_Processada = Imagem;
            }

                return ExecNonQuery("Delete from Imagem " +
                                 " where ID_Paciente=@ID_Paciente" +
                                 " and ID_IMAGEM=@id_imagem", false, fbParam);
        }

        /// <summary>
        /// Clears `fbParam` and fills it with every column value of this instance. Missing image
        /// versions are derived along the way: `ImagemEx` from `Imagem`, the processed image from
        /// `Imagem` and the sample from either. Derived versions are stored back into the object,
        /// so calling it changes the instance as well as the list.
        /// </summary>
        private void PrepareParams(ref List<FbParameter> fbParam, dbOperator action)
        {
            MemoryStream memoryStream = new MemoryStream(); ;

            fbParam.Clear();

            fbParam.Add(new FbParameter("@data", FbDbType.TimeStamp)); fbParam[fbParam.Count - 1].Value = this.Data;
            fbParam.Add(new FbParameter("@descricao", FbDbType.VarChar)); fbParam[fbParam.Count - 1].Value = this.Descricao;
            fbParam.Add(new FbParameter("@formato", FbDbType.VarChar)); fbParam[fbParam.Count - 1].Value = this.Formato;
            fbParam.Add(new FbParameter("@id_imagem", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Imagem;
            fbParam.Add(new FbParameter("@id_ordem_imagem", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Ordem_Imagem;
            fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Paciente;
            fbParam.Add(new FbParameter("@id_servico", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Servico;
            fbParam.Add(new FbParameter("@seq_controle_id", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.Seq_Controle_ID;
            fbParam.Add(new FbParameter("@info", FbDbType.VarChar)); fbParam[fbParam.Count - 1].Value = this.Info;

            // With no `BitmapEx` yet, the original is round-tripped through a PNG stream to create
            // one. After this block `ImagemEx` is null only when `Imagem` is null too.
            if (ImagemEx == null && Imagem != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Imagem.Save(ms, ImageFormat.Png);
                    ms.Position = 0;
                    ImagemEx = new BitmapEx(ms);
                }
            }

            if (ImagemEx != null)
            {
                memoryStream = new MemoryStream();
                // `ResizeMax` keeps the aspect ratio and caps the longer side. A 4000x3000 picture
                // with a limit of 2000 is saved as 2000x1500.
                Size size = this.ResizeMax(this.ImagemEx.Width, this.ImagemEx.Height, new DMConfig(Environment.GetEnvironmentVariable("public")).dmCaptura.ImgMaxSize);
                ImagemEx.Save(memoryStream, ".png",size.Width,size.Height);
                memoryStream.Position = 0;
                // `@imagem` is added only when there is a picture. Statements that name it, such
                // as the insert, depend on this branch having run.
                fbParam.Add(new FbParameter("@imagem", FbDbType.Binary)); fbParam[fbParam.Count - 1].Value = memoryStream.ToArray();
            }

            if (Imagem_Processada != null)
            {
                try
                {
                    Bitmap bmpProcessada;
                    Graphics gProcessada;
                    // Redrawing onto a 24-bit RGB bitmap drops any alpha channel before JPEG
                    // encoding.
                    bmpProcessada = new Bitmap(Imagem_Processada.Width, Imagem_Processada.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    gProcessada = Graphics.FromImage(bmpProcessada);
                    gProcessada.DrawImage(Imagem_Processada, 0, 0, Imagem_Processada.Width, Imagem_Processada.Height);
                    memoryStream = new MemoryStream();
                    bmpProcessada.Save(memoryStream, ImageFormat.Jpeg);
                }
                catch { }

                // The parameter is always added, but it gets a value only when the stream holds
                // bytes. If the redraw above threw, the value depends on whatever the stream held
                // before.
                fbParam.Add(new FbParameter("@imagem_processada", FbDbType.Binary));
                if (memoryStream.Length > 0)
                {
                    fbParam[fbParam.Count - 1].Value = memoryStream.ToArray();
                }
            }
            else
            {
                // When `ImagemEx` was saved above, `memoryStream` still holds that PNG at position
                // 0, so it serves as a first source for the processed column.
                fbParam.Add(new FbParameter("@imagem_processada", FbDbType.Binary));
                if (memoryStream.Length > 0)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        Image.FromStream(memoryStream).Save(ms, ImageFormat.Jpeg);
                        fbParam[fbParam.Count - 1].Value = ms.ToArray();
                    }
                }
                
                // When an original exists, it overrides the value above: its JPEG bytes become the
                // processed column. Decoding them back sets `Imagem_Processada`, which also
                // regenerates `Amostra` through the setter.
                if(Imagem != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        Imagem.Save(ms, ImageFormat.Jpeg);
                        ms.Position = 0;
                        Imagem_Processada = Image.FromStream(ms);
                        fbParam[fbParam.Count - 1].Value = ms.ToArray();
                    }
                }
            }

            fbParam.Add(new FbParameter("@amostra", FbDbType.Binary));

            // A sample is derived only when none exists, preferring the processed image and
            // falling back to the `BitmapEx` picture.
            if (Amostra == null && Imagem_Processada != null)
            {
                Amostra = imgResize(Imagem_Processada);
            }
            else if (Amostra == null && ImagemEx != null)
            {
                Amostra = imgResize(ImagemEx.GetImage());
            }

            if (Amostra != null)
            {
                memoryStream = new MemoryStream();
                Amostra.Save(memoryStream, ImageFormat.Jpeg);
                memoryStream.Position = 0;
                fbParam[fbParam.Count - 1].Value = memoryStream.ToArray();
            }
                                 
            memoryStream.Close();

            bOriginal = false;
        }
                         
        /// <summary>
        /// Makes a thumbnail 150 pixels wide with proportional height in integer arithmetic, for
        /// example 600x400 becomes 150x100. Null in gives null out.
        /// </summary>
        public Image imgResize(Image imagem)
        {
            if (imagem != null)
            {
                return Resize(imagem, 150, (150 * imagem.Height / imagem.Width), RotateFlipType.RotateNoneFlipNone);
            }
            return null;
        }

        /// <summary>
        /// Caps the longer side at `Maximo` and keeps the proportions. Pictures already within the
        /// limit, and null, are returned as given. The local `altura` holds the width and `largura`
        /// the height.
        /// </summary>
        public Image imgResize(Image imagem, int Maximo)
        {
            Image imgFoto = null;

            if (imagem != null)
            {
                int altura = imagem.Width;
                int largura = imagem.Height;

                // Landscape case. A 4000x3000 picture with `Maximo` 2000 gives width 2000 and
                // height 2000*3000/4000 = 1500.
                if (altura > largura)
                {
                    if (altura > Maximo)
                    {
                        altura = Maximo;
                        largura =  altura * imagem.Height / imagem.Width;
                    }
                    else
                    {
                        return imagem;
                    }
                }
                else
                    if (largura > Maximo)
                    {
                        largura = Maximo;
                        altura = largura * imagem.Width / imagem.Height;
                    }
                    else
                    {
                        return imagem;
                    }

                // Receives width then height, matching `Resize`'s parameter order.
                imgFoto = Resize(imagem, altura, largura, RotateFlipType.RotateNoneFlipNone);
            }

            return imgFoto;
        }

        /// <summary>
        /// Returns a new bitmap of exactly `width` x `height`, drawn from a rotated or flipped
        /// clone. The source image is not modified.
        /// </summary>
        public static Image Resize(Image image, int width, int height, RotateFlipType rotateFlipType)
        {
            // Works on a clone so that `RotateFlip` does not alter the caller's image.
            var img = new Bitmap(image.Clone() as Image);

            img.RotateFlip(rotateFlipType);

            // Keeps the source pixel format where possible so that the copy matches the original's
            // colour depth.
            var bitmapTemp = new Bitmap(width, height, image.PixelFormat);

            // Mono's GDI+ reports 0 dpi for JPEGs and new bitmaps, and SetResolution refuses 0.
            if (image.HorizontalResolution > 0)
                bitmapTemp.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            // `Graphics.FromImage` throws for indexed pixel formats such as palette images. In
            // that case the target is recreated as 24-bit RGB.
            try
            {
                Graphics g = Graphics.FromImage(bitmapTemp);
            }
            catch
            {
                bitmapTemp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                if (image.HorizontalResolution > 0)
                    bitmapTemp.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            }

            using (var graphic = Graphics.FromImage(bitmapTemp))
            {
                graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphic.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var attribute = new ImageAttributes())
                {
                    // Mirrored tiling at the edges keeps the bicubic filter from blending in
                    // transparent or dark borders along the outermost pixels.
                    attribute.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphic.DrawImage(img, new Rectangle(new Point(0, 0), new Size(width, height)), 0, 0, img.Width, img.Height,GraphicsUnit.Pixel, attribute);
                }
            }
            return bitmapTemp;
        }
        
        /// <summary>
        /// Returns true when the patient is already in the local `paciente` table, or after copying
        /// its id and name there from `Paciente.Selecionar`. Returns false when the patient cannot
        /// be found there either.
        /// </summary>
        bool SincPaciente()
        {
            bool bRetorno = false;

            List<FbParameter> fbParamSelect = new List<FbParameter>();
            fbParamSelect.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParamSelect[fbParamSelect.Count - 1].Value = this.ID_Paciente;

            using (DataView DVPaciente = GetDataView("Select * from paciente where id_paciente = @ID_Paciente", false, fbParamSelect))
            {
                if (DVPaciente.Count == 0)
                {
                    DataView DTPaciente = new Paciente().Selecionar(ID_Paciente);
                    if (DTPaciente.Count > 0)
                    {
                        List<FbParameter> fbParam = new List<FbParameter>();
                        fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer)); fbParam[fbParam.Count - 1].Value = this.ID_Paciente;
                        fbParam.Add(new FbParameter("@nome", FbDbType.VarChar)); fbParam[fbParam.Count - 1].Value = DTPaciente[0]["nome"];

                        // Only `id_paciente` and `nome` are copied, and any non-negative result
                        // from `ExecNonQuery` counts as success.
                        if (ExecNonQuery("Insert into paciente ( id_paciente, nome ) values ( @ID_Paciente, @nome )", false, fbParam) >= 0) { bRetorno = true; }
                    }
                }
                else
                {
                    bRetorno = true;
                }
            }

            return bRetorno;
        }

        /// <summary>
        /// Uses the same arithmetic as `imgResize(Image, int)` but returns only the target size,
        /// which is the original size when it is already within `Maximo`. For example, 800x600 with
        /// `Maximo` 2000 stays 800x600.
        /// </summary>
        public Size ResizeMax(int orig_Width, int orig_Height, int Maximo)
        {
            int altura = orig_Width;
            int largura = orig_Height;

            if (altura > largura)
            {
                if (altura > Maximo)
                {
                    altura = Maximo;
                    largura = altura * orig_Height / orig_Width;
                }
            }
            else
                if (largura > Maximo)
                {
                    largura = Maximo;
                    altura = largura * orig_Width / orig_Height;
                }
            // `altura` holds the width and `largura` the height, so the `Size` is built as width
            // then height.
            return new Size(altura, largura);
        }
    }
}
