/*
 * Plays a stored video from the database in a modal window, handles play, pause and stop for it,
 * and supports a frame-freeze view, proportional resizing, tooth markers and video thumbnail
 * selection. btnPlayVideo_Click writes the video bytes to a temp AVI file and builds the window
 * with a CamViewer named "camViewer" and a "pnlCommand" panel of buttons. The other handlers find
 * those pieces again by those names through Parent and Controls lookups, so the names and the
 * nesting must stay as built. The viewer's Tag and its player's Tag hold timestamps that the frame
 * overlay and the pause logic share. frmTmp, camViewer, bPressed and writer2 are form fields that
 * several handlers read and reset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NorbeNex;
using AForge.Video.DirectShow;
using TwainDotNet;
using Vintasoft.Imaging;
using Vintasoft.Imaging.UI;
using AForge.Controls;
using System.IO;
using AForge.Video.FFMPEG;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.Annotation;
using EvviZa.Properties;


using System.IO.Ports;
using System.Xml.Linq;
using DataBase;
using System.Windows.Threading;
using FitComm;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        // (Mono cannot load WPF types: the WPF sender of btnPlayVideo_Click is read here so that the handler loads.)
        private bool VideoWPF(object sender, out int iIDPaciente, out int iIDVideo)
        {
            // Out parameters must be assigned before any return, so both IDs start at 0 and stay 0
            // when the sender is not recognised.
            iIDPaciente = iIDVideo = 0;
            // Accepts only a WPF control whose parent chain is UniformGrid, then Grid, then
            // ucPhotoWPF; any other sender returns false.
            if (!(sender is System.Windows.Controls.Control && ((System.Windows.Controls.Control)sender).Parent is System.Windows.Controls.Primitives.UniformGrid && ((System.Windows.Controls.Primitives.UniformGrid)((System.Windows.Controls.Control)sender).Parent).Parent is System.Windows.Controls.Grid && ((System.Windows.Controls.Grid)((System.Windows.Controls.Primitives.UniformGrid)((System.Windows.Controls.Control)sender).Parent).Parent).Parent is ucPhotoWPF))
                return false;
            // Climbs two levels past ucPhotoWPF and casts them to Grid and ucVideoWPF without a
            // type test, so this step depends on that exact nesting.
            iIDVideo = ((ucVideoWPF)((System.Windows.Controls.Grid)((ucPhotoWPF)((System.Windows.Controls.Grid)((System.Windows.Controls.Primitives.UniformGrid)((System.Windows.Controls.Control)sender).Parent).Parent).Parent).Parent).Parent).video.ID_Video;
            iIDPaciente = ((ucVideoWPF)((System.Windows.Controls.Grid)((ucPhotoWPF)((System.Windows.Controls.Grid)((System.Windows.Controls.Primitives.UniformGrid)((System.Windows.Controls.Control)sender).Parent).Parent).Parent).Parent).Parent).video.ID_Paciente;
            return true;
        }

        /// <summary>
        /// Loads the clicked video's row, writes the film to a temp file and shows it in a modal
        /// player window sized from the stored thumbnail.
        /// </summary>
        protected void btnPlayVideo_Click(object sender, EventArgs e)
        {
            // Does nothing while the live camera player is running.
            if (videoSourcePlayer.IsRunning)
            {
                return;
            }


            // The thumbnail is used only for its Width and Height when sizing the window; it stays
            // null when the row has none.
            Image tempImage = null;
            // WinForms path: the clicked control sits two levels below a ucVideo, which holds the
            // patient and video IDs.
            if (sender is Control && ((Control)sender).Parent.Parent is EvviZa.ucVideo)
            {
                // Selecionar looks up the row by patient ID and video ID. The DataView is disposed
                // at the end of the block.
                using (DataView dtvVideo = new DataBase.Video().Selecionar(((ucVideo)((Control)sender).Parent.Parent).video.ID_Paciente, ((ucVideo)((Control)sender).Parent.Parent).video.ID_Video))
                {
                    if (dtvVideo.Count > 0)
                    {
                        // The "filme" bytes overwrite tmpVideo.avi in the temp folder
                        // (FileMode.Create), so each play replaces the previous file.
                        if (dtvVideo[0]["filme"] != DBNull.Value)
                        {
                            using (MemoryStream mVideo = new MemoryStream((byte[])dtvVideo[0]["filme"]))
                            {
                                using (var fs = new FileStream(Path.GetTempPath() + "\\tmpVideo.avi", FileMode.Create))
                                {
                                    mVideo.CopyTo(fs);
                                }
                            }
                        }
                        else
                        {
                            // With no film stored, the method returns before the live camera is
                            // disconnected or any window is built.
                            return;
                        }

                        // The "amostra" thumbnail is optional; without it the window falls back to
                        // a fixed size.
                        if (dtvVideo[0]["amostra"] != DBNull.Value)
                        {
                            using (MemoryStream mVideo = new MemoryStream((byte[])dtvVideo[0]["amostra"]))
                            {
                                tempImage = Image.FromStream(mVideo);
                            }
                        }

                    }
                }
            }
            else if (!(sender is Control) && VideoWPF(sender, out int iIDPaciente, out int iIDVideo))
            {
                // WPF path: same load, temp-file write and thumbnail steps as above, using the IDs
                // read by VideoWPF. If the sender matches neither branch, nothing is written and
                // playback opens whatever tmpVideo.avi already holds.
                using (DataView dtvVideo = new DataBase.Video().Selecionar(iIDPaciente, iIDVideo))
                {
                    if (dtvVideo.Count > 0)
                    {
                        if (dtvVideo[0]["filme"] != DBNull.Value)
                        {
                            using (MemoryStream mVideo = new MemoryStream((byte[])dtvVideo[0]["filme"]))
                            {
                                using (var fs = new FileStream(Path.GetTempPath() + "\\tmpVideo.avi", FileMode.Create))
                                {
                                    mVideo.CopyTo(fs);
                                }
                            }
                        }
                        else
                        {
                            return;
                        }

                        if (dtvVideo[0]["amostra"] != DBNull.Value)
                        {
                            using (MemoryStream mVideo = new MemoryStream((byte[])dtvVideo[0]["amostra"]))
                            {
                                tempImage = Image.FromStream(mVideo);
                            }
                        }

                    }
                }
            }

            if (videoSourcePlayer != null)
            {
                videoSourcePlayer.Visible = false;

                // Stops the live camera first so only the file source is playing while the dialog
                // is open.
                Disconnect();

                // Connect stays disabled while the modal dialog is open and is enabled again once
                // ShowDialog returns.
                btnConnect.Enabled = false;

                // A new CamViewer is made for each play and kept in the camViewer field, which
                // SetCaptureSize also uses.
                this.camViewer = new CamViewer();

                // The handlers below look this control up by the name "camViewer", so the name
                // must not change.
                this.camViewer.Name = "camViewer";

                this.camViewer.Visible = true;
                this.camViewer.BorderStyle = BorderStyle.FixedSingle;

                this.camViewer.videoSourcePlayer.AutoSizeControl = false;

                // NewFrame draws the elapsed-time overlay. PlayingFinished hides the viewer and
                // re-enables Play when the file ends.
                this.camViewer.videoSourcePlayer.NewFrame += new AForge.Controls.VideoSourcePlayer.NewFrameHandler(this.videoPlayer_NewFrame);
                this.camViewer.videoSourcePlayer.PlayingFinished += new AForge.Video.PlayingFinishedEventHandler(videoSourcePlayer_PlayingFinished);

                // Nothing plays yet; frmTmp_Load starts the source by simulating a Play click.
                FileVideoSource fileSource = new FileVideoSource(Path.GetTempPath() + "\\tmpVideo.avi");
                camViewer.videoSourcePlayer.VideoSource = fileSource;

                // frmTmp is a shared field that the diagnostic and freeze handlers also read.
                frmTmp = new Form();
                frmTmp.ShowIcon = false;
                frmTmp.ShowInTaskbar = false;
                frmTmp.FormBorderStyle = FormBorderStyle.Sizable;
                frmTmp.MaximizeBox = false;
                frmTmp.MinimizeBox = false;
                frmTmp.StartPosition = FormStartPosition.CenterScreen;

                if (tempImage != null)
                {
                    // Example: a 640x480 thumbnail gives a 660x560 window, which is 20 pixels
                    // wider and 80 pixels taller (40 of them for the command panel).
                    frmTmp.Width = tempImage.Width + 20;
                    frmTmp.Height = tempImage.Height + 40 + 40;
                }
                else
                {


                    frmTmp.Width = 800;
                    frmTmp.Height = 700;
                }

                // frmTmp_Load and VideoPlayerShow find this panel by the name "pnlCommand".
                Panel pnl = new Panel();
                pnl.Name = "pnlCommand";

                pnl.BorderStyle = BorderStyle.FixedSingle;
                pnl.Height = 40;


                Button btnPlay = new Button();
                btnPlay.Name = "btnPlay";
                btnPlay.Tag = "Play";
                // Play and Pause share one handler, which tells them apart by Name and not by Tag.
                btnPlay.Click += new EventHandler(btnPlayPause_Click);
                btnPlay.Width = 35;
                btnPlay.Height = 35;
                btnPlay.BackColor = Color.Black;
                btnPlay.BackgroundImage = Resources.play;
                btnPlay.BackgroundImageLayout = ImageLayout.Zoom;
                btnPlay.BackColor = Color.Transparent;
                btnPlay.Anchor = AnchorStyles.None;
                pnl.Controls.Add(btnPlay);

                Button btnStop = new Button();
                btnStop.Name = "btnStop";
                btnStop.Tag = "Stop";
                btnStop.Click += new EventHandler(btnStop_Click);
                btnStop.Width = 35;
                btnStop.Height = 35;
                btnStop.BackgroundImage =Resources.stop;
                btnStop.BackgroundImageLayout = ImageLayout.Zoom;
                btnStop.BackColor = Color.Transparent;
                btnStop.Anchor = AnchorStyles.None;
                pnl.Controls.Add(btnStop);

                Button btnPause = new Button();
                btnPause.Name = "btnPause";
                btnPause.Tag = "Pause";
                btnPause.Click += new EventHandler(btnPlayPause_Click);
                btnPause.Width = 35;
                btnPause.Height = 35;
                btnPause.BackgroundImage =Resources.pause;
                btnPause.BackgroundImageLayout = ImageLayout.Zoom;
                btnPause.BackColor = Color.Transparent;
                btnPause.Anchor = AnchorStyles.None;
                pnl.Controls.Add(btnPause);

                frmTmp.Controls.Add(pnl);
                pnl.Dock = DockStyle.Bottom;

                // Lays out Pause, Play and Stop centred, with 5-pixel gaps. Example: a 640-pixel
                // panel puts Pause at (640-105-10)/2 = 262, Play at 302 and Stop at 342.
                pnl.Controls["btnPause"].Left = (pnl.Width - pnl.Controls["btnPlay"].Width * 3 - 10) / 2;
                pnl.Controls["btnPlay"].Left = pnl.Controls["btnPause"].Left + pnl.Controls["btnPause"].Width + 5;
                pnl.Controls["btnStop"].Left = pnl.Controls["btnPlay"].Left + pnl.Controls["btnPlay"].Width + 5;

                // Centres the buttons vertically: (40-35)/2 = 2 pixels from the top.
                pnl.Controls["btnPlay"].Top = (pnl.Height - pnl.Controls["btnPlay"].Height) / 2;
                pnl.Controls["btnPause"].Top = pnl.Controls["btnPlay"].Top;
                pnl.Controls["btnStop"].Top = pnl.Controls["btnPlay"].Top;



                frmTmp.Controls.Add(camViewer);

                frmTmp.Controls["camViewer"].Anchor = AnchorStyles.None;
                frmTmp.Controls["camViewer"].Top = 0;
                frmTmp.Controls["camViewer"].Left = 0;

                frmTmp.Controls["camViewer"].SendToBack();
                frmTmp.Controls["camViewer"].Dock = DockStyle.Fill;

                frmTmp.Controls["camViewer"].Refresh();
                frmTmp.Controls["camViewer"].Invalidate();



                // Load starts playback and FormClosing stops it and detaches the source, so every
                // play cycle is paired with a teardown.
                frmTmp.Load += new EventHandler(frmTmp_Load);
                frmTmp.FormClosing += new FormClosingEventHandler(frmTmp_FormClosingVideo);


                ToolTip t = new ToolTip();
                t.SetToolTip(btnPlay, "Play");
                t.SetToolTip(btnStop, "Stop");
                t.SetToolTip(btnPause, "Pause");
                frmTmp.Invalidate();


                // Blocks until the player window is closed.
                frmTmp.ShowDialog();

                btnConnect.Enabled = true;


            }

        }

        /// <summary>
        /// Stops playback but keeps the source attached (bCloseForm false), so a later Play can
        /// call Start on the same player. Enables Play, disables Pause, hides the viewer and clears
        /// its pause timestamp.
        /// </summary>
        void btnStop_Click(object sender, EventArgs e)
        {
            ((Control)sender).Parent.Controls["btnPause"].Enabled = false;
            ((Control)sender).Parent.Controls["btnPlay"].Enabled = true;
            ((Control)sender).Parent.Parent.Controls["camViewer"].Visible = false;
            ((Control)sender).Parent.Parent.Controls["camViewer"].Tag = null;
            CloseCurrentVideoSource(((CamViewer)((Control)sender).Parent.Parent.Controls["camViewer"]).videoSourcePlayer, false);

        }

        /// <summary>
        /// Stops the live camera player, waits for its thread to end and detaches the source. Any
        /// exception is swallowed, so a failed stop does not block playback.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                if (videoSourcePlayer.VideoSource != null)
                {
                    videoSourcePlayer.SignalToStop();
                    videoSourcePlayer.WaitForStop();
                    videoSourcePlayer.VideoSource = null;
                    videoSourcePlayer.Visible = false;
                    bThreadRunning = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// The player's Tag holds the playback start time and is set on the first frame. Each frame
        /// then gets the elapsed time drawn in red at (5,5). Example: start 10:00:00 and now
        /// 10:01:05 draw "00:01:05".
        /// </summary>
        void videoPlayer_NewFrame(object sender, ref Bitmap image)
        {

            if (((Control)sender).Tag == null)
            {
                ((Control)sender).Tag = DateTime.Now;
            }

            DateTime now = DateTime.Now;

            // The Graphics and the brush are made for each frame and disposed right after drawing.
            Graphics g = Graphics.FromImage(image);
            SolidBrush brush = new SolidBrush(System.Drawing.Color.Red);

            if (((Control)sender).Tag != null)
            {
                g.DrawString((now - (DateTime)((Control)sender).Tag).ToString("hh':'mm':'ss"), this.Font, brush, new PointF(5, 5));
            }

            brush.Dispose();
            g.Dispose();

        }

        /// <summary>
        /// This event can arrive off the UI thread, so VideoPlayerShow runs through Invoke to hide
        /// the viewer and enable Play. Clearing the Tag makes the next play restart the clock.
        /// </summary>
        void videoSourcePlayer_PlayingFinished(object sender, AForge.Video.ReasonToFinishPlaying reason)
        {


            Invoke(new VideoShow(VideoPlayerShow), sender, false);
            ((Control)sender).Tag = null;
        }
        /// <summary>
        /// Play enables Pause and disables Play; Pause does the reverse.
        /// </summary>
        void btnPlayPause_Click(object sender, EventArgs e)
        {
            ((Control)sender).Parent.Controls["btnPause"].Enabled = ((Control)sender).Name == "btnPlay" ? true : false;
            ((Control)sender).Parent.Controls["btnPlay"].Enabled = !(((Control)sender).Name == "btnPlay") ? true : false;

            // The viewer is reached from the button through its panel and then the form.
            if (((Control)sender).Parent.Parent.Controls["camViewer"] != null && ((Control)sender).Parent.Parent.Controls["camViewer"] is CamViewer)
            {

                // While running, both buttons call Pause on the player. Pause stores the pause
                // time in the viewer's Tag. Play moves the player's start time forward by the
                // paused span, so the overlay leaves out the pause.
                if (((CamViewer)((Control)sender).Parent.Parent.Controls["camViewer"]).videoSourcePlayer.IsRunning)
                {
                    if (((Control)sender).Name == "btnPause")
                    {
                        ((Control)sender).Parent.Parent.Controls["camViewer"].Tag = DateTime.Now;
                    }
                    else
                    {
                        // Example: started 10:00:00, paused 10:00:30 and resumed 10:00:50 gives a
                        // duration of 20 s, so the start becomes 10:00:20 and the overlay resumes
                        // at 00:00:30. This needs the viewer's Tag to hold a DateTime from an
                        // earlier Pause.
                        TimeSpan duration = DateTime.Now - (DateTime)((Control)sender).Parent.Parent.Controls["camViewer"].Tag;
                        ((CamViewer)((Control)sender).Parent.Parent.Controls["camViewer"]).videoSourcePlayer.Tag = ((DateTime)((Control)((CamViewer)((Control)sender).Parent.Parent.Controls["camViewer"]).videoSourcePlayer).Tag + duration);
                    }
                    ((CamViewer)((Control)sender).Parent.Parent.Controls["camViewer"]).videoSourcePlayer.Pause();
                }

                else
                {

                    ((CamViewer)((Control)sender).Parent.Parent.Controls["camViewer"]).Visible = true;

                    ((CamViewer)((Control)sender).Parent.Parent.Controls["camViewer"]).videoSourcePlayer.Start();

                    ((Control)sender).Parent.Parent.Controls["camViewer"].Tag = null;
                }
            }

        }
        /// <summary>
        /// Shows the viewer and starts playback as soon as the window opens by running the Play
        /// click handler.
        /// </summary>
        void frmTmp_Load(object sender, EventArgs e)
        {
            ((CamViewer)((Form)sender).Controls["camViewer"]).Visible = true;
            btnPlayPause_Click(((Control)sender).Controls["pnlCommand"].Controls["btnPlay"], e);

        }


        /// <summary>
        /// Closing the window passes true, so the file source is detached as well as stopped.
        /// </summary>
        void frmTmp_FormClosingVideo(object sender, FormClosingEventArgs e)
        {
            ((CamViewer)((Form)sender).Controls["camViewer"]).Visible = false;
            CloseCurrentVideoSource(((CamViewer)((Form)sender).Controls["camViewer"]).videoSourcePlayer, true);

        }

        /// <summary>
        /// Tears down a player. It does nothing when no source is attached; otherwise it
        /// unsubscribes the frame handler that matches the player's parent, resets the recording
        /// fields, closes any open video writer and stops the player.
        /// </summary>
        private void CloseCurrentVideoSource(VideoSourcePlayer videoPlayer, bool bCloseForm)
        {
            if (videoPlayer.VideoSource != null)
            {
                // A CamViewer named "CamViewerDiag" also drops the diagnostic handler. Removing a
                // delegate that was never added has no effect.
                if (((Control)videoPlayer).Parent is CamViewer && ((Control)videoPlayer).Parent.Name == "CamViewerDiag")
                {
                    videoPlayer.NewFrame -= new VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame_Diagnostico);
                }

                if (((Control)videoPlayer).Parent is CamViewer)
                {
                    videoPlayer.NewFrame -= new VideoSourcePlayer.NewFrameHandler(videoPlayer_NewFrame);
                }
                else
                {
                    videoPlayer.NewFrame -= new VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame);
                }
                // Resets the recording state: iniVideoRecord to its default, bPressed,
                // cameraButton, and writer2 closed, disposed and set to null.
                iniVideoRecord = new DateTime();

                bPressed = false;
                cameraButton = 0;
                if (writer2 != null && writer2 is VideoFileWriter)
                {
                    ((VideoFileWriter)writer2).Close();
                    ((VideoFileWriter)writer2).Dispose();

                    writer2 = null;
                }
                ((Control)videoPlayer).Tag = null;

                // Asks for a graceful stop and polls up to 30 times at 100 ms (about 3 s). Stop
                // then forces the player down if it is still running.
                videoPlayer.SignalToStop();



                for (int i = 0; i < 30; i++)
                {
                    if (!videoPlayer.IsRunning)
                        break;

                    System.Threading.Thread.Sleep(100);
                }

                if (videoPlayer.IsRunning)
                    videoPlayer.Stop();




                // Only closing the window detaches the source; Stop keeps it so Play can restart
                // it.
                if (bCloseForm)
                {
                    videoPlayer.VideoSource = null;
                }
                Invalidate();
            }
        }
        /// <summary>
        /// While the viewer is still hidden and frmTmp.Tag is unset, the first frame's size is sent
        /// to SetCaptureSize. That method sets frmTmp.Tag, so this runs once. A pending bPressed
        /// freezes the current frame and is then cleared.
        /// </summary>
        private void videoSourcePlayer_NewFrame_Diagnostico(object sender, ref Bitmap image)
        {
            if (!((Control)sender).Visible && !bPressed && frmTmp.Tag == null)
            {
                originalVideoSize = image.Size;


                Invoke(new EventHandler(SetCaptureSize), image);
            }

            if (bPressed)
            {


                Invoke(new EventHandler(VideoFreeze), (Image)image);
                bPressed = false;
            }
        }
        /// <summary>
        /// Scales camViewer to the frame's aspect ratio within its current size, matches the
        /// imgFreeze overlay to it and centres both in frmTmp. This needs a control named
        /// "imgFreeze" in frmTmp.
        /// </summary>
        void SetCaptureSize(object sender, EventArgs e)
        {
            frmTmp.Tag = true;
            camViewer.Size = ResizeProportion(((Image)sender).Size, camViewer.Size);
            frmTmp.Controls["imgFreeze"].Size = camViewer.Size;
            // Example: an 800x700 form and a 640x480 viewer give Top 350-240 = 110 and Left
            // 400-320 = 80.
            camViewer.Top = (frmTmp.Height) / 2 - camViewer.Height / 2;
            camViewer.Left = frmTmp.Width / 2 - camViewer.Width / 2;
            frmTmp.Controls["imgFreeze"].Location = camViewer.Location;
            camViewer.Visible = true;
        }

        /// <summary>
        /// Toggles between the live "camViewerDiag" viewer and a frozen copy of the given frame
        /// shown in imgFreeze, but only while that viewer is running.
        /// </summary>
        public void VideoFreeze(object sender, EventArgs e)
        {
            try
            {
                if (frmTmp.Controls["camViewerDiag"] is CamViewer && ((CamViewer)frmTmp.Controls["camViewerDiag"]).videoSourcePlayer.IsRunning)
                {
                    ((PictureBox)frmTmp.Controls["imgFreeze"]).BackgroundImage = (Image)((Image)sender).Clone();

                    frmTmp.Controls["imgFreeze"].Visible = !frmTmp.Controls["imgFreeze"].Visible;
                    frmTmp.Controls["imgFreeze"].BringToFront();
                    frmTmp.Controls["camViewerDiag"].Visible = !frmTmp.Controls["camViewerDiag"].Visible;
                    frmTmp.Invalidate();
                }
            }
            catch
            {
                // On any error, the message is shown and imgFreeze is rebuilt. The new PictureBox
                // takes the old one's size before the old one is removed, is placed at the
                // viewer's location, gets the frame copy, and the diagnostic viewer's visibility
                // is toggled.
                MessageBox.Show(MultiLang.ml.ml_string(181, "Video Freeze Error..."));
                PictureBox imgFreeze = new PictureBox();
                imgFreeze.Name = "imgFreeze";

                imgFreeze.Name = "imgFreeze";
                imgFreeze.Width = camViewer.Width;
                imgFreeze.BackgroundImageLayout = ImageLayout.Zoom;
                imgFreeze.Visible = true;
                imgFreeze.SizeMode = PictureBoxSizeMode.Zoom;
                imgFreeze.Size = frmTmp.Controls["imgFreeze"].Size;
                frmTmp.Controls.Remove(frmTmp.Controls["imgFreeze"]);

                frmTmp.Controls.Add(imgFreeze);
                imgFreeze.Location = camViewer.Location;
                imgFreeze.BringToFront();



                ((PictureBox)frmTmp.Controls["imgFreeze"]).BackgroundImage = (Image)((Image)sender).Clone();


                frmTmp.Controls["camViewerDiag"].Visible = !frmTmp.Controls["camViewerDiag"].Visible;
                frmTmp.Invalidate();
            }

        }

        /// <summary>
        /// Fits original inside newSize while keeping the aspect ratio by taking the smaller of the
        /// two scale factors. Example: 1280x720 into 800x700 gives factors 0.625 and 0.972, so
        /// 0.625 is used and the result is 800x450.
        /// </summary>
        Size ResizeProportion(Size original, Size newSize)
        {
            Size tempSize = new Size();
            double sizeW = ((double)newSize.Width / (double)original.Width);
            double sizeH = ((double)newSize.Height / (double)original.Height);
            double sizeP = sizeW < sizeH ? sizeW : sizeH;
            tempSize.Height = Convert.ToInt32(original.Height * (sizeP));
            tempSize.Width = Convert.ToInt32(original.Width * (sizeP));

            return tempSize;
        }

        /// <summary>
        /// Places a marker on both image viewers for each tooth that belongs to the current
        /// location. The loop reads Current and calls MoveNext, so it covers every row only when
        /// bsTeethPosition starts on its first row.
        /// </summary>
        protected void LoadTeethPosition()
        {
            for (int i = 0; i < bsTeethPosition.Count; i++)
            {
                // Tooth is one bit and Teeth is a mask of bits. Example: Tooth 4 (100b) and Teeth
                // 6 (110b) give 4 > 0, so the marker is placed; Tooth 1 with Teeth 6 gives 0 and
                // is skipped.
                if (((Convert.ToUInt64(((DataRowView)bsTeethPosition.Current)["Tooth"]) & Convert.ToUInt64(((DataRowView)bsLocalizacao.Current)["Teeth"])) > 0))
                {
                    pcvImagem.SetPosTooth((clsGeneral.Teeth)Convert.ToUInt64(((DataRowView)bsTeethPosition.Current)["Tooth"]), (int)((DataRowView)bsTeethPosition.Current)["ToothPosX"], (int)((DataRowView)bsTeethPosition.Current)["ToothPosY"]);
                    pcvView.SetPosTooth((clsGeneral.Teeth)Convert.ToUInt64(((DataRowView)bsTeethPosition.Current)["Tooth"]), (int)((DataRowView)bsTeethPosition.Current)["ToothPosX"], (int)((DataRowView)bsTeethPosition.Current)["ToothPosY"]);
                }
                bsTeethPosition.MoveNext();
            }
        }

        /// <summary>
        /// The sender is the player. The CamViewer two levels up is shown or hidden, and the
        /// pnlCommand buttons are found three levels up. bShow true enables Pause and disables
        /// Play.
        /// </summary>
        private void VideoPlayerShow(Object sender, bool bShow)
        {

            if (((Control)sender).Parent.Parent is CamViewer)
            {
                ((CamViewer)((Control)sender).Parent.Parent).Visible = bShow;
            }

            ((Control)sender).Parent.Parent.Parent.Controls["pnlCommand"].Controls["btnPause"].Enabled = bShow;
            ((Control)sender).Parent.Parent.Parent.Controls["pnlCommand"].Controls["btnPlay"].Enabled = !bShow;



        }

        /// <summary>
        /// When a ucVideo becomes selected, it records the patient and video in the panel's Tag,
        /// scrolls to that thumbnail and shows it in ImgPreview2. This is skipped while live
        /// capture runs in manual mode.
        /// </summary>
        private void ucVideo1_isSelectedChanged(object sender, EventArgs e)
        {
            if (sender is ucVideo)
            {
                if (((ucVideo)sender).isSelected)
                {
                    if (videoSourcePlayer.IsRunning)
                    {
                        if (rdbManual.Checked)
                        {
                            return;
                        }
                    }
                    ucVideo tmp = ((ucVideo)sender);
                    FlowLayoutPanel tempPanel = (FlowLayoutPanel)((Control)sender).Parent;
                    // The PacienteSelecao object is created on the first selection and updated in
                    // place afterwards.
                    if (tempPanel.Tag == null)
                    {
                        tempPanel.Tag = new PacienteSelecao(clsGeneral.id_paciente, (int)tmp.Tag);
                    }
                    else
                    {
                        PacienteSelecao tempSelecao = (PacienteSelecao)tempPanel.Tag;
                        tempSelecao.ID_Paciente = clsGeneral.id_paciente;
                        tempSelecao.ID_Selected = (int)tmp.Tag;
                    }
                    // The control's Tag is the video ID; the thumbnail control is named "video"
                    // plus that ID.
                    iFoto = (int)tmp.Tag;

                    ((FlowLayoutPanel)((ucVideo)sender).Parent).ScrollControlIntoView(((FlowLayoutPanel)((ucVideo)sender).Parent).Controls["video" + iFoto]);

                    
                    if (tmp.pcbImagem.Image != null)
                    {
                        ImgPreview2.SuspendLayout();
                        try
                        {
                            // Disposes the previous preview images and adds a Bitmap copy of the
                            // selected thumbnail.
                            ImgPreview2.Images.ClearAndDisposeItems();
                            ImgPreview2.Images.Add(new VintasoftImage(new Bitmap(((ucVideo)((FlowLayoutPanel)((ucVideo)sender).Parent).Controls["video" + iFoto]).pcbImagem.Image), false));
                        }
                        catch
                        {
                            // If the preview fails, iFoto is set to the panel's control count
                            // minus one minus getTotalVideos.
                            iFoto = ((FlowLayoutPanel)((ucVideo)sender).Parent).Controls.Count - 1 - getTotalVideos((FlowLayoutPanel)((ucVideo)sender).Parent);
                        }
                        ImgPreview2.ResumeLayout();
                        // The info menu item is enabled only for non-empty Info; when Info is null
                        // it keeps its current state.
                        if (tmp.video.Info != null)
                        {
                            informacaoToolStripMenuItem.Enabled = !(tmp.video.Info.Length == 0);
                        }
                    }
               

                }
            }
        }


    }
}
