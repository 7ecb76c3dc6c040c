using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using Vintasoft.Imaging;
using Vintasoft.Imaging.ImageProcessing;
using System.IO;

namespace DataBase
{
    /// <summary>
    /// A recipe row of table receita together with the ordered list of image commands that
    /// ExecutaReceita applies to an image.
    /// </summary>
    public class Receita : DataBase
    {
        int _id;
        string _descricao = null;
        Stream _receita_file = null;
        int _grupo_receita_id;
        string _icone = null;
        List<InternalDefault.ReceitaCommand> receita = new List<InternalDefault.ReceitaCommand>();
        InternalDefault.ReceitaPadrao _receitas = new InternalDefault.ReceitaPadrao();
        public Receita()
        {
            // Only this constructor fills dsDadosXml, which receitaParams, ExecutaReceita and
            // SelecionarPadrao read.
            this.dsDadosXml = _receitas.GeraDadosDefault();
        }
        public Receita(int id, string descricao, Stream receita_file, int grupo_receita_id, string icone)
            
        {
            ID = id;
            Descricao = descricao;
            Receita_File = receita_file;
            Grupo_Receita_ID = grupo_receita_id;
            Icone = icone;

        }
        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O id DESTA RECEITA
        /// </summary>        
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA A DESCRIÇÃO DESTA RECEITA
        /// </summary>        
        public string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O ARQUIVO XML DESTA RECEITA
        /// O ARQUIVO EH SALVO NO BANCO, O PONTEIRO DO ARQUIVO RETORNADO EH COLOCADO EM MEMÓRIA
        /// </summary>        
        public Stream Receita_File
        {
            get { return _receita_file; }
            set { _receita_file = value; }
        }
        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O GRUPO DESTA RECEITA
        /// </summary>        
        public int Grupo_Receita_ID
        {
            get { return _grupo_receita_id; }
            set { _grupo_receita_id = value; }
        }

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA O ÍCONE DESTA RECEITA
        /// </summary>        
        public string Icone
        {
            get { return _icone; }
            set { _icone = value; }
        }

        /// <summary>
        /// PROPRIEDADE QUE RETORNA OU SETA A RECEITA QUE 
        /// ESTE VALOR DEVE SER PASSADO PARA A FUNÇÃO ExecutaReceita
        /// </summary>        
        /// 
        public List<InternalDefault.ReceitaCommand> receitaParams
        {

            get
            {
                // The list is built from dsDadosXml and ID on first read. An empty list counts as
                // not built, so a recipe with no commands is prepared again on every read, and
                // assigning an empty list forces a rebuild.
                if (receita.Count == 0)
                {
                    receita = _receitas.PrepararReceita(this.dsDadosXml, this.ID);
                }
                return this.receita;
            }
            set { receita = value; }
        }

        /// <summary>
        /// FUNÇÃO PARA EXCLUIR UMA RECEITA DA BASE
        /// </summary>
        /// <returns> RETORNAR O NÚMERO DE LINHAS AFETADAS </returns>
        /// 
        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            // All five parameters are always added, but the delete uses only @id.
            PrepareParams(ref fbParam);
            return ExecNonQuery("Delete from Receita  where id=@id", false, fbParam);

        }

        /// <summary>
        /// FUNÇÃO PARA INSERIR UMA RECEITA NA BASE
        /// </summary>
        /// <returns> RETORNAR O NÚMERO DE LINHAS AFETADAS </returns>

