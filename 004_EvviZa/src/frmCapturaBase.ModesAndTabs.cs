/*
 * Fills the capture screen's thumbnail strips with a patient's images, switches between browsing
 * and capture (camera, TWAIN or a sensor SDK window) and puts the strip back when capture ends.
 * LoadImages is fed one row at a time with its index and total. It builds the strip on the first
 * row, and on the last row it sets up date filters, selection and buttons, then may start capture
 * through LoadMode. LoadMode copies the strip into flwControls before capture, and FinishAutomatic
 * with ReLoadMainScreen2 later restores that copy and merges in photos taken meanwhile, so capture
 * must start before it can be finished. pictureBox1_Paint2 draws tooth markers over the live view
 * using scale factors it recomputes on every paint, while createTab and btnVisualizacao_Click open
 * or reset patient tabs and reload them through backgroundWorker1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorbeNex;
using DataBase;
using AForge.Video.DirectShow;
using AForge.Video;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation.Comments;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.Codecs.ImageFiles;
using  Vintasoft.Imaging.Codecs.Encoders;
using System.Text.RegularExpressions;
using ClearCanvas.Dicom;
using System.Xml.Linq;
using DMPrint;
using System.Runtime.CompilerServices;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        #region Eventos

        /// <summary>
        /// Called once per image row, with sender packed as an object array: the DataRowView, its
        /// zero-based index, the total count and, at position 3, an optional initial-load flag. The
        /// first call (index 0) builds the strip and the last call (index + 1 &gt;= total) finishes
        /// the setup, so rows must arrive in order with the same total each time.
        /// </summary>
        protected virtual void LoadImages(object sender, EventArgs e)
        {
            LogMessageToFile("Start LoadImages");
            {
                // Anything not shaped like this packed array is ignored, so a plain event raise
                // does nothing.
                if (sender == null || !(sender is Object[]) || !((sender as Object[])[0] is DataRowView) || !((sender as Object[])[1] is int) || !((sender as Object[])[2] is int))
                    return;

                DataRowView row1 = (DataRowView)(sender as Object[])[0];
                int index = (int)(sender as Object[])[1];
                int total = (int)(sender as Object[])[2];
                // bool para indicar que é a carga inicial da sessão da tela captura, necessário para carregar as imagens dentro dos FlowLayoutPanels, caso contrário mantê-las nativas no flwPictures
                bool isInitialLoad = false;
                // The flag is read only when position 3 holds a bool; a null there leaves
                // isInitialLoad false.
                if ((sender as Object[])[3] != null && (sender as Object[])[3] is bool)
                    isInitialLoad = (bool)(sender as Object[])[3];

                // Only the first row sets the progress header and creates empty slots for all
                // total rows; later rows fill slots created here.
                if (index == 0)
                {
                    frmProgressTmp.strHeader = MultiLang.ml.ml_string(229, "Carregando imagens");
                    frmProgressTmp.ProgressValue = 0;
                    if (isInitialLoad)
                        createPicturesFlow(((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as System.Windows.Forms.FlowLayoutPanel, total);
                    else
                        createPicturesFlow(total);
                }

                // The slot is looked up by the name "foto" plus the row index inside the selected
                // tab's first control, so for index 3 the target is "foto3"; createPicturesFlow
                // must name the slots to match.
                PrepareControlImage((((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls["foto" + index.ToString()] as ucPhoto, row1);

                if (isInitialLoad)
                {
                    // On an initial load the last row only selects the panel's final entry; the
                    // return skips the date filters, button setup and capture start below.
                    if (index + 1 >= total)
                    {
                        if ((((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls.Count > 0)
                        {
                            if ((((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls[(((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls.Count - 1] is ucPhoto)
                                ((((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls[(((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).isSelected = true;
                            else if ((((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls[(((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls.Count - 1] is ucVideo)
                                ((((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls[(((System.Windows.Forms.TabPage)tbcImages.SelectedTab).Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucVideo).isSelected = true;
                        }
                    }
                    return;
                }
                else
                {
                    // The start date filter only moves earlier: the first row's date replaces
                    // dtpDtIni when it predates the current value.
                    if ((index == 0) && ((DateTime)row1["data"]) < dtpDtIni.Value) { dtpDtIni.Value = (DateTime)row1["data"]; }
                }

                if (index + 1 >= total)
                {
                    // The ValueChanged handlers are attached only after the dates are set, so
                    // setting dtpDtIni and dtpDtFim while loading does not run
                    // dtpDtIni_Fim_ValueChanged.
                    dtpDtFim.Value = DateTime.Now;
                    dtpDtIni.ValueChanged += dtpDtIni_Fim_ValueChanged;
                    dtpDtFim.ValueChanged += dtpDtIni_Fim_ValueChanged;

                    // The newest entry, the last control in flwPictures, becomes the selected one.
                    if (flwPictures.Controls.Count > 0)
                    {
                        if (flwPictures.Controls[flwPictures.Controls.Count - 1] is ucPhoto)
                            (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = true;
                        else if (flwPictures.Controls[flwPictures.Controls.Count - 1] is ucVideo)
                            (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucVideo).isSelected = true;
                        
                    }

                    LogMessageToFile("before PosicionaImagem(flwPictures.Controls.Count)");
                    PosicionaImagem(flwPictures.Controls.Count);
                    btnTwainCapture.Texto = MultiLang.ml.ml_string(163, "Iniciar");
                    // Resets both start buttons to the "Iniciar" caption and icon from the
                    // embedded resources, the same pair LoadMode sets when capture is cancelled.
                    System.Resources.ResourceManager rm = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                    btnLoadMode.ButtonImage = ((Bitmap)(rm.GetObject("conectar_iniciar")));
                    btnTwainCapture.ButtonImage = ((Bitmap)(rm.GetObject("conectar_iniciar")));

                    // For the "en" language the X-ray capture button is hidden and disabled.
                    if (DataBase.DataBase.strIdioma.ToLower() == "en")
                    {
                        btnCapturaRaioX.Enabled = false;
                        btnCapturaRaioX.Visible = false;
                    }

                    LogMessageToFile("before if (CheckCache(btnLoadMode) == cacheStatus.csContinue)");
                    // Capture starts automatically in camera mode only when CheckCache returns
                    // csContinue; otherwise the screen stays in browse mode and btnConnect keeps
                    // its visibility.
                    if (CheckCache(btnLoadMode) == cacheStatus.csContinue)
                    {
                        LoadMode(btnLoadMode, null, true);
                        LogMessageToFile("after LoadMode(btnLoadMode, null, true)");
                        CacheUpdate();
                        LogMessageToFile("after CacheUpdate()");
                        btnConnect.Visible = false; //botão que somente exibe a câmera não tem cache, usar somente o comando iniciar
                    }

                    LogMessageToFile("After if (CheckCache(btnLoadMode) == cacheStatus.csContinue)");
                    // Buttons that need images are switched by whether the strip has any entry.
                    SetButtonsNoImage(flwPictures.Controls.Count > 0);
                    // ControlRemoved is attached only at the end of loading, so the controls added
                    // while loading never raise it.
                    flwPictures.ControlRemoved += flowLayout_ControlRemoved;

                    // App_Version gates capture: zero or below disables both capture buttons, any
                    // positive value enables them, and the bit test further down can disable them
                    // again.
                    if (clsGeneral.dmConfig.dmApplication.App_Version <= 0)
                    {
                        btnCapturaCamera.Enabled = false;
                        btnCapturaRaioX.Enabled = false;
                    }
                    else
                    {
                        btnCapturaCamera.Enabled = true;
                        btnCapturaRaioX.Enabled = true;
                    }

                    //Apresenta o título do botão do SDK na barra de ferramentas de captura
                    SetBtnSDKTitle();

                    // An access_control of -1 turns off cropping, rotation and patient editing.
                    if (DataBase.DataBase.access_control == -1)
                    {
                        btnRecorteAutomatico.Enabled = false;
                        btnRotate.Enabled = false;
                        btnPacienteEditar.Enabled = false;
                    }

                    // When bit 8 of App_Version is set, capture, editing, import and patient
                    // editing are disabled and only btnVisualizacao stays on. This runs after the
                    // block above and overrides it: for App_Version 9 the capture buttons end up
                    // disabled.
                    if ((clsGeneral.dmConfig.dmApplication.App_Version & 8) == 8)
                    {
                        btnCapturaCamera.Enabled = false;
                        btnCapturaRaioX.Enabled = false;
                        btnImageEdit.Enabled = false;
                        btnImportImage.Enabled = false;
                        btnPacienteEditar.Enabled = false;
                        btnVisualizacao.Enabled = true;
                    }
                }
            }
            LogMessageToFile("finish LoadImages");
        }

        /// <summary>
        /// Shows the configured sensor driver on btnSDK and lblTipoConexao.
        /// </summary>
        protected void SetBtnSDKTitle()
        {
            // With neither the Fit nor the Hama link enabled, the sensor in the shared
            // configuration is reset to SensorDriver_E, so this call changes the sensor that
            // LoadMode dispatches on, not only the captions.
            if (!clsGeneral.dmConfig.dmFitComm.Enabled && !clsGeneral.dmConfig.dmHamaComm.Enabled)
                clsGeneral.dmConfig.dmCaptura.XRaySensor = DMConfigBase.eXRaySensor.SensorDriver_E;

            // A sensor value outside these four cases leaves btnSDK's caption unchanged.
            switch (clsGeneral.dmConfig.dmCaptura.XRaySensor)
            {
                case DMConfigBase.eXRaySensor.SensorDriver_HD:
                    btnSDK.Texto = "Sensor Driver h";
                    break;
                case DMConfigBase.eXRaySensor.SensorDriver_F:
                    btnSDK.Texto = "Sensor Driver f";
                    break;
                case DMConfigBase.eXRaySensor.SensorDriver_E:
                    btnSDK.Texto = "Sensor Driver e";
                    break;
                case DMConfigBase.eXRaySensor.SensorDriver_S:
                    btnSDK.Texto = "Sensor Driver s";
                    break;
            }
            lblTipoConexao.Text = btnSDK.Texto;

            // The StartTwain setting overrides only the label; btnSDK keeps the sensor caption.
            if (Properties.Settings.Default.StartTwain)
                lblTipoConexao.Text = "Twain Capture";
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Toggles capture on the button passed as sender, using its caption as state: "Iniciar"
        /// starts capture and switches the caption to "Cancelar", and any other caption finishes
        /// capture. bCamera true starts live video through StartVideo; false takes the configured
        /// X-ray path. The comparison uses the translated string, so the caption must be set only
        /// through the same ml_string entry.
        /// </summary>
        protected void LoadMode(object sender, EventArgs e, bool bCamera)
        {
            if ((sender as NorbeNex.ucTitleButton).Texto == MultiLang.ml.ml_string(163, "Iniciar"))
            {
                ImgPreview2.Visible = false;
                // SDK windows that are still showing are brought forward and not closed. If that
                // fails, the preview is shown again and a localized exception is thrown before the
                // caption changes, so the button keeps its start state.
                try
                {
                    //verificação se o SDK do EVO está em modo de captura, casos que estejam em captura, não pode ser finalizado, então chama o método para que ele seja colocado na frente da tela de captura
                    if (XrayEvo != null && XrayEvo.Visible)
                        XrayEvo.BringToFront();

                    if (XrayFit != null && XrayFit.Visible)
                        XrayFit.BringToFront();

                    if (XrayHama != null && XrayHama.Visible)
                        XrayHama.BringToFront();
                }
                catch
                {
                    ImgPreview2.Visible = true;
                    throw new Exception(MultiLang.ml.ml_string(230, "Erro ao abrir SDK"));
                }

                (sender as NorbeNex.ucTitleButton).Texto = MultiLang.ml.ml_string(7, "Cancelar");
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                (sender as NorbeNex.ucTitleButton).ButtonImage = ((Bitmap)(rm.GetObject("cancelar1")));
                // Detaching before attaching keeps exactly one pictureBox1_Paint2 subscription
                // however often capture is started.
                pcvView.pcbView.Paint -= pictureBox1_Paint2;
                pcvView.pcbView.Paint += pictureBox1_Paint2;

                // The strip as it was before capture is copied into flwControls. ReLoadMainScreen2
                // restores from this copy and merges in new photos, so the copy must exist before
                // FinishAutomatic runs. The tablet view copies the WPF list items instead.
                if (NorbeNex.General.TabletView)
                {
                    CopyTabletList();
                }
                else
                {
                    flwControls = new System.Windows.Forms.Control[flwPictures.Controls.Count];
                    flwPictures.Controls.CopyTo(flwControls, 0);
                }

                if (bCamera)
                    StartVideo(sender);
                else
                {
                    // TwainRunning is set before the driver starts; it is one of the conditions
                    // that let pictureBox1_Paint2 draw the tooth overlay.
                    PrepareCapture(sender, null, bCamera);
                    ImgPreview2.Visible = false;
                    TwainRunning = true;
                    
                    // For each sensor, a missing SDK window or one without a created handle falls
                    // back to TwainExecute; only a window with a handle goes through
                    // SdkCommExecute.
                    switch (clsGeneral.dmConfig.dmCaptura.XRaySensor)
                    {
                        case DMConfigBase.eXRaySensor.SensorDriver_E:
                            if ((XrayEvo != null && !XrayEvo.IsHandleCreated) || XrayEvo == null)
                                TwainExecute(this);
                            else
                                SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.SensorDriver_E);
                            break;
                        case DMConfigBase.eXRaySensor.SensorDriver_F:
                        // SensorDriver_S shares the Fit window and is passed on as SensorDriver_F.
                        case DMConfigBase.eXRaySensor.SensorDriver_S:
                            if ((XrayFit != null && !XrayFit.IsHandleCreated) || XrayFit == null)
                                TwainExecute(this);
                            else
                                SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.SensorDriver_F);
                            break;
                        case DMConfigBase.eXRaySensor.SensorDriver_HD:
                                if ((XrayHama != null && !XrayHama.IsHandleCreated) || XrayHama == null)
                                    TwainExecute(this);
                                else
                                    SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.SensorDriver_HD);
                            break;
                    }
                }
            }
            else
            {
                (sender as NorbeNex.ucTitleButton).Texto = MultiLang.ml.ml_string(163, "Iniciar");
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                (sender as NorbeNex.ucTitleButton).ButtonImage = ((Bitmap)(rm.GetObject("conectar_iniciar")));

                // Any caption other than "Iniciar" restores the start caption and icon, then ends
                // capture and restores the strip.
                FinishAutomatic(sender, null);
            }
        }

        // (Mono cannot load WPF types: the tablet (WPF) copy of LoadMode stands in its own method so that LoadMode loads.)
        private void CopyTabletList()
        {
            // The array length comes from the selected tab's WPF list box, and its items are
            // copied in order.
            flwControls = new System.Windows.Controls.Control[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count];
            (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.CopyTo(flwControls, 0);
        }

        /// <summary>
        /// Draws tooth markers over the capture view. It first fits the image into the picture box
        /// keeping its aspect ratio and stores the shown size, centring offsets and scale factors
        /// in shared fields. Markers are drawn only while a camera stream or a TWAIN capture is
        /// running and bsTeethPosition has items.
        /// </summary>
        protected virtual void pictureBox1_Paint2(object sender, PaintEventArgs e)
        {
            dRatio = (double)pcvView.pcbView.Image.Height / (double)pcvView.pcbView.Image.Width;

            // A box that is relatively taller than the image gets the full width with vertical
            // centring; otherwise it gets the full height with horizontal centring. Example: a
            // 1000x500 image (dRatio 0.5) in a 400x400 box gives imgWidth 400, imgHeight 200 and
            // imgOffsetY 100.
            if ((float)pcvView.pcbView.Height / (float)pcvView.pcbView.Width > dRatio)
            {
                imgWidth = pcvView.pcbView.Width;
                imgHeight = pcvView.pcbView.Width * dRatio;
                imgOffsetX = 0;
                imgOffsetY = (pcvView.pcbView.Height - imgHeight) / 2;
            }
            else
            {
                imgHeight = pcvView.pcbView.Height;
                imgWidth = pcvView.pcbView.Height / dRatio;
                imgOffsetY = 0;
                imgOffsetX = (pcvView.Width - imgWidth) / 2;
            }

            // These factors map image pixels to screen pixels. In the example above both are 0.4,
            // so a tooth stored at (500, 250) is drawn at (200, 200) once the offsets are added.
            fatorX = imgWidth / pcvView.pcbView.Image.Width;
            fatorY = imgHeight / pcvView.pcbView.Image.Height;

            try
            {
                // && binds tighter than ||, so the overlay draws when teeth positions exist and
                // either the video device is running or TwainRunning is set.
                if (bsTeethPosition.Count > 0 && videoDevice != null && videoDevice.IsRunning || (bsTeethPosition.Count > 0 && TwainRunning))
                {
                    using (Font tFont = new Font("Arial", 14))
                    {
                        SolidBrush br = new SolidBrush(Color.FromArgb(255, 0, 0, 255));
                        SolidBrush br2 = new SolidBrush(Color.FromArgb(70, 255, 255, 0));
                        SolidBrush br3 = new SolidBrush(Color.FromArgb(70, 255, 0, 0));
                        SolidBrush br4 = new SolidBrush(Color.FromArgb(70, 0, 0, 255));
                        SolidBrush br5 = new SolidBrush(Color.FromArgb(70, 0, 255, 0));

                        // Index of the first selected entry, or -1 when none is selected; with -1
                        // no filled markers are drawn.
                        int iFotoIndex = -1;
                        // Every strip control is cast to ucPhoto here and in the foreach below. A
                        // ucVideo in flwPictures is a ucPhoto too, so it casts as well.
                        for (int i = 0; i < flwPictures.Controls.Count; i++)
                        {
                            if (((ucPhoto)flwPictures.Controls[i]).isSelected)
                            {
                                iFotoIndex = i;
                                break;
                            }
                        }

                        //Marcação do ponto no dente                          
                        clsGeneral.Teeth iLastTeethGroup = 0;
                        // Filled markers are drawn only for the selected entry, one per tooth in
                        // its Teeth mask that has a non-zero position. The colour shows the
                        // entry's state: blue when isAbove, green when it holds an image, red when
                        // it has none, all translucent.
                        foreach (ucPhoto _ucFoto in flwPictures.Controls)
                        {
                            if (_ucFoto.isAbove)
                            {
                                for (int i = 0; i < 32; i++)
                                {
                                    // A tooth counts when all of its bits are set in the photo's
                                    // Teeth mask. A photo whose Teeth value equals the previous
                                    // photo's draws nothing, and iLastTeethGroup starts at 0.
                                    if (pcvView.Teeth != null && pcvView.Teeth[i] != null && (_ucFoto.Teeth & pcvView.Teeth[i].Tooth) == pcvView.Teeth[i].Tooth && iLastTeethGroup != _ucFoto.Teeth && pcvView.Teeth[i].toothPosition != new Point(0, 0) && iFotoIndex >= 0 && _ucFoto.Imagem_Seq_ID == (flwPictures.Controls[iFotoIndex] as ucPhoto).Imagem_Seq_ID)
                                    {
                                        // Each marker is iconSize scaled by the factors, placed at
                                        // the tooth position mapped through the same factors and
                                        // offsets.
                                        e.Graphics.FillEllipse(br4, new Rectangle((int)(pcvView.Teeth[i].toothPosition.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[i].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY)));
                                    }
                                }
                            }
                            else if (_ucFoto.pcbImagem.Image != null)
                            {
                                //Marcação do ponto no dente                          
                                for (int i = 0; i < 32; i++)
                                {
                                    if (pcvView.Teeth != null && pcvView.Teeth[i] != null && (_ucFoto.Teeth & pcvView.Teeth[i].Tooth) == pcvView.Teeth[i].Tooth && iLastTeethGroup != _ucFoto.Teeth && pcvView.Teeth[i].toothPosition != new Point(0, 0) && iFotoIndex >= 0 && _ucFoto.Imagem_Seq_ID == (flwPictures.Controls[iFotoIndex] as ucPhoto).Imagem_Seq_ID)
                                    {
                                        e.Graphics.FillEllipse(br5, new Rectangle((int)(pcvView.Teeth[i].toothPosition.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[i].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY)));
                                    }
                                }
                            }
                            else
                            {
                                //Marcação do ponto no dente                          
                                for (int i = 0; i < 32; i++)
                                {
                                    if (pcvView.Teeth != null && pcvView.Teeth[i] != null && (_ucFoto.Teeth & pcvView.Teeth[i].Tooth) == pcvView.Teeth[i].Tooth && iLastTeethGroup != _ucFoto.Teeth && pcvView.Teeth[i].toothPosition != new Point(0, 0) && iFotoIndex >= 0 && _ucFoto.Imagem_Seq_ID == (flwPictures.Controls[iFotoIndex] as ucPhoto).Imagem_Seq_ID)
                                    {
                                        e.Graphics.FillEllipse(br3, new Rectangle((int)(pcvView.Teeth[i].toothPosition.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[i].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY)));
                                    }
                                }
                            }
                            // This is updated after every entry, so among consecutive entries with
                            // the same teeth group only the first can draw.
                            iLastTeethGroup = _ucFoto.Teeth;
                        }

                        // Draws a blue outline on the teeth of the slot named "foto" plus iFoto,
                        // the slot being captured, whether or not it is selected.
                        for (int i = 0; i < 32; i++)
                        {
                            if (pcvView.Teeth != null && pcvView.Teeth[i] != null && flwPictures.Controls["foto" + iFoto] is ucPhoto && ((flwPictures.Controls["foto" + iFoto] as ucPhoto).Teeth & pcvView.Teeth[i].Tooth) == pcvView.Teeth[i].Tooth && pcvView.Teeth[i].toothPosition != new Point(0, 0))
                            {
                                e.Graphics.DrawEllipse(new Pen(Brushes.Blue, 3), new Rectangle((int)(pcvView.Teeth[i].toothPosition.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[i].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY)));
                            }
                        }
                    }
                }
            }
            catch
            { MessageBox.Show(MultiLang.ml.ml_string(231, "Erro ao atualizar imagem")); }
        }

        /// <summary>
        /// Ends capture. It stops the camera, passes each SDK window that has a handle to
        /// SdkCommExecute for its sensor, re-enables editing and import, restores the strip through
        /// ReLoadMainScreen2 and shows the logo in the preview. iFoto returns to 0 so the next
        /// capture starts at the first slot.
        /// </summary>
        private void FinishAutomatic(object sender, EventArgs e)
        {
            iFoto = 0;

            if (videoSourcePlayer.IsRunning)
                Disconnect();

            // The three windows are checked one after another, so more than one can be processed
            // in a single call.
            if (XrayEvo != null && XrayEvo.IsHandleCreated)
            {
                SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.SensorDriver_E);
            }
            if (XrayFit != null && XrayFit.IsHandleCreated)
            {
                SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.SensorDriver_F);
            }
            if (XrayHama != null && XrayHama.IsHandleCreated)
            {
                SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.SensorDriver_HD);
            }

            btnImageEdit.Enabled = true;
            btnImportImage.Enabled = true;
            cmbCamera.Enabled = true;
            pcvImagem.Refresh();
            pcvView.Refresh();

            ReLoadMainScreen2();

            ImgPreview2.Visible = true;

            // The view gets a copy of the logo bitmap, which replaces the image ReLoadMainScreen2
            // has just set.
            pcvView.pcbView.Image = (Image)(Properties.Resources.logo_preto.Clone() as Bitmap);
            pcvView.strLocalizacaoAtual = "";
            pcvView.Refresh();
            pcvView.Invalidate();
        }

        /// <summary>
        /// Rebuilds flwPictures from the pre-capture copy in flwControls and merges in what the
        /// strip held at the end of capture. It needs the copy made by LoadMode, then clears it and
        /// sets it to null, so a second call without a new copy has nothing to restore.
        /// </summary>
        protected virtual void ReLoadMainScreen2()
        {
            // The current entries, including photos taken during capture, are set aside before the
            // strip is cleared.
            Control[] myControls = new Control[flwPictures.Controls.Count];
            flwPictures.Controls.CopyTo(myControls, 0);
            // Resize and ControlRemoved are detached while the strip is cleared, so their handlers
            // do not run for each removed control. They are attached again before the saved copy
            // is added back.
            flwPictures.Resize -= flwPictures_Resize;
            flwPictures.ControlRemoved -= flowLayout_ControlRemoved;
            flwPictures.Controls.Clear();
            flwPictures.ControlRemoved += flowLayout_ControlRemoved;
            flwPictures.Resize += flwPictures_Resize;
            flwPictures.Controls.AddRange((Control[])flwControls);
            Array.Clear(flwControls, 0, flwControls.Count());
            flwControls = null;

            foreach (Control _c in myControls)
            {
                ucPhoto _ucFoto = (ucPhoto)_c;

                // Entries whose picture box holds no image are not put back.
                if (_ucFoto != null && _ucFoto.pcbImagem.Image != null)
                {
                    bool bManter = true;
                    // The scan covers the last myControls.Count entries of the strip, stopping at
                    // index 0. Example: a copy of 3 and 5 current entries gives totalfotos -2, so
                    // indices 2 down to 0 are scanned. As photos are appended, Count grows and the
                    // window moves with it.
                    int totalfotos = flwPictures.Controls.Count - (myControls.Count() >= 0 ? myControls.Count() : 0);
                    for (int i = flwPictures.Controls.Count - 1; i >= (totalfotos >= 0 ? totalfotos : 0); i--)
                    {
                        if (!(flwPictures.Controls[i] is ucVideo))
                        {
                            // An entry with a non-zero ID that matches a restored one updates that
                            // entry's record and image instead of being added twice; ID 0 never
                            // matches, so such photos are appended.
                            if (i >= 0 && _ucFoto.imagemBD.ID_Imagem != 0 && _ucFoto.imagemBD.ID_Imagem == (flwPictures.Controls[i] as ucPhoto).imagemBD.ID_Imagem)
                            {
                                (flwPictures.Controls[i] as ucPhoto).imagemBD = _ucFoto.imagemBD;
                                (flwPictures.Controls[i] as ucPhoto).pcbImagem.Image = _ucFoto.pcbImagem.Image;
                                
                                bManter = false;
                                break;
                            }
                            else
                                bManter = true;
                        }
                    }
                    // A captured photo is added back only when the scan met a non-video entry
                    // without finding its ID, or when there was nothing to compare with (an empty
                    // strip, or one holding only videos).
                    if (bManter)
                    {
                        // The number is the strip count minus getTotalVideos. With Count 5 and
                        // getTotalVideos 1 the entry becomes "foto4" with Tag 4, which matches the
                        // "foto" plus index lookups in LoadImages and the paint handler.
                        _ucFoto.Tag = flwPictures.Controls.Count - getTotalVideos(flwPictures);
                        _ucFoto.Name = "foto" + (flwPictures.Controls.Count - getTotalVideos(flwPictures)).ToString();
                        flwPictures.Controls.Add(_ucFoto);
                    }
                }
            }

            // Any language other than "en" shows logo_preto; "en" shows the other logo resource.
            if (clsGeneral.dmConfig.dmApplication.Language.ToLower() != "en")
            {
                pcvImagem.Image = Properties.Resources.logo_preto;
                pcvView.pcbView.Image = Properties.Resources.logo_preto;
            }
            else
            {
                pcvImagem.Image = Properties.Resources.DigitalDoc_Logo;
                pcvView.pcbView.Image = Properties.Resources.DigitalDoc_Logo;
            }

            pcvView.strLocalizacaoAtual = "";
            // The view's tooth positions are cleared, so no markers from the capture remain.
            Array.Clear(pcvView.Teeth, 0, pcvView.Teeth.Length);

            // The last entry is deselected and then selected again, so it goes through the change
            // even if it was already selected, and then it receives focus.
            if (flwPictures.Controls.Count > 0)
            {
                (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = false;
                (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = true;
                (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).Select();
            }
        }

        // (Mono cannot load WPF types: the tablet (WPF) branch stands in its own method so that this one loads.)
        private void createTabTablet()
        {
            EvviZa.ElementHostWrapPanel flwMyListBox = new ElementHostWrapPanel(); ;
            // Same tag as the non-tablet panel in createTab: the patient ID from clsGeneral, with
            // 0 as the second value.
            flwMyListBox.Tag = new PacienteSelecao(clsGeneral.id_paciente, 0);
            tbcImages.TabPages[tbcImages.TabCount - 1].Controls.Add(flwMyListBox);
            flwMyListBox.Dock = DockStyle.Fill;
            flwMyListBox.myListBox.Width = flwMyListBox.ClientSize.Width - 10;
            flwMyListBox.BringToFront();
            flwMyListBox.Invalidate();
            // The WPF list starts hidden.
            flwMyListBox.myListBox.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Adds a tab for a patient and loads its images in the background. The tab title is the
        /// name stored for clsGeneral.id_paciente, while the worker receives iID_Paciente. A zero
        /// or negative ID shows an error and removes the last tab page.
        /// </summary>
        protected virtual void createTab(int iID_Paciente)
        {
            if (iID_Paciente > 0)
            {
                FlowLayoutPanel flw = new FlowLayoutPanel();
                // The tab count before adding tells the catch whether this call's tab was created.
                int iTabs = tbcImages.TabCount;

                try
                {
                    _paciente = new Paciente();
                    _paciente.ID_Paciente = clsGeneral.id_paciente;
                    // Selecionar returning no rows throws here, and the catch then reports the
                    // error and removes the new tab.
                    txtPaciente.Text = _paciente.Selecionar(_paciente.ID_Paciente)[0]["nome"].ToString();
                    tbcImages.TabPages.Add(txtPaciente.Text);

                    if (NorbeNex.General.TabletView)
                        createTabTablet();
                    else
                    {
                        flw.Tag = new PacienteSelecao(clsGeneral.id_paciente, 0);
                        tbcImages.TabPages[tbcImages.TabCount - 1].Controls.Add(flw);
                        flw.Dock = DockStyle.Fill;
                        flw.AutoScroll = true;
                        flw.BorderStyle = BorderStyle.FixedSingle;
                        flw.BackColor = Color.FromArgb(43, 70, 126);
                    }

                    iFoto = 0;

                    // Loading starts only when the worker is idle; otherwise the tab stays empty.
                    // While the worker runs, the form is disabled with a wait cursor and a
                    // progress form that cannot be closed or cancelled.
                    if (!backgroundWorker1.IsBusy)
                    {
                        frmProgressTmp = new frmProgress();
                        frmProgressTmp.allowClose = false;
                        // ClearBackgroundWorker1_DoWork runs before DoWork gets
                        // bgWorker1_DoWork_LoadImagesVideos; btnVisualizacao_Click uses the same
                        // order.
                        ClearBackgroundWorker1_DoWork();
                        backgroundWorker1.DoWork += new DoWorkEventHandler(bgWorker1_DoWork_LoadImagesVideos);
                        frmProgressTmp.buttonCancel.UseWaitCursor = false;
                        frmProgressTmp.buttonCancel.Cursor = Cursors.Default;
                        frmProgressTmp.Show(this);
                        frmProgressTmp.showBtnCancel = false;
                        Activate();
                        this.Cursor = Cursors.WaitCursor;
                        this.Enabled = false;
                        backgroundWorker1.RunWorkerCompleted += backgroundWorker1_RunWorkerCompleted2;
                        // The worker argument is a two-element array holding true and the patient
                        // ID; btnVisualizacao_Click starts the same worker with no argument.
                        backgroundWorker1.RunWorkerAsync(new Object[] { true, iID_Paciente });
                    }
                }
                catch (Exception er)
                {
                    MessageBox.Show(MultiLang.ml.ml_string(172, "Erro: ") + er.Message);
                    // Only the tab added above is removed, never another patient's.
                    if (tbcImages.TabCount > iTabs)
                        tbcImages.TabPages.RemoveAt(tbcImages.TabCount - 1);
                }
            }
            else
            {
                MessageBox.Show(MultiLang.ml.ml_string(199, "Parâmetro inválido"));
                tbcImages.TabPages.RemoveAt(tbcImages.TabCount - 1);
            }
        }

        /// <summary>
        /// Empty completion hook attached by createTab; derived forms can override it.
        /// </summary>
        protected virtual void backgroundWorker1_RunWorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Loads the saved annotations of one image of a patient into annViewer, replacing those
        /// shown. Any failure is swallowed, so the viewer can be left with no annotations.
        /// </summary>
        protected void GetAnotacoes_Imagem(int ID_Imagem, int ID_Paciente, AnnotationViewer annViewer)
        {
            try
            {
                // The existing annotations are cleared and disposed first, so an image with no
                // stored annotations ends up with none.
                annViewer.AnnotationDataCollection.ClearAndDisposeItems();

                Anotacao _anotacao = new Anotacao();

                if (_anotacao.SelecionarImagem(ID_Paciente, ID_Imagem))
                    if (_anotacao.Anotacao_File.Length > 0)
                    {
                        // The stream is rewound before reading, since its position may be at the
                        // end after loading; annotations are placed using the shown image's
                        // resolution.
                        _anotacao.Anotacao_File.Position = 0;
                        annViewer.AnnotationDataCollection.AddFromStream(_anotacao.Anotacao_File, annViewer.Image.Resolution);
                    }
            }
            catch{}
        }

        /// <summary>
        /// Shows or hides the preview pane, collapses the first panel of splitContainer2 when
        /// hidden, and sets the template buttons to the opposite state.
        /// </summary>
        private void ShowPreview(bool bShow)
        {
            pcvView.Visible = bShow;
            splitContainer2.Panel1Collapsed = !bShow;
            ImgPreview2.Visible = bShow;
            SetButtonsTemplaState(!bShow);
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Switches between the images manager and the browse screen. The license is checked first,
        /// and a result of 0 closes the form. A Tag of 1 opens frmImagesManager modally and reloads
        /// the strip afterwards. Any other Tag leaves capture mode: extra tabs are removed, capture
        /// panels hidden, the strip restored, and the SDK windows stopped and disposed.
        /// </summary>
        protected virtual void btnVisualizacao_Click(object sender, EventArgs e)
        {
            if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == 0)
            {
                MessageBox.Show(MultiLang.ml.ml_string(173, "Computador não ativado, Favor verificar."), MultiLang.ml.ml_string(174, "Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Close();
                return;
            }

            LogMessageToFile("btnVisualizacao_Click... " + iFoto);

            // When Tag is set it must be an int. The manager can change images, so the strip is
            // emptied and reloaded once the dialog closes.
            if (btnVisualizacao.Tag != null && (int)btnVisualizacao.Tag == 1)
            {
                this.Cursor = Cursors.WaitCursor;
                this.UseWaitCursor = true;
                frmImagesManager _imgManager = new frmImagesManager(clsGeneral.id_paciente);
                _imgManager.ShowDialog();
                this.Cursor = Cursors.Default;
                this.UseWaitCursor = false;

                // ControlRemoved is detached while clearing so its handler does not run for each
                // control.
                flwPictures.ControlRemoved -= flowLayout_ControlRemoved;
                flwPictures.Controls.Clear();
                flwPictures.ControlRemoved += flowLayout_ControlRemoved;

                if (!backgroundWorker1.IsBusy)
                {
                    frmProgressTmp = new frmProgress();
                    frmProgressTmp.allowClose = false;
                    ClearBackgroundWorker1_DoWork();
                    backgroundWorker1.DoWork += new DoWorkEventHandler(bgWorker1_DoWork_LoadImagesVideos);
                    frmProgressTmp.buttonCancel.UseWaitCursor = false;
                    frmProgressTmp.buttonCancel.Cursor = Cursors.Default;
                    frmProgressTmp.Show(this);
                    frmProgressTmp.showBtnCancel = false;
                    Activate();
                    this.Cursor = Cursors.WaitCursor;
                    this.Enabled = false;
                    backgroundWorker1.RunWorkerAsync();
                }
            }
            else
            {
                btnTwainCapture.Tag = null;
                btnTwainSelect.Tag = null;

                // Every tab except the first is removed, going from the last one down so the
                // indices stay valid.
                for (int i = tbcImages.TabCount - 1; i > 0; i--)
                    tbcImages.TabPages.RemoveAt(i);

                pnlCaptura.Visible = false;

                pnlTemplate.Visible = false;
                pnlLayout.Visible = false;
                ShowButtonsPrincipal(true);

                // Same App_Version gate as in LoadImages, extended to btnLayoutTemplate; bit 2
                // then disables the layout template again.
                if (clsGeneral.dmConfig.dmApplication.App_Version <= 0)
                {
                    btnCapturaCamera.Enabled = false;
                    btnCapturaRaioX.Enabled = false;

                    btnLayoutTemplate.Enabled = false;
                }
                else
                {
                    btnCapturaCamera.Enabled = true;
                    btnCapturaRaioX.Enabled = true;

                    btnLayoutTemplate.Enabled = true;
                }

                if ((clsGeneral.dmConfig.dmApplication.App_Version & 2) == 2)
                    btnLayoutTemplate.Enabled = false;

                // The strip is restored only when a saved copy exists and its length differs from
                // the current count; an equal count keeps both the current strip and the copy.
                if (flwControls != null && flwControls.Length != flwPictures.Controls.Count)
                    ReLoadMainScreen2();

                ShowPreview(true);

                tbcImages.Enabled = true;

                // Every SDK window that exists is stopped and disposed, whether or not its handle
                // was created.
                if (XrayEvo != null)
                {
                    XrayEvo.Stop(sender, null);
                    XrayEvo.Dispose();
                }
                if (XrayFit != null)
                {
                    XrayFit.Stop(sender, null);
                    XrayFit.Dispose();
                }
                if (XrayHama != null)
                {
                    XrayHama.Stop(sender, null);
                    XrayHama.Dispose();
                }

                // The restore check is repeated after the SDK windows are stopped; once a restore
                // has run, flwControls is null and this check does nothing.
                if (flwControls != null && flwControls.Length != flwPictures.Controls.Count)
                    ReLoadMainScreen2();

                ShowPreview(true);
                tbcImages.Enabled = true;
                setBtnVisualizacao(true);
            }
        }

        #endregion
    }
}
