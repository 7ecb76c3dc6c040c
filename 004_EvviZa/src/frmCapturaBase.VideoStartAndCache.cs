/*
 * Drives the capture screen's live video, its per-sequence photo slots and its resume cache.
 * StartVideo toggles a capture: connecting calls PrepareCapture, sizes the player and starts the
 * device with the frame handler attached, while disconnecting detaches and closes the source and
 * shows the newest slot's image in the preview. LoadTeeth rebuilds the slot strip from the current
 * sequence, pairing slots with Seq_Controle and Localizacao rows, or sets a fixed tooth chart when
 * no area is loaded. CheckCache reads an XML-backed DataSet to find an interrupted capture for the
 * patient and offers to resume or delete it, and CacheUpdate copies cached images back into
 * matching slots. The remaining handlers switch the panel into camera mode and between manual and
 * automatic modes, loading the lookup tables only once.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DataBase;
using Vintasoft.Imaging;
using System.Drawing;
using AForge.Controls;
using System.IO;
using NorbeNex;
using System.Reflection;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        #region "Funçoes Video"
        /// <summary>
        /// Works as a toggle keyed on the connect button's current text: when it matches localized
        /// string 203 the capture starts, otherwise the video stops. Nothing happens when
        /// videoDevice is null, and any exception ends in a message box instead of propagating to
        /// the caller.
        /// </summary>
        protected void StartVideo(object sender)
        {
            // The info panel is laid out and shown before the device is touched, 10 px narrower
            // than the split panel's left side.
            pnlVideoInfo.Width = this.splitContainer2.Panel1.Width - 10;
            pnlVideoInfo.Left = 1;
            pnlVideoInfo.Top = 1;
            pnlVideoInfo.Visible = true;
            try
            {
                if (videoDevice != null)
                {
                    if (btnConnect.Texto.ToLower() == MultiLang.ml.ml_string(203, "conectar"))
                        {
                            // With bCamera true this also runs InitDevices and locks the camera
                            // combo and related buttons before the player is sized.
                            PrepareCapture(sender, null, true);
                            // Deixar a imagem da tela do video mais harmonoiza
                            if (videoSourcePlayer.Height > videoSourcePlayer.Parent.Height || videoSourcePlayer.Width > videoSourcePlayer.Parent.Width - 10)
                            {
                                // Height is scaled by the width ratio while Width still holds its
                                // old value, which keeps the aspect ratio; swapping the two lines
                                // would divide by the new width. Example: 640x480 in a parent 410
                                // wide gives target 400, height 480*400/640 = 300, integer
                                // division truncating.
                                videoSourcePlayer.Height = videoSourcePlayer.Height * (videoSourcePlayer.Parent.Width - 10) / videoSourcePlayer.Width;
                                videoSourcePlayer.Width = videoSourcePlayer.Parent.Width - 10;
                                // Centres the resized player inside its parent on both axes.
                                videoSourcePlayer.Top = (videoSourcePlayer.Parent.Height - videoSourcePlayer.Height) / 2;
                                videoSourcePlayer.Left = (videoSourcePlayer.Parent.Width - videoSourcePlayer.Width) / 2;
                            }
                            videoSourcePlayer.Visible = true;
                            ImgPreview2.Visible = false;
                            // The handler is subscribed before the device and player start, so the
                            // first frames already reach videoSourcePlayer_NewFrame.
                            videoSourcePlayer.NewFrame += new VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame);
                            // The selected camera's display text is stored on the player through
                            // AccessibleName.
                            videoSourcePlayer.AccessibleName = cmbCamera.SelectedItem.ToString();
                            // The device is started, then handed to the player, then the player
                            // itself is started.
                            videoDevice.Start();
                            videoSourcePlayer.VideoSource = videoDevice;
                            videoSourcePlayer.Start();
                            setButtonsState(true);

                        }
                        else
                        {
                            // stop the video device
                            bThreadRunning = false;
                            // A newly built delegate still detaches the handler added on connect,
                            // because delegates to the same method on the same instance compare
                            // equal.
                            videoSourcePlayer.NewFrame -= new VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame);
                            CloseCurrentVideoSource(videoSourcePlayer, false);
                            videoSourcePlayer.Visible = false;
                            cmbCamera.Enabled = true;
                            setButtonsState(false);
                            lblVideoInfo.Visible = false;
                            lblVideoInfo.Text = "";
                            // Only a disconnect raised by btnConnect restores its text and image
                            // and re-enables the environment panel and the general group; other
                            // senders leave those as they are.
                            if ((sender as Control).Name == "btnConnect")
                            {
                                btnConnect.Texto = MultiLang.ml.ml_string(162, "Conectar");
                                pnlAmbiente.Enabled = true;
                                grbGeralDisable(true);
                                // A ResourceManager over the executing assembly's resources
                                // fetches the button bitmap by its resource name.
                                System.Resources.ResourceManager resources = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                                btnConnect.ButtonImage = ((System.Drawing.Bitmap)(resources.GetObject("conectar_iniciar"))); ;
                            }

                            // para tablet
                            if (General.TabletView)
                                StartVideoTablet();
                            // PC
                            else if (flwPictures.Controls.Count > 0)
                            {
                                (flwPictures.Controls[flwPictures.Controls.Count-1] as ucPhoto).isSelected = true;


                                // The preview shows slot iFoto: the photo control named
                                // "foto"+iFoto when present, else the video control "video"+iFoto,
                                // after the last slot has been marked selected.
                                ImgPreview2.SuspendLayout();
                                if (flwPictures.Controls["foto" + iFoto] != null)
                                {
                                    ImgPreview2.Images.ClearAndDisposeItems();
                                    // new Bitmap copies the slot's image, so ClearAndDisposeItems
                                    // on a later update releases only the copy and leaves the
                                    // slot's own image intact.
                                    ImgPreview2.Images.Add(new VintasoftImage(new Bitmap((flwPictures.Controls["foto" + iFoto] as ucPhoto).pcbImagem.Image), false));
                                }
                                else
                                {
                                    ImgPreview2.Images.ClearAndDisposeItems();
                                    // When neither control exists the cast yields null, the access
                                    // throws, and the outer catch shows the error message.
                                    ImgPreview2.Images.Add(new VintasoftImage(new Bitmap((flwPictures.Controls["video" + iFoto] as ucVideo).pcbImagem.Image), false));
                                }
                                ImgPreview2.Invalidate();
                                ImgPreview2.ResumeLayout();
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                // The localized prefix is followed by the exception's message text.
                MessageBox.Show(MultiLang.ml.ml_string(204, "Erro no ambiente de captura ") + ex.Message);
            }
        }

        // (Mono cannot load WPF types: the tablet (WPF) branch of StartVideo stands in its own method so that StartVideo loads.)
        private void StartVideoTablet()
        {
            // Uses the ElementHostWrapPanel that is the first control of the selected tab and does
            // nothing when its list box is empty; the last list item is the one previewed.
            if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count > 0)
            {
                object cntrlImage;
                // A last item that is a ucPhotoWPF is previewed directly; any other item is
                // treated as a ucVideoWPF, whose inner ucPhotoWPF1 holds the image.
                if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] is ucPhotoWPF)
                {
                    cntrlImage = (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucPhotoWPF;
                    (cntrlImage as ucPhotoWPF).isSelected = true;

                    ImgPreview2.SuspendLayout();
                    ImgPreview2.Images.ClearAndDisposeItems();
                    // ConvertToBitmap2 turns the control's WPF BitmapSource into a bitmap the
                    // preview viewer can hold.
                    ImgPreview2.Images.Add(new VintasoftImage(General.ConvertToBitmap2((cntrlImage as ucPhotoWPF).ImgControl as System.Windows.Media.Imaging.BitmapSource), false));
                    ImgPreview2.Invalidate();
                    ImgPreview2.ResumeLayout();
                }
                else
                {
                    // Video items are selected and previewed through their embedded photo control
                    // rather than the list item itself.
                    cntrlImage = (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucVideoWPF;
                    (cntrlImage as ucVideoWPF).ucPhotoWPF1.isSelected = true;

                    ImgPreview2.SuspendLayout();
                    ImgPreview2.Images.ClearAndDisposeItems();
                    ImgPreview2.Images.Add(new VintasoftImage(General.ConvertToBitmap2((cntrlImage as ucVideoWPF).ucPhotoWPF1.ImgControl as System.Windows.Media.Imaging.BitmapSource), false));
                    ImgPreview2.Invalidate();
                    ImgPreview2.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Called from StartVideo with bCamera true. For a sender other than btnConnect it turns
        /// btnLoadMode into a cancel button and rebuilds the slots with LoadTeeth; for btnConnect
        /// it swaps the button to disconnect and disables the environment panel and the general
        /// group. The camera combo is locked in both cases.
        /// </summary>
        private void PrepareCapture(object sender, EventArgs e, bool bCamera)
        {
            if (!(sender as Control).Name.Equals("btnConnect"))
            {
                btnLoadMode.Texto = MultiLang.ml.ml_string(7, "Cancelar");
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                btnLoadMode.ButtonImage = ((System.Drawing.Bitmap)(resources.GetObject("cancelar1")));
                LoadTeeth();
                setButtonsState(true);
            }
            if (bCamera)
            {
                try
                {
                    // Any exception from InitDevices is swallowed, so the remaining UI changes
                    // still apply when device setup fails.
                    InitDevices();
                }
                catch
                {
                }
            }
            cmbCamera.Enabled = false;
            if ((sender as Control).Name.Equals("btnConnect"))
            {
                btnConnect.Texto = MultiLang.ml.ml_string(202, "Desconectar");
                pnlAmbiente.Enabled = false;
                // Disables every control of grbGeral except the one named btnMultiView.
                grbGeralDisable(false);

                System.Resources.ResourceManager resources = new System.Resources.ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                btnConnect.ButtonImage = ((System.Drawing.Bitmap)(resources.GetObject("cancelar1"))); ;
            }
        }

        /// <summary>
        /// With an area loaded, rebuilds the slot strip for the current sequence and fills each
        /// slot from Seq_Controle and Localizacao rows; without one, places fixed tooth positions
        /// on pcvImagem. In both cases the first slot is then shown through ChangeImage.
        /// </summary>
        protected virtual void LoadTeeth()
        {
            if (_area != null)
            {
                // Both viewers get fresh 32-entry tooth arrays, dropping any positions from the
                // previous sequence.
                pcvImagem.Teeth = new TeethPosition[32];
                pcvView.Teeth = new TeethPosition[32];

                // Resize and ControlRemoved are detached while the strip is cleared, so emptying
                // it does not call SetButtonsNoImage(false); both are attached again after the
                // rebuild.
                flwPictures.Resize -= new EventHandler(flwPictures_Resize);
                flwPictures.ControlRemoved -= new ControlEventHandler(flowLayout_ControlRemoved);
                flwPictures.Controls.Clear();
                flwPictures.ControlRemoved += new ControlEventHandler(flowLayout_ControlRemoved);
                iFoto = 0;

                // Creates as many slots as the current sequence row's Total_Imagem value.
                createPicturesFlow((int)(bsSequencia.Current as DataRowView)["Total_Imagem"]);
                flwPictures.Resize += new EventHandler(flwPictures_Resize);

                // Rows are walked in Sequencia_ID, Seq_Imagem order, so slot order follows the
                // sequence's image order.
                // Named as the database returns the columns (Mono's BindingSource matches sort names by case).
                bsSeq_Controle.Sort = "SEQUENCIA_ID, SEQ_IMAGEM";
                // The cursor must start at the first sorted row because each pass of the loop
                // reads the current row and then advances it.
                bsSeq_Controle.MoveFirst();
                // A Seq_Controle row covers Total slots: the first gets all ids and its title, the
                // rest only Teeth, and the inner loop advances i past them. Example: five slots,
                // rows with Total 2, 1, 2 fill slot 0 (slot 1 Teeth only), slot 2, then slot 3
                // (slot 4 Teeth only).
                for (int i = 0; i < (int)(bsSequencia.Current as DataRowView)["Total_Imagem"]; i++)
                {
                    (flwPictures.Controls[i] as ucPhoto).Teeth = (clsGeneral.Teeth)Convert.ToUInt64((bsLocalizacao.Current as DataRowView)["Teeth"]);
                    (flwPictures.Controls[i] as ucPhoto).Seq_Controle_ID = (int)(bsSeq_Controle.Current as DataRowView)["id"];
                    (flwPictures.Controls[i] as ucPhoto).Sequencia_ID = (int)(bsSeq_Controle.Current as DataRowView)["Sequencia_ID"];
                    (flwPictures.Controls[i] as ucPhoto).Localizacao_ID = (int)(bsSeq_Controle.Current as DataRowView)["Localizacao_ID"];
                    (flwPictures.Controls[i] as ucPhoto).Layout_Item_ID = (int)(bsSeq_Controle.Current as DataRowView)["Layout_Item_ID"];
                    (flwPictures.Controls[i] as ucPhoto).Imagem_Seq_ID = (int)(bsLocalizacao.Current as DataRowView)["Imagem_Seq_ID"];
                    (flwPictures.Controls[i] as ucPhoto).lblTitle.Text = (bsLocalizacao.Current as DataRowView)["Descricao"] + "\r\n" + DateTime.Now.ToString("dd/MM/yyyy");
                    // Only the first slot feeds the snapshot viewers: with no image row or null
                    // ImagemData only the location name is set, otherwise the stored bytes are
                    // loaded.
                    if (i == 0)
                    {
                        // Exibe imagem "SnapShop" na Janela de visualizar imagem
                        if (bsImagem.Current == null || (bsImagem.Current as DataRowView)["ImagemData"] == DBNull.Value)
                        {
                            pcvImagem.strLocalizacaoAtual = (bsLocalizacao.Current as DataRowView)["Descricao"].ToString();
                        }
                        else
                        {
                            // Each viewer decodes its own MemoryStream, so the two get separate
                            // Image objects.
                            pcvImagem.Image = Image.FromStream(new MemoryStream((byte[])(bsImagem.Current as DataRowView)["ImagemData"]));
                            pcvView.pcbView.Image = Image.FromStream(new MemoryStream((byte[])(bsImagem.Current as DataRowView)["ImagemData"]));
                        }
                        // The location description is set on both viewers whether or not an image
                        // was found.
                        pcvImagem.strLocalizacaoAtual = (bsLocalizacao.Current as DataRowView)["Descricao"].ToString();
                        pcvView.strLocalizacaoAtual = (bsLocalizacao.Current as DataRowView)["Descricao"].ToString();
                    }

                    // LoadTeethPosition runs once per Seq_Controle row visited.
                    LoadTeethPosition();

                    // Stops when the cursor is on the last row and that row covers at most one
                    // slot; otherwise its extra slots are filled and the cursor moves on.
                    if ((bsSeq_Controle.Position + 1) >= bsSeq_Controle.Count && (int)(bsSeq_Controle.Current as DataRowView)["Total"] <= 1)
                    {
                        break;
                    }
                    else
                    {
                        // Runs Total-1 times, giving the row's extra slots the Teeth mask without
                        // ids or title.
                        for (int j = 1; j < (int)(bsSeq_Controle.Current as DataRowView)["Total"]; j++)
                        {
                            i++;
                            (flwPictures.Controls[i] as ucPhoto).Teeth = (clsGeneral.Teeth)Convert.ToUInt64((bsLocalizacao.Current as DataRowView)["Teeth"]);
                        }

                        // Once on the last row, MoveNext leaves the cursor where it is.
                        bsSeq_Controle.MoveNext();
                    }
                }

                // Both viewers repaint once after all slots and positions are set.
                pcvImagem.Refresh();
                pcvView.Refresh();
            }
            else
            {
                // Without an area, each of the 32 teeth gets a fixed pixel position on pcvImagem,
                // in groups of eight (11–18, 21–28, 31–38, 41–48).
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth11, 120, 22);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth12, 88, 30);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth13, 64, 50);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth14, 55, 75);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth15, 47, 107);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth16, 38, 142);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth17, 34, 183);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth18, 30, 220);

                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth21, 157, 21);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth22, 189, 29);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth23, 213, 48);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth24, 225, 76);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth25, 231, 104);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth26, 241, 139);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth27, 247, 181);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth28, 250, 219);

                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth31, 151, 482);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth32, 176, 478);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth33, 198, 468);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth34, 214, 445);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth35, 220, 417);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth36, 229, 379);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth37, 238, 339);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth38, 241, 300);

                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth41, 125, 482);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth42, 100, 478);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth43, 78, 467);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth44, 61, 445);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth45, 55, 418);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth46, 44, 381);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth47, 36, 342);
                pcvImagem.SetPosTooth(clsGeneral.Teeth.Tooth48, 32, 302);

                pcvImagem.Refresh();
            }

            // The first slot is handed to ChangeImage after either branch.
            ChangeImage(flwPictures.Controls[0] as ucPhoto);
        }

        /// <summary>
        /// Refreshes only the photo control of slot iFoto; a video slot of that index is not
        /// refreshed.
        /// </summary>
        private void flwPictures_Resize(object sender, EventArgs e)
        {
            if (flwPictures.Controls["foto" + iFoto] != null)
            {
                flwPictures.Controls["foto" + iFoto].Refresh();
            }
        }

        /// <summary>
        /// Fires once per removed slot, but acts only when the strip becomes empty.
        /// </summary>
        private void flowLayout_ControlRemoved(object sender, ControlEventArgs e)
        {
            if ((sender as FlowLayoutPanel).Controls.Count == 0)
            {
                SetButtonsNoImage(false);
            }
        }

        /// <summary>
        /// With false the preview is cleared and the date range and edit controls are disabled;
        /// with true the controls are only enabled and the preview is left as is.
        /// </summary>
        protected void SetButtonsNoImage(bool bShow)
        {
            if (!bShow)
            {
                if (ImgPreview2.Image != null)
                {
                    ImgPreview2.Images.ClearAndDisposeItems();
                }
                ImgPreview2.Invalidate();
            }
            dtpDtIni.Enabled = bShow;
            dtpDtFim.Enabled = bShow;
            btnImageEdit.Enabled = bShow;
        }
        /// <summary>
        /// The name is compared in lower case, so the multiview button stays as it is whatever the
        /// casing of its name.
        /// </summary>
        private void grbGeralDisable(bool bCondition)
        {
            foreach (Control cntrl in grbGeral.Controls)
            {
                if ((cntrl as Control).Name.ToLower() != "btnmultiview")
                {
                    (cntrl as Control).Enabled = bCondition;
                }
            }
        }
        #endregion
        #region "Funcoes de Cache"
        /// <summary>
        /// Does nothing in video mode. For each cached image row it scans the last N entries of
        /// flwControls (N = slot count) for a ucPhoto whose ID_Imagem matches, then gives that
        /// photo's data and image to every slot with the row's localizacao_id.
        /// </summary>
        protected virtual void CacheUpdate()
        {
            if (rdbVideo.Checked == true)
            {
                return;
            }

            foreach (DataRow row in dsDadosCache.Tables["Imagens"].Rows)
            {
                // Lower bound is Count(flwControls) minus the slot count, floored at 0. Example:
                // 10 controls and 4 slots scan indices 9 down to 6.
                for (int i= flwControls.Count() -1; i >= (( (flwControls.Count() - flwPictures.Controls.Count) >=0) ? (flwControls.Count() - flwPictures.Controls.Count) : 0); i--)
                {
                    // ID_Imagem 0 never matches, and video controls are skipped before the ucPhoto
                    // cast.
                    if (flwControls[i] is ucVideo == false && (int)row["ID_Imagem"] != 0 && (int)row["ID_Imagem"] == (flwControls[i] as ucPhoto).imagemBD.ID_Imagem)
                    {                                               
                        foreach (ucPhoto pic in flwPictures.Controls)
                        {
                            if (pic.Localizacao_ID == (int)row["localizacao_id"])
                            {
                                // The slot receives the same imagemBD and Image references as the
                                // matching control, not copies.
                                pic.imagemBD = (flwControls[i] as ucPhoto).imagemBD;
                                pic.pcbImagem.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
                                pic.pcbImagem.Image = (flwControls[i] as ucPhoto).pcbImagem.Image;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns csNormal in video mode and csCancel when no area is current. A cache entry for
        /// the patient can be resumed (csContinue) or deleted; declining deletion after the cache
        /// was already loaded earlier returns csCancel.
        /// </summary>
        protected cacheStatus CheckCache(object sender)
        {
            if (rdbVideo.Checked == true)
            {
                return cacheStatus.csNormal;
            }
            cacheStatus bRet = cacheStatus.csNormal;
            bool bDelCache = true;
            if (bsMasterArea.Current != null)
            {
                // The cache context is keyed by patient, current area id, current sequence id and
                // the current time.
                _cacheGeral = new CacheGeral(clsGeneral.id_paciente, (int)(bsMasterArea.Current as DataRowView)["id"], (int)(bsSequencia.Current as DataRowView)["id"], DateTime.Now);
            }
            else
                return cacheStatus.csCancel;
            // The XML cache is loaded only when dsDadosCache has no tables; bDelCache stays true
            // only on that first load and picks which deletion prompt is used below.
            if (dsDadosCache.Tables.Count == 0)
            {
                if (clsGeneral.dmConfig.dmApplication.Language.ToLower() != "en") //ALTERANDO CAMINHO DO ARQUIVO
                {
                    // The file lives under the folder named by the PUBLIC environment variable, in
                    // a subfolder chosen by whether the language is "en".
                    dsDadosCache = _cacheGeral.conectaXML(Environment.GetEnvironmentVariable("public") + @"\EvviZa", "CapturaCache.xml", "DataCache");
                }
                else
                {
                    dsDadosCache = _cacheGeral.conectaXML(Environment.GetEnvironmentVariable("public") + @"\DorvoVio", "CapturaCache.xml", "DataCache");
                }
            }
            else
            {
                bDelCache = false;
            }
            if (_cacheGeral.FindPaciente(dsDadosCache))
            {
                // The progress form is closed first so it does not stay over the message box.
                frmProgressTmp.allowClose = true;
                frmProgressTmp.Close();
                if (MessageBox.Show(MultiLang.ml.ml_string(205, "Paciente possue processo de Captura interrompido.") + "\r\n" + MultiLang.ml.ml_string(206, "Deseja continuar com a captura?"), MultiLang.ml.ml_string(207, "Processo de Captura encontrado!"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // Switches the panel into camera mode before the cached area and sequence are
                    // selected.
                    btnCapturaCamera_Click(sender, null);

                    // Takes the first Geral row for the patient to recover the cached area and
                    // sequence ids.
                    DataRow cacheRow = dsDadosCache.Tables["Geral"].Select("id_paciente =" + clsGeneral.id_paciente)[0];
                    rdbAutomatico.Checked = true;
                    // Find returns the index of the row with the given id, which becomes the
                    // binding position.
                    bsMasterArea.Position = bsMasterArea.Find("id", (int)cacheRow["area_id"]);
                    bsSequencia.Position = bsSequencia.Find("id", (int)cacheRow["sequencia_id"]);

                    bRet = cacheStatus.csContinue;
                }
                else
                {
                    // On the first load, deletion is optional and the prompt defaults to No;
                    // declining keeps the cache and returns csNormal.
                    if (bDelCache && MessageBox.Show(MultiLang.ml.ml_string(208, "Deseja apagar os dados de cache desse paciente?"), MultiLang.ml.ml_string(209, "Cache do Paciente"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        ApagarCache();
                        bRet = cacheStatus.csNormal;
                    }
                    else if (bDelCache == false)
                    {
                        // When the cache was loaded earlier, continuing means deleting it: OK
                        // deletes and returns csNormal, Cancel returns csCancel.
                        if (MessageBox.Show(MultiLang.ml.ml_string(210, "Os dados de cache desse paciente serão apagados.") + "\r\n" + MultiLang.ml.ml_string(211, "Deseja Continuar?"), MultiLang.ml.ml_string(209, "Cache do Paciente"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                        {
                            ApagarCache();
                            bRet = cacheStatus.csNormal;
                        }
                        else
                        {
                            bRet = cacheStatus.csCancel;
                        }
                    }
                    else
                    {
                        bRet = cacheStatus.csNormal;
                    }
                }
            }
            return bRet;
        }
        #endregion

        #region Funcoes Auxiliares
        /// <summary>
        /// Checks the licence first; an unactivated machine gets an error and the form closes.
        /// Otherwise the command panel is rearranged for camera capture and the current manual or
        /// automatic mode is applied.
        /// </summary>
        private void btnCapturaCamera_Click(object sender, EventArgs e)
        {
            if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == General.eVersion.no_app)
            {
                MessageBox.Show(MultiLang.ml.ml_string(173, "Computador não ativado, Favor verificar."), MultiLang.ml.ml_string(174, "Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            setBtnVisualizacao(false);
            grbAmbienteGeral.Text = MultiLang.ml.ml_string(212, "Conexão Camera Intra Oral");

            // The capture panel is moved into pnlCommand and docked at its top.
            pnlCaptura.Parent = pnlCommand;
            pnlCaptura.Dock = DockStyle.Top;
            pnlCaptura.Visible = true;

            // The capture button takes the camera button's image while the x-ray, Twain and SDK
            // controls are hidden.
            btnCapture.ButtonImage = btnCapturaCamera.ButtonImage;
            btnCapture.Visible = true;
            btnCapturaCamera.Visible = false;
            btnCapturaRaioX.Visible = false;

            btnTwainCapture.Visible = false;
            btnTwainSelect.Visible = false;
            btnConnect.Visible = true;
            cmbCamera.Visible = true;
            grbConfig.Visible = true;
            btnSDK.Visible = false;
            lblTipoConexao.Visible = false;
            btnConfig.Visible = true;
            btnConfigXRay.Visible = false;

            tbcConfigVideoCaptura.Visible = true;
            tbcConfigVideoCaptura.Dock = DockStyle.Fill;

            // Both radios are enabled only when App_Version contains every bit of the
            // dentalcam_premium flag.
            rdbDiagnostico.Enabled = (clsGeneral.dmConfig.dmApplication.App_Version & (int)General.eVersion.dentalcam_premium) == (int)General.eVersion.dentalcam_premium;
            rdbAutomatico.Enabled = (clsGeneral.dmConfig.dmApplication.App_Version & (int)General.eVersion.dentalcam_premium) == (int)General.eVersion.dentalcam_premium;

            ShowButtonsPrincipal(false);
            // With no camera listed, connect, camera capture, load mode and the environment group
            // are disabled.
            if (cmbCamera.Items.Count == 0)
            {
                btnConnect.Enabled = false;
                btnCapturaCamera.Enabled = false;
                btnLoadMode.Enabled = false;
                grbAmbiente.Enabled = false;
            }
            else
            {
                btnConnect.Enabled = true;
                btnCapturaCamera.Enabled = true;
                btnLoadMode.Enabled = true;
                grbAmbiente.Enabled = true;
            }

            // Fixed heights and offsets for the camera layout of the group boxes and panels.
            grbAmbienteGeral.Height = 330;
            grbConfig.Height = 105;
            btnTwainCapture.Top = 81;
            pnlAmbiente.Top = 130;
            // Applies the current mode to the controls without waiting for a radio change.
            rdbManualAutomatico_CheckedChanged(sender, null);
        }
        private void ShowButtonsPrincipal(bool bShow)
        {
            btnCapturaCamera.Visible = bShow;
            btnCapturaRaioX.Visible = bShow;
            btnLayoutTemplate.Visible = bShow;
            dtpDtIni.Enabled = bShow;
            dtpDtFim.Enabled = bShow;
            btnImageEdit.Enabled = bShow;
            btnImportImage.Enabled = bShow;
            // The view button's state is always the opposite of the main buttons'.
            btnVisualizacao.Enabled = !bShow;
        }
        /// <summary>
        /// Automatic mode forces image capture, turns off video saving and, on first use, loads the
        /// lookup tables; manual mode restores the default view.
        /// </summary>
        private void rdbManualAutomatico_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbAutomatico.Checked)
            {
                rdbImagem.Checked = true;
                bSaveVideo = false;
                UpdateControls(true);

                // _area doubles as the loaded flag, so the six tables are added to dsDados once;
                // LoadTeeth also uses it to pick its branch.
                if (_area == null)
                {
                    _area = new Area();
                    // Each query's table is renamed and a copy added to dsDados, and the shared
                    // view's table is cleared before the next query.
                    DataView dv = _area.Selecionar();
                    dv.Table.TableName = "Area";
                    dsDados.Tables.Add(dv.Table.Copy());

                    Sequencia sequencia = new Sequencia();
                    dv.Table.Clear();
                    dv = sequencia.Selecionar();
                    dv.Table.TableName = "Sequencia";
                    dsDados.Tables.Add(dv.Table.Copy());

                    Imagem_Seq imagem_seq = new Imagem_Seq();
                    dv.Table.Clear();
                    dv = imagem_seq.Selecionar();
                    dv.Table.TableName = "Imagem_Seq";
                    dsDados.Tables.Add(dv.Table.Copy());

                    Localizacao localizacao = new Localizacao();
                    dv.Table.Clear();
                    dv = localizacao.Selecionar();
                    dv.Table.TableName = "Localizacao";
                    dsDados.Tables.Add(dv.Table.Copy());

                    Teeth_Position teeth_position = new Teeth_Position();
                    dv.Table.Clear();
                    dv = teeth_position.Selecionar();
                    dv.Table.TableName = "Teeth_Position";
                    dsDados.Tables.Add(dv.Table.Copy());

                    Seq_Controle seq_controle = new Seq_Controle();
                    dv.Table.Clear();
                    dv = seq_controle.Selecionar();
                    dv.Table.TableName = "Seq_Controle";
                    dsDados.Tables.Add(dv.Table.Copy());
                    // DBSetting runs only after all six tables are in dsDados.
                    DBSetting();
                }
            }
            else
            {
                UpdateControls(false);
                RestoreOriginal();

            }
        }
        private void UpdateControls(bool isAutomatic)
        {
            // Non-short-circuit & on two bools gives the same result as &&. Manual mode with the
            // camera combo showing hides area and sequence and shows the capture type group; every
            // other case does the reverse.
            if (isAutomatic == false &cmbCamera.Visible == true)
            {
                cmbArea.Visible = isAutomatic;
                cmbSequencia.Visible = isAutomatic;
                grbTipoCaptura.Visible = !isAutomatic;
            }
            else
            {
                cmbArea.Visible = true;
                cmbSequencia.Visible = true;
                grbTipoCaptura.Visible = false;
            }
            cmbArea.Enabled = isAutomatic;
            cmbSequencia.Enabled = isAutomatic;

            // Connect is enabled only in manual mode and only when cameras are listed.
            btnConnect.Enabled = (isAutomatic) ? false : (cmbCamera.Items.Count > 0) ? true : false;
            btnLoadMode.Enabled = isAutomatic;

            // Load mode shows only in automatic camera mode and connect only in manual camera
            // mode; the Twain button shows only when the camera combo is hidden.
            btnLoadMode.Visible = isAutomatic & cmbCamera.Visible;
            btnConnect.Visible = isAutomatic == false & cmbCamera.Visible;

            btnTwainCapture.Visible = !cmbCamera.Visible;
            // The Twain label is set only while one of the three x-ray forms has a created handle.
            if ((XrayEvo != null && XrayEvo.IsHandleCreated) || (XrayFit != null && XrayFit.IsHandleCreated) || (XrayHama != null && XrayHama.IsHandleCreated))
            {
                if (rdbAutomatico.Checked == true)
                {
                    btnTwainCapture.Texto = MultiLang.ml.ml_string(163, "Iniciar");
                }
                else if (rdbManual.Checked == true)
                {
                    btnTwainCapture.Texto = MultiLang.ml.ml_string(162, "Conectar");
                }
            }
        }
        /// <summary>
        /// Puts the language-specific logo back in the view, clears the location name and resets
        /// every entry of pcvView.Teeth to its default value.
        /// </summary>
        private void RestoreOriginal()
        {
            if (clsGeneral.dmConfig.dmApplication.Language.ToLower() != "en")
            {
                pcvView.pcbView.Image = global::EvviZa.Properties.Resources.logo_preto;
            }
            else
            {
                pcvView.pcbView.Image = global::EvviZa.Properties.Resources.CybeVex_Logo;
            }
            pcvView.strLocalizacaoAtual = "";
            // Ele limpa os dentes da visualizaçao
            Array.Clear(pcvView.Teeth, 0, pcvView.Teeth.Length);

        }
        #endregion
    }
}
