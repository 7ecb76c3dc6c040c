/*
 * Turns live camera frames into stored photos and videos for the current patient. The driving
 * state is the button state in cameraButton plus the one-shot flag bPressed.
 * videoSourcePlayer_NewFrame runs for every frame: in video mode it writes scaled frames to a
 * temporary AVI through the AForge FFMPEG writer held in writer2, and in photo mode it hands a
 * frame to addPictureFlow or addPictureFlowButton2. Anything that touches controls goes to the UI
 * thread through Invoke, which waits for the handler, so per-frame bitmaps stay alive until it
 * returns. Photos fill ucPhoto slots named "foto"+iFoto inside flwPictures and are stored by
 * SalvarImagemBD, while a finished video is stored by SalvarVideoBD from the temp AVI and
 * thumbnail.jpg. dtNewFrameCapture and pcbFreeze carry a frozen frame from one press to the next.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DataBase;
using System.IO;
using MultiLang;
using System.Resources;
using NorbeNex;
using System.Threading;
using System.Globalization;
using DMPrint;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        /// <summary>
        /// Runs once per frame from the player, off the UI thread, which is why every control
        /// update goes through Invoke. bSaveVideo chooses video or photo handling, and inside each,
        /// the pair of cameraButton and bPressed selects at most one action for this frame.
        /// Branches that act once clear bPressed or cameraButton, because the next frame would
        /// otherwise repeat the same action.
        /// </summary>
        private void videoSourcePlayer_NewFrame(object sender, ref Bitmap image)
        {
            //GERAÇÃO DE VIDEO
            if (bSaveVideo)
            {
                // Every recorded frame is redrawn at this configured size, so the writer opened
                // below and each per-frame bitmap share the same dimensions whatever the camera
                // delivers.
                int videoWidth = clsGeneral.dmConfig.dmCaptura.VideoWidth;
                int videoHeight = clsGeneral.dmConfig.dmCaptura.VideoHeight;
                int frameRate = clsGeneral.dmConfig.dmCaptura.VideoFrameRate;//24 or 30 is highly recommended

                // While the button is held down: record until the elapsed time passes
                // VideoDuration, then close the file and move to a release state.
                if (cameraButton == (int)FrameMouseClick.LeftClickDown)
                {
                    // Any exception raised while recording is caught and ignored, so that frame is
                    // dropped and the state fields keep whatever values they had reached.
                    try
                    {
                        // The writer is created lazily on the first held-down frame, and
                        // iniVideoRecord marks time zero for timestamps, the duration limit and
                        // the thumbnail window. VideoQuality times 1000 is the bit rate given to
                        // Open, so a setting of 500 gives 500000.
                        if (writer2 == null)
                        {
                            iniVideoRecord = System.DateTime.Now;
                            writer2 = new AForge.Video.FFMPEG.VideoFileWriter();
                            (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Open(Path.GetTempPath() + @"\tmpVideoRecord.avi", videoWidth, videoHeight, frameRate, AForge.Video.FFMPEG.VideoCodec.MPEG4, clsGeneral.dmConfig.dmCaptura.VideoQuality * 1000);
                        }

                        // Seconds is the whole-seconds component of the span. With VideoDuration
                        // 10, frames are written while it reads 0 through 10, and a reading of 11
                        // ends the recording.
                        TimeSpan iTime = System.DateTime.Now - iniVideoRecord;
                        if (iTime.Seconds <= clsGeneral.dmConfig.dmCaptura.VideoDuration)
                        {
                            // A new 24-bit bitmap per frame, disposed at the end of the block; the
                            // thumbnail and the video both receive this scaled copy, not the
                            // source frame.
                            using (Bitmap bmp = new Bitmap(videoWidth, videoHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                            {
                                using (Graphics g = Graphics.FromImage(bmp))
                                {
                                    g.DrawImage(image, 0, 0, videoWidth, videoHeight);
                                }

                                //Gerar o thumbnail do vídeo com base no meio do vídeo.
                                if (iTime.Seconds >= (clsGeneral.dmConfig.dmCaptura.VideoDuration / 2) - 1 &&
                                    iTime.Seconds <= (clsGeneral.dmConfig.dmCaptura.VideoDuration / 2) + 1)
                                {
                                    // Invoke blocks until SaveThumbnailFile returns, so bmp is
                                    // still valid while the UI thread encodes it. With
                                    // VideoDuration 10, integer division gives a window of seconds
                                    // 4 to 6, and every frame in it rewrites thumbnail.jpg, so the
                                    // last one wins.
                                    this.Invoke(new EventHandler(SaveThumbnailFile), bmp);
                                }

                                //Como a camera está em run nesse momento, estão sendo capturados quadros.
                                //Ao estar em thread, como o processo é demorados, a ultima frame podera ser finalizado depois de n segundos
                                TimeSpan snapTime = System.DateTime.Now - iniVideoRecord;
                                (writer2 as AForge.Video.FFMPEG.VideoFileWriter).WriteVideoFrame(bmp, snapTime);
                            }

                            // Before the title text is built, the capture thread's culture and UI
                            // culture are set to DataBase.strIdioma whenever their names differ,
                            // compared without regard to case.
                            if (Thread.CurrentThread.CurrentCulture.ToString().ToLower() != DataBase.DataBase.strIdioma.ToLower())
                            {
                                Thread.CurrentThread.CurrentCulture = new CultureInfo(DataBase.DataBase.strIdioma);
                                Thread.CurrentThread.CurrentUICulture = new CultureInfo(DataBase.DataBase.strIdioma);
                            }
                            // The quoted colons in the format are literal, so the elapsed time
                            // always shows as hours, minutes and seconds separated by colons.
                            this.Invoke(new EventHandler(SetCaptureTitle), "Gravando... " + iTime.ToString("hh':'mm':'ss"));
                        }
                        else
                        {
                            //CAMERA
                            bPressed = false;
                            // Duration reached: the writer is closed and cleared so the next
                            // held-down recording opens a fresh one, and the start time is reset
                            // to default(DateTime).
                            iniVideoRecord = new DateTime();
                            (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Close();
                            (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Dispose();
                            writer2 = null;

                            if (Thread.CurrentThread.CurrentCulture.ToString().ToLower() != DataBase.DataBase.strIdioma.ToLower())
                            {
                                Thread.CurrentThread.CurrentCulture = new CultureInfo(DataBase.DataBase.strIdioma);
                                Thread.CurrentThread.CurrentUICulture = new CultureInfo(DataBase.DataBase.strIdioma);
                            }
                            // For a player whose AccessibleName contains "sopro", bPressed stays
                            // true and the state becomes SaveLUp, so a later frame in that state
                            // takes the save branch below. Other sources move to LeftClickUp.
                            if (this.videoSourcePlayer.AccessibleName.ToLower().IndexOf("sopro") >= 0)
                            {
                                this.Invoke(new EventHandler(SetCaptureTitle), MultiLang.ml.ml_string(583, "Video Salvo."));
                                bPressed = true;//Wait for mouse up to save
                                cameraButton = (int)FrameMouseClick.SaveLUp;
                            }
                            else
                            {
                                this.Invoke(new EventHandler(SetCaptureTitle), MultiLang.ml.ml_string(182, "Mantenha pressionado para gravar ou pressione para continuar"));
                                cameraButton = (int)FrameMouseClick.LeftClickUp;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // After release with a press still pending, frames keep being written until
                    // the duration passes; then the recording is closed and the state cleared.
                    if (bPressed && cameraButton == (int)FrameMouseClick.LeftClickUp)
                    {
                        // Elapsed time still counts from iniVideoRecord, which is set only when a
                        // writer is opened in the held-down branch.
                        TimeSpan iTime = System.DateTime.Now - iniVideoRecord;

                        if (iTime.Seconds <= clsGeneral.dmConfig.dmCaptura.VideoDuration)
                        {
                            using (Bitmap bmp = new Bitmap(videoWidth, videoHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                            {
                                using (Graphics g = Graphics.FromImage(bmp))
                                {
                                    g.DrawImage(image, 0, 0, videoWidth, videoHeight);
                                }

                                // xTime comes from a fresh reading of the clock, so it can be
                                // slightly later than iTime. Before the midpoint, each frame
                                // rewrites thumbnail.jpg; with VideoDuration 10 that means seconds
                                // 0 to 4, and the window test below rewrites it again for seconds
                                // 4 to 6.
                                DateTime dTime = System.DateTime.Now;
                                TimeSpan xTime = dTime - iniVideoRecord;
                                //Gerar o thumbnail do vídeo com base no meio do vídeo.
                                if (xTime.Seconds < (clsGeneral.dmConfig.dmCaptura.VideoDuration / 2))
                                {
                                    this.Invoke(new EventHandler(SaveThumbnailFile), bmp);
                                }

                                if (iTime.Seconds >= (clsGeneral.dmConfig.dmCaptura.VideoDuration / 2) - 1 &&
                                    iTime.Seconds <= (clsGeneral.dmConfig.dmCaptura.VideoDuration / 2) + 1)
                                {
                                    this.Invoke(new EventHandler(SaveThumbnailFile), bmp);
                                }

                                //Como a camera está em run nesse momento, estão sendo capturados quadros.
                                //Ao estar em thread, como o processo é demorados, a ultima frame podera ser finalizado depois de n segundos
                                if (writer2 != null && writer2 is AForge.Video.FFMPEG.VideoFileWriter)
                                {
                                    (writer2 as AForge.Video.FFMPEG.VideoFileWriter).WriteVideoFrame(bmp, iTime);
                                }
                            }

                            if (Thread.CurrentThread.CurrentCulture.ToString().ToLower() != DataBase.DataBase.strIdioma.ToLower())
                            {
                                Thread.CurrentThread.CurrentCulture = new CultureInfo(DataBase.DataBase.strIdioma);
                                Thread.CurrentThread.CurrentUICulture = new CultureInfo(DataBase.DataBase.strIdioma);
                            }
                            // Sopro sources return here with SaveLUp set, so a following frame
                            // stores the video. Other sources clear bPressed, which stops this
                            // branch on later frames.
                            if (this.videoSourcePlayer.AccessibleName.ToLower().IndexOf("sopro") >= 0)
                            {
                                this.Invoke(new EventHandler(SetCaptureTitle), MultiLang.ml.ml_string(583, "Video Salvo."));
                                bPressed = true;//Wait for mouse up to save
                                cameraButton = (int)FrameMouseClick.SaveLUp;
                                return;
                            }
                            else
                            {
                                this.Invoke(new EventHandler(SetCaptureTitle), MultiLang.ml.ml_string(182, "Mantenha pressionado para gravar ou pressione para continuar"));
                                bPressed = false;
                            }
                        }
                        else
                        {
                            // Past the duration after release: the writer is closed, the start
                            // time, flag and state are reset and the title is cleared. No save is
                            // triggered from here.
                            if (writer2 != null && writer2 is AForge.Video.FFMPEG.VideoFileWriter)
                            {
                                (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Close();
                                (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Dispose();
                                writer2 = null;
                            }
                            iniVideoRecord = new DateTime();
                            bPressed = false;
                            cameraButton = 0;

                            this.Invoke(new EventHandler(SetCaptureTitle), "");
                        }
                    }
                    else if (bPressed && cameraButton == (int)FrameMouseClick.LeftClickKeyUp)
                    {
                        // A key release with a press pending ends a recording the same way: the
                        // writer is closed and everything is reset without saving.
                        if ((writer2 != null) && (writer2 is AForge.Video.FFMPEG.VideoFileWriter))
                        {
                            (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Close();
                            (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Dispose();
                            writer2 = null;
                        }
                        iniVideoRecord = new DateTime();
                        bPressed = false;
                        cameraButton = 0;

                        this.Invoke(new EventHandler(SetCaptureTitle), "");
                    }
                    else if (bPressed && (cameraButton == (int)FrameMouseClick.SaveLUp || cameraButton == (int)FrameMouseClick.SaveLKeyUp))
                    {
                        // Save state: the thumbnail may be refreshed first, then the JPEG bytes go
                        // to addVideoFlowButton2, which closes the writer and stores the temp AVI.
                        TimeSpan iTime = System.DateTime.Now - iniVideoRecord;

                        //Gerar o thumbnail do vídeo com base no meio do vídeo.
                        if (iTime.Seconds < (clsGeneral.dmConfig.dmCaptura.VideoDuration / 2))
                        {
                            using (Bitmap bmp = new Bitmap(videoWidth, videoHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                            {
                                using (Graphics g = Graphics.FromImage(bmp))
                                {
                                    g.DrawImage(image, 0, 0, videoWidth, videoHeight);
                                }
                                this.Invoke(new EventHandler(SaveThumbnailFile), bmp);
                            }
                        }

                        // thumbnail.jpg must already exist, because FileMode.Open does not create
                        // it. Its bytes are copied into memory and rewound so the UI thread reads
                        // the image from the start. Both streams are disposed only after Invoke
                        // returns.
                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (FileStream fs = new FileStream(Path.GetTempPath() + @"\thumbnail.jpg", FileMode.Open))
                            {
                                fs.CopyTo(ms);
                                ms.Position = 0;
                                this.Invoke(new EventHandler(addVideoFlowButton2), ms);
                            }
                        }

                        // Clearing both fields makes the save run once rather than on every
                        // following frame.
                        bPressed = false;
                        cameraButton = 0;
                    }
                }
            }
            else
            {
                //Para capturar manualmente é necessario ter FIRE e ao mesmo tempo ter o botão direito pressionado.
                if (bPressed == true && cameraButton == (int)FrameMouseClick.RightClickDown) // On Capture and 2nd Button Press
                {
                    // Manual mode: while no freeze is pending (dtNewFrameCapture still at its
                    // 1/1/1 marker), the live frame is sent so addPictureFlow can freeze it. Once
                    // frozen, the copy held in pcbFreeze is sent instead, so the stored image is
                    // the one the user was looking at.
                    if (rdbManual.Checked)
                    {
                        if (dtNewFrameCapture == new DateTime(1, 1, 1))
                        {
                            this.Invoke(new EventHandler(addPictureFlow), image);
                        }
                        else
                        {
                            this.Invoke(new EventHandler(addPictureFlow), pcbFreeze.BackgroundImage);
                        }

                        bPressed = false;
                        return;
                    }

                    // Automatic mode sends the live frame straight to addPictureFlow, which fills
                    // the slot "foto"+iFoto.
                    bPressed = false;
                    this.Invoke(new EventHandler(addPictureFlow), image);
                    return;
                }
                else
                {
                    if (bPressed)
                    {
                        // A left press or release passes the live frame; addPictureFlowButton2
                        // reads cameraButton to decide whether to freeze, unfreeze or save.
                        if (cameraButton == (int)FrameMouseClick.LeftClickDown || cameraButton == (int)FrameMouseClick.LeftClickUp)
                        {
                            this.Invoke(new EventHandler(addPictureFlowButton2), image);
                            bPressed = false;
                            return;
                        }
                    }
                    if (bPressed)
                    {
                        // SaveLUp stores the frozen image from pcbFreeze, while RightClickKeyUp
                        // stores the live frame; both then clear the flag and the state.
                        if (cameraButton == (int)FrameMouseClick.SaveLUp || cameraButton == (int)FrameMouseClick.RightClickKeyUp)
                        {
                            if (cameraButton == (int)FrameMouseClick.SaveLUp)
                            {
                                this.Invoke(new EventHandler(addPictureFlowButton2), pcbFreeze.BackgroundImage);
                            }
                            else if (cameraButton == (int)FrameMouseClick.RightClickKeyUp)
                            {
                                this.Invoke(new EventHandler(addPictureFlowButton2), image);
                            }
                            bPressed = false;
                            cameraButton = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Encodes the bitmap passed as sender to JPEG in memory, then writes it to thumbnail.jpg
        /// in the temp folder. It runs on the UI thread through Invoke, and the save branch of
        /// videoSourcePlayer_NewFrame later reads the file back.
        /// </summary>
        private void SaveThumbnailFile(object sender, EventArgs e)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                (sender as Bitmap).Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                // Rewinds the stream so CopyTo starts at the first byte; left at the end after
                // Save, it would copy nothing.
                ms.Position = 0;

                // FileMode.Create truncates any existing file, so each call leaves only the latest
                // thumbnail.
                using (FileStream fs = new FileStream(Path.GetTempPath() + @"\thumbnail.jpg", FileMode.Create))
                {
                    ms.CopyTo(fs);
                }
            }
        }

        /// <summary>
        /// Invoke target for title text: the string travels in sender, and any non-string sender
        /// yields a null Text. BringToFront keeps the label above the player and the freeze box.
        /// </summary>
        private void SetCaptureTitle(object sender, EventArgs e)
        {
            lblVideoInfo.Text = sender as string;
            lblVideoInfo.BringToFront();
        }

        /// <summary>
        /// Invoke target that finishes a recording; sender is the MemoryStream holding the
        /// thumbnail JPEG. writer2 is closed first, so the temp AVI is complete before
        /// SalvarVideoBD reads it.
        /// </summary>
        public virtual void addVideoFlowButton2(object sender, EventArgs e) // De capture video button press
        {
            if ((writer2 != null) && (writer2 is AForge.Video.FFMPEG.VideoFileWriter))
            {
                (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Close();
                (writer2 as AForge.Video.FFMPEG.VideoFileWriter).Dispose();
                writer2 = null;
            }
            pcvView.strLocalizacaoAtual = MultiLang.ml.ml_string(184, "Captura de Video");
            // LeftClickUp only restores the live view; no video record is created.
            if (cameraButton == (int)FrameMouseClick.LeftClickUp)
            {
                lblVideoInfo.Text = "";
                pcbFreeze.Visible = false;
                pcbFreeze.BackgroundImage = null;
                videoSourcePlayer.Visible = true;
                cameraButton = 0;
            }
            else if (cameraButton == (int)FrameMouseClick.SaveLUp || cameraButton == (int)FrameMouseClick.SaveLKeyUp)//Grava imagem e video externo ligado pela fisio senssor
            {
                lblVideoInfo.Text = "";
                pcbFreeze.Visible = false;
                pcbFreeze.BackgroundImage = null;
                videoSourcePlayer.Visible = true;
                cameraButton = 0;
                // With access_control at -1 the view is restored but nothing is stored.
                if (DataBase.DataBase.access_control == -1)
                {
                    return;
                }
                // iFoto is set to the control count before createVideoFlow(1), and the lookup that
                // follows uses "video" plus that count; with 3 controls it looks for "video3". If
                // no ucVideo has that name, nothing is saved.
                iFoto = flwPictures.Controls.Count;
                createVideoFlow(1);

                if (flwPictures.Controls["video" + iFoto] is ucVideo)
                {
                    // Image.FromStream needs its stream for the image's whole lifetime, so a
                    // separate Bitmap copy is kept and the stream-backed image is disposed; the
                    // caller disposes the stream after Invoke returns.
                    using (Image imgThumb = Image.FromStream(sender as MemoryStream))
                    {
                        (flwPictures.Controls["video" + iFoto] as ucVideo).pcbImagem.Image = new Bitmap(imgThumb);//  Normal Mode
                    }
                    // Stores the video, then moves the session end time to now.
                    SalvarVideoBD((flwPictures.Controls["video" + iFoto] as ucVideo));
                    dtpDtFim.Value = System.DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Reads the temp AVI into a MemoryStream and inserts it together with the control's
        /// thumbnail, the patient id and descriptive text. If the file is absent, nothing happens.
        /// </summary>
        private void SalvarVideoBD(ucVideo _ucVideo)
        {
            if (File.Exists(Path.GetTempPath() + @"\tmpVideoRecord.avi"))                          // save record
            {
                Video video = new Video();

                using (System.IO.FileStream file = System.IO.File.OpenRead(Path.GetTempPath() + @"\tmpVideoRecord.avi"))
                {
                    // SetLength sizes the stream's buffer to the file length and GetBuffer exposes
                    // that buffer, so a single Read fills it in place while Position stays at 0.
                    video.Filme = new System.IO.MemoryStream();
                    video.Filme.SetLength(file.Length);
                    file.Read(video.Filme.GetBuffer(), 0, (int)file.Length);
                }

                video.Amostra = _ucVideo.pcbImagem.Image;
                video.ID_Paciente = _paciente.ID_Paciente;
                // The date format string itself comes from ml_string, so the description's date
                // layout can differ by language.
                video.Descricao = "Video - " + System.DateTime.Now.ToString(MultiLang.ml.ml_string(185, "dd/MM/yyyy HH:mm:ss"));
                video.Formato = "MPG";
                video.Data = System.DateTime.Now;
                video.Info = "EvviZa\r\n" + MultiLang.ml.ml_string(186, "Origem=") + cmbCamera.Text + "\r\n";
                // The duration text uses the seconds component of the time since iniVideoRecord's
                // current value.
                TimeSpan iTime = System.DateTime.Now - iniVideoRecord;
                video.Info += MultiLang.ml.ml_string(187, "Video ") + iTime.Seconds + MultiLang.ml.ml_string(188, " segundos - ") + clsGeneral.dmConfig.dmCaptura.VideoWidth + " x " + clsGeneral.dmConfig.dmCaptura.VideoHeight + @" / Frame Rate=" + clsGeneral.dmConfig.dmCaptura.VideoFrameRate;

                // A result from Inserir greater than 0 counts as success. Only then are the large
                // fields cleared and the record attached to the control, so a failed insert leaves
                // _ucVideo.video unchanged.
                if (video.Inserir() > 0)
                {
                    video.Filme = null;
                    video.Amostra = null;

                    _ucVideo.video = video;
                }
            }
        }
        /// <summary>
        /// Invoke target for right-click and automatic captures; sender is the frame as an Image.
        /// Nothing happens unless a ucPhoto named "foto"+iFoto exists.
        /// </summary>
        public void addPictureFlow(object sender, EventArgs e) // Capture Image Event. For to button press
        {
            if (DataBase.DataBase.access_control == -1)
            {
                return;
            }

            if (flwPictures.Controls["foto" + iFoto] is ucPhoto)
            {
                ucPhoto newFoto;

                if (rdbAutomatico.Checked == true)
                {
                    // Automatic New Photos
                    newFoto = flwPictures.Controls["foto" + iFoto] as ucPhoto;
                }
                else
                {
                    // Manual New Photos
                    pcvView.strLocalizacaoAtual = MultiLang.ml.ml_string(180, "Captura Manual");
                    // First manual press freezes the view: it stamps dtNewFrameCapture, clones the
                    // frame into pcbFreeze laid over the player, and returns without saving.
                    if (dtNewFrameCapture == new DateTime(1, 1, 1))
                    {
                        dtNewFrameCapture = System.DateTime.Now;
                        lblVideoInfo.Text = MultiLang.ml.ml_string(189, "Pressione outra vez para continuar...");
                        pcbFreeze.BackgroundImage = (sender as Image).Clone() as Image;
                        pcbFreeze.BackgroundImageLayout = ImageLayout.Stretch;
                        pcbFreeze.Size = videoSourcePlayer.Size;
                        pcbFreeze.Location = videoSourcePlayer.Location;
                        pcbFreeze.Visible = true;
                        videoSourcePlayer.Visible = false;
                        return;
                    }
                    else if ((System.DateTime.Now - dtNewFrameCapture).TotalSeconds > 5.0)
                    {
                        dtNewFrameCapture = new DateTime(1, 1, 1);
                        lblVideoInfo.Text = "";
                        pcbFreeze.Visible = false;
                        videoSourcePlayer.Visible = true;
                    }
                    else
                    {
                        dtNewFrameCapture = new DateTime(1, 1, 1);
                        lblVideoInfo.Text = "";
                        pcbFreeze.Visible = false;
                        videoSourcePlayer.Visible = true;
                        return;
                    }
                    // Manual captures write into the last control in flwPictures.
                    newFoto = flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto;
                }
                newFoto.Name = "foto" + iFoto;
                newFoto.pcbImagem.BackColor = Color.FromArgb(43, 70, 126);
                // access_control is checked again after the target has been renamed and colored.
                if (DataBase.DataBase.access_control == -1)
                {
                    return;
                }

                // Available to use
                if (rdbManual.Checked)
                {
                    // Manual mode sets iFoto to the number of photo controls (all controls minus
                    // videos), so 5 controls with 1 video give 4. Automatic mode advances to the
                    // next slot.
                    iFoto = (flwPictures.Controls.Count - getTotalVideos(flwPictures));
                }
                else
                {
                    iFoto++;
                }

                // The origin tag with the camera name is set only while the player is running.
                if (videoSourcePlayer.IsRunning) // Save tag if is cam
                {
                    newFoto.pnlLabel.Tag = "EvviZa\r\n" + MultiLang.ml.ml_string(186, "Origem=") + cmbCamera.Text;
                }
                // Automatic mode: a slot that already holds an image is overwritten and saved with
                // false as the second argument, and its result is not checked. An empty slot is
                // saved with true and stops here if saving fails.
                if (rdbAutomatico.Checked == true)
                {
                    if (newFoto.pcbImagem.Image != null)
                    {
                        newFoto.pcbImagem.Image = (sender as Image).Clone() as Image;
                        SalvarImagemBD(newFoto, false, false);
                    }
                    else
                    {
                        newFoto.pcbImagem.Image = (sender as Image).Clone() as Image; //drop is null Image ucPhoto
                        if (!SalvarImagemBD(newFoto, true, false))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // If saving fails in manual mode, the last control in flwPictures is removed
                    // again.
                    newFoto.pcbImagem.Image = (sender as Image).Clone() as Image;
                    if (!SalvarImagemBD(newFoto, true, false))
                    {
                        flwPictures.Controls.Remove(flwPictures.Controls[flwPictures.Controls.Count - 1]);
                        return;
                    }
                }

                // The session end time moves to now after each stored photo.
                dtpDtFim.Value = System.DateTime.Now;
                if (rdbAutomatico.Checked == true)
                {
                    // SalvarCache runs only in automatic mode; ApagarCache deletes the cache once
                    // every slot is filled.
                    SalvarCache(newFoto);
                }
                // When iFoto still names an existing photo slot, that slot is selected, shown in
                // the main view when _area is set, and scrolled into view.
                if (iFoto < (flwPictures.Controls.Count - getTotalVideos(flwPictures)))
                {
                    if (_area != null) /// na área clinica não tem imagem principal
                        ChangeImage(flwPictures.Controls["foto" + iFoto] as ucPhoto);
                    (flwPictures.Controls["foto" + iFoto] as ucPhoto).isSelected = true;
                    pcvImagem.Refresh();
                    pcvImagem.Invalidate();
                    pcvView.Invalidate();
                    flwPictures.ScrollControlIntoView(flwPictures.Controls["foto" + iFoto]);
                }

                /// usado para fechar a captura quando selecionado a opção automática e ter cliclado no botão FINALIZAR
                if (rdbAutomatico.Checked == true)
                {
                    // Searches from iFoto to the last photo slot, then wraps round to the slots
                    // before iFoto, for the first empty ucPhoto and positions on it. With 4 slots,
                    // iFoto 2 and slots 0 and 3 empty, slot 3 is picked.
                    for (int i = iFoto; i < (flwPictures.Controls.Count - getTotalVideos(flwPictures)); i++)
                    {
                        if ((flwPictures.Controls["foto" + i] as ucPhoto).pcbImagem.Image == null)
                        {
                            ucPhotoPosition(flwPictures.Controls["foto" + i] as ucPhoto);
                            return;
                        }
                    }

                    for (int i = 0; i < iFoto; i++)
                    {
                        if ((flwPictures.Controls["foto" + i] as ucPhoto).pcbImagem.Image == null)
                        {
                            ucPhotoPosition(flwPictures.Controls["foto" + i] as ucPhoto);
                            return;
                        }
                    }

                    // No empty slot remains: the load-mode button becomes Finalizar with the
                    // finalizar1 resource image, the user is told, and the cache is deleted.
                    btnLoadMode.Texto = MultiLang.ml.ml_string(190, "Finalizar");
                    ResourceManager rm = new ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                    btnLoadMode.ButtonImage = (Bitmap)rm.GetObject("finalizar1");
                    MessageBox.Show(MultiLang.ml.ml_string(191, "Clique no botão Finalizar para encerrar."));
                    ApagarCache();
                }
                // end here

                if (rdbManual.Checked == true) // Ready to use Manually
                {
                    // In manual mode CapturaImagem is called after each completed save.
                    CapturaImagem();
                }
            }
        }

        /// <summary>
        /// Stores one BitmapEx into the given ucPhoto, or into a new unattached ucPhoto when
        /// controleObj is not one. The image and its Tag are cloned onto the control, and
        /// SalvarImagemBD also receives imageEx. A failed save throws so the caller learns of it,
        /// while access_control -1 or a null imageEx returns silently.
        /// </summary>
        protected virtual void addPictureFlow(object controleObj, BitmapEx imageEx)
        {
            ucPhoto newFoto = new ucPhoto();

            if (controleObj is ucPhoto)
            {
                newFoto = controleObj as ucPhoto;
            }
            if (DataBase.DataBase.access_control == -1)
            {
                return;
            }

            if (newFoto != null)
            {
                if (imageEx != null)
                {
                    newFoto.Name = "foto" + iFoto;
                    newFoto.pcbImagem.BackColor = Color.FromArgb(43, 70, 126);
                    newFoto.pcbImagem.Image = imageEx.GetImage().Clone() as Image;
                    newFoto.pcbImagem.Image.Tag = imageEx.Tag;
                    if (!SalvarImagemBD(newFoto, true, false, imageEx))
                    {
                        throw new Exception("");
                    }
                }
            }
        }

        /// <summary>
        /// Same as the BitmapEx overload, for a plain Image. Before saving it also writes a clone
        /// to beforesaveBD.jpg in the temp folder.
        /// </summary>
        protected virtual void addPictureFlow(object controleObj, Image image)
        {
            ucPhoto newFoto = new ucPhoto();
            if (controleObj is ucPhoto)
            {
                newFoto = controleObj as ucPhoto;
            }
            if (DataBase.DataBase.access_control == -1)
            {
                return;
            }

            if (newFoto != null)
            {
                if (image != null)
                {
                    newFoto.Name = "foto" + iFoto;
                    newFoto.pcbImagem.BackColor = Color.FromArgb(43, 70, 126);
                    newFoto.pcbImagem.Image = image.Clone() as Image;
                    newFoto.pcbImagem.Image.Tag = image.Tag;
                    (image.Clone() as Image).Save(System.IO.Path.GetTempPath()+@"\beforesaveBD.jpg");
                    if (!SalvarImagemBD(newFoto, true, false))
                    {
                        throw new Exception("");
                    }
                }
            }
        }

        /// <summary>
        /// Esta rotina é acionada dependendo da configuração do sistema
        /// mas de acordo com o tipo de entrada ela realiza alguma parte da lógica de salvamento 
        /// do paciente no BD
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void addPictureFlowButton2(object sender, EventArgs e) // Capture Image button press
        {
            // Left-button path; sender is the live frame and slot "foto"+iFoto must exist.
            // Automatic mode writes into that slot and manual mode into the last control.
            // cameraButton selects the step: LeftClickDown freezes, LeftClickUp unfreezes without
            // saving, and SaveLUp or RightClickKeyUp unfreezes and then saves.
            if (flwPictures.Controls["foto" + iFoto] is ucPhoto)
            {
                ucPhoto newFoto;
                if (rdbAutomatico.Checked == true)
                {
                    // Automatic New Photos
                    newFoto = flwPictures.Controls["foto" + iFoto] as ucPhoto;
                }
                else
                {
                    newFoto = flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto;
                }

                pcvView.strLocalizacaoAtual = MultiLang.ml.ml_string(180, "Captura Manual");

                if (cameraButton == (int)FrameMouseClick.LeftClickDown) // Saved
                {
                    dtNewFrameCapture = System.DateTime.Now;
                    // The freeze message differs when the selected camera item contains "sopro".
                    if (cmbCamera.SelectedItem.ToString().ToLower().IndexOf("sopro") >= 0)
                    {
                        lblVideoInfo.Text = MultiLang.ml.ml_string(584, "Imagem Salva. Pressione o botão para descongelar");
                    }
                    else
                    {
                        lblVideoInfo.Text = MultiLang.ml.ml_string(192, "Pressione para descongelar ou mantenha pressionado para salvar");
                    }
                    pcbFreeze.BackgroundImage = (sender as Image).Clone() as Image;
                    pcbFreeze.BackgroundImageLayout = ImageLayout.Stretch;
                    pcbFreeze.Size = videoSourcePlayer.Size;
                    pcbFreeze.Location = videoSourcePlayer.Location;
                    pcbFreeze.Visible = true;
                    videoSourcePlayer.Visible = false;

                    if (this.cmbCamera.SelectedItem.ToString().ToLower().IndexOf("sopro") < 0)//Em sensores SOPRO as imagens tem que ser salvas sem esperar o mouse Up
                    {
                        // Other sources stop here and wait for a release state; sopro sources fall
                        // through and save the same frame at once.
                        return;
                    }
                }
                else if (cameraButton == (int)FrameMouseClick.LeftClickUp) // Save button response
                {
                    // Capture Freeze
                    lblVideoInfo.Text = "";
                    // A short press releases the freeze, resets the freeze marker and the state,
                    // and saves nothing.
                    pcbFreeze.Visible = false;
                    pcbFreeze.BackgroundImage = null;
                    dtNewFrameCapture = new DateTime(1, 1, 1);
                    videoSourcePlayer.Visible = true;
                    cameraButton = 0;
                    return;
                }
                else if (cameraButton == (int)FrameMouseClick.SaveLUp || cameraButton == (int)FrameMouseClick.RightClickKeyUp)
                {
                    // The save states also unfreeze, then fall through to store sender.
                    lblVideoInfo.Text = "";
                    pcbFreeze.Visible = false;
                    pcbFreeze.BackgroundImage = null;
                    dtNewFrameCapture = new DateTime(1, 1, 1);
                    videoSourcePlayer.Visible = true;
                    cameraButton = 0;
                }

                newFoto.Name = "foto" + iFoto;
                newFoto.pcbImagem.BackColor = Color.FromArgb(43, 70, 126);
                newFoto.pnlLabel.Tag = "EvviZa\r\n" + MultiLang.ml.ml_string(186, "Origem=") + cmbCamera.Text;

                if (DataBase.DataBase.access_control == -1)
                {
                    return;
                }

                // Available to use

                if (rdbManual.Checked)
                {
                    // Same numbering as addPictureFlow: manual mode uses the photo count,
                    // automatic mode the next slot.
                    iFoto = (flwPictures.Controls.Count - getTotalVideos(flwPictures));
                }
                else
                {
                    iFoto++;
                }

                if (rdbAutomatico.Checked == true)
                {
                    if (newFoto.pcbImagem.Image != null)
                    {
                        newFoto.pcbImagem.Image = (sender as Image).Clone() as Image;
                        SalvarImagemBD(newFoto, false, false);
                    }
                    else
                    {
                        newFoto.pcbImagem.Image = (sender as Image).Clone() as Image; //Drop is null Image ucPhoto
                        if (!SalvarImagemBD(newFoto, true, false))
                        {
                            // On a failed save, iFoto becomes the photo count minus one and the
                            // slot's image is cleared, so the slot stays empty; 5 controls with 1
                            // video give iFoto 3.
                            iFoto = (flwPictures.Controls.Count-1) - getTotalVideos(flwPictures);
                            newFoto.pcbImagem.Image = null;
                            return;
                        }
                    }
                }
                else
                {
                    newFoto.pcbImagem.Image = (sender as Image).Clone() as Image;
                    if (!SalvarImagemBD(newFoto, true, false))
                    {
                        iFoto = (flwPictures.Controls.Count-1) - getTotalVideos(flwPictures);
                        newFoto.pcbImagem.Image = null;
                        return;
                    }
                }

                dtpDtFim.Value = System.DateTime.Now;
                if (rdbAutomatico.Checked == true)
                {
                    SalvarCache(newFoto);
                }
                // When iFoto still names an existing photo slot, that slot is selected, shown in
                // the main view when _area is set, and scrolled into view.
                if (iFoto < (flwPictures.Controls.Count - getTotalVideos(flwPictures)))
                {
                    if (_area != null) /// na área clinica não tem imagem principal
                        ChangeImage(flwPictures.Controls["foto" + iFoto] as ucPhoto);
                    (flwPictures.Controls["foto" + iFoto] as ucPhoto).isSelected = true;
                    pcvImagem.Refresh();
                    pcvImagem.Invalidate();
                    pcvView.Invalidate();
                    flwPictures.ScrollControlIntoView(flwPictures.Controls["foto" + iFoto]);
                }

                /// usado para fechar a captura quando selecionado a opção automática e ter cliclado no botão FINALIZAR
                if (rdbAutomatico.Checked == true)
                {
                    // Same wrap-around search for the first empty slot as in addPictureFlow.
                    for (int i = iFoto; i < (flwPictures.Controls.Count - getTotalVideos(flwPictures)); i++)
                    {
                        if ((flwPictures.Controls["foto" + i] as ucPhoto).pcbImagem.Image == null)
                        {
                            ucPhotoPosition(flwPictures.Controls["foto" + i] as ucPhoto);
                            return;
                        }
                    }

                    for (int i = 0; i < iFoto; i++)
                    {
                        if ((flwPictures.Controls["foto" + i] as ucPhoto).pcbImagem.Image == null)
                        {
                            ucPhotoPosition(flwPictures.Controls["foto" + i] as ucPhoto);
                            return;
                        }
                    }

                    // Every slot is filled: switch the button to Finalizar, tell the user and
                    // delete the cache.
                    btnLoadMode.Texto = MultiLang.ml.ml_string(190, "Finalizar");
                    ResourceManager rm = new ResourceManager("EvviZa.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                    btnLoadMode.ButtonImage = (Bitmap)rm.GetObject("finalizar1");
                    MessageBox.Show(MultiLang.ml.ml_string(193, "Clique no botão Finalizar para encerrar"));
                    ApagarCache();
                }
                // end here

                if (rdbManual.Checked == true) // Ready to use Manually
                {
                    // Manual mode prepares the next capture and leaves.
                    CapturaImagem();
                    return;
                }
            }
            else if (flwPictures.Controls["foto" + iFoto] == null)
            {
                // Capture Freeze
                lblVideoInfo.Text = "";
                // No slot with that name exists: the freeze is released and the state cleared, and
                // nothing is stored.
                pcbFreeze.Visible = false;
                pcbFreeze.BackgroundImage = null;
                videoSourcePlayer.Visible = true;
                cameraButton = 0;
                return;
            }
        }
    }
}