        public int Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            // No id column is inserted, so @id goes unused here.
            return ExecNonQuery("Insert into receita ( descricao, grupo_receita_id, receita_file, icone) values ( @descricao, @grupo_receita_id, @receita_file, @icone)",false, fbParam);
        }
        /// <summary>
        /// FUNÇÃO PARA SELECIONAR UMA RECEITA DA BASE
        /// </summary>
        /// <param name="Receita_ID">ID DA RECEITA A SER SELECIONADA</param>
        
        public DataView Selecionar(int Receita_ID)
        {
            // Receita_ID is an int, so only digits and an optional minus sign are appended.
            string strSQL = "select *  from receita  where id = " + Receita_ID.ToString() + " order by id";
            return GetDataView(strSQL, false);
        }

        /// <summary>
        /// FUNÇÃO PARA SELECIONAR TODAS AS RECEITAS DA BASE
        /// </summary>

        public DataView Selecionar()
        {
            string strSQL = "select *  from receita  order by id";
            return GetDataView(strSQL, false);
        }

        /// <summary>
        /// FUNÇÃO PARA SELECIONAR UM TIPO PADRAO DA BASE
        /// </summary>       
        public DataView SelecionarPadrao()
        {
            // Reads the default data held in memory, not the database.
            return this.dsDadosXml.Tables["receita"].DefaultView;
        }

        private void PrepareParams(ref List<FbParameter> fbParam)
        {

            // The list is cleared first so a reused list does not collect duplicate parameters.
            fbParam.Clear();
            fbParam.Add(new FbParameter("@id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.ID;

            fbParam.Add(new FbParameter("@descricao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Descricao;


            fbParam.Add(new FbParameter("@grupo_receita_id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Grupo_Receita_ID;

            fbParam.Add(new FbParameter("@receita_file", FbDbType.Binary));
            if (this.Receita_File != null)
            {
                using (MemoryStream memory = new MemoryStream())
                {
                    // Copies the whole file from position 0, whatever its current position, so the
                    // stream must support Length and Position. The buffer is sized to Length and
                    // filled until it is full or Read returns 0, then trimmed to the bytes read.
                    // Example: Length 10000 read as 4096, 4096 and 1808 gives lido 10000; if the
                    // stream ends after 6000 bytes, the array holds 6000. Receita_File is left
                    // positioned after the last byte read.
                    memory.SetLength(Receita_File.Length);
                    Receita_File.Position = 0;
                    int lido = 0, n;
                    while (lido < memory.Length && (n = Receita_File.Read(memory.GetBuffer(), lido, (int)memory.Length - lido)) > 0)
                        lido += n;
                    memory.SetLength(lido);

                    fbParam[fbParam.Count - 1].Value = memory.ToArray();
                }
            }
            else
            {
                fbParam[fbParam.Count - 1].Value = null;
            }

            fbParam.Add(new FbParameter("@icone", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Icone;            

        }

        #region EXECUTA_RECEITA

        /// <summary>
        /// FUNÇÃO PARA EXECUTAR A RECEITA
        /// NECESSÁRIO CHAMAR frmAquisicao.MontaReceita(item) ANTES
        /// PARA BUSCAR A RECEITA DA BASE
        /// </summary>
        /// <param name="imagem"></param>
        /// <returns> RETORNAR O arquivo executado </returns>
        public VintasoftImage ExecutaReceita(VintasoftImage imagem)
        {
            // Uses the same lazy preparation as receitaParams.
            if (receita.Count == 0)
            {
                receita = _receitas.PrepararReceita(this.dsDadosXml, this.ID);
            }

            return executaReceita(imagem, receita);
        }

        #endregion                

        protected VintasoftImage executaReceita(VintasoftImage imagem,List<InternalDefault.ReceitaCommand> receita) 
        {
            // Commands run in list order, each on the image left by the previous one.
            for (int x = 0; x < receita.Count; x++)
            {
                //VERIFICAR SE ESTE COMANDO PODE SER EXECUTADO
                if (!receita[x].command.IsPixelFormatSupported(imagem.PixelFormat))
                {

                    // The conversion is done in place and kept for later commands. Indexed1 is
                    // preferred, then Bgr24, and otherwise the first format
                    // ChangePixelFormatCommand supports, which is not checked against this
                    // command.
                    if (receita[x].command.IsPixelFormatSupported(PixelFormat.Indexed1))
                    {
                        (new ChangePixelFormatCommand(PixelFormat.Indexed1)).ExecuteInPlace(imagem);
                    }
                    else if (receita[x].command.IsPixelFormatSupported(PixelFormat.Bgr24))
                    {
                        (new ChangePixelFormatCommand(PixelFormat.Bgr24)).ExecuteInPlace(imagem);
                    }
                    else
                    {
                        (new ChangePixelFormatCommand((new ChangePixelFormatCommand()).SupportedPixelFormats[0])).ExecuteInPlace(imagem);
                    }
                }


                // A command that throws is skipped and the loop goes on with the image as it
                // stands, including any pixel format change made above.
                try
                {
                    receita[x].command.ExecuteInPlace(imagem);
                    // Commands that expose DestinationImage put their result there instead of in
                    // the source image. From then on that image is carried forward and returned.
                    if (receita[x].command.GetType().GetProperty("DestinationImage") != null)
                    {
                        imagem = (VintasoftImage)receita[x].command.GetType().GetProperty("DestinationImage").GetValue(receita[x].command, null);
                    }
                    
                }
                catch (Exception)
                {

                }



            }
            return imagem;
        }
    }
}
