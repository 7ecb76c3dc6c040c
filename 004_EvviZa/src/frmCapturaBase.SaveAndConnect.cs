/*
 * Saves captured photos to the database, keeps a per-patient XML capture cache, loads the capture
 * form, and switches between the camera preview and a separate diagnostic window. A ucPhoto tile's
 * picture goes through SalvarImagemBD into a DataBase.ImagemBD record, which is inserted or
 * updated and then stripped of its large images, and SalvarCache copies each tile's location,
 * image ID and teeth mask into dsDadosCache and writes it to CapturaCache.xml. btnConnect_Click
 * picks the path: diagnostic mode opens a maximized window through ModoDiagnostico and starts
 * joystick polling, while preview mode goes through CheckCache, Connect and StartVideo. Mouse
 * clicks, the diagnostic window and the joystick thread all write the shared cameraButton and
 * bPressed fields, and rdbDiagnostico.Tag carries the diagnostic open/close cycle between
 * btnConnect_Click and frmTmp_FormClosing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Security;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using AForge.Controls;
using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;
using TwainDotNet;
using TwainDotNet.WinForms;
using EvoComm;
using FitComm;
using HamaComm;
using DataBase;
using Vintasoft.Imaging;
using NorbeNex;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Codecs.Encoders;
using FreeImageAPI;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        #region SalvarImagemBD
        /// <summary>
        /// Inserts a new record for _paciente when bNew is true, otherwise updates the record the
        /// tile already holds; applyFilters matters only for inserts. Returns true only when
        /// Inserir or Alterar returns a positive count. An exception from Inserir is shown in a
        /// message box and gives false, while an exception from Alterar reaches the caller.
        /// </summary>
        protected virtual bool SalvarImagemBD(object _ucPhotoObj, bool bNew, bool applyFilters)
        {
            // Fallback used when the argument is not a ucPhoto, so later reads hit an empty tile
            // instead of a null reference.
            ucPhoto _ucPhoto = new ucPhoto();

            if (_ucPhotoObj is ucPhoto)
            {
                _ucPhoto = _ucPhotoObj as ucPhoto;
            } 
                
            LogMessageToFile("SalvarImagemBD#1 start...");

            bool _return = false;
            DataBase.ImagemBD imagemBD = new DataBase.ImagemBD();

            

            if (bNew)
            {
                // Insere para um novo paciente
                imagemBD.ID_Paciente = _paciente.ID_Paciente;
                imagemBD.Descricao = MultiLang.ml.ml_string(225, "Imagem - ") + DateTime.Now.ToString(MultiLang.ml.ml_string(185, "dd/MM/yyyy HH:mm:ss"));
                
                // The format is stored as "jpg" whatever encoding the record uses later.
                imagemBD.Formato = "jpg";
                imagemBD.ID_Servico = 0;
                imagemBD.Seq_Controle_ID = _ucPhoto.Seq_Controle_ID;
                // A non-null image Tag is taken as the capture DateTime; the casts below throw if
                // the Tag holds any other type.
                if (_ucPhoto.pcbImagem.Image.Tag == null)
                {
                    imagemBD.Data = DateTime.Now;
                } else
                {
                    imagemBD.Data = (DateTime) _ucPhoto.pcbImagem.Image.Tag;
                    imagemBD.Descricao = MultiLang.ml.ml_string(225, "Imagem - ") + ( (DateTime)_ucPhoto.pcbImagem.Image.Tag).ToString(MultiLang.ml.ml_string(185, "dd/MM/yyyy HH:mm:ss"));
                }
            }
            else
            {
                // The update path edits the same ImagemBD instance the tile holds, so every field
                // change below is also seen through _ucPhoto.imagemBD.
                imagemBD = _ucPhoto.imagemBD;
                // Atualiza data
                imagemBD.Data = DateTime.Now;
            }

            // Info is replaced only when pnlLabel.Tag is a string; otherwise it keeps its earlier
            // value, and for a new record the appends below start from a null string, which C#
            // concatenation treats as empty.
            if (_ucPhoto.pnlLabel.Tag != null && _ucPhoto.pnlLabel.Tag is string)
            {
                imagemBD.Info = (string)_ucPhoto.pnlLabel.Tag;

                // The capture-mode line is added only while the preview runs and video mode is
                // off; automatic mode records the area and sequence combo texts.
                if ((videoSourcePlayer.IsRunning) && (!rdbVideo.Checked))
                {
                    if (rdbAutomatico.Checked)
                    {
                        imagemBD.Info += "\r\nCaptura Automática - " + cmbArea.Text + "/" + cmbSequencia.Text;
                    }
                    else
                    {
                        imagemBD.Info += "\r\n" + MultiLang.ml.ml_string(180, "Captura Manual");
                    }
                }
            }
            imagemBD.Imagem = _ucPhoto.pcbImagem.Image;
            // The size line is appended to whatever Info holds at this point; for a 1920 x 1080
            // picture it adds the localized prefix followed by "1920 x 1080".
            imagemBD.Info += "\r\n" + MultiLang.ml.ml_string(194, "Imagem ") + imagemBD.Imagem.Width + " x " + imagemBD.Imagem.Height;

            if (bNew)
            {
                if (applyFilters)
                {
                    // The picture is written as TIFF into memory so a NorbeNex.BitmapEx can be
                    // built from a stream, and ApplyFilters then gets that BitmapEx to produce the
                    // processed image.
                    using (MemoryStream _stream = new MemoryStream())
                    {
                        imagemBD.Imagem.Save(_stream, System.Drawing.Imaging.ImageFormat.Tiff);
                        
                        imagemBD.ImagemEx = new NorbeNex.BitmapEx(_stream);
                    }
                    imagemBD.Imagem_Processada = ApplyFilters(imagemBD.ImagemEx);
                }

                try
                {
                    // On success the record's Amostra is cloned into the tile before the record's
                    // image references are cleared, so the tile keeps its own copy while the
                    // record it stores holds no full-size images.
                    if (imagemBD.Inserir() > 0)
                    {
                        _ucPhoto.pcbImagem.Image = (Image) imagemBD.Amostra.Clone();
                        imagemBD.Amostra = null; // Para não consumir muita memoria desnecessariamente
                        imagemBD.Imagem_Processada = null; // Para não consumir muita memoria desnecessariamente
                        imagemBD.ImagemEx = null; // Para não consumir muita memoria desnecessariamente
                        imagemBD.Imagem = null;
                        _ucPhoto.imagemBD = imagemBD;
                        _return = true;
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(MultiLang.ml.ml_string(195, "Erro ao inserir imagem - ") + ex.Message);
                    _return = false;
                }

            }
            else
            {
                // A count of zero or less leaves the tile's record fields changed but returns
                // false.
                if (imagemBD.Alterar() > 0)
                {
                    imagemBD.Imagem_Processada = null; // Para não consumir muita memoria desnecessariamente
                    imagemBD.Imagem = null;
                    imagemBD.Amostra = null;
                    imagemBD.ImagemEx = null; // Para não consumir muita memoria desnecessariamente
                    _ucPhoto.imagemBD = imagemBD;
                    _return = true;
                }
                else
                {
                    _return = false;
                }
            }
            
            LogMessageToFile("SalvarImagemBD#1 finish...");

            return _return;
        }

        #endregion
        #region Cache
        /// <summary>
        /// Does nothing in video mode. It builds a CacheGeral for the current patient, the current
        /// area and sequence rows and the current time, makes sure the patient has a general cache
        /// row, then writes image entries and saves the whole dataset to disk.
        /// </summary>
        protected virtual void SalvarCache(object imagemAtualObj)
        {
            ucPhoto _ucPhoto = new ucPhoto();

            if (imagemAtualObj is ucPhoto)
            {
                _ucPhoto = imagemAtualObj as ucPhoto;
            }

            if (rdbVideo.Checked)
                return;

            // The current items of bsMasterArea and bsSequencia must be DataRowView rows with an
            // int "id" column, or these casts throw.
            _cacheGeral = new DataBase.CacheGeral(clsGeneral.id_paciente,
                        (int)(bsMasterArea.Current as System.Data.DataRowView)["id"],
                        (int)(bsSequencia.Current as System.Data.DataRowView)["id"],
                        DateTime.Now);

            // The XML is loaded only while dsDadosCache has no tables, so later calls reuse the
            // in-memory dataset; the folder under the "public" environment path depends on whether
            // the language is "en".
            if (dsDadosCache.Tables.Count == 0)
                if (clsGeneral.dmConfig.dmApplication.Language.ToLower() != "en")
                    dsDadosCache = _cacheGeral.conectaXML(Environment.GetEnvironmentVariable("public") + "\\EvviZa", "CapturaCache.xml", "DataCache");
                else 
                    dsDadosCache = _cacheGeral.conectaXML(Environment.GetEnvironmentVariable("public") + "\\DorvoVio", "CapturaCache.xml", "DataCache");
                    
            // The general row is inserted only when FindPaciente does not find it; a negative
            // InserirXML result is the failure signal.
            if (!_cacheGeral.FindPaciente(dsDadosCache))
                if (_cacheGeral.InserirXML(dsDadosCache) < 0)
                    MessageBox.Show(MultiLang.ml.ml_string(196, "Erro ao inserir dados em Cache"));

            _cacheImagens = new DataBase.CacheImagens();
            // When FindImagem returns true only the passed tile's entry is rewritten with
            // AlterarXML; otherwise an entry is inserted for every tile in flwPictures.
            if (_cacheImagens.FindImagem(dsDadosCache))
            {
                _cacheImagens.ID_Paciente = clsGeneral.id_paciente;
                _cacheImagens.Localizacao_ID = _ucPhoto.Localizacao_ID;

                // A tile with no saved record is cached with ID_Imagem 0 and its Data field is
                // left as it already was.
                if (_ucPhoto.imagemBD != null)
                {
                    _cacheImagens.Data = _ucPhoto.imagemBD.Data;
                    _cacheImagens.ID_Imagem = _ucPhoto.imagemBD.ID_Imagem;
                }
                else
                    _cacheImagens.ID_Imagem = 0;

                // The tile's teeth mask is stored as an unsigned 64-bit value.
                _cacheImagens.Teeth = (ulong)_ucPhoto.Teeth;

                if (!_cacheImagens.AlterarXML(dsDadosCache))
                    MessageBox.Show(MultiLang.ml.ml_string(197, "Erro ao alterar dados em Cache"));
            }
            else
                foreach (ucPhoto pcb in this.flwPictures.Controls)
                {
                    _cacheImagens.ID_Paciente = clsGeneral.id_paciente;
                    _cacheImagens.Localizacao_ID = pcb.Localizacao_ID;

                    if (pcb.imagemBD != null)
                    {
                        _cacheImagens.Data = pcb.imagemBD.Data;
                        _cacheImagens.ID_Imagem = pcb.imagemBD.ID_Imagem;
                    }
                    else
                        _cacheImagens.ID_Imagem =  0;

                    _cacheImagens.Teeth = (ulong)pcb.Teeth;

                    if (_cacheImagens.InserirXML(dsDadosCache) < 0)
                        MessageBox.Show(MultiLang.ml.ml_string(196, "Erro ao inserir dados em Cache"));
                }

            // The file is rewritten whole, with the inline schema, under the folder the cache
            // reports in XmlPath.
            dsDadosCache.WriteXml(_cacheGeral.XmlPath + "\\CapturaCache.xml", System.Data.XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Needs _cacheGeral from an earlier SalvarCache call; removes the patient's rows from the
        /// in-memory dataset and rewrites the same XML file.
        /// </summary>
        protected void ApagarCache()
        {
            _cacheGeral.DeletarXML(dsDadosCache, clsGeneral.id_paciente);

            dsDadosCache.WriteXml(_cacheGeral.XmlPath + "\\CapturaCache.xml", System.Data.XmlWriteMode.WriteSchema);
        }
        #endregion
        
        #region ucPhotoPosition
        /// <summary>
        /// Selects a tile and scrolls it into view. The tile's Tag must be a boxed int that matches
        /// its control name "foto" + number, because the lookup below calls Refresh on the result
        /// and throws when no such control exists.
        /// </summary>
        protected virtual void ucPhotoPosition(object ImagemObj)
        {

            ucPhoto _imagem = new ucPhoto();

            if (ImagemObj is ucPhoto)
            {
                _imagem = ImagemObj as ucPhoto;
            }

            _imagem.isSelected = true;
            iFoto = ((System.Int32)(_imagem.Tag));
            this.ucPhoto1_Click(_imagem, null);
            flwPictures.ScrollControlIntoView(flwPictures.Controls["foto" + iFoto]);
            flwPictures.Controls["foto" + iFoto].Refresh();
        }
        #endregion
        
        #region CapturaImagem
        /// <summary>
        /// Adds one empty tile through createPicturesFlow(1); the result is always true.
        /// </summary>
        protected bool CapturaImagem()
        {
            // Cria nova imagem
            createPicturesFlow(1);
            return true;
        }
        #endregion
        
        #region Form Load
        /// <summary>
        /// The form's load handler, also called with a null sender, in which case it skips the log
        /// start, the mouse handler hookup and the connection strings, and never shows the patient
        /// dialog. With a patient it prepares the database, menus, patient name, layout and
        /// template, then loads saved images on backgroundWorker1 with the form disabled.
        /// </summary>
        private void frmCaptura_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.Cursor = Cursors.WaitCursor;

            if (sender != null)
            {
                LogMessageToFile("Starting...");

                // Hooked only when sender is non-null, so calls with a null sender add no second
                // subscription.
                pcvView.pcbView.MouseClick += new MouseEventHandler(pcvImagem_MouseClick2);

                // Define a stringConexão de acesso a Banco de Dados
                DataBase.DataBase.stringConnection = clsGeneral.stringConnection;                                
                // Both connection strings are set before any DataBase query below.
                DataBase.DataBase.strConnection = clsGeneral.strConnection;                                
            }

            LogMessageToFile("before Connection");

            // Keeps only the first tab page.
            foreach (TabPage page in tbcImages.TabPages)
            {
                if (tbcImages.TabPages[0] != page)
                    tbcImages.TabPages.Remove(page);
            }

            LogMessageToFile("before frmSelectPaciente");

            // Verifica se algum paciente esta selecionado
            frmSelecionaPaciente f;
            // A zero patient ID means none is selected; after the dialog returns OK nothing more
            // is loaded in this call, because the loading branch is the else.
            if (clsGeneral.id_paciente == 0)
            {
                f = new frmSelecionaPaciente();
                if (sender != null)
                {
                    if (f.ShowDialog() != DialogResult.OK)
                    {
                        // The closing handler is detached first so Close does not run the capture
                        // shutdown in frmCaptura_FormClosing.
                        FormClosing -= new System.Windows.Forms.FormClosingEventHandler(this.frmCaptura_FormClosing);

                        Cursor.Current = Cursors.Default;
                        Close();
                    }
                }

            }
            else
            {
                LogMessageToFile("before PrepareDataBase");

                PrepareDataBase();

                LogMessageToFile("before MontaMenu");
                // Monta menu com areas
                if (clsGeneral.id_paciente > 0)
                {
                    try
                    {
                        MontaMenuClassificar();
                        MontaMenuLocalizacao();

                        LogMessageToFile("bewfore _paciente.SelecionarSimples");

                        //Busca o nome do paciente
                        _paciente = new DataBase.Paciente();
                        _paciente.ID_Paciente = clsGeneral.id_paciente;
                        // Takes "nome" from the first returned row; an empty result throws and is
                        // handled by the outer catch, which closes the form.
                        txtPaciente.Text = _paciente.SelecionarSimples(_paciente.ID_Paciente)[0]["nome"].ToString();

                        LogMessageToFile("before LoadLayout");

                        // A failure in layout or template loading only shows a message, and the
                        // rest of the load goes on.
                        try
                        {
                            //Carrega layout
                            LoadLayout();

                            LogMessageToFile("before LoadTemplate");

                            //Carrega Template
                            LoadTemplate(clsGeneral.id_paciente);

                            LogMessageToFile("before LoadReceita");
                        }
                        catch
                        {
                            MessageBox.Show(MultiLang.ml.ml_string(198, "Erro ao abrir tabelas de Layout/Template/Anotação"));
                        }

                        LogMessageToFile("before new PacienteSelecao");

                        clsGeneral.strNome_Paciente = txtPaciente.Text;

                        tabPage1.Text = txtPaciente.Text;
                        // The first control of the selected tab carries the patient selection as
                        // its Tag.
                        tbcImages.SelectedTab.Controls[0].Tag = new PacienteSelecao(clsGeneral.id_paciente, 0);

                        // Carrega fotos salvas anteriormente
                        if (!backgroundWorker1.IsBusy)
                        {
                            this.frmProgressTmp = new frmProgress();
                            frmProgressTmp.allowClose = false;

                            ClearBackgroundWorker1_DoWork();

                            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker1_DoWork_LoadImagesVideos);

                            frmProgressTmp.buttonCancel.UseWaitCursor = false;
                            frmProgressTmp.buttonCancel.Cursor = Cursors.Default;
                            frmProgressTmp.Show(this);
                            frmProgressTmp.showBtnCancel = false;
                            // Brings focus back to this form after the modeless progress window is
                            // shown.
                            this.Activate();

                            this.Cursor = Cursors.WaitCursor;
                            this.Enabled = false;
                            
                            if (NorbeNex.General.TabletView)
                                SetTabletListVisibility(false);

                            this.backgroundWorker1.RunWorkerAsync();

                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(MultiLang.ml.ml_string(172, "Erro: ") + ex.Message);

                        FormClosing -= frmCaptura_FormClosing;

                        Cursor.Current = Cursors.Default;
                        Close();
                    }
                }
                else
                {
                    MessageBox.Show(MultiLang.ml.ml_string(199, "Parâmetro inválido"));
                    FormClosing -= new System.Windows.Forms.FormClosingEventHandler(this.frmCaptura_FormClosing);

                    Cursor.Current = Cursors.Default;
                    Close();
                }
            }

            // Diagnostic and automatic capture are both enabled only when App_Version has bit
            // 0x100 set.
            rdbDiagnostico.Enabled = (clsGeneral.dmConfig.dmApplication.App_Version & 0x100) == 0x100;
            rdbAutomatico.Enabled = (clsGeneral.dmConfig.dmApplication.App_Version & 0x100) == 0x100;

            SetBtnSDKTitle();
        }

        /// <summary>
        /// Hit-tests a click against up to 32 tooth icons and jumps to the matching tile. Each icon
        /// rectangle starts at the scaled tooth position, not centered on it: position (100,50),
        /// factors 0.5, offsets (10,20) and a 32x32 icon give X=60, Y=45, 16x16, so a click at
        /// (70,50) hits. Edges count as inside, and the first hit ends the loop even when no tile
        /// matches.
        /// </summary>
        protected virtual void pcvImagem_MouseClick2(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < 32; i++)
            {
                // A null Teeth array or an empty slot is skipped; a non-null array needs at least
                // 32 entries.
                if (pcvView.Teeth != null && pcvView.Teeth[i] != null)
                {
                    Point pointCenter = pcvView.Teeth[i].toothPosition;

                    Rectangle RetDente = new Rectangle((int)(pointCenter.X * this.fatorX + imgOffsetX), (int)(pcvView.Teeth[i].toothPosition.Y * this.fatorY + imgOffsetY), (int)(iconSize.Width * this.fatorX), (int)(iconSize.Height * this.fatorY));
                    
                    // A tile matches when its Teeth mask holds every bit of this tooth's value and
                    // its Imagem_Seq_ID equals the id of the current bsImagem row.
                    if (
                            (e.X >= RetDente.X) &&
                            (e.X <= (RetDente.X + RetDente.Width)) &&
                            (e.Y >= RetDente.Y) &&
                            (e.Y <= (RetDente.Y + RetDente.Height))
                        )
                    {
                        // Naquela posição existe um item
                        foreach (ucPhoto pcb in this.flwPictures.Controls)
                            if (((pcb.Teeth & pcvView.Teeth[i].Tooth) == pcvView.Teeth[i].Tooth) && (pcb.Imagem_Seq_ID == (int)(this.bsImagem.Current as System.Data.DataRowView)["id"]))
                            {
                                ucPhotoPosition(pcb);
                                break;
                            }
                        break;
                    }
                }
            }
        }
        
        #endregion
        #region frmCaptura_FormClosing
        /// <summary>
        /// With an open video writer the user must confirm leaving; No cancels the close and
        /// returns before any device shutdown, and Yes runs the connect button handler. Without a
        /// writer, a running preview goes through the diagnostic teardown and then Disconnect.
        /// After that, each X-ray device that is not null is stopped and disconnected.
        /// </summary>
        private void frmCaptura_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (writer2 != null && writer2 is VideoFileWriter && (writer2 as VideoFileWriter).IsOpen)
            {
                // Terminar gravação do video
                this.btnCapture_Click(sender, null);
                DialogResult resp = MessageBox.Show(MultiLang.ml.ml_string(200, "Video não salvo, deseja realmente sair do ambiente de captura?"), MultiLang.ml.ml_string(201, "Saida do ambiente de captura"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (resp == DialogResult.Yes)
                {
                    this.btnConnect_Click(btnConnect,e);
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                if (videoSourcePlayer.IsRunning)
                {
                    // Caso a viwer de diagnostico não esteja aberta
                    frmTmp_FormClosing(sender, e);
                }
                Disconnect();
            }

            // Unsubscribed so a later Close does not repeat this shutdown.
            FormClosing -= frmCaptura_FormClosing;

            if (XrayEvo != null)
            {
                XrayEvo.Stop(sender, null);
                XrayEvo.Disconnect(true);
            }
            if (XrayFit != null)
            {
                XrayFit.Stop(sender, null);
                XrayFit.Disconnect(true);
            }
            if (XrayHama != null)
            {
                XrayHama.Stop(sender, null);
                XrayHama.Disconnect(true);
            }
        }
        #endregion
        #region btnCapture_Click
        /// <summary>
        /// Acts only on mouse events: the left button always, the right button only when the
        /// selected camera's name contains "sopro" in any case. With bSaveVideo the state goes 0→1,
        /// 1→11 and any other value →111; without it 0→1 and 1→11 while other values stay. bPressed
        /// is set in both cases.
        /// </summary>
        private void btnCapture_Click(object sender, EventArgs e)
        {
            if ((e is MouseEventArgs) && ((e as MouseEventArgs).Button == MouseButtons.Left))
            {
                if (this.bSaveVideo)
                {
                    if (cameraButton == 0)
                        cameraButton = 1; // Salva imagem started
                    else if (cameraButton == 1)
                        cameraButton = 11; // Salva video finished
                    else 
                        cameraButton = 111; // Salva imagem finished
                }
                else
                {
                    if (cameraButton == 0)
                        cameraButton = 1; // Salva imagem started
                    else if (cameraButton == 1)
                        cameraButton = 11; // Salva video finished
                }
                bPressed = true;
            }
            else if (((e is MouseEventArgs) && ((e as MouseEventArgs).Button == MouseButtons.Right)) && (cmbCamera.SelectedItem.ToString().ToLower().IndexOf("sopro")>=0))
            {
                if (this.bSaveVideo)
                {
                    if (cameraButton == 0)
                        cameraButton = 1; // Salva imagem started
                    else if (cameraButton == 1)
                        cameraButton = 11; // Salva video finished
                    else 
                        cameraButton = 111; // Salva imagem finished
                }
                else
                {
                    if (cameraButton == 0)
                        cameraButton = 1; // Salva imagem started
                    else if (cameraButton == 1)
                        cameraButton = 11; // Salva video finished
                }
                bPressed = true;
            }


        }
        #endregion
        #region btnConnect_Click
        protected virtual void btnConnect_Click(object sender, EventArgs e)
        {

            if (this.rdbDiagnostico.Checked)
            {
                if ((this.rdbDiagnostico.Checked)
                    && ((this.rdbDiagnostico.Tag == null)
                    || ((this.rdbDiagnostico.Checked) && (this.rdbDiagnostico.Tag != null) && ((int)this.rdbDiagnostico.Tag == 0)  )
                    )
                
                )
                {
                    btnConnect.Texto = MultiLang.ml.ml_string(202, "Desconectar");
                    ModoDiagnostico(true);
                    this.rdbDiagnostico.Tag = 1;

                    btnVisualizacao.Enabled = true;
                }
                else if ((this.rdbDiagnostico.Checked) && (this.rdbDiagnostico.Tag != null) && ((int)this.rdbDiagnostico.Tag == 2))
                {
                    Connect(sender, e);
                    this.rdbDiagnostico.Tag = 0;

                    btnVisualizacao.Enabled = true;
                }
                else
                {
                    this.rdbDiagnostico.Tag = null;

                    btnConnect.Texto = MultiLang.ml.ml_string(202, "Desconectar");
                    ModoDiagnostico(true);

                    this.rdbDiagnostico.Tag = 1;

                    btnVisualizacao.Enabled = true;

                }
            }
            else
            {
                // Outside diagnostic mode the sender's caption decides the direction: the
                // localized "conectar" connects, any other caption disconnects.
                ShowPreview(true);
                // sender is the title button (ButtonClicked hands over the ucTitleButton), whose
                // Text is its caption, compared with the localized "conectar".
                if ((sender as Control).Text.ToLower() == MultiLang.ml.ml_string(203, "conectar"))
                {
                    //Inseri o texto das apicações
                    if (rdbManual.Checked && rdbImagem.Checked)
                    {
                        pcvView.strLocalizacaoAtual = MultiLang.ml.ml_string(180,"Captura Manual");
                    }
                    else if (rdbManual.Checked && rdbVideo.Checked)
                    {
                        pcvView.strLocalizacaoAtual = MultiLang.ml.ml_string(184, "Captura de Video");
                    }
                    pcvView.Invalidate();

                    cacheStatus status = CheckCache(sender);
                    // The zero value of cacheStatus leads to LoadMode and CacheUpdate, csNormal
                    // connects directly, and any other status does neither.
                    if (status == default(cacheStatus)) 
                    {
                        LoadMode(btnLoadMode, e, true);
                        CacheUpdate();
                    }
                    else if (status == cacheStatus.csNormal)
                    {
                        Connect(sender, e);
                    }
                    
                    (sender as Control).Parent.Tag = true;

                    if (!NorbeNex.General.TabletView)
                    {
                        // Shows the current tile, looked up by the name "foto" + iFoto.
                        ChangeImage(flwPictures.Controls["foto" + iFoto] as ucPhoto);
                    }
                }
                else
                {
                    (sender as Control).Parent.Tag = false;
                    
                    // With a caption other than "conectar", Connect removes an empty last tile in
                    // manual image mode before restarting the video.
                    Connect(sender, e);

                    btnVisualizacao.Enabled = true;

                    // Coloca DM Logo no PictureBox
                    if (clsGeneral.dmConfig.dmApplication.Language.ToLower() != "en")
                    {
                        // The idle logo depends on whether the application language is "en".
                        pcvImagem.Image = global::EvviZa.Properties.Resources.logo_preto;
                        pcvView.pcbView.Image = global::EvviZa.Properties.Resources.logo_preto;
                    }
                    else
                    {
                        pcvImagem.Image = global::EvviZa.Properties.Resources.DigitalDoc_Logo;
                        pcvView.pcbView.Image = global::EvviZa.Properties.Resources.DigitalDoc_Logo;

                    }
                    pcvView.strLocalizacaoAtual = "";

                }
            }
        }
        #endregion
        #region ModoDiagnostico
        /// <summary>
        /// Does nothing when videoDevice is null. Otherwise it hides the preview, disconnects it,
        /// and opens the selected camera in a CamViewer inside a new form maximized on the first
        /// screen. The connect button stays disabled until frmTmp_FormClosing enables it again.
        /// </summary>
        private void ModoDiagnostico(Boolean showModal)
        {
            if (videoDevice != null)
            {
                videoSourcePlayer.Visible = false;
                Disconnect();

                // Conecta na câmera atual no modo de diagnóstico em vez do preview
                btnConnect.Enabled = false;
                camViewer = new CamViewer();
                camViewer.Name = "camViewerDiag";
                // The cameras list is indexed by the combo's SelectedIndex, so both must be in the
                // same order.
                camViewer.Connect(cameras[this.cmbCamera.SelectedIndex].MonikerString);
                camViewer.Visible = false;
                camViewer.BorderStyle = BorderStyle.FixedSingle;
                camViewer.videoSourcePlayer.AutoSizeControl = false;

                // Starts joystick polling, which feeds bPressed and cameraButton while the window
                // is open.
                InitDevices();
                frmTmp = new Form();
                frmTmp.ShowIcon = false;
                frmTmp.ShowInTaskbar = false;
                frmTmp.FormBorderStyle = FormBorderStyle.Sizable;
                frmTmp.MaximizeBox = true;
                frmTmp.MinimizeBox = false;

                frmTmp.Controls.Add(camViewer);
                frmTmp.Controls[0].Anchor = AnchorStyles.None;
                frmTmp.Controls[0].Top = 10;
                frmTmp.Controls[0].Left = 10;
                frmTmp.MouseClick += new MouseEventHandler(frmTmp_MouseClick);
                frmTmp.Text = MultiLang.ml.ml_string(585, "Diagnostico");

                // imgFreeze is hidden and placed over the viewer; frmTmp_Resize keeps both at the
                // same size and position.
                PictureBox imgFreeze = new PictureBox();
                imgFreeze.Name = "imgFreeze";
                imgFreeze.Width = camViewer.Width;
                imgFreeze.Visible = false;
                imgFreeze.SizeMode = PictureBoxSizeMode.Zoom;
                imgFreeze.BackgroundImageLayout = ImageLayout.Zoom;
                frmTmp.Controls.Add(imgFreeze);
                imgFreeze.Visible = false;

                imgFreeze.Location = camViewer.Location;

                imgFreeze.BringToFront();
                (frmTmp.Controls["camViewerDiag"] as CamViewer).videoSourcePlayer.NewFrame += new VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame_Diagnostico);
                frmTmp.FormClosing += new FormClosingEventHandler(frmTmp_FormClosing);
                frmTmp.Resize += new EventHandler(frmTmp_Resize);
                frmTmp.Invalidate();
                // With showModal true this call blocks until the diagnostic window closes.
                showOnMonitor1(frmTmp, showModal);
            }
        }
        #endregion
        #region frmTmp_MouseClick
        void frmTmp_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Each left click flips bPressed, so a second click clears it.
                bPressed = !bPressed;
            }
        } 
        #endregion
        #region frmTmp_Click
        void frmTmp_Click(object sender, EventArgs e)
        {
            // Flips bPressed on any click, with no button check.
            bPressed = !bPressed;
        }
        #endregion
        #region InitDevices
        /// <summary>
        /// Opens joystick 0 and starts the polling thread. Any failure, such as no joystick
        /// present, is swallowed, so no thread starts and bThreadRunning keeps its earlier value.
        /// </summary>
        private void InitDevices()
        {
            try
            {
                joy = new AForge.Controls.Joystick(0);
                threadCapture = new Thread(new ThreadStart(this.UpdateJoystick));
                // Set before Start so the polling loop's first check sees true.
                bThreadRunning = true;
                threadCapture.Name = "threadCapture";
                threadCapture.Start();
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region frmTmp_FormClosing (Diag)
        /// <summary>
        /// Sets Tag to 2 before calling btnConnect_Click so that call takes the branch that runs
        /// Connect. Clearing both running flags ends the joystick loop at its next check, at most
        /// about 250 ms later.
        /// </summary>
        void frmTmp_FormClosing(object sender, FormClosingEventArgs e)
        {
            rdbDiagnostico.Tag = 2;

            clsGeneral.bThreadRunning = false;
            bThreadRunning = false;
            camViewer.Disconnect();
            btnConnect.Enabled = true;

            videoSourcePlayer.Visible = false;

            btnConnect_Click(btnConnect, null);
        } 
        #endregion
        #region frmTmp_Resize(Diag)
        void frmTmp_Resize(object sender, EventArgs e)
        {
            // ResizeProportion sets the viewer size for the new client area, and the freeze image
            // copies it and is centered: a 1000x800 client and a 960x720 viewer give Left 20 and
            // Top 40. The viewer then moves to the same corner so the frozen picture covers it
            // exactly.
            camViewer.Size = ResizeProportion(camViewer.Size, (sender as Control).ClientSize);
            ((sender as Control).Controls["imgFreeze"] as PictureBox).Width = camViewer.Width;
            ((sender as Control).Controls["imgFreeze"] as PictureBox).Height = camViewer.Height;
            ((sender as Control).Controls["imgFreeze"] as PictureBox).Left = ((sender as Control).ClientSize.Width / 2) - ((sender as Control).Controls["imgFreeze"].Width / 2);
            ((sender as Control).Controls["imgFreeze"] as PictureBox).Top = ((sender as Control).ClientSize.Height / 2) - ((sender as Control).Controls["imgFreeze"].Height / 2);
            ((sender as Control).Controls["camViewerDiag"] as CamViewer).Left = ((sender as Control).Controls["imgFreeze"] as PictureBox).Left;
            ((sender as Control).Controls["camViewerDiag"] as CamViewer).Top = ((sender as Control).Controls["imgFreeze"] as PictureBox).Top;
        } 
        #endregion
        #region showOnMonitor1
        /// <summary>
        /// Places the form at the top-left of the first entry in Screen.AllScreens and maximizes it
        /// there; the Left and Top set first are overwritten by Location.
        /// </summary>
        private void showOnMonitor1(Form f, Boolean showModal)
        {
            Screen[] sc;
            sc = Screen.AllScreens;
            f.MinimizeBox = false;
            f.Left = sc[0].Bounds.Width;
            f.Top = sc[0].Bounds.Height;
            f.StartPosition = FormStartPosition.Manual;
            f.Location = sc[0].Bounds.Location;
            Point p = new Point(sc[0].Bounds.Location.X, sc[0].Bounds.Location.Y);
            f.Location = p;

            f.WindowState = FormWindowState.Maximized;

            if (showModal)
            {
                f.ShowDialog();
            }
            else
            {
                f.Show();
            }
        }
        #endregion
        #region UpdateJoystick
        /// <summary>
        /// Runs on threadCapture, polling every 250 ms until bThreadRunning is false. The first
        /// mask combines 0x1 with the configured extra button and is checked first, so it wins when
        /// both are held; the second combines 0x2 with the other extra button.
        /// </summary>
        private void UpdateJoystick()
        {
            while (bThreadRunning)
            {
                // Atualiza estado do joystick
                joyStatus = joy.GetCurrentStatus();

                #region Modo Normal
                if (joyStatus.IsButtonPressed((Joystick.Buttons)(0x1 | (int)clsGeneral.dmConfig.dmCaptura.GetJoyButtonValue(clsGeneral.dmConfig.dmCaptura.JoyButtonExtra1))))
                {
                    bPressed = true;
                    if (this.bSaveVideo)
                    {
                        if (cameraButton == 0)
                            cameraButton = 1; // Salva imagem started
                        else if (cameraButton == 1)
                            cameraButton = 11; // Salva video finished
                        else 
                            cameraButton = 111; // Salva imagem finished
                    }
                    else
                    {
                        if (cameraButton == 0)
                            cameraButton = 1; // Salva imagem started
                        else if (cameraButton == 1)
                            cameraButton = 11; // Salva video finished
                    }
                }
                else if (joyStatus.IsButtonPressed((Joystick.Buttons)(0x2 | (int)clsGeneral.dmConfig.dmCaptura.GetJoyButtonValue(clsGeneral.dmConfig.dmCaptura.JoyButtonExtra2))))
                {
                    bPressed = true;
                    if (this.bSaveVideo)
                    {
                        // The second button uses its own codes: 0→2, 1→12, and in video mode
                        // 11→112; other values stay.
                        if (cameraButton == 0)
                            cameraButton = 2; // Salva imagem started
                        else if (cameraButton == 1)
                            cameraButton = 12; // Salva video finished
                        else if (cameraButton == 11)
                            cameraButton = 112; // Salva imagem finished
                    }
                    else
                    {
                        if (cameraButton == 0)
                            cameraButton = 2; // Salva imagem started
                        else if (cameraButton == 1)
                            cameraButton = 12; // Salva video finished
                    }
                }
                else
                    bPressed = false;
                #endregion

                Application.DoEvents();

                Thread.Sleep(250);
            }
        }
        #endregion
        #region Connect
        /// <summary>
        /// Sets bSaveVideo by mode: true only for manual video, false for manual image and for
        /// automatic capture. In manual image mode the "conectar" caption adds a new tile and other
        /// captions tidy up after capture; every path ends in StartVideo.
        /// </summary>
        protected virtual void Connect(object sender, EventArgs e)
        {
            if (rdbManual.Checked)
            {
                if (rdbImagem.Checked)
                {
                    if ((sender as Control).Text.ToLower() == MultiLang.ml.ml_string(203, "conectar"))
                    {
                        // Irá Capturar uma imagem
                        iFoto = flwPictures.Controls.Count - getTotalVideos(flwPictures);
                        lblVideoInfo.Visible = true;
                        lblVideoInfo.Text = "";
                        CapturaImagem();
                    }
                    else
                    {
                        // Remove o último Picture Box caso esteja vazio (nenhuma imagem foi capturada)
                        if ((flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).pcbImagem.Image == null)
                        {
                            flwPictures.Controls.Remove(flwPictures.Controls[flwPictures.Controls.Count - 1]);
                            // After removal the index points at the last photo: 6 tiles with 2
                            // videos become 5, giving iFoto 2.
                            iFoto = flwPictures.Controls.Count - 1 - getTotalVideos(flwPictures);
                        }
                        // Resets the last-frame capture time to DateTime(1,1,1).
                        this.dtNewFrameCapture = new System.DateTime(1,1,1);
                        pcbFreeze.Visible = false;
                        lblVideoInfo.Text = "";
                        lblVideoInfo.Visible = false;
                    }
                    bSaveVideo = false;
                }
                else // Captura de video
                {
                    lblVideoInfo.Visible = true;
                    lblVideoInfo.Text = "";
                    bSaveVideo = true;
                }
            }
            else // Caso seja um captura automatizada
            {
                lblVideoInfo.Visible = true;
                lblVideoInfo.Text = "";
                bSaveVideo = false;
            }
            StartVideo(sender);
        }
        #endregion
    }
}
