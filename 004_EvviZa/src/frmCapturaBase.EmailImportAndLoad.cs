/*
 * Handles mailing, importing, saving and loading of the current patient's images and videos for
 * the capture form. SendEmail and SaveEmail build a MailMessage and turn it into an .eml file
 * marked as unsent; SendEmail then opens that file with the system's default handler instead of
 * delivering it. Import and load run on a BackgroundWorker whose DoWork handlers only loop, report
 * progress and pass each item to the UI thread through Invoke, so ImportImage, LoadVideos and
 * LoadImages can build controls in the selected tab's FlowLayoutPanel. SalvarImagemBD stores one
 * ucPhoto as an ImagemBD row, optionally after ApplyFilters runs the equalization, gamma,
 * contrast, brightness and sharpening settings from clsGeneral.dmConfig.dmCaptura. The shared form
 * field iFoto counts existing photos, which lets a failed import find the slot it added.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Net.Mime;
using System.Drawing.Printing;

using Vintasoft.Imaging;
using Vintasoft.Imaging.Codecs.Encoders;
using Vintasoft.Imaging.Codecs.Decoders;
using Vintasoft.Imaging.Codecs;

using DataBase;
using NorbeNex;
using FreeImageAPI;

using AForge.Imaging.Filters;

using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;

using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.UI;

using MultiLang;

using InternalDefault;
using License;
using Microsoft.Win32;


namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        #region protected methods...

        /// <summary>
        /// Acts only when the patient has an email address and at least one file is given;
        /// otherwise the method returns without doing anything.
        /// </summary>
        protected void SendEmail(List<string> fileNames)
        {
            //Send Email to patient
            if (_paciente.Email.Length > 0 && fileNames != null && fileNames.Count > 0)
            {
                // Empty settings are replaced with the default values declared for them, and the
                // replacement stays in Properties.Settings.Default for the session; this method
                // never calls Save, so it does not persist them.
                if (Properties.Settings.Default.EmailSubject == "")
                {
                    Properties.Settings.Default.EmailSubject = (string)Properties.Settings.Default.Properties["EmailSubject"].DefaultValue;
                }
                if (Properties.Settings.Default.EmailFrom == "")
                {
                    Properties.Settings.Default.EmailFrom = (string)Properties.Settings.Default.Properties["EmailFrom"].DefaultValue;
                }
                if (Properties.Settings.Default.EmailBody == "")
                {
                    Properties.Settings.Default.EmailBody = (string)Properties.Settings.Default.Properties["EmailBody"].DefaultValue;
                }
                
                //--Create email message
                MailMessage eMailMsg = new MailMessage();
                // MailAddress throws FormatException for a malformed sender, and this line runs
                // before either try block, so that exception leaves SendEmail.
                eMailMsg.From = new MailAddress(Properties.Settings.Default.EmailFrom);
                eMailMsg.Subject = Properties.Settings.Default.EmailSubject;
                // The body must be HTML because the logo is referenced by cid inside the markup of
                // the alternate view.
                eMailMsg.IsBodyHtml = true;
                        
                //--Add recipients
                eMailMsg.To.Add(new MailAddress(_paciente.Email, _paciente.Nome));

                //--Add image File
                Bitmap bmpPath = new Bitmap(Properties.Resources.DMLogo);
                ImageConverter converter = new ImageConverter();
                byte[] inArray = (byte[])converter.ConvertTo(bmpPath, typeof(byte[]));
                // The logo bytes are wrapped in a stream that feeds the LinkedResource below, so
                // the stream has to stay open until the message is written.
                MemoryStream mS = new MemoryStream(inArray);

                //--Create message richtext
                string strBody = "<span style='font-size: 12pt; color: black;'>" + Properties.Settings.Default.EmailBody.Replace("\r\n", "<br>") + ml.ml_string(220, "<br><br><br><br><img src=cid:companyLogo@dm.net width='64' height='64'/>   Este email foi enviado pelo software EvviZa.</span>");
                AlternateView htmlBody = AlternateView.CreateAlternateViewFromString(strBody, null, "text/html");

                LinkedResource mImageBody = new LinkedResource(mS, "image/jpeg");
                // This ContentId must match the cid in the HTML footer for the logo to appear
                // inline.
                mImageBody.ContentId = "companyLogo@dm.net";
                mImageBody.ContentType.Name = "companyLogo@dm.net";
                mImageBody.ContentType = new System.Net.Mime.ContentType("image/jpeg");

                // The logo is added to the HTML view and not to the attachment list, so it travels
                // as an inline part of that view.
                htmlBody.LinkedResources.Add(mImageBody);
                eMailMsg.AlternateViews.Add(htmlBody);

                //--Add files
                foreach (string strFile in fileNames)
                {
                    // Attachment opens each path immediately; a missing file throws here, outside
                    // the try blocks, and no mail file is written.
                    Attachment eMailAtt = new Attachment(strFile);
                    eMailMsg.Attachments.Add(eMailAtt);
                }

                try
                {
                    // Clearing the folder first means the loop further down finds only the message
                    // written now. A failed delete, for example on a locked file, is ignored, and
                    // older .eml files can then remain.
                    try
                    {
                        //--Delete Directory
                        if (Directory.Exists(Path.GetTempPath() + "\\ImageTemp"))
                        {
                            Directory.Delete(Path.GetTempPath() + "\\ImageTemp", true);
                        }
                    }
                    catch { }

                    //--Create Directory
                    Directory.CreateDirectory(Path.GetTempPath() + "\\ImageTemp");

                    //--Email Send...
                    SmtpClient eEMailClient = new SmtpClient("mysmtphost");
                    // With SpecifiedPickupDirectory the client writes the message as an .eml file
                    // into PickupDirectoryLocation instead of connecting, so the host name given
                    // to the constructor is never contacted.
                    eEMailClient.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;

                    eEMailClient.PickupDirectoryLocation = Path.GetTempPath() + "\\ImageTemp";
                    eEMailClient.Send(eMailMsg);
                }
                catch (Exception eErr)
                {
                    // Failures while preparing the folder or writing the message are shown to the
                    // user, and the code still goes on to look for a file to open.
                    MessageBox.Show(eErr.Message);
                }

                try
                {
                    if (Directory.Exists(Path.GetTempPath() + "\\ImageTemp"))
                    {
                        DirectoryInfo folder = new DirectoryInfo(Path.GetTempPath() + "\\ImageTemp");
                        String strNewFileName = "";
                        // The pickup file gets a generated name. The loop copies the first .eml
                        // whose path does not contain Mail_ into a new Mail_ file and stops after
                        // that one.
                        foreach (FileInfo file in folder.GetFiles("*.eml"))
                        {
                            if (file.FullName.IndexOf("Mail_") < 0)
                            {
                                // FileMode.CreateNew throws if a file with this time-based name
                                // already exists; the empty catch below then leaves the original
                                // file in place and opens nothing.
                                strNewFileName = file.DirectoryName + "\\Mail_" + DateTime.Now.ToString("hhMMss") + ".eml";
                                using (var writer = new FileStream(strNewFileName, FileMode.CreateNew))
                                {
                                    //---Add a new Header - > This is unsent;
                                    using (var header = new BinaryWriter(writer))
                                    {
                                        // Writing X-Unsent: 1 ahead of the original headers makes
                                        // mail clients that honor this header open the file as an
                                        // editable draft instead of a received message.
                                        header.Write(Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));

                                        header.Write(File.ReadAllBytes(file.FullName));

                                        // The original file is deleted only after all its bytes
                                        // have been copied into the new file.
                                        File.Delete(file.FullName);
                                    }
                                }
                                break;
                            }
                        }
                        if (File.Exists(strNewFileName))
                        {
                            // Opens the new .eml with the application associated with that
                            // extension. strNewFileName stays empty when nothing was copied, and
                            // File.Exists returns false for it.
                            Process.Start(strNewFileName);
                        }
                    }
                    
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes message to filename as raw MIME, optionally preceded by the X-Unsent header,
        /// without going through an SMTP client. It drives non-public members of System.Net.Mail
        /// through reflection: the MailWriter constructor that takes a Stream, MailMessage.Send
        /// taking a writer and a bool, and MailWriter.Close. If any lookup returns null, the next
        /// call on it throws NullReferenceException, and by then FileMode.Create has already
        /// truncated an existing file.
        /// </summary>
        public void SaveEmail(MailMessage message, string filename, bool addUnsentHeader = true)
        {
            using (var writer = File.Open(filename, FileMode.Create))
            {
                if (addUnsentHeader)
                {
                    //this is the magic... make it an UnSent message
                    var header = new BinaryWriter(writer);
                    // The header bytes go straight into the file stream before anything MailWriter
                    // writes, so they form the first line of the file.
                    header.Write(Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));
                }

                // We need to find the internal "Send" and "Close" methods to use
                // the filestream instead of an SmtpConnection as the output

                var assembly = typeof(SmtpClient).Assembly;
                var mailWriterType = assembly.GetType("System.Net.Mail.MailWriter");
                var mailWriterConstructor = mailWriterType.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new[] { typeof(Stream) }, null);

                // The MailWriter writes into the same FileStream, directly after the header.
                var mailWriter = mailWriterConstructor.Invoke(new object[] { writer });

                var sendMethod = typeof(MailMessage).GetMethod("Send",
                    BindingFlags.Instance | BindingFlags.NonPublic);

                // MailMessage serializes its headers, views and attachments through the writer;
                // the bool argument is passed as true.
                sendMethod.Invoke(message,
                    BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new object[] { mailWriter, true },
                    (CultureInfo)null);

                var closeMethod = mailWriter.GetType().GetMethod("Close",
                    BindingFlags.Instance | BindingFlags.NonPublic);

                // Close has to run while the using block still holds the FileStream open, so the
                // writer can finish its output into the file.
                closeMethod.Invoke(mailWriter,
                    BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new object[] { }, (CultureInfo)null);
            }
        }

        /// <summary>
        /// Execute the Background Process.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.ComponentModel.DoWorkEventArgs
        /// that contains the event data.</param>
        private void bgWorker1_DoWork_ImportImage(object sender, DoWorkEventArgs e)
        {
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker = sender as BackgroundWorker;

            // Culture is set on the worker thread from DataBase.strIdioma so that text and dates
            // produced on this thread follow the application's language.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(DataBase.DataBase.strIdioma);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(DataBase.DataBase.strIdioma);

            try
            {
                // e.Argument must be an object array with the file paths at index 0 and an int
                // date mode at index 1; ImportImage treats 1 as creation time and 2 as last write
                // time.
                int iType = (int)((object[])e.Argument)[1];
                string[] astrFileName = ((object[])e.Argument)[0] as string[];

                foreach (String strFile in astrFileName)
                {
                    // Cancellation is checked once per file, so a file already handed to the UI
                    // thread is finished before the loop stops.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // The third element marks the last file, so ImportImage selects only the final
                    // new photo. It uses LastIndexOf, so if a path appears twice, both occurrences
                    // take the later position; with four files, the second reports (1+1)*100/4 =
                    // 50 percent.
                    object param = new object[]{strFile, iType, 
                        ((Array.LastIndexOf<string>(astrFileName, strFile) == astrFileName.Length-1)?true:false)};

                    // Control.Invoke runs ImportImage on the UI thread and waits for it. For an
                    // EventHandler it passes the first argument as sender, which is how param
                    // reaches ImportImage's sender.
                    this.Invoke(new EventHandler(ImportImage), new object[] { param });

                    // Report Progress percentage   
                    worker.ReportProgress((Array.LastIndexOf<string>(astrFileName, strFile) + 1) * 100 / astrFileName.Length);
                    
                    // Wait 0.002 Seconds;
                    Thread.Sleep(2);                    
                }

                // The result text is set only when every file was processed without cancellation.
                e.Result = ml.ml_string(221, "Importação realizada com sucesso...");    
            }
            catch (Exception er)
            {
                // Any failure, including one raised by ImportImage through Invoke, is rethrown as
                // a new Exception carrying only the message, and the BackgroundWorker passes it to
                // its completed event as the error.
                throw new Exception(er.Message);
            }
        }

        /// <summary>
        /// Adds one imported file as a new photo at the end of the selected tab's panel. sender is
        /// the worker's array of path, date mode and last-file flag. The file is read into memory
        /// and wrapped in a BitmapEx; if anything on that path throws, the catch retries with
        /// Image.FromFile. Both paths add a slot, put the chosen file date in the title and the
        /// image Tag, record the import origin and hand the image to addPictureFlow.
        /// </summary>
        protected virtual void ImportImage(object sender, EventArgs e)
        {
            try
            {
                int iType = (int)((object[])sender)[1];
                string strFileName = ((object[])sender)[0] as string;
                bool isSelectNew = (bool)((object[])sender)[2];
                
                AnnotationViewer ImgPreview1;

                try
                {
                    using (MemoryStream MemStrm = new MemoryStream())
                    using (FileStream sr = File.OpenRead(strFileName.ToString()))
                    {
                        MemStrm.SetLength(sr.Length);
                        // The stream's length is set to the file size and the bytes are read
                        // directly into its buffer, which leaves Position at 0 for the decoder.
                        sr.Read(MemStrm.GetBuffer(), 0, (int)sr.Length);

                        // Any path containing dcm, in any letter case and anywhere in the name, is
                        // opened through an AnnotationViewer and re-encoded as TIFF into the same
                        // stream before BitmapEx reads it.
                        if (strFileName.ToLower().IndexOf("dcm", 0) >= 0)
                        {
                            ImgPreview1 = new AnnotationViewer();
                            ImgPreview1.Images.Add(strFileName.ToString());

                            // Length 0 discards the raw file bytes, so the TIFF output starts at
                            // the beginning of the stream.
                            MemStrm.SetLength(0);
                            ImgPreview1.Images[0].Save(MemStrm, new TiffEncoder());
                        }

                        // If decoding fails here, control passes to the catch below, which loads
                        // the file with Image.FromFile instead.
                        BitmapEx bitFileEx = new BitmapEx(MemStrm);
                                               
                        //Verifica Foto Secundária
                        iFoto = ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - getTotalVideos(tbcImages.SelectedTab.Controls[0]));
                        // iFoto is taken before the slot is added; the catch at the end of the
                        // method uses it to find that slot and remove it on failure.
                        createPicturesFlow(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel, 1);

                        //Localiza ultimo frame
                        string strTitle = (((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).lblTitle.Text);
                        // Keeps the first line of the title and replaces the rest with the file
                        // date, so a two-line title such as Foto 3 plus an old date becomes Foto 3
                        // plus a line break. A title with no line break makes Substring throw.
                        strTitle = strTitle.Substring(0, strTitle.IndexOf("\r\n")) + "\r\n";

                        if (iType == 1)
                        {
                            // The Tag holds a DateTime, which is the type SalvarImagemBD casts a
                            // photo image's Tag to when it sets the record date. For a date mode
                            // other than 1 or 2, no Tag is set and the title keeps its current
                            // text.
                            bitFileEx.Tag = new FileInfo(strFileName).CreationTime;
                            ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).lblTitle.Text = strTitle + (new FileInfo(strFileName).CreationTime.ToString(ml.ml_string(177, "dd/MM/yyyy")));
                        }
                        else if (iType == 2)
                        {
                            bitFileEx.Tag = new FileInfo(strFileName).LastWriteTime;
                            ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).lblTitle.Text = strTitle + (new FileInfo(strFileName).LastWriteTime.ToString(ml.ml_string(177, "dd/MM/yyyy")));    
                        }

                        ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).pnlLabel.Tag = "EvviZa\r\n" + ml.ml_string(222, "Origem=Imagem Importada");
                        
                        // The new slot is always the panel's last control, which is why every
                        // lookup here uses index Count - 1.
                        addPictureFlow(((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1]) as ucPhoto
                             , bitFileEx);
                    }
                }
                catch
                {
                    //Verifica Foto Secundária
                    iFoto = ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - getTotalVideos(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel));
                    // The fallback adds its own slot, and iFoto is recomputed the same way for the
                    // error path.
                    createPicturesFlow(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel, 1);

                    Image img = null;
                    try
                    {
                        img = Image.FromFile(strFileName);
                    }
                    catch
                    {
                        // If Image.FromFile also cannot read the file, the import of this file
                        // ends with a localized error, which the outer catch wraps again.
                        throw new Exception(ml.ml_string(223, "Erro ao importar imagem."));
                    }

                    //Localiza ultimo frame
                    string strTitle = ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).lblTitle.Text;
                    strTitle = strTitle.Substring(0, strTitle.IndexOf("\r\n")) + "\r\n";

                    if (iType == 1)
                    {
                        img.Tag = new FileInfo(strFileName).CreationTime;
                        ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).lblTitle.Text = strTitle + (new FileInfo(strFileName).CreationTime.ToString(ml.ml_string(177, "dd/MM/yyyy")));    
                    }
                    else if (iType == 2)
                    {
                        img.Tag = new FileInfo(strFileName).LastWriteTime;
                        ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).lblTitle.Text = strTitle + (new FileInfo(strFileName).LastWriteTime.ToString(ml.ml_string(177, "dd/MM/yyyy")));    
                    }

                    ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).pnlLabel.Tag = "EvviZa\r\n" + ml.ml_string(222, "Origem=Imagem Importada");
                    
                    // img is disposed right after this call, so whatever addPictureFlow keeps must
                    // not depend on this Image object.
                    addPictureFlow(((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1]) as ucPhoto
                    , img);

                    //--Dispose img
                    img.Dispose();
                }

                // Only the last file of a batch selects its photo.
                if (isSelectNew)
                {
                    ((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls[(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count - 1] as ucPhoto).isSelected = isSelectNew;
                }
            }
            catch (Exception eErr)
            {
                // On failure, the slot keyed Foto plus iFoto is removed when it has no saved
                // record, and the last control in flwPictures is then selected.
                if (flwPictures.Controls.Count > 0 && ((flwPictures.Controls["Foto" + iFoto.ToString()] as ucPhoto).imagemBD == null))
                {
                    flwPictures.Controls.RemoveByKey("Foto" + iFoto.ToString());
                }
                if (flwPictures.Controls.Count > 0)
                {
                    (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = true;
                }
                // The inner message is appended only when it is not empty.
                if (eErr.Message != "")
                {
                    throw new Exception(ml.ml_string(224, "Erro ao importar imagens") + " - " + eErr.Message);
                }

                throw new Exception(ml.ml_string(224, "Erro ao importar imagens"));
            }
        }

        /// <summary>
        /// Stores the image of one ucPhoto in the database and returns true only when Inserir or
        /// Alterar returns a value above zero. bNew chooses between creating an ImagemBD for
        /// _paciente and updating the record already attached to the control. applyFilters chooses
        /// whether the stored processed image comes from ApplyFilters or from the BitmapEx
        /// unchanged. Database errors are shown in a message box and return false.
        /// </summary>
        protected virtual bool SalvarImagemBD(Object _ucPhotoObj, bool bNew, bool applyFilters, BitmapEx imageEx)
        {

            ucPhoto _ucFoto = new ucPhoto();
            // Anything that is not a ucPhoto is replaced by a new, empty control, so the method
            // still runs, but on a control that is not part of the form.
            if (_ucPhotoObj is ucPhoto)
                _ucFoto = _ucPhotoObj as ucPhoto;

            LogMessageToFile("SalvarImagemBD#2 start...");

            Boolean bRetorno = false;
            ImagemBD m_ImagemBD = new ImagemBD();

            if (bNew)
            {
                m_ImagemBD.ID_Paciente = _paciente.ID_Paciente;
                m_ImagemBD.Descricao = ml.ml_string(225, "Imagem - ") + DateTime.Now.ToString(ml.ml_string(185, "dd/MM/yyyy HH:mm:ss"));
                // A new record always has format jpg, service 0 and the control's sequence control
                // id.
                m_ImagemBD.Formato = "jpg";
                m_ImagemBD.ID_Servico = 0;
                m_ImagemBD.Seq_Controle_ID = _ucFoto.Seq_Controle_ID;

                // An image Tag holding a DateTime, as ImportImage sets for imported files, becomes
                // the record date and is used in the description; with no Tag, the current time is
                // used. A Tag of any other type makes the cast throw.
                if (_ucFoto.pcbImagem.Image.Tag == null)
                {
                    m_ImagemBD.Data = System.DateTime.Now;
                }
                else
                {
                    m_ImagemBD.Data = (DateTime)_ucFoto.pcbImagem.Image.Tag;
                    m_ImagemBD.Descricao = ml.ml_string(225, "Imagem - ") + ((DateTime)_ucFoto.pcbImagem.Image.Tag).ToString(ml.ml_string(185, "dd/MM/yyyy HH:mm:ss"));
                }
            }
            else
            {
                // An update reuses the record held by the control and always sets its date to the
                // current time, even for imported images.
                m_ImagemBD = _ucFoto.imagemBD;
                m_ImagemBD.Data = System.DateTime.Now;
            }

            m_ImagemBD.ImagemEx = imageEx;

            // Info is rebuilt only when pnlLabel.Tag is a string; for an update without one, the
            // record keeps its previous Info. For an imported photo the lines read EvviZa,
            // Origem=Imagem Importada, and then something like Imagem 1024 x 768.
            if (_ucFoto.pnlLabel.Tag != null && _ucFoto.pnlLabel.Tag is String)
            {
                m_ImagemBD.Info = (String)_ucFoto.pnlLabel.Tag;

                // The capture-mode line is added only while the live video source is running and
                // the video option is not checked.
                if (videoSourcePlayer.IsRunning && !rdbVideo.Checked)
                {
                    if (rdbAutomatico.Checked)
                        m_ImagemBD.Info += "\r\n" + ml.ml_string(226, "Captura Automática - ") + cmbArea.Text + "/" + cmbSequencia.Text;
                    else
                        m_ImagemBD.Info += "\r\n" + ml.ml_string(180, "Captura Manual");
                }
                m_ImagemBD.Info += "\r\n" + ml.ml_string(194, "Imagem ") + m_ImagemBD.ImagemEx.Width + " x " + m_ImagemBD.ImagemEx.Height;
            }

            if (bNew)
            {
                if (applyFilters)
                    m_ImagemBD.Imagem_Processada = ApplyFilters(imageEx);
                else
                    m_ImagemBD.Imagem_Processada = (Image)imageEx.GetImageMark(null).Clone();

                try
                {
                    // Unless the original is meant to be shown, each X-ray window with a created
                    // handle gets its own clone of the record's Amostra image; XrayHama is called
                    // without the filter flag.
                    if (!clsGeneral.dmConfig.dmCaptura.ShowOriginal)
                    {
                        if (XrayEvo != null && XrayEvo.IsHandleCreated)
                            XrayEvo.SetLastImage((Image)m_ImagemBD.Amostra.Clone(), clsGeneral.dmConfig.dmCaptura.XRayFilterEnable);

                        if (XrayFit != null && XrayFit.IsHandleCreated)
                            XrayFit.SetLastImage((Image)m_ImagemBD.Amostra.Clone(), clsGeneral.dmConfig.dmCaptura.XRayFilterEnable);

                        if (XrayHama != null && XrayHama.IsHandleCreated)
                            XrayHama.SetLastImage((Image)m_ImagemBD.Amostra.Clone());
                    }

                    // After a successful insert, the control shows a clone of Amostra and keeps
                    // the record. The record's image fields are set to null, so only the control's
                    // copy stays referenced. A result of zero or less returns false with no
                    // message.
                    if (m_ImagemBD.Inserir() > 0)
                    {
                        _ucFoto.pcbImagem.Image = (Image)m_ImagemBD.Amostra.Clone();

                        m_ImagemBD.Amostra = null;
                        m_ImagemBD.Imagem_Processada = null;
                        m_ImagemBD.ImagemEx = null;
                        m_ImagemBD.Imagem = null;

                        _ucFoto.imagemBD = m_ImagemBD;
                        bRetorno = true;
                    }
                }
                catch (Exception eerr)
                {
                    // Any exception from the X-ray windows or the insert is reported in the same
                    // message and the method returns false.
                    MessageBox.Show(ml.ml_string(195, "Erro ao inserir imagem - ") + eerr.Message);
                    bRetorno = false;
                }
            }
            else
            {
                if (applyFilters)
                    m_ImagemBD.Imagem_Processada = ApplyFilters(imageEx);
                else
                    m_ImagemBD.Imagem_Processada = (Image)imageEx.GetImageMark(null).Clone();

                try
                {
                    if (!clsGeneral.dmConfig.dmCaptura.ShowOriginal)
                    {
                        if (XrayEvo != null && XrayEvo.IsHandleCreated)
                            XrayEvo.SetLastImage((Image)m_ImagemBD.Amostra.Clone(), clsGeneral.dmConfig.dmCaptura.XRayFilterEnable);

                        if (XrayFit != null && XrayFit.IsHandleCreated)
                            XrayFit.SetLastImage((Image)m_ImagemBD.Amostra.Clone(), clsGeneral.dmConfig.dmCaptura.XRayFilterEnable);

                        if (XrayHama != null && XrayHama.IsHandleCreated)
                            XrayHama.SetLastImage((Image)m_ImagemBD.Amostra.Clone());
                    }

                    // Same sequence as the insert path: on success the control takes a clone of
                    // Amostra and the record without its image data; otherwise the method returns
                    // false.
                    if (m_ImagemBD.Alterar() > 0)
                    {
                        _ucFoto.pcbImagem.Image = (Image)m_ImagemBD.Amostra.Clone();
                        m_ImagemBD.Imagem_Processada = null;
                        _ucFoto.imagemBD = m_ImagemBD;

                        m_ImagemBD.Imagem = null;
                        m_ImagemBD.Amostra = null;
                        m_ImagemBD.ImagemEx = null;

                        bRetorno = true;
                    }
                    else
                    {
                        bRetorno = false;
                    }

                }
                catch (Exception eerr)
                {
                    MessageBox.Show(ml.ml_string(227, "Erro ao alterar imagem - ") + eerr.Message);
                    bRetorno = false;
                }
            }

            LogMessageToFile("SalvarImagemBD#2 finish...");
            return bRetorno;
        }

        /// <summary>
        /// Applies the capture adjustments from clsGeneral.dmConfig.dmCaptura to m_BitmapEx and
        /// returns a new Image. Equalization, gamma, contrast and brightness run through DMFilters
        /// on a FreeImageBitmap, and optional sharpening runs through Vintasoft afterwards. The
        /// BitmapEx is rebuilt after the FreeImage steps so its Mark carries over into the
        /// GetImageMark result. Returns null when no FreeImage bitmap exists.
        /// </summary>
        protected Image ApplyFilters(BitmapEx m_BitmapEx)
        {
            object imgAjusted = null;

            FreeImageBitmap imgFilter = null;

            if (m_BitmapEx != null)
            {
                Stream ms = new MemoryStream();
                // The image passes through TIFF twice, first written by BitmapEx and then re-saved
                // by FreeImage, so the FreeImageBitmap is built from a stream that FreeImage wrote
                // itself.
                m_BitmapEx.Save(ms, ".tif");
                
                ms.Position = 0;
                
                FIBITMAP fiBitmap = FreeImage.LoadFromStream(ms);
                ms = new MemoryStream();
                FreeImage.SaveToStream(fiBitmap, ms, FREE_IMAGE_FORMAT.FIF_TIFF, FREE_IMAGE_SAVE_FLAGS.TIFF_NONE);
                ms.Position = 0;

                imgFilter = new FreeImageBitmap(ms, FREE_IMAGE_FORMAT.FIF_TIFF);
            }

            if (clsGeneral.dmConfig.dmCaptura.AutoEqualize)
            {
                try
                {
                    // If DMFilters.Equalize throws, imgFilter still holds the unequalized bitmap,
                    // and AForge's histogram equalization runs in place on a separate Bitmap taken
                    // from m_BitmapEx.
                    imgFilter = DMFilters.Equalize(imgFilter);
                    imgAjusted = imgFilter;
                }
                catch
                {
                    HistogramEqualization histogram = new HistogramEqualization();
                    imgAjusted = m_BitmapEx.GetImage();

                    histogram.ApplyInPlace((Bitmap)imgAjusted);
                }
                
            }

            // A FreeImageBitmap is built from imgAjusted only when none exists yet, which happens
            // only when m_BitmapEx was null.
            imgFilter = imgFilter != null ? imgFilter : new FreeImageBitmap((Bitmap)imgAjusted);

            if (imgFilter != null)
            {
                ///----Gamma Correction...
                double dblTmpGamma = 0;

                // Gamma 100 is neutral. Values below 100 map to factors above 1: for 50,
                // 400*50/100+100 is 300, then 500-300+1+100 is 301, so the factor is 3.01, and 0
                // gives 5.01. Values above 100 map below 1: for 300, (300-100)*100/400 is 50, then
                // 100-50+1 is 51, so the factor is 0.51.
                if (clsGeneral.dmConfig.dmCaptura.Gamma < 100)
                {
                    dblTmpGamma = (400 * clsGeneral.dmConfig.dmCaptura.Gamma / 100) + 100;
                    dblTmpGamma = (500 - dblTmpGamma + 1) + 100;
                }
                else if (clsGeneral.dmConfig.dmCaptura.Gamma > 100)
                {
                    dblTmpGamma = (clsGeneral.dmConfig.dmCaptura.Gamma - 100) * 100 / 400;
                    dblTmpGamma = (100 - dblTmpGamma + 1);
                }

                // Gamma is applied only when it is not neutral; contrast and brightness always run
                // with their configured values.
                if (clsGeneral.dmConfig.dmCaptura.Gamma != 100)
                {
                    imgFilter = DMFilters.GammaCorrection(imgFilter, (dblTmpGamma / 100));
                }

                imgFilter = DMFilters.ContrastAdjust(imgFilter, clsGeneral.dmConfig.dmCaptura.Contrast);
                imgFilter = DMFilters.BrightnessAdjust(imgFilter, clsGeneral.dmConfig.dmCaptura.Brightness);

                using (MemoryStream mem = new MemoryStream())
                {
                    imgFilter.Save(mem, FREE_IMAGE_FORMAT.FIF_PNG);

                    // Mark is copied to the rebuilt BitmapEx so that GetImageMark uses the same
                    // mark on the filtered pixels.
                    string strMark = m_BitmapEx.Mark;

                    m_BitmapEx = new BitmapEx(mem);
                    m_BitmapEx.Mark = strMark;

                    imgAjusted = m_BitmapEx.GetImageMark(null);
                     
                }
            }
            else
            {
                return null;
            }

            // Sharpening runs only for a positive radius. A single command is capped at radius 50
            // and any excess goes to a second command, so 80 gives 50 then 30, and 120 gives 50
            // then 70. The image is converted to Rgb24 before either command.
            if (clsGeneral.dmConfig.dmCaptura.UnSharpRadius > 0)
            {
                VintasoftImage img = new VintasoftImage((Bitmap)imgAjusted, false);

                Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand command = new Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand();
                command.BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.Overlay;
                command.Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.SharpeningHighpass;
                command.OverlayAlpha = 1.0f;
                command.Radius = (clsGeneral.dmConfig.dmCaptura.UnSharpRadius > 50 ? 50 : clsGeneral.dmConfig.dmCaptura.UnSharpRadius);

                Vintasoft.Imaging.ImageProcessing.CompositeCommand newCommand;
                if (clsGeneral.dmConfig.dmCaptura.UnSharpRadius > 50)
                {                    
                    //---Se o radius foi maior que a capacidade, jogo o restante...
                    Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand aesCommand = new Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand();
                    aesCommand.BlendingMode = command.BlendingMode;
                    aesCommand.Filter = command.Filter;
                    aesCommand.OverlayAlpha = 1.0f;
                    aesCommand.Radius = (clsGeneral.dmConfig.dmCaptura.UnSharpRadius - 50);

                    newCommand = new Vintasoft.Imaging.ImageProcessing.CompositeCommand(new Vintasoft.Imaging.ImageProcessing.ProcessingCommandBase[] { new Vintasoft.Imaging.ImageProcessing.ChangePixelFormatCommand(Vintasoft.Imaging.PixelFormat.Rgb24), command, aesCommand});
                }
                else
                {
                    newCommand = new Vintasoft.Imaging.ImageProcessing.CompositeCommand(new Vintasoft.Imaging.ImageProcessing.ProcessingCommandBase[] { new Vintasoft.Imaging.ImageProcessing.ChangePixelFormatCommand(Vintasoft.Imaging.PixelFormat.Rgb24), command });
                }

                newCommand.ExecuteInPlace(img);
                // GetAsBitmap replaces the result with the sharpened pixels.
                imgAjusted = img.GetAsBitmap();
            }

            // The result is either the filtered image from GetImageMark or the sharpened bitmap.
            return imgAjusted as Image;
        }

        /// <summary>
        /// Execute the Background Process.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.ComponentModel.DoWorkEventArgs
        /// that contains the event data.</param>
        private void bgWorker1_DoWork_LoadImagesVideos(object sender, DoWorkEventArgs e)
        {
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker = sender as BackgroundWorker;
            
            // e.Argument may be an object array with a bool at index 0, passed on to LoadVideos
            // and LoadImages, and an int patient id at index 1. Entries that are missing or have
            // the wrong type keep the defaults false and clsGeneral.id_paciente.
            bool isNew = false;
            int iSelectIdPaciente = clsGeneral.id_paciente;
            if (e.Argument != null && e.Argument is object[])
            {
                if ((e.Argument as object[])[0] is bool)
                {
                    isNew = (bool)(e.Argument as object[])[0];
                }
                if ((e.Argument as object[])[1] is int)
                {
                    iSelectIdPaciente = (int)(e.Argument as object[])[1];
                }
            }

            // As in the import worker, the thread culture follows DataBase.strIdioma.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(DataBase.DataBase.strIdioma);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(DataBase.DataBase.strIdioma);

            LogMessageToFile("Start bgWorker1_DoWork_LoadImagesVideos");

            Video objVideo = new Video();
            // Videos are loaded first and images afterwards, each read as a DataView of the
            // patient's rows.
            DataView dtView = objVideo.Selecionar(iSelectIdPaciente, 0);

            if (dtView.Count > 0)
            {
                iFoto = 1;    
            }

            LogMessageToFile("Após video.selecionar - bgWorker1_DoWork_LoadImagesVideos");

            // Progress runs from 0 to 100 for the videos and then again for the images; with 3
            // rows the reports are 33, 66 and 100. An empty view skips its loop, so the division
            // never runs with zero.
            for (int i = 0; i < dtView.Count; i++)
            {
                // Each row is sent as row, index, total and isNew; LoadVideos prepares the video
                // slots when it receives index 0.
                object ojbDtView = new object[]{dtView[i], i, dtView.Count, isNew};
                this.Invoke(new EventHandler(LoadVideos), new object[] { ojbDtView });

                // Report Progress percentage   
                worker.ReportProgress((i + 1) * 100 / dtView.Count);

                // Wait 0.002 Seconds;
                Thread.Sleep(2);   
            }
            LogMessageToFile("Após laço video - bgWorker1_DoWork_LoadImagesVideos");

            ImagemBD objImagemBDo = new ImagemBD();

            int iTmpTotalObj = dtView.Count;
            // iFoto is set to the number of videos before the photos are loaded.
            iFoto = iTmpTotalObj;

            LogMessageToFile("Antes imagemBDo.selecionar - bgWorker1_DoWork_LoadImagesVideos");
            dtView = objImagemBDo.Selecionar(iSelectIdPaciente, 0);
            LogMessageToFile("Após imagemBDo.selecionar - bgWorker1_DoWork_LoadImagesVideos");
            for (int i = 0; i < dtView.Count; i++)
            {
                object ojbDtView = new object[] { dtView[i], i, dtView.Count, isNew };
                this.Invoke(new EventHandler(LoadImages), new object[] { ojbDtView });

                // Report Progress percentage   
                worker.ReportProgress((i + 1) * 100 / dtView.Count);

                // Wait 0.002 Seconds;
                Thread.Sleep(2);   
            }
            LogMessageToFile("Após laço imagemBD - bgWorker1_DoWork_LoadImagesVideos");
        }
        
        /// <summary>
        /// Fills one video slot from a database row on the UI thread. sender must be an object
        /// array holding a DataRowView, its index and the total count; otherwise the call returns
        /// without changing anything. The first row clears ImgPreview2 and creates the video slots.
        /// Each row is then passed to PrepareControlImage for the control keyed video plus its
        /// index.
        /// </summary>
        protected virtual void LoadVideos(object sender, EventArgs e)
        {
            LogMessageToFile("start LoadVideos");
            if (sender == null || !(sender is object[]) || !((sender as object[])[0] is DataRowView) || !((sender as object[])[1] is int) || !((sender as object[])[2]is int))
            {
                return;
            }
            
            DataRowView drFoto1Video = (DataRowView)(sender as object[])[0];
            int iCount = (int)(sender as object[])[1];
            int iTotalVideo = (int)(sender as object[])[2];
            bool isNew = false;

            // The array must have at least four elements; isNew is set only when the fourth
            // element is a bool.
            if ((sender as object[])[3] != null && (sender as object[])[3] is bool)
            {
                isNew = (bool)(sender as object[])[3];
            }
            
            if (iCount == 0)
            {
                // The progress form header is changed once, when the first video row arrives.
                frmProgressTmp.strHeader = ml.ml_string(228, "Carregando videos");

                //---Paginar antes e visualização assim não descarrega e descarrega tudo separado.....
                ImgPreview2.Images.ClearAndDisposeItems();
                createVideoFlow(iTotalVideo);

                // isNew selects the overload that builds the slots in the selected tab's panel.
                if (isNew)
                {
                    createVideoFlow(tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel, iTotalVideo);
                }
                else
                {
                    createVideoFlow(iTotalVideo);
                }                
            }

            // Slots are found by the key video followed by the row index, so row 0 goes to video0
            // in the selected tab's panel; a missing key passes null to PrepareControlImage.
            PrepareControlImage(((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls["video" + iCount]) as ucVideo, drFoto1Video);

            if (iCount == 0)
            {
                // The start date picker takes the data column of the first row; a DBNull value
                // there makes the cast throw.
                dtpDtIni.Value = (DateTime)drFoto1Video["data"];
            }
            LogMessageToFile("finish LoadVideos");
        }
        #endregion
    }
}
