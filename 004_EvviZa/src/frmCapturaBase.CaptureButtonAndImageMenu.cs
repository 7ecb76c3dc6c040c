/*
 * Runs the capture screen's start/stop cycle for X-ray sensors, TWAIN scanners and camera capture,
 * and manages the context menu and tile strip of captured pictures. A single capture button acts
 * as a toggle keyed on its caption: the handlers compare its Texto with localized captions to
 * choose start or stop, then lock or unlock the configuration controls and set TwainRunning, which
 * the context menu reads to block edits during live capture. Scanned images go through
 * twain_CaptureDone into addPictureTwainFlow, and refreshFotoID renames and renumbers the tiles in
 * flwPictures after a deletion. An access_control of -1 blocks adding pictures and disables the
 * image menu actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AForge.Controls;
using AForge.Video;
using AForge.Video.DirectShow;
using DataBase;
using EvviZa;
using NorbeNex;
using DMPrint;
using EvoComm;
using FitComm;
using HamaComm;
using ImageProcess;
using MultiLang;
using Template;
using TwainDotNet;
using TwainDotNet.WinForms;
using Vintasoft.Imaging.Annotation;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        // ***********************************************************************************
        //
        //  Methods
        //
        // ***********************************************************************************

        #region Methods


        /// <summary>
        /// Método para <c>SDKComm</c>.
        /// </summary>
        void SdkCommExecute(Object sender, NorbeNex.DMConfigBase.eXRaySensor XRaySensor)
        {
            // The button caption is the toggle state. In automatic mode the start branch runs when
            // the button already reads the localized "Cancelar"; in manual mode it runs when it
            // reads "Conectar". Any other caption and mode pairing falls to the stop branch. Each
            // test is against the localized string, so changing a caption text or its ml_string id
            // here must also be done wherever the caption is set.
            if (((sender as ucTitleButton).Texto == ml.ml_string(7, "Cancelar") && rdbAutomatico.Checked) || ((sender as ucTitleButton).Texto == ml.ml_string(162, "Conectar") && rdbManual.Checked))
            {
                // The TWAIN source picker stays locked while a sensor is running and is unlocked
                // again in the stop branch.
                btnTwainSelect.Enabled = false;

                // Only manual capture relabels the viewer's current location and repaints it, so
                // the viewer shows which mode is active.
                if (rdbAutomatico.Checked == false)
                {
                    pcvView.strLocalizacaoAtual = ml.ml_string(180, "Captura Manual");
                    pcvView.Refresh();
                }

                (sender as ucTitleButton).Texto = ml.ml_string(7, "Cancelar");
                // A new ResourceManager over this assembly's resources is built on every toggle,
                // just to fetch the button image for the new state.
                System.Resources.ResourceManager mRM = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                (sender as ucTitleButton).ButtonImage = (Image)mRM.GetObject("cancelar1");

                // Set before the device starts, so cmnuImageMenu_Opening already treats the
                // session as live and disables delete, classify and location on the tiles.
                this.TwainRunning = true;

                // Configuration, environment, view, edit, area and sequence controls are all
                // locked so the settings can't change mid-capture. The stop branch unlocks every
                // one of them.
                grbConfig.Enabled = false;
                grbAmbiente.Enabled = false;
                btnVisualizacao.Enabled = false;
                btnImageEdit.Enabled = false;
                cmbArea.Enabled = false;
                cmbSequencia.Enabled = false;

                // Picks the device control for the configured sensor. A sensor value with no case
                // still gets the locked UI and the Cancelar caption, but no device is started.
                switch (XRaySensor)
                {
                    // Each sensor's settings are copied from the shared clsGeneral.dmConfig before
                    // Start is called. Language comes from the application section, while the
                    // emitter, integration time, gain, maximum image size and show-original flag
                    // come from the capture section shared by all sensors.
                    case DMConfigBase.eXRaySensor.Hama: // Hama Sensor
                        XrayHama.Gamma = clsGeneral.dmConfig.dmHamaComm.Gamma;
                        XrayHama.Brightness = clsGeneral.dmConfig.dmHamaComm.Brightness;
                        XrayHama.Contrast = clsGeneral.dmConfig.dmHamaComm.Contrast;
                        XrayHama.Correction = clsGeneral.dmConfig.dmHamaComm.Correction;
                        XrayHama.Simulator = clsGeneral.dmConfig.dmHamaComm.Simulator;
                        XrayHama.Interval = clsGeneral.dmConfig.dmHamaComm.Interval;
                        XrayHama.Language = clsGeneral.dmConfig.dmApplication.Language;
                        XrayHama.XRayEmissor = clsGeneral.dmConfig.dmCaptura.XRayEmissor;
                        XrayHama.IntegrationTime = clsGeneral.dmConfig.dmCaptura.IntegrationTime;
                        XrayHama.Gain = clsGeneral.dmConfig.dmCaptura.Gain;
                        XrayHama.HamaComm = clsGeneral.dmConfig.dmHamaComm;
                        XrayHama.ImgMaxSize = clsGeneral.dmConfig.dmCaptura.ImgMaxSize;
                        XrayHama.ShowOriginal = clsGeneral.dmConfig.dmCaptura.ShowOriginal;
                        XrayHama.StartThreshold = clsGeneral.dmConfig.dmHamaComm.StartThreshold;
                        XrayHama.EndThreshold = clsGeneral.dmConfig.dmHamaComm.EndThreshold;
                        // Start is called with an empty string after every property is set, and
                        // the control is enabled only after Start. The Evolution and Fit cases use
                        // the same order.
                        XrayHama.Start("");
                        XrayHama.Enabled = true;
                        break;

                    // Evolution takes a single Threshold where Hama takes a start and an end
                    // threshold, and it also takes the Bining setting, which the other sensors
                    // don't.
                    case DMConfigBase.eXRaySensor.Evolution:
                        XrayEvo.TimeOut = clsGeneral.dmConfig.dmEvoComm.TimeOut;
                        XrayEvo.PrintDate = clsGeneral.dmConfig.dmEvoComm.PrintDate;
                        XrayEvo.PrintLogo = clsGeneral.dmConfig.dmEvoComm.PrintLogo;
                        XrayEvo.Gamma = clsGeneral.dmConfig.dmEvoComm.Gamma;
                        XrayEvo.Brightness = clsGeneral.dmConfig.dmEvoComm.Brightness;
                        XrayEvo.Contrast = clsGeneral.dmConfig.dmEvoComm.Contrast;
                        XrayEvo.Correction = clsGeneral.dmConfig.dmEvoComm.Correction;
                        XrayEvo.Bining = clsGeneral.dmConfig.dmEvoComm.Bining;
                        XrayEvo.Simulator = clsGeneral.dmConfig.dmEvoComm.Simulator;
                        XrayEvo.Interval = clsGeneral.dmConfig.dmEvoComm.Interval;
                        XrayEvo.Language = clsGeneral.dmConfig.dmApplication.Language;
                        XrayEvo.XRayEmissor = clsGeneral.dmConfig.dmCaptura.XRayEmissor;
                        XrayEvo.IntegrationTime = clsGeneral.dmConfig.dmCaptura.IntegrationTime;
                        XrayEvo.Gain = clsGeneral.dmConfig.dmCaptura.Gain;
                        XrayEvo.EvoComm = clsGeneral.dmConfig.dmEvoComm;
                        XrayEvo.ImgMaxSize = clsGeneral.dmConfig.dmCaptura.ImgMaxSize;
                        XrayEvo.ShowOriginal = clsGeneral.dmConfig.dmCaptura.ShowOriginal;
                        XrayEvo.Threshold = clsGeneral.dmConfig.dmEvoComm.Threshold;
                        XrayEvo.Start("");
                        XrayEvo.Enabled = true;
                        break;

                    // Fit and iRay fall through to the same XrayFit control and read the same
                    // dmFitComm settings, so they can't be configured separately here.
                    case DMConfigBase.eXRaySensor.Fit: // Fit Sensor
                    case DMConfigBase.eXRaySensor.iRay: // iRay Sensor
                        XrayFit.TimeOut = clsGeneral.dmConfig.dmFitComm.TimeOut;
                        XrayFit.PrintDate = clsGeneral.dmConfig.dmFitComm.PrintDate;
                        XrayFit.PrintLogo = clsGeneral.dmConfig.dmFitComm.PrintLogo;
                        XrayFit.Gamma = clsGeneral.dmConfig.dmFitComm.Gamma;
                        XrayFit.Brightness = clsGeneral.dmConfig.dmFitComm.Brightness;
                        XrayFit.Contrast = clsGeneral.dmConfig.dmFitComm.Contrast;
                        XrayFit.Correction = clsGeneral.dmConfig.dmFitComm.Correction;
                        XrayFit.Simulator = clsGeneral.dmConfig.dmFitComm.Simulator;
                        XrayFit.Interval = clsGeneral.dmConfig.dmFitComm.Interval;
                        XrayFit.Language = clsGeneral.dmConfig.dmApplication.Language;
                        XrayFit.XRayEmissor = clsGeneral.dmConfig.dmCaptura.XRayEmissor;
                        XrayFit.IntegrationTime = clsGeneral.dmConfig.dmCaptura.IntegrationTime;
                        XrayFit.Gain = clsGeneral.dmConfig.dmCaptura.Gain;
                        XrayFit.FitComm = clsGeneral.dmConfig.dmFitComm;
                        XrayFit.ImgMaxSize = clsGeneral.dmConfig.dmCaptura.ImgMaxSize;
                        XrayFit.ShowOriginal = clsGeneral.dmConfig.dmCaptura.ShowOriginal;
                        XrayFit.Threshold = clsGeneral.dmConfig.dmFitComm.Threshold;
                        XrayFit.Start("");
                        XrayFit.Enabled = true;
                        break;
                }
            }
            else
            {
                // The stop branch undoes the start branch: it unlocks the controls, hides the
                // secondary preview and restores the idle caption.
                btnTwainSelect.Enabled = true;
                btnImageEdit.Enabled = true;

                // The idle caption depends on the mode: "Iniciar" for automatic and "Conectar" for
                // manual. If neither radio button is checked the caption keeps its current text,
                // while the image is still reset below.
                if (rdbAutomatico.Checked)
                {
                    (sender as ucTitleButton).Texto = ml.ml_string(163, "Iniciar");
                }
                else if (rdbManual.Checked)
                {
                    (sender as ucTitleButton).Texto = ml.ml_string(162, "Conectar");
                }
                System.Resources.ResourceManager mRM = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                (sender as ucTitleButton).ButtonImage = (Image)mRM.GetObject("conectar_iniciar");


                // Clearing TwainRunning lets the context menu offer delete, classify and location
                // on selected tiles again.
                this.TwainRunning = false;
                grbConfig.Enabled = true;
                grbAmbiente.Enabled = true;
                btnVisualizacao.Enabled = true;
                btnTwainSelect.Enabled = true;
                ImgPreview2.Visible = false;
                cmbArea.Enabled = true;
                cmbSequencia.Enabled = true;

                // Every device is stopped and then disconnected, with Disconnect(false). The
                // sender goes to Stop as its event source. A sensor value with no case only
                // unlocks the UI.
                switch (XRaySensor)
                {
                    case DMConfigBase.eXRaySensor.Evolution:
                        XrayEvo.Stop(sender, null);
                        XrayEvo.Disconnect(false);
                        break;

                    case DMConfigBase.eXRaySensor.Fit: // Fit Sensor
                    case DMConfigBase.eXRaySensor.iRay: // iRay Sensor
                        XrayFit.Stop(sender, null);
                        XrayFit.Disconnect(false);
                        break;

                    case DMConfigBase.eXRaySensor.Hama: // Hama Sensor
                        XrayHama.Stop(sender, null);
                        XrayHama.Disconnect(false);
                        break;
                }
            }
        }

        /// <summary>
        /// Método para <c>EvoComm</c>.
        /// </summary>
        void EvoCommExecute(Object sender)
        {
            // Works like SdkCommExecute, with the same caption and mode toggle and the same
            // control locking, but drives only the Evolution control.
            if (((sender as ucTitleButton).Texto == ml.ml_string(7, "Cancelar") && rdbAutomatico.Checked) || ((sender as ucTitleButton).Texto == ml.ml_string(162, "Conectar") && rdbManual.Checked))
            {
                btnTwainSelect.Enabled = false;

                if (rdbAutomatico.Checked == false)
                {
                    pcvView.strLocalizacaoAtual = ml.ml_string(180, "Captura Manual");
                    pcvView.Refresh();
                }

                (sender as ucTitleButton).Texto = ml.ml_string(7, "Cancelar");
                System.Resources.ResourceManager mRM = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                (sender as ucTitleButton).ButtonImage = (Image)mRM.GetObject("cancelar1");
                this.TwainRunning = true;

                grbConfig.Enabled = false;
                grbAmbiente.Enabled = false;
                btnVisualizacao.Enabled = false;
                btnImageEdit.Enabled = false;
                cmbArea.Enabled = false;
                cmbSequencia.Enabled = false;

                // Unlike the Evolution case in SdkCommExecute, no settings are copied from
                // dmEvoComm first, so XrayEvo starts with whatever properties it already holds.
                XrayEvo.Start("");
                XrayEvo.Enabled = true;
            }
            else
            {
                // Restores the idle UI in the same way as the stop branch of SdkCommExecute.
                btnTwainSelect.Enabled = true;
                btnImageEdit.Enabled = true;

                if (rdbAutomatico.Checked)
                {
                    (sender as ucTitleButton).Texto = ml.ml_string(163, "Iniciar");
                }
                else if (rdbManual.Checked)
                {
                    (sender as ucTitleButton).Texto = ml.ml_string(162, "Conectar");
                }
                System.Resources.ResourceManager mRM = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                (sender as ucTitleButton).ButtonImage = (Image)mRM.GetObject("conectar_iniciar");

                this.TwainRunning = false;
                grbConfig.Enabled = true;
                grbAmbiente.Enabled = true;
                btnVisualizacao.Enabled = true;
                btnTwainSelect.Enabled = true;

                ImgPreview2.Visible = false;
                cmbArea.Enabled = true;
                cmbSequencia.Enabled = true;

                // Stop comes before Disconnect(false), the same order the other sensors use.
                XrayEvo.Stop(sender, null);
                XrayEvo.Disconnect(false);
            }
        }

        /// <summary>
        /// Inicia a escolha do <c>TWAIN</c> (Device fonte da imagem).
        /// </summary>
        /// <param name="owner">Janela que irá ser aberta.</param>
        void TwainExecute(Form owner)
        {
            // One Twain instance is created per call and hooked to this form's window messages.
            // Its two handlers below are the only path by which a scanned image reaches the
            // picture list and the form is re-enabled.
            try
            {
                // ../ Instanciando Twain 
                Twain mTwain = new Twain(new WinFormsWindowMessageHook(this));

                // ../ Eventos do Twain
                mTwain.TransferImage += new EventHandler<TransferImageEventArgs>((sender, args) =>
                {
                    // A transfer without an image is ignored. When the library supplies a BitmapEx
                    // it is passed on directly; otherwise the plain Image goes through a temporary
                    // file.
                    if (args.Image != null)
                    {
                        if (args.BitmapEx != null)
                            twain_CaptureDone(args.BitmapEx);

                        else
                        {
                            // The image is written to TwainTmp.jpg in the temp folder and read
                            // back as a BitmapEx, because twain_CaptureDone only accepts BitmapEx.
                            // Each transfer overwrites the same file.
                            args.Image.Save(Path.GetTempPath() + "\\TwainTmp.jpg");
                            twain_CaptureDone(new BitmapEx(Path.GetTempPath() + "\\TwainTmp.jpg"));
                        }
                    }
                });

                // Re-enables the form at the end of scanning, undoing the modal lock set below. It
                // is set on every scan, even when the form was never disabled.
                mTwain.ScanningComplete += new EventHandler<ScanningCompleteEventArgs>((sender, args) =>
                {
                    this.Enabled = true;
                });

                // ../ Propriedades do Twain
                ScanSettings mScanSettings = new ScanSettings();
                // Both the scanner's own dialog and its progress indicator are shown.
                mScanSettings.ShowTwainUI = true;
                mScanSettings.ShowProgressIndicatorUI = true;

                // ../ Está marcado como modal
                if (clsGeneral.dmConfig.dmTwain.TwainModal == true)
                {
                    // In modal mode the whole form is disabled until ScanningComplete fires, or
                    // until the catch below re-enables it if starting fails.
                    this.Enabled = false;
                }

                // ../ Inicia Twain e UI
                mTwain.StartScanning(mScanSettings, clsGeneral.dmConfig.dmTwain.TwainKeepOpen);
            }
            catch (Exception e)
            {
                // Re-enables the form first, so a failed start never leaves a modal-disabled form
                // locked, then shows the localized error prefix with the exception message.
                this.Enabled = true;

                // ../ Mensagem de Erro
                MessageBox.Show(ml.ml_string(245, "Error: ") + e.Message);
            }

        }

        /// <summary>
        /// Método para preparar a captura quando o botão estiver pressionado em modo <c>Automático</c>. 
        /// </summary>
        void PrepareCaptureAuto(Object sender, EventArgs e, bool isCamera)
        {
            // ../ Atualiza o viewCtrl
            ShowPreview(true);

            // The button caption decides the action. "Iniciar" begins an automatic capture. Any
            // other caption, whether Cancelar or one set elsewhere, takes the ending path below.
            // ShowPreview(true) runs in both cases.
            if ((sender as ucTitleButton).Texto == ml.ml_string(163, "Iniciar"))
            {
                lblVideoInfo.Visible = true;
                lblVideoInfo.Text = "";
                // Removing before adding keeps exactly one pictureBox1_Paint2 subscription, even
                // if the start path runs again before the end path removes it, because C# delegate
                // removal matches on method and target.
                pcvView.pcbView.Paint -= new PaintEventHandler(pictureBox1_Paint2);
                pcvView.pcbView.Paint += new PaintEventHandler(pictureBox1_Paint2);

                // The date pickers' handlers stay detached for the whole capture. The
                // end-of-sequence and cancel paths below reattach them.
                dtpDtIni.ValueChanged -= new EventHandler(dtpDtIni_Fim_ValueChanged);
                dtpDtFim.ValueChanged -= new EventHandler(dtpDtIni_Fim_ValueChanged);

                {
                    // CheckCache decides how to start. csContinue (the first run) loads the mode,
                    // updates the cache and hides the connect button. csNormal only loads the
                    // mode. Any other status returns here without loading a mode and without
                    // re-enabling btnVisualizacao.
                    cacheStatus status = CheckCache(sender);

                    //      ../  Primeira vez
                    if ((status) == cacheStatus.csContinue)
                    {
                        // CacheUpdate runs only after LoadMode, so the cache is updated for the
                        // mode just loaded.
                        LoadMode(sender, e, isCamera);
                        CacheUpdate();
                        btnConnect.Visible = false;
                        return;
                    }
                        //      ../  Segunda vez e subsequentes
                    else if ((status) == cacheStatus.csNormal)
                    {
                        // Later runs skip CacheUpdate and leave btnConnect as it is.
                        LoadMode(sender, e, isCamera);
                        return;
                    }
                }
            }

            else  ///Aperto do Botão Cancelar
            {
                // ../ Esconde as letras do frame bitmap (forma de video)
                lblVideoInfo.Visible = false;
                // The cancel and end paths start the same way: the video info label is hidden and
                // cleared, and the camera player is hidden when isCamera is true.
                lblVideoInfo.Text = "";

                // ../ Esconde o camera view caso a opção isCamera esteja True
                if (isCamera)
                {
                    videoSourcePlayer.Visible = false;
                }


                // A caption other than "Cancelar" means the capture ended on its own, and this
                // path may open the sequence's layout. The Cancelar path below only reloads the
                // mode and resets the buttons.
                if ((sender as ucTitleButton).Texto != ml.ml_string(7, "Cancelar"))
                {
                    pcvView.pcbView.Paint -= new PaintEventHandler(pictureBox1_Paint2);

                    dtpDtIni.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);
                    dtpDtFim.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);

                    // ../ Chama o método Disconnect caso a opção isCamera esteja True
                    if (isCamera == true)
                    {

                        // Only camera captures are disconnected here. Other sources keep running
                        // until their own stop.
                        Disconnect();
                    }

                    // The current sequence row must be a DataRowView with a Layout_ID column. The
                    // && short-circuits, so the int cast runs only when the value isn't DBNull,
                    // and a value of 0 counts as "no layout".
                    if ((bsSequencia.Current as DataRowView)["Layout_ID"] != DBNull.Value && (int)(bsSequencia.Current as DataRowView)["Layout_ID"] != 0)
                    {

                        // If no item in cmbLayout has this ID, the combo's SelectedValue reads
                        // back null. In that case the layout prompt is skipped and only the mode
                        // is reloaded.
                        cmbLayout.SelectedValue = (int)(bsSequencia.Current as DataRowView)["Layout_ID"];

                        if (cmbLayout.SelectedValue != null)
                        {

                            // Every branch under this check calls LoadMode exactly once, whether
                            // the user opens the layout or not.
                            DialogResult rs = MessageBox.Show("Deseja abrir a tela de Layout", "Layout", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                            if (rs == DialogResult.Yes)
                            {
                                // SetAfterAutomatico is taken before LoadMode runs, and its list
                                // goes to LayoutMount after the template screen has been opened.
                                // Moving this call after LoadMode would change what the layout is
                                // built from.
                                List<Object> SetAfterAuto = SetAfterAutomatico();

                                LoadMode(sender, e, isCamera);
                                (sender as ucTitleButton).Texto = ml.ml_string(163, "Iniciar");

                                System.Resources.ResourceManager mRM = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                                (sender as ucTitleButton).ButtonImage = (Image)mRM.GetObject("conectar_iniciar");

                                // The wait cursor covers opening the layout template and mounting
                                // the captured items into it. It is reset to the default only
                                // after LayoutMount returns.
                                this.Cursor = Cursors.WaitCursor;
                                btnLayoutTemplate_Click(sender, e);

                                LayoutMount(SetAfterAuto, true);

                                this.Cursor = Cursors.Default;

                                // Once the layout is mounted the viewer is allowed to save, and
                                // the capture panel is hidden so the layout takes its place.
                                Viewer.CanSave = true;

                                pnlCaptura.Visible = false;
                            }
                            else
                            {
                                LoadMode(sender, e, isCamera);
                            }
                        }
                        else
                        {
                            LoadMode(sender, e, isCamera);
                        }
                    }
                    else
                    {
                        LoadMode(sender, e, isCamera);
                    }

                    // ../ Muda o status
                    TwainRunning = false;

                    // Both the end path and the cancel path clear the frozen frame and reset
                    // cameraButton to 0, so the next capture starts with no frozen image or
                    // pending button state.
                    pcbFreeze.Visible = false;
                    pcbFreeze.BackgroundImage = null;

                    cameraButton = 0;
                }

                else
                {
                    // On cancel the date picker handlers are reattached.
                    pcvView.pcbView.Paint -= new PaintEventHandler(pictureBox1_Paint2);

                    dtpDtIni.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);
                    dtpDtFim.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);

                    // ../ Atualiza o LoadMode()
                    LoadMode(sender, e, isCamera);

                    // ../ Muda o status
                    TwainRunning = false;

                    // Only the Cancelar path calls setButtonsState(false). The end path leaves the
                    // button states as they are.
                    setButtonsState(false);

                    pcbFreeze.Visible = false;
                    pcbFreeze.BackgroundImage = null;

                    cameraButton = 0;
                }

                // ../ Habilita o Button.
                btnVisualizacao.Enabled = true;
            }

        }

        /// <summary>
        /// Método para capturar a imagem vinda da captura pelo <c>TWAIN</c>.
        /// </summary>
        void twain_CaptureDone(BitmapEx imagem)
        {
            // The image is written twice, once to the memory stream m and once to the temp folder,
            // first as TIFF. If either TIFF save throws, both are redone as JPEG. If JPEG fails
            // too, a localized exception is thrown and nothing is added to the list.
            MemoryStream m = new MemoryStream();
            try
            {
                imagem.Save(m, ".tif");
                imagem.Save(Path.GetTempPath() + "\\TwainTmp.tif");
            }
            catch
            {
                try
                {
                    imagem.Save(m, ".jpg");
                    imagem.Save(Path.GetTempPath() + "\\TwainTmp.jpg");
                }
                catch
                {
                    throw new Exception(ml.ml_string(246, "Erro ao receber imagem"));
                }
            }

            // m is closed and replaced with a new, empty stream before the picture is added.
            m.Close();

            // ../ Cria o MemoryStream novamente
            m = new MemoryStream();
            try
            {
                // An access_control of -1 blocks adding the scanned picture. The same value
                // disables every action in the image context menu.
                if (DataBase.DataBase.access_control != -1)
                {
                    addPictureTwainFlow(imagem, null);
                }
            }
            catch
            {
                using (Image img = Image.FromStream(m))
                {
                    if (DataBase.DataBase.access_control != -1)
                    {
                        addPictureTwainFlow(img, null);
                    }
                }
            }

            // In manual mode the last tile in flwPictures must be a ucPhoto, or the cast yields
            // null and the call throws. Setting isSelected to false and then true makes the final
            // assignment a real change, even when the tile was already selected.
            if (rdbManual.Checked)
            {
                (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = false;
                (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = true;
            }
        }

        /// <summary>
        /// A left press starts timerHoldBtn so that holding the button can be timed. DoEvents
        /// processes pending messages before the handler returns.
        /// </summary>
        private void btnCapture_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click captures at once through btnCapture_Click, but only when the selected
            // camera's name contains "sopro", matched case-insensitively through ToLower.
            if (e.Button == MouseButtons.Left)
            {
                timerHoldBtn.Enabled = true;
                timerHoldBtn.Start();
                Application.DoEvents();
            }
            else if (e.Button == MouseButtons.Right && cmbCamera.SelectedItem != null && cmbCamera.SelectedItem.ToString().ToLower().IndexOf("sopro") >= 0)//Atalho com botão direito
            {
                btnCapture_Click(sender, e);
                Application.DoEvents();

            }
        }

        /// <summary>
        /// On left release, bPressed and cameraButton are reset only if the hold timer was already
        /// disabled before this release. The timer is then stopped in every case, which also clears
        /// Enabled.
        /// </summary>
        private void btnCapture_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (timerHoldBtn.Enabled == false)
                {
                    // ../ Seta false a variável
                    bPressed = false;

                    // ../ Zera o valor da variável cameraButton
                    cameraButton = 0;
                }

                timerHoldBtn.Stop();
            }
        }

        /// <summary>
        /// Método para carregar o modo.
        /// </summary>
        private void btnLoadMode_Click(object sender, EventArgs e)
        {
            // Passes btnLoadMode itself as sender, with isCamera true, so PrepareCaptureAuto reads
            // that button's caption.
            PrepareCaptureAuto(btnLoadMode, e, true);
        }
        private void rdbDiagnostico_CheckedChanged(object sender, EventArgs e)
        {
            // Diagnostic mode hides the capture-type group and shows the area and sequence combos.
            // Clearing the option reverses this.
            grbTipoCaptura.Visible = !rdbDiagnostico.Checked;

            cmbArea.Visible = rdbDiagnostico.Checked;
            cmbSequencia.Visible = rdbDiagnostico.Checked;
        }


        /// <summary>
        /// Método que chama a captura em formato de video.
        /// </summary>
        void btnVideoForm_Click(Object sender, EventArgs e)
        {
            // Switches the diagnostic mode off, passing false to ModoDiagnostico.
            ModoDiagnostico(false);
        }

        /// <summary>
        /// The panel is repainted while scrolling. The string indexer of ControlCollection returns
        /// null when no control has the key "foto"+iFoto, so the check avoids calling Refresh on
        /// null.
        /// </summary>
        private void flwPictures_Scroll(object sender, ScrollEventArgs e)
        {
            flwPictures.Refresh();
            if (flwPictures.Controls["foto" + iFoto] != null)
            {
                flwPictures.Controls["foto" + iFoto].Refresh();
            }
        }

        /// <summary>
        /// Sets the enabled state of the menu items each time the menu lays out. Later checks
        /// override earlier ones, so access_control and the LI_2_0 version win over the selection
        /// state.
        /// </summary>
        private void cmnuImageMenu_Layout(object sender, LayoutEventArgs e)
        {
            // Delete, classify and location are enabled only for a selected ucPhoto. A video
            // source then also disables classify and location and relabels delete as "Apagar
            // Video".
            if ((sender as ContextMenuStrip).SourceControl is ucPhoto)
            {
                if ((((sender as ContextMenuStrip).SourceControl) as ucPhoto).isSelected == false)
                {
                    mnuApaga.Enabled = false;
                    mnuClassificar.Enabled = false;
                    mnuLocalizacao.Enabled = false;
                }
                else
                {
                    mnuApaga.Enabled = true;
                    mnuClassificar.Enabled = true;
                    mnuLocalizacao.Enabled = true;
                }

                if ((sender as ContextMenuStrip).SourceControl is ucVideo)
                {
                    mnuClassificar.Enabled = false;
                    mnuLocalizacao.Enabled = false;
                    mnuApaga.Text = ml.ml_string(247, "Apagar Video");
                }
                else
                    mnuApaga.Text = ml.ml_string(30, "Apagar Imagem");

            }

            // This check sits outside the ucPhoto test, so an access_control of -1 disables the
            // three items whatever control opened the menu.
            if (DataBase.DataBase.access_control == -1)
            {
                mnuClassificar.Enabled = false;
                mnuLocalizacao.Enabled = false;
                mnuApaga.Enabled = false;

            }

            // In the LI_2_0 version deletion is disabled, along with the leaf items, which sit
            // three levels down under location and two levels down under classify. Because foreach
            // casts each item, every entry at these levels must be a ToolStripMenuItem. Nothing in
            // these handlers re-enables the leaf items.
            if (clsGeneral.App_NewVersion == NorbeNex.General.eVersion.LI_2_0)
            {
                mnuApaga.Enabled = false;

                foreach (ToolStripMenuItem iFerr in mnuLocalizacao.DropDownItems)
                {
                    foreach (ToolStripMenuItem iTool in iFerr.DropDownItems)
                    {
                        foreach (ToolStripMenuItem iSubTool in iTool.DropDownItems)
                        {
                            iSubTool.Enabled = false;
                        }
                    }
                }

                foreach (ToolStripMenuItem iFerr in mnuClassificar.DropDownItems)
                {
                    foreach (ToolStripMenuItem iSubTool in iFerr.DropDownItems)
                    {
                        iSubTool.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// When the menu closes, the label panel on the source photo tile is hidden.
        /// </summary>
        private void cmnuImageMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if ((sender as ContextMenuStrip).SourceControl is ucPhoto)
            {
                ((((sender as ContextMenuStrip).SourceControl) as ucPhoto).pnlLabel).Visible = false;
            }
        }

        /// <summary>
        /// Applies the same selection rules as cmnuImageMenu_Layout when the menu opens, plus a
        /// live-capture rule. Here the LI_2_0 restriction applies only when the source is a
        /// ucPhoto.
        /// </summary>
        private void cmnuImageMenu_Opening(object sender, CancelEventArgs e)
        {
            //Controle de Segurança: se a imagem estiver selecionada ou não. 
            if ((sender as ContextMenuStrip).SourceControl is ucPhoto)
            {
                if ((((sender as ContextMenuStrip).SourceControl) as ucPhoto).isSelected == false)
                {
                    mnuApaga.Enabled = false;
                    mnuClassificar.Enabled = false;
                    mnuLocalizacao.Enabled = false;
                }
                else
                {
                    mnuApaga.Enabled = true;
                    mnuClassificar.Enabled = true;
                    mnuLocalizacao.Enabled = true;

                    // ../ Caso seja live
                    if (videoSourcePlayer.IsRunning || TwainRunning)
                    {
                        // While the camera player is running or TwainRunning is set, a selected
                        // tile still can't be deleted, classified or located, so the strip is not
                        // changed under a live capture.
                        mnuApaga.Enabled = false;
                        mnuClassificar.Enabled = false;
                        mnuLocalizacao.Enabled = false;
                    }
                    else
                    {
                        mnuApaga.Enabled = true;
                        mnuClassificar.Enabled = true;
                        mnuLocalizacao.Enabled = true;
                    }
                }

                if ((sender as ContextMenuStrip).SourceControl is ucVideo)
                {
                    mnuClassificar.Enabled = false;
                    mnuLocalizacao.Enabled = false;
                    mnuApaga.Text = ml.ml_string(247, "Apagar Video");
                }
                else
                    mnuApaga.Text = ml.ml_string(30, "Apagar Imagem");

                if (clsGeneral.App_NewVersion == NorbeNex.General.eVersion.LI_2_0)
                {
                    mnuApaga.Enabled = false;

                    foreach (ToolStripMenuItem iFerr in mnuLocalizacao.DropDownItems)
                    {
                        foreach (ToolStripMenuItem iTool in iFerr.DropDownItems)
                        {
                            foreach (ToolStripMenuItem iSubTool in iTool.DropDownItems)
                            {
                                iSubTool.Enabled = false;
                            }
                        }
                    }

                    foreach (ToolStripMenuItem iFerr in mnuClassificar.DropDownItems)
                    {
                        foreach (ToolStripMenuItem iSubTool in iFerr.DropDownItems)
                        {
                            iSubTool.Enabled = false;
                        }
                    }
                }
            }

            // access_control of -1 is checked last, so it disables the three items whatever the
            // earlier checks decided.
            if (DataBase.DataBase.access_control == -1)
            {
                mnuClassificar.Enabled = false;
                mnuLocalizacao.Enabled = false;
                mnuApaga.Enabled = false;
            }
        }


        /// <summary>
        /// The menu item's Owner must be a ContextMenuStrip. A ucVideo source shows its video's
        /// Info, and any other source is treated as a ucPhoto and shows its imagemBD.Info.
        /// </summary>
        private void informacaoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string strInfo = "";
            if ((((sender as ToolStripMenuItem).Owner) as ContextMenuStrip).SourceControl != null)
            {
                if (((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl is ucVideo)
                {
                    strInfo = ((((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl) as ucVideo).video.Info;
                }
                else
                {
                    strInfo = ((((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl) as ucPhoto).imagemBD.Info;
                }

                // A null or empty Info shows no dialog at all.
                if (strInfo != null && strInfo.Length > 0)
                {
                    MessageBox.Show(strInfo, ml.ml_string(248, "Informações de Captura"));
                }
            }
        }

        private void mnuApaga_Click(object sender, EventArgs e)
        {
            // The whole deletion runs inside a catch that swallows every exception, so a failure
            // at any step ends the click with no message.
            try
            {
                // A video tile is deleted after one confirmation. Its record is deleted first,
                // then the tile is removed, then the remaining tiles are renumbered and
                // PosicionaImagem receives the new count.
                if (((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl is ucVideo)
                {
                    if (MessageBox.Show(ml.ml_string(249, "Apagar video?"), "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        (((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as ucVideo).video.Deletar();
                        flwPictures.Controls.Remove(((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl);
                        refreshFotoID();
                        this.PosicionaImagem(flwPictures.Controls.Count);
                    }
                }
                else
                {
                    if (MessageBox.Show(ml.ml_string(250, "Apagar Imagem?"), "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Starts as true, so an image that no template uses is deleted after the
                        // first confirmation alone. When SelecionarImagem finds the image ID under
                        // the current patient, a second confirmation decides.
                        bool imagemEmTemplateStatus = true;

                        //      ../ Verifica se a imagem está em um template
                        if (new DataBase.Template_Item().SelecionarImagem((((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as ucPhoto).imagemBD.ID_Imagem, clsGeneral.id_paciente).Count > 0)
                        {
                            if (MessageBox.Show((ml.ml_string(251, "Essa imagem está sendo usada por algum template,") + "\r\n" + ml.ml_string(253, "Deseja realmente apagá-la?")), ml.ml_string(270, "Imagens em templates"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                imagemEmTemplateStatus = true;
                            }
                            else
                            {
                                // Declining the template warning leaves both the record and the
                                // tile untouched.
                                imagemEmTemplateStatus = false;
                            }
                        }


                        if (imagemEmTemplateStatus)
                        {
                            // A return value above 0 from Deletar is treated as success. Zero or
                            // less shows the localized error and keeps the tile.
                            if ((((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as ucPhoto).imagemBD.Deletar() > 0)
                            {
                                // During a running automatic camera capture the tile is kept, and
                                // only its picture is cleared and its background reset. The
                                // strip's count and names are left unchanged. Otherwise the tile
                                // is removed and the rest renumbered.
                                if (videoSourcePlayer.IsRunning && rdbAutomatico.Checked)
                                {
                                    (((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as ucPhoto).pcbImagem.Image = null;
                                    (((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as ucPhoto).pcbImagem.BackColor = System.Drawing.SystemColors.Control;
                                }
                                else
                                {
                                    // refreshFotoID must run before PosicionaImagem, so names and
                                    // tags are contiguous again when the new count is used.
                                    flwPictures.Controls.Remove(((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl);
                                    refreshFotoID();
                                    this.PosicionaImagem(flwPictures.Controls.Count);
                                }
                            }
                            else
                            {
                                MessageBox.Show(ml.ml_string(252, "Erro ao apagar Imagem."));
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renomeia e renumera os controles da lista de imagens.
        /// </summary>
        private void refreshFotoID()
        {
            // Numbers the tiles from 0 in panel order with one shared counter, so photos and
            // videos share the sequence. For example, photo, video, photo become foto0, video1 and
            // foto2, with Tags 0, 1 and 2.
            iFoto = 0;
            foreach (Control ctrl in flwPictures.Controls)
            {
                if (ctrl is ucVideo)
                {
                    ctrl.Name = "video" + iFoto;
                }
                else
                {
                    ctrl.Name = "foto" + iFoto;
                }

                // The Tag receives the index before the post-increment, so after the loop iFoto
                // equals the number of controls (3 in the example above), or 0 for an empty panel.
                ctrl.Tag = iFoto++;
            }
        }

        #endregion
    }
}
