using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Windows.Input;
using AForge.Controls;
using AForge.Video.FFMPEG;
using DataBase;
using NorbeNex;
using ImageProcess;
using License;
using MultiLang;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.Codecs.Encoders;
using Vintasoft.Imaging.UI;
using static MultiLang.ml;
using MessageBox = System.Windows.Forms.MessageBox;
using MenuItem = System.Windows.Controls.MenuItem;
using UserControl = System.Windows.Controls.UserControl;
using Control = System.Windows.Forms.Control;
using MouseEventHandler = System.Windows.Input.MouseEventHandler;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace EvviZa
{
    public partial class frmCapturaTablet : frmCapturaBase
    {
        #region Construtor

        /// <summary>
        /// Initializes a new instance of the <see cref="frmCapturaTablet"/> class.
        /// </summary>
        public frmCapturaTablet()
        {
            // The designer layout has to exist before createMenuItem runs, because createMenuItem
            // hangs its WinForms capture menu on btnCapture.
            InitializeComponent();
            // Both constructors run the same two steps in the same order, so any new setup step
            // needs adding to both.
            createMenuItem();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, except that the patient id goes to the base
        /// form's constructor.
        /// </summary>
        public frmCapturaTablet(int id_paciente) : base(id_paciente)
        {
            InitializeComponent();
            createMenuItem();
        }

        #endregion

        #region Localização

        /// <summary>
        /// The order of Items in cmnuImageMenu matters: Classificar 0, separator 1, Localização 2,
        /// separator 3, Informação 4, separator 5, Apagar 6, Selecionar Todas 7, Inverter Seleção
        /// 8, separator 9, Imprimir 10. The selection handlers enable or disable the info entry as
        /// Items[4], so inserting an entry before it breaks that code.
        /// </summary>
        private void createMenuItem()
        {
            cmnuImageMenu.Items.Add(mnuClassificar);
            cmnuImageMenu.Items.Add(new System.Windows.Controls.Separator());
            cmnuImageMenu.Items.Add(mnuLocalizacao);
            cmnuImageMenu.Items.Add(new System.Windows.Controls.Separator());
            
            // The info item is a local variable, so later code can reach it only by its position,
            // Items[4].
            MenuItem mnuInformacao = new MenuItem() { Header = ml_string(29, "Informação") };
            mnuInformacao.Click += new System.Windows.RoutedEventHandler(menuItemInformacao_Click);
            cmnuImageMenu.Items.Add(mnuInformacao);
            
            // mnuApaga is a field because the Opened handler changes its header and enabled state;
            // the Click handler is attached once here.
            mnuApaga.Click += new System.Windows.RoutedEventHandler(menuItemApaga_Click);
            
            cmnuImageMenu.Items.Add(new System.Windows.Controls.Separator());
            cmnuImageMenu.Items.Add(mnuApaga);
            
            MenuItem mnuSelecionarTodas = new MenuItem() { Header = ml_string(31, "Selecionar Todas") };
            mnuSelecionarTodas.Click += new System.Windows.RoutedEventHandler(menuItemSelecionarTodas_Click);
            cmnuImageMenu.Items.Add(mnuSelecionarTodas);

            MenuItem mnuInverterSelecao = new MenuItem() { Header = ml_string(32, "Inverter Seleção") };
            mnuInverterSelecao.Click += new System.Windows.RoutedEventHandler(menuItemInverterSelecao_Click);
            cmnuImageMenu.Items.Add(mnuInverterSelecao);
            
            cmnuImageMenu.Items.Add(new System.Windows.Controls.Separator());

            MenuItem mnuImprimir = new MenuItem() { Header = ml_string(33, "Imprimir Seleção") };
            mnuImprimir.Click += new System.Windows.RoutedEventHandler(menuItemImprimir_Click);
            cmnuImageMenu.Items.Add(mnuImprimir);

            // The enabled state of the entries is worked out again each time the menu opens,
            // because it depends on which thumbnail the menu was opened over and on whether a
            // capture is running.
            cmnuImageMenu.Opened += new RoutedEventHandler(cmnuImageMenu_Opened);

            // The handlers are attached by index, so "Gravar" must stay at index 0 and
            // "Descongelar" at index 1.
            cmnuCaptura.MenuItems.Add(new System.Windows.Forms.MenuItem() {Text = ml_string(267, "Gravar")});
            cmnuCaptura.MenuItems[0].Click += new System.EventHandler(cmnuCapturaGravar_Click);
            cmnuCaptura.MenuItems.Add(new System.Windows.Forms.MenuItem() { Text = ml_string(268, "Descongelar") });
            cmnuCaptura.MenuItems[1].Click += new System.EventHandler(cmnuCapturaDescongelar_Click);
            // The capture button's right-click menu writes a code into cameraButton and sets
            // bPressed; the frame callbacks read them back.
            btnCapture.ContextMenu = cmnuCaptura;
        }

        /// <summary>
        /// Sets cameraButton to 111 while a video is being saved (bSaveVideo) and to 11 otherwise;
        /// addPictureFlowButton2 and addVideoFlowButton2 treat 11 as a request to drop the frozen
        /// frame and show live video again.
        /// </summary>
        void cmnuCapturaDescongelar_Click(object sender, EventArgs e)
        {
            // Only the cameraButton code and the bPressed flag change here; the capture callbacks
            // do the actual work.
            cameraButton = (bSaveVideo) ? 111 : 11;
            bPressed = true;
        }

        /// <summary>
        /// Moves cameraButton from 0 to 2, or from any other value to 12. addPictureFlowButton2
        /// handles 2 and 12 alike by going back to live view and then saving the frame;
        /// addVideoFlowButton2 saves the recorded video on 12.
        /// </summary>
        void cmnuCapturaGravar_Click(object sender, EventArgs e)
        {
            // Worked case: a frozen frame holding cameraButton 1 becomes 12, so the next frame
            // callback clears the freeze and saves.
            cameraButton = (cameraButton == 0) ? 2 : 12;
            bPressed = true;
        }

        /// <summary>
        /// PlacementTarget is the thumbnail under the menu: a ucPhotoWPF, or a ucVideoWPF whose
        /// inner ucPhotoWPF1 holds the selection flags.
        /// </summary>
        void cmnuImageMenu_Opened(object sender, System.Windows.RoutedEventArgs e)
        {
            // The fresh ucPhotoWPF is replaced by one of the two branches below; any other kind of
            // target leaves the video branch to dereference a null.
            ucPhotoWPF _ucPhoto1 = new ucPhotoWPF();
            if ((sender as System.Windows.Controls.ContextMenu).PlacementTarget is ucPhotoWPF)
                _ucPhoto1 = (sender as System.Windows.Controls.ContextMenu).PlacementTarget as ucPhotoWPF;
            else
                _ucPhoto1 = ((sender as System.Windows.Controls.ContextMenu).PlacementTarget as ucVideoWPF).ucPhotoWPF1;
            // Delete, classify and locate act on the selected thumbnail, so they are turned off
            // when the one under the menu is not selected.
            if (!_ucPhoto1.isSelected) {
                mnuApaga.IsEnabled = false;
                mnuClassificar.IsEnabled = false;
                mnuLocalizacao.IsEnabled = false;
            } else {
                // For a selected thumbnail these entries are enabled only when neither the camera
                // player nor a Twain session is running, so stored images are not changed during
                // capture.
                mnuApaga.IsEnabled = (videoSourcePlayer.IsRunning || TwainRunning) ? false : true;
                mnuClassificar.IsEnabled = (videoSourcePlayer.IsRunning || TwainRunning) ? false : true;
                mnuLocalizacao.IsEnabled = (videoSourcePlayer.IsRunning || TwainRunning) ? false : true;
            }

            // Videos have no service or location, so classify and locate are turned off for them
            // and the delete entry is relabelled for videos.
            if ((sender as System.Windows.Controls.ContextMenu).PlacementTarget is ucVideoWPF)
            {
                mnuClassificar.IsEnabled = false;
                mnuLocalizacao.IsEnabled = false;
                mnuApaga.Header = ml_string(247, "Apagar Video");
            }
            else
                mnuApaga.Header = ml_string(30, "Apagar Imagem");

            // Under the NewRCD version setting, deleting is disabled and so are the nested entries
            // of both menus.
            if (clsGeneral.App_NewVersion == General.eVersion.NewRCD)
            {
                mnuApaga.IsEnabled = false;
                // In the location menu, the inner loop disables mnusub once for each of its
                // children, so second-level entries that have at least one child end up disabled.
                foreach (System.Windows.Controls.MenuItem mnu in mnuLocalizacao.Items)
                    foreach (System.Windows.Controls.MenuItem mnusub in mnu.Items)
                        foreach (System.Windows.Controls.MenuItem mnusubsub in mnusub.Items)
                            mnusub.IsEnabled = false;

                // In the classification menu, every second-level entry is disabled.
                foreach (System.Windows.Controls.MenuItem mnu in mnuClassificar.Items)
                    foreach (System.Windows.Controls.MenuItem mnusub in mnu.Items)
                        mnusub.IsEnabled = false;
            }
            // This check runs last, so access_control of -1 turns off classify, locate and delete
            // whatever the earlier checks chose.
            if (DataBase.DataBase.access_control == -1)
            {
                mnuClassificar.IsEnabled = false;
                mnuLocalizacao.IsEnabled = false;
                mnuApaga.IsEnabled = false;
            }
        }

        /// <summary>
        /// Walks the list box of the selected tab (not necessarily ehwImages) in display order and
        /// keeps every thumbnail that is single-selected or ticked for multi-selection. The result
        /// is empty when nothing is selected.
        /// </summary>
        protected override List<object> SelectedImages()
        {
            List<object> lstSelectedImages = new List<object>();
            // Assumes the first control of the selected tab page is an ElementHostWrapPanel; the
            // Load handler puts one there for the first tab.
            foreach (object uPhoto in (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items)
            {
                // A video's selection flags live on its embedded ucPhotoWPF1, so videos are tested
                // through it while the list holds the ucVideoWPF itself.
                if (uPhoto is ucVideoWPF)
                {
                    if ((uPhoto as ucVideoWPF).ucPhotoWPF1.isMultiSelected || (uPhoto as ucVideoWPF).ucPhotoWPF1.isSelected)
                        lstSelectedImages.Add(uPhoto);
                }
                else if ((uPhoto as ucPhotoWPF).isMultiSelected || (uPhoto as ucPhotoWPF).isSelected)
                {
                    lstSelectedImages.Add(uPhoto);
                }
            }
            return lstSelectedImages;
        }

        /// <summary>
        /// BackgroundWorker body for exporting. e.Argument is the export dialog: its folder Tag
        /// gives the target directory and cmbExtension.Tag is a bool that decides whether failures
        /// are swallowed. Each selected item is written out, progress is reported, and an email
        /// step can follow.
        /// </summary>
        protected override void bgWorker1_DoWork_ExportImage(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // The worker thread takes the database language as its culture so that ml_string texts
            // and date formats match the UI thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(DataBase.DataBase.strIdioma);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(DataBase.DataBase.strIdioma);

            // The dialog is read here, so the caller has to have set both Tags before starting the
            // worker.
            frmExportImage frmExport = e.Argument as frmExportImage;
            // This bool is read only in the catch block at the end, where it decides whether a
            // failure is rethrown.
            bool bGravarEmailServidorProprio = (bool)frmExport.cmbExtension.Tag;
            string strDirToUse = (string)frmExport.Tag;

            Action actionPreparePatient = null;
            Action actionSaveImage = null;
            Action actionPrepareSend = null;

            try
            {
                int iCount = 1;
                List<string> lstFileNames = new List<string>();
                List<object> lstSelectedImages = new List<object>();

                // SelectedImages reads WPF controls, so it runs on the UI thread through Invoke
                // and the list comes back by capture.
                Invoke(new Action(() =>
                {
                    lstSelectedImages = SelectedImages();
                }));

                // Items come in display order; lstFileNames grows only when a file is actually
                // written.
                foreach (var uPhoto in lstSelectedImages)
                {
                    // Cancellation is checked once before each item; e.Cancel tells
                    // RunWorkerCompleted that the run was cancelled.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // Selection is tested again per item, so an item whose flags were cleared
                    // after the list was taken is skipped.
                    if ((uPhoto is ucPhotoWPF && ((uPhoto as ucPhotoWPF).isMultiSelected || (uPhoto as ucPhotoWPF).isSelected))
                    || (uPhoto is ucVideoWPF && ((uPhoto as ucVideoWPF).ucPhotoWPF1.isMultiSelected || (uPhoto as ucVideoWPF).ucPhotoWPF1.isSelected)))
                    {
                        if (uPhoto is ucVideoWPF)
                        {
                            // The video's film bytes are loaded from the database and copied to
                            // "<folder>\<first line of Titulo>.avi"; for example Titulo
                            // "Vdo_12\r\n<date>" gives "Vdo_12.avi". A video with no stored film
                            // writes nothing.
                            actionPreparePatient = () =>
                            {
                                using (DataView dv = new Video().Selecionar((uPhoto as ucVideoWPF).video.ID_Paciente, (uPhoto as ucVideoWPF).video.ID_Video))
                                {
                                    if (dv.Count > 0 && dv[0]["filme"] != DBNull.Value)
                                    {
                                        using (MemoryStream mStr2 = new MemoryStream((byte[])dv[0]["filme"]))
                                        {
                                            // FileMode.Create overwrites a file with the same
                                            // name, so two items whose titles share a first line
                                            // end up as one file.
                                            using (FileStream fStr2 = new FileStream(strDirToUse + "\\" + (uPhoto as ucVideoWPF).ucPhotoWPF1.Titulo.Substring(0, (uPhoto as ucVideoWPF).ucPhotoWPF1.Titulo.IndexOf("\r\n")) + ".avi", FileMode.Create))
                                            {
                                                mStr2.CopyTo(fStr2);
                                                lstFileNames.Add(fStr2.Name);
                                            }
                                        }
                                        // The file's creation time is set to the video's Data; a
                                        // failure here is ignored so the copied file stays.
                                        try
                                        {
                                            File.SetCreationTime(strDirToUse + "\\" + (uPhoto as ucVideoWPF).ucPhotoWPF1.Titulo.Substring(0, (uPhoto as ucVideoWPF).ucPhotoWPF1.Titulo.IndexOf("\r\n")) + ".avi", (uPhoto as ucVideoWPF).video.Data);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            };
                            // The lambda reads control properties, so it runs on the UI thread.
                            Invoke(actionPreparePatient);
                        }
                        else
                        {
                            // Photos are written by SaveImage2, which receives the file list and
                            // counter by ref and so can add names and advance the numbering.
                            actionSaveImage = () =>
                            {
                                SaveImage2((uPhoto as ucPhotoWPF).imagemBD, (uPhoto as ucPhotoWPF).Titulo, ref lstFileNames, frmExport, ref iCount);
                            };
                            Invoke(actionSaveImage);
                        }
                    }
                    
                    // Progress is files written × 100 / items selected, capped at 90 so the email
                    // and final steps own the rest. Example: 3 files out of 4 reports 75; 4 out of
                    // 4 would be 100 but is reported as 90.
                    if (((lstFileNames.Count * 100) / lstSelectedImages.Count) >= 90)
                        worker.ReportProgress(90);
                    else
                        worker.ReportProgress((lstFileNames.Count * 100) / lstSelectedImages.Count);
                    // A very short pause between items.
                    Thread.Sleep(2);
                }

                // Email is sent after every file is written, with the whole list of written paths.
                if (frmExport.chkEmail.Checked)
                {
                    if (actionPrepareSend == null)
                    {
                        actionPrepareSend = () =>
                        {
                            frmProgressTmp.strHeader = ml_string(215, "Preparando imagens para envio de email");
                        };
                    }
                    // The progress form is a UI control, so its header text is changed through
                    // Invoke.
                    Invoke(actionPrepareSend);
                    worker.ReportProgress(90);
                    SendEmail(lstFileNames);
                }
                
                // 100 is reported only after a successful run; the pause gives the progress form
                // time to show it.
                worker.ReportProgress(100);
                Thread.Sleep(500);
                // e.Result carries the success text to the RunWorkerCompleted handler.
                e.Result = ml_string(216, "Exportação realizada com sucesso...");
            }
            catch
            {
                // Any failure from the steps above lands here. When the dialog's bool Tag is true
                // the error is dropped; otherwise a localized exception is thrown, which
                // BackgroundWorker passes to RunWorkerCompleted as e.Error.
                if (!bGravarEmailServidorProprio)
                    throw new Exception(ml_string(217, "Ocorreram problemas na exportação..."));
            }
        }

        /// <summary>
        /// Cancel button of the progress form, passed in as sender. Nothing happens unless the
        /// worker supports cancellation; otherwise, after an import, the last thumbnail is selected
        /// so the view has a current item, then cancellation is requested and the progress form is
        /// closed.
        /// </summary>
        protected override void buttonCancel_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.WorkerSupportsCancellation == true)
            {
                if (ehwImages.myListBox.Items.Count > 0)
                {
                    // The current operation is recognised by comparing the progress header with
                    // the same localized string the import sets, so the check works in any
                    // language.
                    if ((sender as NorbeNex.frmProgress).strHeader == ml_string(232, "Importando imagens..."))
                    {
                        // Only the last item is selected, the one most recently added by the
                        // import.
                        if (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] is ucPhotoWPF)
                            (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = true;
                        else if (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] is ucVideoWPF)
                            (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucVideo).isSelected = true;
                    }
                }
                // CancelAsync only raises CancellationPending; the worker stops at its next check.
                backgroundWorker1.CancelAsync();
                // allowClose is set first so that the progress form accepts the Close call.
                frmProgressTmp.allowClose = true;
                frmProgressTmp.Close();
            }
        }

        /// <summary>
        /// Imports one file. sender is object[] { path, date mode, select flag }. The file is first
        /// decoded as a BitmapEx; if that fails anywhere, it is decoded again with
        /// System.Drawing.Image.FromFile. Either way a new thumbnail slot is created, its title
        /// gets the file date, and addPictureFlow saves it to the database.
        /// </summary>
        protected override void ImportImage(object sender, EventArgs e)
        {
            try
            {
                // Date mode: 1 takes the file's creation time, 2 its last write time; any other
                // value leaves the date empty, and SalvarImagemBD then stamps the current time.
                int iOrdemImagem = (int)(sender as object[])[1];
                string strFotoPath = (sender as object[])[0] as string;
                bool bIsSelected = (bool)(sender as object[])[2];
                try
                {
                    // Any exception inside this try, including a failed save in addPictureFlow,
                    // sends control to the FromFile fallback, which repeats the whole slot
                    // creation.
                    using (MemoryStream mStr = new MemoryStream())
                    {
                        using (FileStream fStr = File.OpenRead(strFotoPath.ToString()))
                        {
                            // The file is read straight into the stream's buffer after sizing the
                            // stream to the file length; the cast to int requires the length to
                            // fit in an int.
                            mStr.SetLength(fStr.Length);
                            fStr.Read(mStr.GetBuffer(), 0, (int)fStr.Length);
                            // The BitmapEx is built from the filled stream.
                            BitmapEx bmpEx = new BitmapEx(mStr);

                            // iFoto becomes the number of photos (items minus videos). Example: 5
                            // items of which 2 are videos gives 3, so the new thumbnail is later
                            // named foto3 by addPictureFlow.
                            iFoto = ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - getTotalVideos(tbcImages.SelectedTab.Controls[0]));
                            // createPicturesFlow adds a slot only when iFoto is greater than the
                            // last photo index; with 5 items and 2 videos, 3 > 5 − 1 − 2 = 2, so
                            // exactly one slot is added at the end.
                            createPicturesFlow((object)(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, 1);
                            string strTitulo = (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).Titulo;
                            // Keeps the first line of the default title and drops its date;
                            // "foto_5\r\n<date>" becomes "foto_5\r\n".
                            strTitulo = strTitulo.Substring(0, strTitulo.IndexOf("\r\n")) + "\r\n";
                            // The chosen file time goes into the image Tag, which addPictureFlow
                            // copies to btnPlay.Tag and SalvarImagemBD stores as the image's Data.
                            if (iOrdemImagem == 1)
                            {
                                // The title's date uses the localized date format string 177.
                                bmpEx.Tag = new FileInfo(strFotoPath).CreationTime;
                                (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).Titulo = strTitulo + new FileInfo(strFotoPath).CreationTime.ToString(ml_string(177, "dd/MM/yyyy"));
                            }
                            else if (iOrdemImagem == 2)
                            {
                                bmpEx.Tag = new FileInfo(strFotoPath).LastWriteTime;
                                (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).Titulo = strTitulo + new FileInfo(strFotoPath).LastWriteTime.ToString(ml_string(177, "dd/MM/yyyy"));
                            }
                            (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).chkMultiSelect.Tag = "EvviZa" + "\r\n" + ml_string(222, "Origem=Imagem Importada");
                            // addPictureFlow names the slot after iFoto, shows the image and
                            // inserts it into the database; if the save fails it throws, which
                            // here triggers the fallback path.
                            addPictureFlow((object)(((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF), bmpEx);
                        }
                    }
                }
                catch
                {
                    // The fallback repeats the slot creation, so a slot left over from the first
                    // attempt stays in the list unless the outer catch removes it.
                    iFoto = ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - getTotalVideos(tbcImages.SelectedTab.Controls[0]));
                    createPicturesFlow((object)(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, 1);
                    System.Drawing.Image pictureBox = null;
                    try
                    {
                        // Only a failure to load the file is turned into the localized import
                        // error here; later errors reach the outer catch unchanged.
                        pictureBox = System.Drawing.Image.FromFile(strFotoPath);
                    }
                    catch
                    {
                        throw new Exception(ml_string(223, "Erro ao importar imagem."));
                    }
                    string strTitulo = (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).Titulo;
                    strTitulo = strTitulo.Substring(0, strTitulo.IndexOf("\r\n")) + "\r\n";
                    if (iOrdemImagem == 1)
                    {
                        pictureBox.Tag = new FileInfo(strFotoPath).CreationTime;
                        (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).Titulo = strTitulo + new FileInfo(strFotoPath).CreationTime.ToString(ml_string(177, "dd/MM/yyyy"));
                    }
                    else if (iOrdemImagem == 2)
                    {
                        pictureBox.Tag = new FileInfo(strFotoPath).LastWriteTime;
                        (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).Titulo = strTitulo + new FileInfo(strFotoPath).LastWriteTime.ToString(ml_string(177, "dd/MM/yyyy"));
                    }
                    (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).chkMultiSelect.Tag = "EvviZa" + "\r\n" + ml_string(222, "Origem=Imagem Importada");
                    addPictureFlow((object)(((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF), pictureBox);
                    // addPictureFlow works on clones, so the loaded image can be released here.
                    pictureBox.Dispose();
                }
                // When the caller asked for it, the new last item is selected, which runs the
                // selection handler and shows it in the preview.
                if (bIsSelected)
                {
                    (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1]) as ucPhotoWPF).isSelected = true;
                }
            }
            catch (Exception ex)
            {
                // On failure, the thumbnail named "Foto"+iFoto (names are compared without case)
                // is removed if its imagemBD is still null, meaning it was never saved.
                if (ehwImages.myListBox.Items.Count > 0)
                {
                    ucPhotoWPF GetImageItemS = GetImageItem("Foto" + iFoto) as ucPhotoWPF;
                    if (GetImageItemS.imagemBD == null)
                        ehwImages.myListBox.Items.Remove(GetImageItem("Foto" + iFoto));
                }

                // The last remaining item is then selected so the view keeps a current item.
                if (ehwImages.myListBox.Items.Count > 0)
                    (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = true;

                // addPictureFlow throws with an empty message when a save fails, so then only the
                // generic text is used; otherwise the cause is appended.
                if (ex.Message != "")
                    throw new Exception(ml_string(224, "Erro ao importar imagens") + " - " + ex.Message);
                else
                    throw new Exception(ml_string(224, "Erro ao importar imagens"));
            }
        }

        /// <summary>
        /// Saves a System.Drawing image into the photo slot passed as controleObj. With
        /// access_control -1 it returns before saving and leaves the slot empty. A failed save is
        /// reported by throwing an exception with an empty message.
        /// </summary>
        protected override void addPictureFlow(object controleObj, System.Drawing.Image image)
        {
            ucPhotoWPF _pict1 = new ucPhotoWPF();
            if (controleObj is ucPhotoWPF)
                _pict1 = controleObj as ucPhotoWPF;
            // Read-only access: the slot is neither filled nor saved.
            if (DataBase.DataBase.access_control == -1)
            {
                return;
            }

            if (_pict1 != null && image != null)
            {
                _pict1.Name = "foto" + iFoto;
                _pict1.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 43, 70, 126));
                // The thumbnail gets its own clone, so the caller may dispose the image
                // afterwards.
                _pict1.ImgControl = NorbeNex.General.ImageToImageSource((System.Drawing.Image)image.Clone());
                // btnPlay.Tag is where the capture date travels: SalvarImagemBD uses it as Data
                // when set, and the current time when null.
                _pict1.btnPlay.Tag = image.Tag;
                ((System.Drawing.Image)image.Clone()).Save(System.IO.Path.GetTempPath() + "\\beforesaveBD.jpg");
                // The three-argument SalvarImagemBD reads the pixels back from ImgControl, which
                // is why ImgControl is set before the call.
                if (SalvarImagemBD(_pict1, true, false) == false)
                {
                    throw new Exception("");
                }
            }
        }

        /// <summary>
        /// Same steps for a BitmapEx, whose own source feeds the thumbnail; the BitmapEx goes to
        /// the four-argument SalvarImagemBD so the full image is stored, not the thumbnail copy.
        /// </summary>
        protected override void addPictureFlow(object controleObj, BitmapEx imageEx)
        {
            ucPhotoWPF _pict1 = new ucPhotoWPF();
            if (controleObj is ucPhotoWPF)
                _pict1 = controleObj as ucPhotoWPF;
            if (DataBase.DataBase.access_control == -1)
            {
                return;
            }

            if (_pict1 != null && imageEx != null)
            {
                _pict1.Name = "foto" + iFoto;
                _pict1.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 43, 70, 126));
                _pict1.ImgControl = imageEx.GetSource();
                _pict1.btnPlay.Tag = imageEx.Tag;
                // A failed save throws with an empty message, as in the System.Drawing overload.
                if (SalvarImagemBD(_pict1, true, false, imageEx) == false)
                {
                    throw new Exception("");
                }
            }
        }

        /// <summary>
        /// Inserts (bNew) or updates the image of a photo slot using the BitmapEx passed in. It
        /// builds or reuses an ImagemBD, fills date, description and info, sets the processed image
        /// (filtered, or the marked image) and runs Inserir or Alterar. On success the slot shows
        /// the stored sample and the heavy image fields are set to null. Returns true only when the
        /// database call reports a positive result.
        /// </summary>
        protected override bool SalvarImagemBD(object _ucPhotoObj, bool bNew, bool applyFilters, BitmapEx imageEx)
        {
            ucPhotoWPF _ucPhoto1 = new ucPhotoWPF();
            if (_ucPhotoObj is ucPhotoWPF)
                _ucPhoto1 = _ucPhotoObj as ucPhotoWPF;

            LogMessageToFile("SalvarImagemBD#2 start...");

            bool bRetorno = false;

            // A new record starts empty; for updates it is replaced below by the slot's existing
            // record so the ids are kept.
            ImagemBD _imagemBD = new ImagemBD();
            // New records get the patient from _paciente, jpg format, service 0 (not classified)
            // and the slot's sequence-control id from automatic capture.
            if (bNew)
            {
                _imagemBD.ID_Paciente = _paciente.ID_Paciente;
                _imagemBD.Descricao = "Imagem - " + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                _imagemBD.Formato = "jpg";
                _imagemBD.ID_Servico = 0;
                _imagemBD.Seq_Controle_ID = _ucPhoto1.Seq_Controle_ID;
                if (_ucPhoto1.btnPlay.Tag == null)
                {
                    _imagemBD.Data = System.DateTime.Now;
                }
                else
                {
                    // A date carried in btnPlay.Tag (file or sensor time) overrides the current
                    // time in both Data and the description.
                    _imagemBD.Data = (DateTime)_ucPhoto1.btnPlay.Tag;
                    _imagemBD.Descricao = ml_string(225, "Imagem - ") + ((DateTime)_ucPhoto1.btnPlay.Tag).ToString("dd/MM/yyyy HH:mm:ss");
                }
            }
            else
            {
                // Updates keep the stored record but refresh its Data to the current time.
                _imagemBD = _ucPhoto1.imagemBD;
                _imagemBD.Data = System.DateTime.Now;
            }
            // The BitmapEx is attached for both insert and update.
            _imagemBD.ImagemEx = imageEx;
            if (_ucPhoto1.chkMultiSelect.Tag != null &&  _ucPhoto1.chkMultiSelect.Tag is string)
            {
                _imagemBD.Info = (string)_ucPhoto1.chkMultiSelect.Tag;
                // While the live camera is running outside video mode, the capture mode is added
                // to the info: automatic adds the area and sequence names, manual adds the manual
                // label.
                if (videoSourcePlayer.IsRunning == true && rdbVideo.Checked == false)
                    if (rdbAutomatico.Checked == true)
                        _imagemBD.Info += "\r\n" + ml_string(226, "Captura Automática - ") + cmbArea.Text + "/" + cmbSequencia.Text;
                    else
                        _imagemBD.Info += "\r\n" + ml_string(180, "Captura Manual");
                // The size line is added only when the slot had an info string; for example
                // "...\r\nImagem 1024 x 768".
                _imagemBD.Info += "\r\n" + ml_string(194, "Imagem ") + _imagemBD.ImagemEx.Width + " x " + _imagemBD.ImagemEx.Height;
            }
            
            if(bNew)
            {
                // applyFilters runs ApplyFilters on the BitmapEx; otherwise the processed image is
                // a clone of the BitmapEx's marked image.
                if (applyFilters)
                    _imagemBD.Imagem_Processada = ApplyFilters(imageEx);
                else
                    _imagemBD.Imagem_Processada = (System.Drawing.Image) imageEx.GetImageMark(null).Clone();

                try
                {
                    //2018-04-15 - Verifica se é para mostrar a imagem antes do processamento de filtros
                    if (!clsGeneral.dmConfig.dmCaptura.ShowOriginal)
                    {
                        // Unless ShowOriginal is set, each sensor window that exists and has a
                        // handle receives a clone of the record's sample as its last image; Evo
                        // and Fit also get the filter flag.
                        if (XrayEvo != null && XrayEvo.IsHandleCreated)
                            XrayEvo.SetLastImage((System.Drawing.Image)_imagemBD.Amostra.Clone(), clsGeneral.dmConfig.dmCaptura.XRayFilterEnable);
                        if (XrayFit != null && XrayFit.IsHandleCreated)
                            XrayFit.SetLastImage((System.Drawing.Image)_imagemBD.Amostra.Clone(), clsGeneral.dmConfig.dmCaptura.XRayFilterEnable);
                        if (XrayHama != null && XrayHama.IsHandleCreated)
                            XrayHama.SetLastImage((System.Drawing.Image)_imagemBD.Amostra.Clone());
                    }
                    // Inserir has to report more than zero rows for the slot to be linked to the
                    // record; otherwise bRetorno stays false.
                    if (_imagemBD.Inserir() > 0)
                    {
                        _ucPhoto1.ImgControl = NorbeNex.General.ImageToImageSource((System.Drawing.Image)_imagemBD.Amostra.Clone());
                        // After a successful insert the thumbnail keeps its own clone of the
                        // sample, so the record's image fields can be set to null to free memory
                        // before the record is stored on the slot.
                        _imagemBD.Amostra = null;
                        _imagemBD.Imagem_Processada = null;
                        _imagemBD.ImagemEx = null;
                        _imagemBD.Imagem = null;
                        _ucPhoto1.imagemBD = _imagemBD;
                        bRetorno = true;
                    }
                }
                catch (Exception ex)
                {
                    // An exception is shown to the user and reported as a failed save, with no
                    // rethrow.
                    MessageBox.Show(ml_string(195, "Erro ao inserir imagem - ") + ex.Message);
                    bRetorno = false;
                }
            }
            else
            {
                // The update path builds the processed image the same way as the insert path.
                if (applyFilters)
                {
                    _imagemBD.Imagem_Processada = ApplyFilters(imageEx);
                }
                else
                    _imagemBD.Imagem_Processada = (System.Drawing.Image) imageEx.GetImageMark(null).Clone();
                try
                {
                    //2018-04-15 - Verifica se é para mostrar a imagem antes do processamento de filtros
                    if (!clsGeneral.dmConfig.dmCaptura.ShowOriginal)
                    {
                        if (XrayEvo != null && XrayEvo.IsHandleCreated)
                            XrayEvo.SetLastImage((System.Drawing.Image)_imagemBD.Amostra.Clone(), clsGeneral.dmConfig.dmCaptura.XRayFilterEnable);
                        if (XrayFit != null && XrayFit.IsHandleCreated)
                            XrayFit.SetLastImage((System.Drawing.Image)_imagemBD.Amostra.Clone(), clsGeneral.dmConfig.dmCaptura.XRayFilterEnable);
                        if (XrayHama != null && XrayHama.IsHandleCreated)
                            XrayHama.SetLastImage((System.Drawing.Image)_imagemBD.Amostra.Clone());
                    }
                    // Alterar must report a positive count; a zero leaves the slot unchanged and
                    // returns false.
                    if (_imagemBD.Alterar() > 0)
                    {
                        // The thumbnail is rebuilt from the refreshed sample before the image
                        // fields are cleared.
                        _ucPhoto1.ImgControl = NorbeNex.General.ImageToImageSource((System.Drawing.Image)_imagemBD.Amostra.Clone());
                        _imagemBD.Imagem_Processada = null;
                        _ucPhoto1.imagemBD = _imagemBD;
                        _imagemBD.Imagem = null;
                        _imagemBD.Amostra = null;
                        _imagemBD.ImagemEx = null;
                        bRetorno = true;
                    }
                    else
                        bRetorno = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ml_string(227, "Erro ao alterar imagem - ") + ex.Message);
                    bRetorno = false;
                }
            }
            LogMessageToFile("SalvarImagemBD#2 finish...");
            return bRetorno;
        }

        #endregion

        /// <summary>
        /// Prints the selected images through the Windows Image Acquisition photo printing wizard.
        /// The selection is exported as numbered JPEGs to a temporary folder, every .jpg there is
        /// added to a WIA vector, and the wizard opens with it. Any failure becomes a localized
        /// print error.
        /// </summary>
        private void menuItemImprimir_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int PageTotal = 0;
            try
            {
                PageTotal = SelectedImages().Count;
                // The WIA types are created by ProgID through late binding, so members are called
                // with InvokeMember.
                Type typeCDlg = ComType("WIA.CommonDialog");
                object objWia = Activator.CreateInstance(typeCDlg);
                object objFileNames = Activator.CreateInstance(ComType("WIA.Vector"));
                // More than 10 pages asks for confirmation: 11 selected images prompt, 10 do not;
                // answering No returns without printing.
                if (PageTotal > 10)
                {
                    if (MessageBox.Show(ml_string(254, "Você selecionou ") + PageTotal + ml_string(255, " imagens para imprimir, isso pode demorar alguns minutos.") + "\r\n" + 
                        ml_string(256, "Você tem certeza que deseja continuar?"), ml_string(33, "Imprimir Seleção"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                        MessageBoxDefaultButton.Button1) == DialogResult.No)
                        return;
                }
                // ExportImage(true) skips its dialog, writes 0001.jpg, 0002.jpg and so on, and
                // returns the folder it used.
                string strExportTmp = ExportImage(true);
                if (Directory.Exists(strExportTmp))
                {
                    DirectoryInfo di = new DirectoryInfo(@strExportTmp);
                    foreach (FileInfo fi in di.GetFiles("*.jpg"))
                    {
                        // Paths are added in the order GetFiles returns them, which sets the page
                        // order given to the wizard.
                        objFileNames.GetType().InvokeMember("Add" ,System.Reflection.BindingFlags.InvokeMethod,null,objFileNames,new object[]{fi.FullName});
                    }
                    // The wizard is modal and drives the printing itself.
                    typeCDlg.InvokeMember("ShowPhotoPrintingWizard" ,System.Reflection.BindingFlags.InvokeMethod,null,objWia,new object[]{objFileNames});
                }
            }
            catch
            {
                // The original exception is replaced by a localized message.
                throw new Exception(ml_string(269, "Erro na impressão"));
            }
        }

        /// <summary>
        /// Flips the multi-select tick of every thumbnail except the single-selected one, which
        /// keeps its state. Videos are flipped through their inner photo control.
        /// </summary>
        private void menuItemInverterSelecao_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            foreach (object uPhoto in ehwImages.myListBox.Items)
            {
                // Example: ticks [on, off] with the second item single-selected become [off, off].
                if (uPhoto is ucVideoWPF && !(uPhoto as ucVideoWPF).ucPhotoWPF1.isSelected)
                    (uPhoto as ucVideoWPF).ucPhotoWPF1.isMultiSelected = !(uPhoto as ucVideoWPF).ucPhotoWPF1.isMultiSelected;
                else if (uPhoto is ucPhotoWPF && !(uPhoto as ucPhotoWPF).isSelected)
                    (uPhoto as ucPhotoWPF).isMultiSelected = !(uPhoto as ucPhotoWPF).isMultiSelected;
            }
        }

        /// <summary>
        /// Ticks every item in ehwImages; anything that is not a video is treated as a photo.
        /// </summary>
        private void menuItemSelecionarTodas_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            foreach (object uPhoto in ehwImages.myListBox.Items)
            {
                if (uPhoto is ucVideoWPF)
                    (uPhoto as ucVideoWPF).ucPhotoWPF1.isMultiSelected = true;
                else
                    (uPhoto as ucPhotoWPF).isMultiSelected = true;
            }
        }

        /// <summary>
        /// Renumbers every item after a removal. Photos and videos share one running index, so
        /// [photo, video, photo] become foto0, video1, foto2 with Tags 0, 1, 2. iFoto ends equal to
        /// the item count.
        /// </summary>
        private void refreshFotoID()
        {
            iFoto = 0;
            // FindImage and GetImageItem look items up by these names, so the renaming must follow
            // every removal from the list.
            foreach (UserControl uPhoto in ehwImages.myListBox.Items)
            {
                if (uPhoto is ucVideoWPF)
                    uPhoto.Name = "video" + iFoto;
                else
                    uPhoto.Name = "foto" + iFoto;
                // The Tag holds the same index; the selection handlers copy it into iFoto.
                uPhoto.Tag = iFoto++;
            }
        }

        /// <summary>
        /// Deletes the thumbnail under the context menu. A video is removed after one confirmation.
        /// A photo needs one confirmation, plus a second one when a template uses it. Exceptions
        /// are swallowed, so a failed delete shows nothing unless Deletar returned zero.
        /// </summary>
        private void menuItemApaga_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // PlacementTarget is the control the menu was opened over, which may differ from the
            // current iFoto selection.
            object _ucPhoto1 = cmnuImageMenu.PlacementTarget;
            try
            {
                // Videos are removed from the database and the list, the rest are renumbered, and
                // the last item is selected.
                if (_ucPhoto1 is ucVideoWPF)
                {
                    if(MessageBox.Show(ml_string(249,"Apagar video?"), "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        (_ucPhoto1 as ucVideoWPF).video.Deletar();
                        ehwImages.myListBox.Items.Remove(_ucPhoto1);
                        refreshFotoID();
                        // PosicionaImagem with the item count is always out of range, so it
                        // selects the last item.
                        PosicionaImagem(ehwImages.myListBox.Items.Count);
                    }
                }
                else if (MessageBox.Show(ml_string(250, "Apagar Imagem?"), "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    bool bApagaImagem = true;
                    // Template_Item.SelecionarImagem returns the template rows that use this image
                    // id; any row means a template depends on it.
                    if (new Template_Item().SelecionarImagem((_ucPhoto1 as ucPhotoWPF).imagemBD.ID_Imagem,clsGeneral.id_paciente).Count > 0)
                    {
                        if (MessageBox.Show(ml_string(251, "Essa imagem está sendo usada por algum template,") + "\r\n" + ml_string(253, "Deseja realmente apagá-la?"),
                            ml_string(270,"Imagens em templates"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            bApagaImagem = true;
                        else
                            bApagaImagem = false;
                    }
                    if (bApagaImagem)
                    {
                        // The list changes only when Deletar reports at least one deleted row.
                        if ((_ucPhoto1 as ucPhotoWPF).imagemBD.Deletar() > 0)
                        {
                            // During automatic live capture the slot stays in place (image
                            // cleared, default brush) so the sequence positions stay intact;
                            // otherwise it is removed and the rest renumbered.
                            if (videoSourcePlayer.IsRunning && rdbAutomatico.Checked)
                            {
                                (_ucPhoto1 as ucPhotoWPF).ImgControl = null;
                                (_ucPhoto1 as ucPhotoWPF).Background = System.Windows.SystemColors.ControlBrush;
                            }
                            else
                            {
                                // Removal fires ListView_CollectionChanged, which turns off the
                                // image buttons when the list becomes empty.
                                ehwImages.myListBox.Items.Remove(_ucPhoto1);
                                refreshFotoID();
                                PosicionaImagem(ehwImages.myListBox.Items.Count);
                            }
                        }
                        else
                        {
                            MessageBox.Show(ml_string(252, "Erro ao apagar Imagem."));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the stored capture info of the thumbnail under the menu; nothing is shown for
        /// empty or null info, and errors are ignored.
        /// </summary>
        private void menuItemInformacao_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                string strInfo = "";
                if (cmnuImageMenu.PlacementTarget != null)
                {
                    // Photos keep their info on imagemBD and videos on video.
                    if (cmnuImageMenu.PlacementTarget is ucPhotoWPF)
                        strInfo = (cmnuImageMenu.PlacementTarget as ucPhotoWPF).imagemBD.Info;
                    else
                        strInfo = (cmnuImageMenu.PlacementTarget as ucVideoWPF).video.Info;

                    // The message box title is the localized "capture information" text.
                    if(strInfo != null && strInfo.Length > 0)
                        MessageBox.Show(strInfo, ml_string(248, "Informações de Captura"));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When the button's Tag is 1 the thumbnail list is emptied before the base class reloads;
        /// the camera tab goes back to its first page in both cases.
        /// </summary>
        protected override void btnVisualizacao_Click(object sender, EventArgs e)
        {
            LogMessageToFile("btnVisualizacao_Click_ucPhoto... " + iFoto.ToString());
            // Any other Tag, or none, keeps the existing thumbnails.
            if (btnVisualizacao.Tag != null && (int)btnVisualizacao.Tag == 1)
            {
                ehwImages.myListBox.Items.Clear();
            }
            // Shows the capture page before the base handler runs.
            tbcCameraCaptura.SelectedIndex = 0;
            base.btnVisualizacao_Click(sender, e);
        }

        /// <summary>
        /// Fills a thumbnail from one database row. Photos get a title, a new ImagemBD with the
        /// row's ids and fields, the location name when there is one, and the stored JPEG sample as
        /// image. Videos get the same for their Video record. Rows without a sample leave the
        /// thumbnail empty.
        /// </summary>
        protected override void PrepareControlImage(object ucControl, DataRowView dr)
        {
            if (ucControl != null && !(ucControl is ucVideoWPF))
            {
                (ucControl as ucPhotoWPF).Titulo = "Img_" + dr["id_imagem"].ToString() + "\r\n" + ((DateTime)dr["data"]).ToString("dd/MM/yyyy");
                (ucControl as ucPhotoWPF).imagemBD = new ImagemBD();
                (ucControl as ucPhotoWPF).imagemBD.ID_Paciente = (int)dr["ID_Paciente"];
                (ucControl as ucPhotoWPF).imagemBD.ID_Imagem = (int)dr["id_imagem"];
                (ucControl as ucPhotoWPF).imagemBD.ID_Ordem_Imagem = (int)dr["id_ordem_imagem"];
                (ucControl as ucPhotoWPF).imagemBD.ID_Servico = (int)dr["id_servico"];
                (ucControl as ucPhotoWPF).imagemBD.Formato = dr["formato"].ToString();
                (ucControl as ucPhotoWPF).imagemBD.Descricao = dr["descricao"].ToString();
                (ucControl as ucPhotoWPF).imagemBD.Data = (DateTime)dr["data"];
                (ucControl as ucPhotoWPF).imagemBD.Info = dr["info"].ToString();
                // A null sequence-control id is stored as 0, which the menus treat as not located.
                if (dr["Seq_Controle_ID"] == DBNull.Value)
                    (ucControl as ucPhotoWPF).imagemBD.Seq_Controle_ID = 0;
                else
                {
                    // With false the lookup only returns the location name, but it still clears
                    // the location menu's checks first. An empty result keeps the "Img_<id>"
                    // title.
                    string strLocalizacao = SelecionaMenuLocalizacao((int)dr["Seq_Controle_ID"], false);
                    if (!strLocalizacao.Equals(""))
                        (ucControl as ucPhotoWPF).Titulo = SelecionaMenuLocalizacao((int)dr["Seq_Controle_ID"], false) + "\r\n" + ((DateTime)dr["data"]).ToString(ml_string(177, "dd/MM/yyyy"));
                    (ucControl as ucPhotoWPF).imagemBD.Seq_Controle_ID = (int)dr["Seq_Controle_ID"];
                }
                // The sample column holds JPEG bytes; the decoded image source is cloned so it
                // does not depend on the stream that is disposed next.
                if (dr["amostra"] != DBNull.Value)
                {
                    // A stream built on a byte array already starts at position 0.
                    MemoryStream mStr = new MemoryStream((byte[])dr["amostra"]);
                    mStr.Position = 0;
                    (ucControl as ucPhotoWPF).ImgControl = ucPhotoWPF.JpegStreamToImageSource(mStr).Clone();
                    mStr.Dispose();
                }
            }
            else if (ucControl != null && ucControl is ucVideoWPF)
            {
                (ucControl as ucVideoWPF).ucPhotoWPF1.Titulo = "Vdo_" + dr["id_video"].ToString() + "\r\n" + ((DateTime)dr["data"]).ToString(ml_string(177, "dd/MM/yyyy"));
                (ucControl as ucVideoWPF).video = new Video();
                (ucControl as ucVideoWPF).video.ID_Paciente = (int)dr["ID_Paciente"];
                (ucControl as ucVideoWPF).video.ID_Video = (int)dr["id_video"];
                (ucControl as ucVideoWPF).video.Formato = dr["formato"].ToString();
                (ucControl as ucVideoWPF).video.Descricao = dr["descricao"].ToString();
                (ucControl as ucVideoWPF).video.Data = (DateTime)dr["data"];
                (ucControl as ucVideoWPF).video.Info = dr["info"].ToString();
                // Videos show their stored sample the same way, on the inner photo control.
                if (dr["amostra"] != DBNull.Value)
                {
                    MemoryStream mStr = new MemoryStream((byte[])dr["amostra"]);
                    (ucControl as ucVideoWPF).ucPhotoWPF1.ImgControl = ucPhotoWPF.JpegStreamToImageSource(mStr).Clone();
                    mStr.Dispose();
                }
            }
        }

        /// <summary>
        /// Called once per video row; sender is object[] { DataRowView, index, total, optional add
        /// flag }. Returns at once if the first three are missing or of the wrong type. The index-0
        /// call prepares the preview and the slots; every call then fills slot "video"+index.
        /// </summary>
        protected override void LoadVideos(object sender, EventArgs e)
        {
            LogMessageToFile("start LoadVideos");
            // The check covers positions 0 to 2 only, so a caller must still pass at least four
            // elements for the read of position 3.
            if (sender == null || !(sender is Object[]) || !((sender as Object[])[0] is DataRowView) || !((sender as Object[])[1] is int) || !((sender as Object[])[2] is int))
                return ;
            DataRowView dr = (DataRowView)(sender as Object[])[0];
            int iNum = (int)(sender as Object[])[1];
            int iTotal = (int)(sender as Object[])[2];
            bool bAdd = false;
            // A non-bool fourth element counts as false.
            if ((sender as Object[])[3] != null && (sender as Object[])[3] is bool)
                bAdd = (bool)(sender as Object[])[3];
           
            // Slot creation and preview reset happen once, on the first row.
            if (iNum == 0)
            {
                frmProgressTmp.strHeader = ml_string(228, "Carregando videos");

                // The preview's images are disposed here, not only removed.
                ImgPreview2.Images.ClearAndDisposeItems();

                // createVideoFlow(int) works on ehwImages and marks the last video selected; the
                // add path instead targets the list of the selected tab.
                createVideoFlow(iTotal);
                if (bAdd)
                    createVideoFlow((object)(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, iTotal);
                else
                    createVideoFlow(iTotal);
            }

            // The slot "video"+iNum must already exist; FindImage returns -1 for a missing name
            // and indexing with it throws.
            PrepareControlImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[FindImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, "video" + iNum)], dr);

            // The first row's date becomes the start of the date filter.
            if (iNum == 0)
            {
                dtpDtIni.Value = (DateTime)dr["data"];
            }
            LogMessageToFile("finish LoadVideos");
        }

        /// <summary>
        /// Adds video slots to ehwImages, then marks only the last item selected when it is a
        /// video. Example: three slots video0 to video2 leave video2 selected and the others
        /// cleared.
        /// </summary>
        protected override void createVideoFlow(int iTotalVideo)
        {
            createVideoFlow((object)ehwImages.myListBox, iTotalVideo);
            for (int i = 0; i < ehwImages.myListBox.Items.Count; i++)
            {
                // Names are looked up by index, so this relies on video names matching their
                // positions, as refreshFotoID keeps them.
                if (GetImageItem("video" + i) is ucVideoWPF)
                {
                    if (i == ehwImages.myListBox.Items.Count - 1)
                        (ehwImages.myListBox.Items[FindImage("video" + i)] as ucVideoWPF).ucPhotoWPF1.isSelected = true;
                    else
                        (ehwImages.myListBox.Items[FindImage("video" + i)] as ucVideoWPF).ucPhotoWPF1.isSelected = false;
                }
            }
        }

        /// <summary>
        /// Adds iTotalVideo video slots to the given list box, but only when iFoto is past the last
        /// index. A single slot is named after the current item count; several slots are named
        /// video0 to video(n−1). Each slot gets the play, selection and mouse handlers, and
        /// afterwards the list scrolls to video+iFoto and the last video is selected.
        /// </summary>
        protected override void createVideoFlow(object sender, int iTotalVideo)
        {
            System.Windows.Controls.ListBox lstControls = new System.Windows.Controls.ListBox();
            if (sender is System.Windows.Controls.ListBox)
                lstControls = sender as System.Windows.Controls.ListBox;
            // Example: iFoto 4 with 4 items passes (4 > 3) and adds slots; iFoto 0 with 4 items
            // adds nothing.
            if (iFoto > lstControls.Items.Count - 1)
            {
                ucVideoWPF ucVideo1;
                for (int iCout = 0; iCout < iTotalVideo; iCout++)
                {
                    // Single slot: 4 existing items give "video4" with index 4. Several slots are
                    // numbered from zero, which fits a list that was just emptied.
                    if (iTotalVideo == 1)
                        ucVideo1 = new ucVideoWPF("video" + (iCout + lstControls.Items.Count), (iCout + lstControls.Items.Count));
                    else
                        ucVideo1 = new ucVideoWPF("video" + iCout, iCout);
                    // The default title is the slot name plus today's date; PrepareControlImage
                    // replaces it for stored videos.
                    ucVideo1.ucPhotoWPF1.Titulo = ucVideo1.Name + "\r\n" + DateTime.Now.ToString(ml_string(177, "dd/MM/yyyy"));
                    ucVideo1.ucPhotoWPF1.btnPlay.Click += new System.Windows.RoutedEventHandler(btnPlayVideo_Click);
                    ucVideo1.ucPhotoWPF1.isSelectedChanged += new EventHandler(ucVideo1_isSelectedChanged);
                    ucVideo1.MouseEnter += new System.Windows.Input.MouseEventHandler(ucVideo1_MouseEnter);
                    ucVideo1.MouseLeave += new MouseEventHandler(ucVideo1_MouseLeave);
                    lstControls.Items.Add(ucVideo1);
                    // Each new slot starts unselected; the loop below selects the last one.
                    ucVideo1.ucPhotoWPF1.isSelected = false;
                }
                // The list scrolls to the slot named after iFoto, so the caller sets iFoto to the
                // new slot's index first.
                lstControls.ScrollIntoView(GetImageItem("video" + iFoto));

                // Walks the indices and selects only the last item when it is a video.
                for (int i = 0; i < lstControls.Items.Count; i++)
                {
                    if (GetImageItem("video" + i) is ucVideoWPF)
                    {
                        if (i == lstControls.Items.Count - 1)
                            (lstControls.Items[FindImage("video" + i)] as ucVideoWPF).ucPhotoWPF1.isSelected = true;
                        else
                            (lstControls.Items[FindImage("video" + i)] as ucVideoWPF).ucPhotoWPF1.isSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the shared context menu when the pointer leaves a video that is either not
        /// selected (and has a menu) or has no image; &amp;&amp; binds before ||, so an empty video
        /// always loses it.
        /// </summary>
        void ucVideo1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!(sender as ucVideoWPF).ucPhotoWPF1.isSelected && (sender as ucVideoWPF).ContextMenu != null || (sender as ucVideoWPF).ucPhotoWPF1.ImgControl == null)
            {
                (sender as ucVideoWPF).ContextMenu = null;
            }
        }

        /// <summary>
        /// Every thumbnail shares one cmnuImageMenu, attached on mouse enter so PlacementTarget
        /// names the thumbnail under the pointer.
        /// </summary>
        void ucVideo1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as System.Windows.Controls.Control).ContextMenu = cmnuImageMenu;
        }

        /// <summary>
        /// Runs when a video's inner photo becomes selected. It records the patient and selected
        /// index in the list's PacienteSelecao Tag, sets iFoto, scrolls to the video and shows its
        /// thumbnail in the large preview. In manual mode with the camera running it does nothing.
        /// </summary>
        void ucVideo1_isSelectedChanged(object sender, EventArgs e)
        {
            if (sender is ucPhotoWPF && (sender as ucPhotoWPF).isSelected == true)
            {
                // While a manual capture is live, selecting a video must not take over iFoto or
                // the preview.
                if (videoSourcePlayer.IsRunning && rdbManual.Checked)
                    return;
                // The inner ucPhotoWPF sits in a Grid inside the ucVideoWPF, which sits in the
                // ListBox; the code depends on that nesting.
                ucVideoWPF ucVideo = (((sender as ucPhotoWPF).Parent as System.Windows.Controls.Grid).Parent as ucVideoWPF);
                ucPhotoWPF ucPhoto = (sender as ucPhotoWPF);
                System.Windows.Controls.ListBox lst = ucVideo.Parent as System.Windows.Controls.ListBox;

                // The Tag is created on first use and updated afterwards;
                // tbcImages_SelectedIndexChanged reads it to restore the selection when the tab is
                // shown again.
                if (lst.Tag == null)
                    lst.Tag = new frmCapturaBase.PacienteSelecao(clsGeneral.id_paciente, (int)ucVideo.Tag);
                else
                {
                    (lst.Tag as frmCapturaBase.PacienteSelecao).ID_Paciente = clsGeneral.id_paciente;
                    (lst.Tag as frmCapturaBase.PacienteSelecao).ID_Selected = (int)ucVideo.Tag;
                }
                // For videos iFoto takes the video's shared index from its Tag.
                iFoto = (int)ucVideo.Tag;

                // Scrolling finds the video by name, so the name has to match the Tag index.
                lst.ScrollIntoView(lst.Items[FindImage("video" + iFoto)]);

                // Only a video with a thumbnail replaces the preview image.
                if (ucPhoto.ImgControl != null)
                {
                    ImgPreview2.SuspendLayout();
                    try
                    {
                        ImgPreview2.Images.ClearAndDisposeItems();
                        ImgPreview2.Images.Add(new VintasoftImage(NorbeNex.General.ConvertToBitmap2(((ucVideoWPF)lst.Items[FindImage("video" + iFoto)]).ucPhotoWPF1.ImgControl as System.Windows.Media.Imaging.BitmapSource), false));
                    }
                    catch
                    {
                        // If the preview cannot be built, iFoto falls back to the last photo index
                        // (items − 1 − videos).
                        iFoto = lst.Items.Count - 1 - getTotalVideos(lst);
                    }
                    ImgPreview2.ResumeLayout();

                    // Items[4] is the info entry; it is enabled only for a non-empty info string.
                    if (ucVideo.video.Info.Length > 0)
                        (cmnuImageMenu.Items[4] as System.Windows.Controls.MenuItem).IsEnabled = (ucVideo.video.Info.Length == 0) ? false : true;
                }
            }
        }

        /// <summary>
        /// Builds the WPF classification menu as a copy of the base form's WinForms menu: each
        /// top-level entry becomes a MenuItem and each child a checkable item carrying the child's
        /// Tag (the service id) and wired to mnuItem_Click.
        /// </summary>
        protected override void MontaMenuClassificar()
        {
            mnuClassificar.Items.Clear();
            // The base method fills base.mnuClassificar first; the local WPF menu is emptied
            // before, so rebuilding does not add duplicates.
            base.MontaMenuClassificar();
            foreach (System.Windows.Forms.ToolStripDropDownItem tsddi in base.mnuClassificar.DropDownItems)
            {
                System.Windows.Controls.MenuItem mnu = new System.Windows.Controls.MenuItem();
                mnu.Header = tsddi.Text;
                mnu.IsEnabled = tsddi.Enabled;
                // The cast assumes every top-level entry is a ToolStripMenuItem.
                mnu.IsChecked = (tsddi as System.Windows.Forms.ToolStripMenuItem).Checked;
                foreach (System.Windows.Forms.ToolStripDropDownItem tsddiSub in tsddi.DropDownItems)
                {
                    System.Windows.Controls.MenuItem mnuSub = new System.Windows.Controls.MenuItem();
                    mnuSub.Header = tsddiSub.Text;
                    // The Tag must be an int; SelecionaMenuCategoria and mnuItem_Click unbox it.
                    mnuSub.Tag = tsddiSub.Tag;
                    mnuSub.Click += new System.Windows.RoutedEventHandler(mnuItem_Click);
                    mnuSub.IsEnabled = tsddiSub.Enabled;
                    // Only the children are checkable; parents are checked by code to show which
                    // group holds the selection.
                    mnuSub.IsCheckable = true;
                    mnuSub.IsChecked = (tsddiSub as System.Windows.Forms.ToolStripMenuItem).Checked;
                    mnu.Items.Add(mnuSub);
                }
                mnuClassificar.Items.Add(mnu);
            }
        }

        /// <summary>
        /// Sets the service of the current photo (foto+iFoto) from the clicked entry, then checks
        /// the menu again from the stored value. Choosing "Não Classificada" stores 0; any other
        /// entry stores its Tag.
        /// </summary>
        void mnuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clearing also checks the last top-level entry, which stays checked in the "Não
            // Classificada" case.
            LimpaSelecaoMenuCategoria();
            // The entry is recognised by its localized header, so the menu text and ml_string 213
            // must agree.
            if (((sender as System.Windows.Controls.MenuItem).Header as string).Equals(MultiLang.ml.ml_string(213, "Não Classificada")))
            {
                if (GetImageItem("foto" + iFoto) is ucPhotoWPF)
                    (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).imagemBD.AtualizarServico(0);
                (sender as System.Windows.Controls.MenuItem).IsChecked = true;
            }
            else
            {
                (sender as System.Windows.Controls.MenuItem).IsChecked = true;
                ((sender as System.Windows.Controls.MenuItem).Parent as System.Windows.Controls.MenuItem).IsChecked = true;
                // The update happens only when foto+iFoto resolves to a photo; the checks are set
                // either way.
                if (GetImageItem("foto" + iFoto) is ucPhotoWPF)
                    (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).imagemBD.AtualizarServico((int)(sender as System.Windows.Controls.MenuItem).Tag);
                (mnuClassificar.Items[mnuClassificar.Items.Count - 1] as System.Windows.Controls.MenuItem).IsChecked = false;
            }
            // Checks are set again from the stored ID_Servico, so the menu matches what
            // AtualizarServico actually kept.
            SelecionaMenuCategoria((ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).imagemBD.ID_Servico);
        }

        /// <summary>
        /// Builds the three-level WPF location menu from the base WinForms menu. Only third-level
        /// entries can be clicked; they carry the sequence-control id in Tag.
        /// </summary>
        protected override void MontaMenuLocalizacao()
        {
            mnuLocalizacao.Items.Clear();
            base.MontaMenuLocalizacao();
            System.Windows.Controls.MenuItem mnu;
            System.Windows.Controls.MenuItem mnuSub;
            System.Windows.Controls.MenuItem mnuSubSub;

            foreach (System.Windows.Forms.ToolStripDropDownItem tsddi in base.mnuLocalizacao.DropDownItems)
            {
                mnu = new System.Windows.Controls.MenuItem();
                mnu.Header = tsddi.Text;
                mnu.IsEnabled = tsddi.Enabled;
                mnu.IsChecked = (tsddi as System.Windows.Forms.ToolStripMenuItem).Checked;
                foreach (System.Windows.Forms.ToolStripDropDownItem tsddiSub in tsddi.DropDownItems)
                {
                    mnuSub = new System.Windows.Controls.MenuItem();
                    mnuSub.Header = tsddiSub.Text;
                    mnuSub.IsEnabled = tsddiSub.Enabled;
                    mnuSub.IsChecked = (tsddiSub as System.Windows.Forms.ToolStripMenuItem).Checked;
                    // Second-level entries without children are added as plain items that do
                    // nothing when clicked.
                    if (tsddiSub.HasDropDownItems)
                    {
                        foreach (System.Windows.Forms.ToolStripDropDownItem tsddiSubSub in tsddiSub.DropDownItems)
                        {
                            mnuSubSub = new System.Windows.Controls.MenuItem();
                            mnuSubSub.Header = tsddiSubSub.Text;
                            // SelecionaMenuLocalizacao unboxes this Tag as int and compares it
                            // with a photo's Seq_Controle_ID.
                            mnuSubSub.Tag = tsddiSubSub.Tag;
                            mnuSubSub.Click += new System.Windows.RoutedEventHandler(mnuItemLocalizacao_Click);
                            mnuSubSub.IsEnabled = tsddiSubSub.Enabled;
                            mnuSubSub.IsChecked = (tsddiSubSub as System.Windows.Forms.ToolStripMenuItem).Checked;
                            mnuSub.Items.Add(mnuSubSub);
                        }
                    }               
                    mnu.Items.Add(mnuSub);
                }
                mnuLocalizacao.Items.Add(mnu);
            }
        }

        /// <summary>
        /// Sets the location of the current photo. "Não Localizada" stores 0 and gives back the
        /// "Img_&lt;id&gt;" title; any other entry stores its Tag and uses the location name as
        /// title. The title changes only when AtualizarLocalizacao returns 1. Errors are ignored.
        /// </summary>
        void mnuItemLocalizacao_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                LimpaSelecaoMenuLocalizacao();
                // The entry is recognised by its localized header (ml_string 214).
                if (((sender as System.Windows.Controls.MenuItem).Header as string).Equals(MultiLang.ml.ml_string(214, "Não Localizada")))
                {
                    if (GetImageItem("foto" + iFoto) is ucPhotoWPF)
                        if ((GetImageItem("foto" + iFoto) as ucPhotoWPF).imagemBD.AtualizarLocalizacao(0) == 1)
                            (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).Titulo = "Img_" + (GetImageItem("foto" + iFoto) as ucPhotoWPF).imagemBD.ID_Imagem + "\r\n" + (GetImageItem("foto" + iFoto) as ucPhotoWPF).imagemBD.Data.ToString(ml_string(177, "dd/MM/yyyy"));
                    (sender as System.Windows.Controls.MenuItem).IsChecked = true;
                }
                else
                {
                    (sender as System.Windows.Controls.MenuItem).IsChecked = true;
                    ((sender as System.Windows.Controls.MenuItem).Parent as System.Windows.Controls.MenuItem).IsChecked = true;
                    ((((sender as System.Windows.Controls.MenuItem).Parent as System.Windows.Controls.MenuItem).Parent as System.Windows.Controls.MenuItem)).IsChecked = true;
                    // All three levels, the entry, its parent and grandparent, are checked to show
                    // the path, and the last top-level entry is unchecked.
                    if (GetImageItem("foto" + iFoto) is ucPhotoWPF)
                        if ((GetImageItem("foto" + iFoto) as ucPhotoWPF).imagemBD.AtualizarLocalizacao((int)(sender as System.Windows.Controls.MenuItem).Tag) == 1)
                            (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).Titulo = SelecionaMenuLocalizacao((int)(sender as System.Windows.Controls.MenuItem).Tag, false) + "\r\n" + (GetImageItem("foto" + iFoto) as ucPhotoWPF).imagemBD.Data.ToString(ml_string(177, "dd/MM/yyyy"));
                    (mnuLocalizacao.Items[mnuLocalizacao.Items.Count - 1] as System.Windows.Controls.MenuItem).IsChecked = false;
                }
                // Checks are set again from the stored Seq_Controle_ID; a missing current photo
                // throws here and the catch swallows it.
                SelecionaMenuLocalizacao((GetImageItem("foto" + iFoto) as ucPhotoWPF).imagemBD.Seq_Controle_ID,true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds iTotalPict photo slots to ehwImages when iFoto is past the last photo index. One
        /// slot is named after the photo count; several are named foto0 to foto(n−1). Each slot
        /// gets mouse, key, selection, double-click and touch handlers. Afterwards the list scrolls
        /// to foto+iFoto and the selection handler runs for the last item.
        /// </summary>
        protected override void createPicturesFlow(int iTotalPict)
        {
            // Example: 4 items with 1 video and iFoto 3: 3 > 4 − 1 − 1 = 2, so slots are added;
            // iFoto 2 would add none.
            if (iFoto > ehwImages.myListBox.Items.Count - 1 - getTotalVideos(ehwImages.myListBox))
            {
                ucPhotoWPF ucPhoto1 = new ucPhotoWPF();

                for (int iCout = 0; iCout < iTotalPict; iCout++)
                {
                    // A single slot continues the photo numbering, for example "foto3" when there
                    // are 3 photos and any number of videos.
                    if (iTotalPict == 1)
                        ucPhoto1 = new ucPhotoWPF("foto" + (iCout + ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox)), (iCout + ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox)));
                    else
                        ucPhoto1 = new ucPhotoWPF("foto" + iCout, iCout);
                    // The placeholder title uses the same photo count; stored rows and captures
                    // replace it later.
                    ucPhoto1.Titulo = "foto_" + (iCout + ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox)).ToString() + "\r\n" + DateTime.Now.ToString(ml_string(177, "dd/MM/yyyy"));
                    ucPhoto1.MouseEnter += new System.Windows.Input.MouseEventHandler(ucPhoto1_MouseEnter);
                    ucPhoto1.MouseLeave += new MouseEventHandler(ucPhoto1_MouseLeave);
                    ucPhoto1.KeyUp += new KeyEventHandler(ucPhoto1_KeyUp);
                    ucPhoto1.isSelectedChanged += new EventHandler(ucPhoto1_isSelectedChanged);
                    ucPhoto1.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(ucPhoto_DoubleClick);
                    ucPhoto1.OnTouchDoubleTap += new System.EventHandler(ucPhoto1_OnTouchDoubleTap);
                    // AddControl places the thumbnail in the wrap panel's list box.
                    ehwImages.AddControl(ucPhoto1);
                    // A slot is selected if it is the first one of the batch or if the list
                    // already held more items than were requested. Example: an empty list given 3
                    // slots selects only foto0; a list of 5 given 1 more selects the new one.
                    if(iCout == 0 || ehwImages.myListBox.Items.Count > iTotalPict)
                        ucPhoto1.isSelected = true;
                }
                // Requires a photo named foto+iFoto to exist; the lookup result indexes Items
                // directly.
                ehwImages.myListBox.ScrollIntoView(ehwImages.myListBox.Items[FindImage("foto" + iFoto)]);
                // If the item named foto(count − n − 1) is a video, its play button is disabled
                // and it is deselected.
                if (GetImageItem("foto" + (ehwImages.myListBox.Items.Count - iTotalPict - 1)) is ucVideoWPF && ehwImages.myListBox.Items.Count > iTotalPict)
                {
                    (ehwImages.myListBox.Items[FindImage("foto" + (ehwImages.myListBox.Items.Count - iTotalPict - 1))] as ucVideoWPF).ucPhotoWPF1.btnPlay.IsEnabled = false;
                    (ehwImages.myListBox.Items[FindImage("foto" + (ehwImages.myListBox.Items.Count - iTotalPict - 1))] as ucVideoWPF).ucPhotoWPF1.isSelected = false;
                }
                // The selection handler is called directly with the last item; it acts only if
                // that item is selected.
                ucPhoto1_isSelectedChanged(ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1], null);
            }
        }

        /// <summary>
        /// A touch double tap opens the editor unless the NewRCD version is set or a camera or
        /// Twain capture is running.
        /// </summary>
        void ucPhoto1_OnTouchDoubleTap(object sender, EventArgs e)
        {
            if (clsGeneral.App_NewVersion == General.eVersion.NewRCD)
                return;
            if (!videoSourcePlayer.IsRunning && !TwainRunning)
                EditImage(sender);

        }

        /// <summary>
        /// Same as createPicturesFlow(int) but on the list box passed in, with no touch handler and
        /// no selection-handler call at the end. Here a single slot is named after the total item
        /// count, videos included.
        /// </summary>
        protected override void createPicturesFlow(object sender, int iTotalPict)
        {
            System.Windows.Controls.ListBox ctrl = new System.Windows.Controls.ListBox();
            if (sender is System.Windows.Controls.ListBox)
                ctrl = sender as System.Windows.Controls.ListBox;

            // Example from ImportImage: 5 items, 2 videos, iFoto 3: 3 > 2, so one slot named
            // "foto5" is added; addPictureFlow then renames it to foto3.
            if (iFoto > ctrl.Items.Count - 1 - getTotalVideos(ctrl))
            {
                ucPhotoWPF ucPhoto1 = new ucPhotoWPF();

                for (int iCout = 0; iCout < iTotalPict; iCout++)
                {
                    // Several slots are numbered from zero, which suits a list that was just
                    // emptied.
                    if (iTotalPict == 1)
                        ucPhoto1 = new ucPhotoWPF("foto" + (iCout + ctrl.Items.Count), (iCout + ctrl.Items.Count));
                    else
                        ucPhoto1 = new ucPhotoWPF("foto" + iCout, iCout);
                    ucPhoto1.Titulo = "foto_" + (iCout + ctrl.Items.Count).ToString() + "\r\n" + DateTime.Now.ToString(ml_string(177, "dd/MM/yyyy"));
                    
                    ucPhoto1.MouseEnter += new System.Windows.Input.MouseEventHandler(ucPhoto1_MouseEnter);
                    ucPhoto1.MouseLeave += new MouseEventHandler(ucPhoto1_MouseLeave);
                    ucPhoto1.KeyUp += new KeyEventHandler(ucPhoto1_KeyUp);
                    ucPhoto1.isSelectedChanged += new EventHandler(ucPhoto1_isSelectedChanged);
                    ucPhoto1.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(ucPhoto_DoubleClick);
                    ctrl.Items.Add(ucPhoto1);
                    if (iCout == 0 || ctrl.Items.Count > iTotalPict)
                        ucPhoto1.isSelected = true;
                }
                // The lookup runs on the same list box; the item named foto+iFoto must exist.
                ctrl.ScrollIntoView(ctrl.Items[(FindImage(ctrl, "foto" + iFoto))]);
                // If the item before the new block, looked up by a foto name, is a video, its play
                // button is disabled and it is deselected.
                if (GetImageItem(ctrl, "foto" + (ctrl.Items.Count - iTotalPict - 1)) is ucVideoWPF && ctrl.Items.Count > iTotalPict)
                {
                    (ctrl.Items[FindImage(ctrl, "foto" + (ctrl.Items.Count - iTotalPict - 1))] as ucVideoWPF).ucPhotoWPF1.btnPlay.IsEnabled = false;
                    (ctrl.Items[FindImage(ctrl, "foto" + (ctrl.Items.Count - iTotalPict - 1))] as ucVideoWPF).ucPhotoWPF1.isSelected = false;
                }
            }
        }

        /// <summary>
        /// Linear search of ehwImages for the first photo or video whose name matches strTitle,
        /// ignoring case and surrounding spaces. Returns its index, or -1 when none matches;
        /// callers that index Items with the result need the name to exist.
        /// </summary>
        int FindImage(string strTitle)
        {
            int iResult = -1;

            for (int iCout = 0; iCout < ehwImages.myListBox.Items.Count; iCout++)
            {
                // Videos are checked separately because a ucVideoWPF is a different type from
                // ucPhotoWPF.
                if (ehwImages.myListBox.Items[iCout] is ucPhotoWPF && (ehwImages.myListBox.Items[iCout] as ucPhotoWPF).Name.Trim().ToLower() == strTitle.Trim().ToLower())
                {
                    iResult = iCout;
                    break;
                }
                if (ehwImages.myListBox.Items[iCout] is ucVideoWPF && (ehwImages.myListBox.Items[iCout] as ucVideoWPF).Name.Trim().ToLower() == strTitle.Trim().ToLower())
                {
                    iResult = iCout;
                    break;
                }
            }
            // With duplicate names the first index wins.
            return iResult;
        }

        /// <summary>
        /// Same search on a given list box, used for tabs other than ehwImages.
        /// </summary>
        int FindImage(System.Windows.Controls.ListBox lstItems, string strTitle)
        {
            int iResult = -1;

            for (int iCout = 0; iCout < lstItems.Items.Count; iCout++)
            {
                if (lstItems.Items[iCout] is ucPhotoWPF && (lstItems.Items[iCout] as ucPhotoWPF).Name.Trim().ToLower() == strTitle.Trim().ToLower())
                {
                    iResult = iCout;
                    break;
                }
                if (lstItems.Items[iCout] is ucVideoWPF && (lstItems.Items[iCout] as ucVideoWPF).Name.Trim().ToLower() == strTitle.Trim().ToLower())
                {
                    iResult = iCout;
                    break;
                }
            }
            return iResult;
        }

        /// <summary>
        /// Returns the first thumbnail in ehwImages whose name matches strTitle (case and spaces
        /// ignored), or null; callers test the result with "is" to learn whether it is a photo or a
        /// video.
        /// </summary>
        object GetImageItem(string strTitle)
        {
            object objResult = null;
            foreach (object uPict in ehwImages.myListBox.Items)
            {
                if (uPict is ucPhotoWPF && (uPict as ucPhotoWPF).Name.Trim().ToLower() == strTitle.Trim().ToLower())
                {
                    objResult = uPict;
                    break;
                }
                if (uPict is ucVideoWPF && (uPict as ucVideoWPF).Name.Trim().ToLower() == strTitle.Trim().ToLower())
                {
                    objResult = uPict;
                    break;
                }
                objResult = null;
            }
            return objResult;
        }

        /// <summary>
        /// Same lookup on a given list box.
        /// </summary>
        object GetImageItem(System.Windows.Controls.ListBox lstItems, string strTitle)
        {
            object objResult = null;
            foreach (object uPict in lstItems.Items)
            {
                if (uPict is ucPhotoWPF && (uPict as ucPhotoWPF).Name.Trim().ToLower() == strTitle.Trim().ToLower())
                {
                    objResult = uPict;
                    break;
                }
                if (uPict is ucVideoWPF && (uPict as ucVideoWPF).Name.Trim().ToLower() == strTitle.Trim().ToLower())
                {
                    objResult = uPict;
                    break;
                }
                objResult = null;
            }
            return objResult;
        }

        /// <summary>
        /// Opens the image editor for the current photo. The licence is checked first; with no
        /// licence the form closes. Only when foto+iFoto is a selected photo, bitmaps of every
        /// photo thumbnail are collected, each tagged with its image id, and given to a modal
        /// frmImageProcess. Afterwards the changed thumbnails and the current one are reloaded.
        /// </summary>
        protected override void EditImage(object sender)
        {
            try
            {
                // A licence result of None shows the activation error and closes the form.
                if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == General.eVersion.None)
                {
                    MessageBox.Show(ml_string(173, "Computador não ativado, Favor verificar."), ml_string(174, "Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }
                // Videos and empty lookups are skipped, and the photo must be the selected one.
                if (!(GetImageItem("foto" + iFoto) is ucVideoWPF) && GetImageItem("foto" + iFoto) != null && (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).isSelected == true)
                {
                    List<System.Drawing.Image> lstImageEx = new List<System.Drawing.Image>();
                    // Photos without a thumbnail are left out of the editor's list.
                    foreach(object uPict in ehwImages.myListBox.Items)
                        if (uPict is ucPhotoWPF && !(uPict is ucVideoWPF) && (uPict as ucPhotoWPF).ImgControl != null)
                        {
                            lstImageEx.Add(NorbeNex.General.ConvertToBitmap2((uPict as ucPhotoWPF).ImgControl as System.Windows.Media.Imaging.BitmapSource));
                            // The image id in Tag lets refreshPictures(List<Image>) match the
                            // changed images back to their thumbnails.
                            lstImageEx[lstImageEx.Count - 1].Tag = (uPict as ucPhotoWPF).imagemBD.ID_Imagem;
                        }
                    
                    // The editor gets the patient and image id of the current photo, plus every
                    // thumbnail bitmap; the using block disposes it after it closes.
                    using (frmImageProcess frmProcImg = new frmImageProcess(((ucPhotoWPF)ehwImages.myListBox.Items[FindImage("foto" + iFoto)]).imagemBD.ID_Paciente,
                        ((ucPhotoWPF)ehwImages.myListBox.Items[FindImage("foto" + iFoto)]).imagemBD.ID_Imagem, lstImageEx.ToArray()))
                    {
                        frmProcImg.ShowDialog(this);
                        // The editor's changed images go back into the gallery only when the
                        // ShowImageGallery option is on.
                        if(clsGeneral.dmConfig.dmImageProcess.ShowImageGallery)
                            refreshPictures(frmProcImg.GetChanged());
                    }
                    ((ucPhotoWPF)ehwImages.myListBox.Items[FindImage("foto" + iFoto)]).lblTitle.Visibility = System.Windows.Visibility.Hidden;
                    // The current photo is reloaded from the database in either case, using iFoto
                    // as its photo index.
                    refreshPictures(new List<int>() { iFoto });
                    LogMessageToFile("After frmImageProcess...");
                }
            }
            catch (Exception ex) 
            {
                MessageBox.Show(ml_string(172,"Erro: ") + ex.Message);
            }
        }

        /// <summary>
        /// For each image from the editor, every photo whose ImagemBD id equals the image's int Tag
        /// gets a new thumbnail; images without an int Tag are skipped.
        /// </summary>
        void refreshPictures(List<System.Drawing.Image> lstImages)
        {
            if (lstImages.Count > 0)
            {
                // Nested loops: images × thumbnails comparisons.
                for(int i=0; i<lstImages.Count; i++)
                foreach (object uPict in ehwImages.myListBox.Items)
                    if (!(uPict is ucVideoWPF) && lstImages[i].Tag != null && lstImages[i].Tag is int && (uPict as ucPhotoWPF).imagemBD.ID_Imagem == (int)lstImages[i].Tag)
                        (uPict as ucPhotoWPF).ImgControl = NorbeNex.General.ImageToImageSource(lstImages[i]);
            }
        }

        /// <summary>
        /// Reloads the stored sample of each listed photo index from the database, then deselects
        /// and reselects the first one so the selection handler runs again and refreshes the
        /// preview and menus.
        /// </summary>
        void refreshPictures(List<int> pictures_ID)
        {
            if (pictures_ID.Count > 0)
            {
                ImagemBD _ImagemBD = new ImagemBD();
                for (int i = 0; i < pictures_ID.Count; i++)
                {
                    // Each index is resolved through the name foto+index, so the indices must
                    // match current names.
                    using (DataView dv = _ImagemBD.Selecionar(clsGeneral.id_paciente, (ehwImages.myListBox.Items[FindImage("foto" + pictures_ID[i])] as ucPhotoWPF).imagemBD.ID_Imagem))
                    {
                        if (dv.Count > 0)
                        {
                            // Rows with a sample replace the thumbnail; rows not found leave it
                            // unchanged.
                            using (MemoryStream mStr = new MemoryStream((byte[])dv[0]["amostra"]))
                            {
                                (ehwImages.myListBox.Items[FindImage("foto" + pictures_ID[i])] as ucPhotoWPF).ImgControl = NorbeNex.General.ImageToImageSource(System.Drawing.Image.FromStream(mStr));
                            }
                        }
                    }
                }
                (ehwImages.myListBox.Items[FindImage("foto" + pictures_ID[0])] as ucPhotoWPF).isSelected = false;
                (ehwImages.myListBox.Items[FindImage("foto" + pictures_ID[0])] as ucPhotoWPF).isSelected = true;
            }
        }

        /// <summary>
        /// Clears the classification checks, then checks the child whose Tag equals id_servico
        /// together with its parent, and unchecks the last top-level entry. An id of 0 or less
        /// leaves only the last entry checked.
        /// </summary>
        void SelecionaMenuCategoria(int id_servico)
        {
            LimpaSelecaoMenuCategoria();
            if (id_servico > 0)
            {
                foreach (System.Windows.Controls.MenuItem mnu in mnuClassificar.Items)
                {
                    // Every child Tag is unboxed as int. break leaves only the inner loop, so
                    // other groups are still scanned.
                    foreach (System.Windows.Controls.MenuItem mnuSub in mnu.Items)
                        if ((int)mnuSub.Tag == id_servico)
                        {
                            mnuSub.IsChecked = true;
                            mnu.IsChecked = true;
                            (mnuClassificar.Items[mnuClassificar.Items.Count - 1] as System.Windows.Controls.MenuItem).IsChecked = false;
                            // After a match in one group, scanning moves on to the next group.
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Unchecks both levels, then checks the last top-level entry, the default shown when no
        /// service is set.
        /// </summary>
        void LimpaSelecaoMenuCategoria()
        {
            foreach (System.Windows.Controls.MenuItem mnu in mnuClassificar.Items)
            {
                mnu.IsChecked = false;
                foreach (System.Windows.Controls.MenuItem mnuSub in mnu.Items)
                {
                    mnuSub.IsChecked = false;
                }
            }
            (mnuClassificar.Items[mnuClassificar.Items.Count - 1] as System.Windows.Controls.MenuItem).IsChecked = true;
        }

        /// <summary>
        /// Unchecks all three levels; the last top-level entry, the default for no location, is
        /// checked only when the menu has entries.
        /// </summary>
        void LimpaSelecaoMenuLocalizacao()
        {
            foreach (System.Windows.Controls.MenuItem mnu in mnuLocalizacao.Items)
            {
                mnu.IsChecked = false;
                foreach (System.Windows.Controls.MenuItem mnuSub in mnu.Items)
                {
                    mnuSub.IsChecked = false;
                    foreach (System.Windows.Controls.MenuItem mnuSubSub in mnuSub.Items)
                    {
                        mnuSubSub.IsChecked = false;
                    }
                }
            }
            // The guard covers an empty menu, which happens before MontaMenuLocalizacao has run.
            if (mnuLocalizacao.Items.Count > 0)
                (mnuLocalizacao.Items[mnuLocalizacao.Items.Count - 1] as System.Windows.Controls.MenuItem).IsChecked = true;
        }

        /// <summary>
        /// Runs when a photo becomes selected. Unless a manual live capture is on, it stores the
        /// selection in the list's PacienteSelecao Tag, sets iFoto, syncs the menus, scrolls to the
        /// photo, loads its processed image and annotations from the database into the large
        /// preview, and enables the info entry when there is info.
        /// </summary>
        void ucPhoto1_isSelectedChanged(object sender, EventArgs e)
        {
            LogMessageToFile(DateTime.Now.ToString() + " - ucPhoto1_isSelectedChanged #1");
            if (sender is ucPhotoWPF && (sender as ucPhotoWPF).isSelected == true)
            {
                // && binds before ||: the handler stops when no player exists, or when the player
                // is running in manual mode.
                if (videoSourcePlayer == null || videoSourcePlayer.IsRunning && rdbManual.Checked == true)
                    return;
                ucPhotoWPF ucPhoto = sender as ucPhotoWPF;
                // The thumbnail's Parent is taken to be the ListBox;
                // tbcImages_SelectedIndexChanged later reads the Tag set on it.
                System.Windows.Controls.ListBox lst = ((((sender as System.Windows.Controls.Control).Parent) as System.Windows.Controls.ListBox));
                
                // The Tag holds the patient and selected index per list, so each patient tab keeps
                // its own selection.
                if (lst.Tag == null)
                    lst.Tag = new frmCapturaBase.PacienteSelecao(clsGeneral.id_paciente, (int)ucPhoto.Tag);
                else
                {
                    (lst.Tag as frmCapturaBase.PacienteSelecao).ID_Paciente = clsGeneral.id_paciente;
                    (lst.Tag as frmCapturaBase.PacienteSelecao).ID_Selected = (int)ucPhoto.Tag;
                }
                // iFoto becomes the photo's index from its Tag; later lookups use "foto"+iFoto.
                iFoto = (int)ucPhoto.Tag;
                // During live capture or in automatic mode, ChangeImage moves the capture target
                // to this slot.
                if(videoSourcePlayer.IsRunning || rdbAutomatico.Checked)
                    ChangeImage(ucPhoto);
                // Menus are synced only for photos that have an image; the shared context menu is
                // attached only on the first tab.
                if (ucPhoto.ImgControl != null)
                {
                    SelecionaMenuCategoria(ucPhoto.imagemBD.ID_Servico);
                    SelecionaMenuLocalizacao(ucPhoto.imagemBD.Seq_Controle_ID, true);
                    // Thumbnails on other tabs get no context menu.
                    if (tbcImages.SelectedIndex == 0)
                        ucPhoto.ContextMenu = cmnuImageMenu;
                }

                // Scrolling looks the photo up by the new iFoto in this list.
                lst.ScrollIntoView(lst.Items[FindImage(lst,"foto" + iFoto)]);
                if (ucPhoto.ImgControl != null)
                {
                    try
                    {
                        // A wait cursor covers the database read; finally always clears it.
                        this.UseWaitCursor = true;
                        ImagemBD ImgBD = new ImagemBD();
                        // GetImagemBD returns the processed image for the one id; the preview
                        // keeps only the last image enumerated.
                        foreach (System.Drawing.Image img in ImgBD.GetImagemBD(ucPhoto.imagemBD.ID_Paciente, new List<int>() {ucPhoto.imagemBD.ID_Imagem},ImagemBD.eImage.imgProcessada))
                        {
                            ImgPreview2.Images.ClearAndDisposeItems();
                            ImgPreview2.Images.Add(new VintasoftImage(img, false));
                        }
                        // The padding placed around the preview on all sides is (parent height ×
                        // (100 − InitZoom) / 100) / 2. Example: height 600 and InitZoom 80 give
                        // 600 × 20 / 100 = 120, then 60 px on every side.
                        ImgPreview2.Parent.Padding = new System.Windows.Forms.Padding((ImgPreview2.Parent.Height > ImgPreview2.Parent.Height) ?
                                                    ImgPreview2.Parent.Width : (ImgPreview2.Parent.Height * (100 - clsGeneral.dmConfig.dmImageProcess.InitZoom) / 100) / 2);
                        // The stored annotations of the same image are loaded into the preview
                        // viewer.
                        GetAnotacoes_Imagem(((ucPhotoWPF)lst.Items[FindImage(lst, (sender as ucPhotoWPF).Name)]).imagemBD.ID_Imagem,
                            ((ucPhotoWPF)lst.Items[FindImage(lst, (sender as ucPhotoWPF).Name)]).imagemBD.ID_Paciente, ImgPreview2);
                    }
                    catch
                    {
                        // If loading fails, iFoto falls back to the last photo index.
                        iFoto = lst.Items.Count - 1 - getTotalVideos(lst);
                    }
                    finally
                    {
                        // The wait cursor ends even when loading fails.
                        this.UseWaitCursor = false;
                    }
                LogMessageToFile(DateTime.Now.ToString() + " - ucPhoto1_isSelectedChanged #2 - foto" + iFoto);
                // Items[4] is the info entry; it is enabled for non-empty info and disabled for
                // empty info.
                if (ucPhoto.imagemBD.Info != null) (cmnuImageMenu.Items[4] as System.Windows.Controls.MenuItem).IsEnabled = (ucPhoto.imagemBD.Info.Length == 0) ? false : true;
                }
                LogMessageToFile(DateTime.Now.ToString() + " - ucPhoto1_isSelectedChanged #2 - foto" + iFoto);
            }
        }

        /// <summary>
        /// Clears the location checks, then finds the third-level entry whose Tag equals
        /// seq_controle_id and returns its header. With bCheckMenu true the entry, its parents and
        /// the default state are also checked. 0 or less returns "" and leaves only the default
        /// checked.
        /// </summary>
        string SelecionaMenuLocalizacao(int seq_controle_id, bool bCheckMenu)
        {
            string strResult = "";
            LimpaSelecaoMenuLocalizacao();
            // A non-positive id skips the search, so the result stays empty.
            if (seq_controle_id > 0)
            {
                foreach (System.Windows.Controls.MenuItem mnu in mnuLocalizacao.Items)
                {
                    foreach (System.Windows.Controls.MenuItem mnuSub in mnu.Items)
                    {
                        foreach (System.Windows.Controls.MenuItem mnuSubSub in mnuSub.Items)
                        {
                            // Every third-level Tag is unboxed as int. break leaves only the
                            // innermost loop, so with duplicate Tags the last match gives the
                            // returned name.
                            if ((int)mnuSubSub.Tag == seq_controle_id)
                            {
                                strResult = mnuSubSub.Header.ToString();
                                // In name-only mode the checks stay cleared, which also undoes any
                                // checks the user saw.
                                if (!bCheckMenu)
                                    break;
                                mnuSubSub.IsChecked = true;
                                mnuSub.IsChecked = true;
                                mnu.IsChecked = true;
                                (mnuLocalizacao.Items[mnuLocalizacao.Items.Count - 1] as System.Windows.Controls.MenuItem).IsChecked = false;
                                break;
                            }
                        }
                    }
                }
            }
            return strResult;
        }

        /// <summary>
        /// Attached to every photo slot and does nothing.
        /// </summary>
        void ucPhoto1_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Removes the shared menu from an unselected photo or from any photo without an image,
        /// then repaints both picture views so their overlays update.
        /// </summary>
        void ucPhoto1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!(sender as ucPhotoWPF).isSelected && (sender as ucPhotoWPF).ContextMenu != null || (sender as ucPhotoWPF).ImgControl == null)
            {
                (sender as ucPhotoWPF).ContextMenu = null;
            }
            // Invalidate only queues a repaint; pictureBox1_Paint2 draws the tooth markers.
            pcvImagem.Invalidate();
            pcvView.pcbView.Invalidate();
        }

        /// <summary>
        /// Attaches the shared context menu so the menu's PlacementTarget is the photo under the
        /// pointer, and repaints the view.
        /// </summary>
        void ucPhoto1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as System.Windows.Controls.Control).ContextMenu = cmnuImageMenu;
            pcvView.pcbView.Invalidate();
        }

        /// <summary>
        /// Lays the capture panel out for camera mode: fixed positions for the camera combo,
        /// connect, load mode and capture buttons, the capture-type group shown, and the area and
        /// sequence combos hidden.
        /// </summary>
        private void btnCapturaCamera_ButtonClicked(object sender, EventArgs e)
        {
            btnCapture.Top = pnlAmbiente.Top + pnlAmbiente.Height - 3;
            // The panel height is 340 when the capture button is visible; otherwise it is sized to
            // end 30 px below the capture-type group.
            if (btnCapture.Visible)
            {
                pnlCaptura.Height = 340;
            }
            else
                pnlCaptura.Height = pnlAmbiente.Top + grbTipoCaptura.Top + grbTipoCaptura.Height + 30;
            cmbCamera.Top = 16;
            btnConnect.Top = 37;
            pnlAmbiente.Top = 113;
            btnCapture.Top = 230;
            btnLoadMode.Top = 37;
            cmbCamera.BringToFront();
            pnlAmbiente.BringToFront();
            grbTipoCaptura.Visible = true;
            cmbArea.Visible = false;
            cmbSequencia.Visible = false;
            // The diagnosis and automatic modes are enabled only when App_Version has the 256 bit
            // set.
            rdbDiagnostico.Enabled = ((clsGeneral.dmConfig.dmApplication.App_Version & 256) == 256);
            rdbAutomatico.Enabled = ((clsGeneral.dmConfig.dmApplication.App_Version & 256) == 256);
            pnlAmbiente.Invalidate();
        }

        /// <summary>
        /// Lays the capture panel out for X-ray mode: first tab, fixed group heights, Twain capture
        /// and select buttons placed, and the capture-type group hidden.
        /// tbcCameraCaptura_TabIndexChanged sets the same positions again.
        /// </summary>
        private void btnCapturaRaioX_ButtonClicked(object sender, EventArgs e)
        {
            pnlCaptura.Height = 300;
            // The panel sits 10 px above the bottom edge of the capture panel.
            pnlAmbiente.Top = pnlCaptura.Height - 10 - pnlAmbiente.Height;
            btnTwainCapture.Top = pnlAmbiente.Top - 10 - btnTwainCapture.Height;
            tbcCameraCaptura.SelectedIndex = 0;
            // The final height is computed from the panel's top and the capture-type group's top
            // and height, plus 50.
            pnlCaptura.Height = pnlAmbiente.Top + grbTipoCaptura.Top + grbTipoCaptura.Height + 50;

            grbAmbienteGeral.Height = 270;
            grbConfig.Height = 165;

            btnTwainCapture.Top = 40;
            pnlAmbiente.Top = 130;
            // The select button is centred horizontally in grbConfig.
            btnTwainSelect.Left = (grbConfig.Width - btnTwainSelect.Width) / 2;
            btnTwainSelect.Top = 90;
            btnTwainSelect.BringToFront();
            // Hides the capture-type group.
            grbTipoCaptura.Visible = false;
            pnlCaptura.Invalidate();
        }

        /// <summary>
        /// The sensor SDK button only centres the sensor windows again.
        /// </summary>
        private void btnSDK_ButtonClicked(object sender, EventArgs e)
        {
            setControlsPosition();
        }

        /// <summary>
        /// Final setup once the form is shown: centres the preview and sensor windows, moves
        /// ehwImages into the first image tab in place of the control the designer put there,
        /// places the date filters, selects manual mode, gives the first list an empty
        /// PacienteSelecao, and subscribes the camera-tab change handler.
        /// </summary>
        private void frmCapturaTablet_Load(object sender, EventArgs e)
        {
            setControlsPosition();
            tbcImages.BackColor = this.ehwImages.BackColor;
            // Controls.Add appends ehwImages at the end, so RemoveAt(0) then removes the control
            // that was there before; this expects the page to hold exactly one control beforehand.
            tbcImages.TabPages[0].Controls.Add(this.ehwImages);
            // After this, Controls[0] of the page is ehwImages, which every
            // SelectedTab.Controls[0] lookup depends on.
            tbcImages.TabPages[0].Controls.RemoveAt(0);
            ehwImages.Dock = DockStyle.Fill;
            ehwImages.myListBox.Width = ehwImages.ClientSize.Width - 10;
            ehwImages.BringToFront();
            ehwImages.Invalidate();
            // The list is hidden until loading shows it.
            ehwImages.myListBox.Visibility = System.Windows.Visibility.Hidden;
            lblDtFim.Left = 8;
            lblDtIni.Left = 8;
            // The date controls are placed from the bottom of the form: with form height 800, the
            // start label is at 547, the end label at 571, and each picker 4 px higher.
            lblDtFim.Top = this.Height - 229;
            lblDtIni.Top = this.Height - 253;
            dtpDtFim.Top = lblDtFim.Top - 4;
            dtpDtIni.Top = lblDtIni.Top - 4;
            dtpDtIni.Left = 73;
            dtpDtFim.Left = 73;
            // Manual is the default capture mode.
            rdbManual.Checked = true;
            rdbDiagnostico.Enabled = ((clsGeneral.dmConfig.dmApplication.App_Version & 256) == 256);
            rdbAutomatico.Enabled = ((clsGeneral.dmConfig.dmApplication.App_Version & 256) == 256);
            // The first tab's list starts with selected index 0 for the current patient;
            // tbcImages_SelectedIndexChanged reads this.
            tbcImages.SelectedTab.Controls[0].Tag = new frmCapturaBase.PacienteSelecao(clsGeneral.id_paciente, 0);
            // Subscribed here and not in the designer, so the X-ray layout is reapplied on every
            // camera-tab change.
            tbcCameraCaptura.SelectedIndexChanged += new EventHandler(tbcCameraCaptura_TabIndexChanged);
            // Keeps the preview pane at least 500 px wide.
            splitContainer2.Panel1MinSize = 500;
        }

        /// <summary>
        /// Centres each sensor window that exists, and the preview, inside the split container's
        /// first panel: left = (panel width − width) / 2, so a 600 px window in a 900 px panel goes
        /// to 150.
        /// </summary>
        private void setControlsPosition()
        {
            if (XrayEvo != null)
            {
                // A window larger than the panel gets a negative offset.
                XrayEvo.Left = (splitContainer2.Panel1.Width - XrayEvo.Width) / 2;
                XrayEvo.Top = (splitContainer2.Panel1.Height - XrayEvo.Height) / 2;
            }
            if (XrayFit != null)
            {
                XrayFit.Left = (splitContainer2.Panel1.Width - XrayFit.Width) / 2;
                XrayFit.Top = (splitContainer2.Panel1.Height - XrayFit.Height) / 2;
            }
            if (XrayHama != null)
            {
                XrayHama.Left = (splitContainer2.Panel1.Width - XrayHama.Width) / 2;
                XrayHama.Top = (splitContainer2.Panel1.Height - XrayHama.Height) / 2;
            }
            ImgPreview2.Left = (splitContainer2.Panel1.Width - ImgPreview2.Width) / 2;
            ImgPreview2.Top = (splitContainer2.Panel1.Height - ImgPreview2.Height) / 2;
            splitContainer1.Invalidate();
            splitContainer2.Invalidate();
        }

        /// <summary>
        /// Keeps the sensor windows and preview centred when the pane is resized.
        /// </summary>
        private void splitContainer2_Panel1_Resize(object sender, EventArgs e)
        {
            setControlsPosition();
        }

        /// <summary>
        /// Sets the TabIndex property of the camera tab control to 0.
        /// </summary>
        private void btnVisualizacao_ButtonClicked(object sender, EventArgs e)
        {
            tbcCameraCaptura.TabIndex = 0;
        }

        /// <summary>
        /// Date filter: each thumbnail of the current tab whose date lies before the start or after
        /// the end picker is collapsed, the others are shown. Nothing happens unless both pickers
        /// are enabled, and errors are ignored.
        /// </summary>
        protected override void dtpDtIni_Fim_ValueChanged(object sender, EventArgs e)
        {
            // The pickers are disabled while they are set by code elsewhere.
            if (!(dtpDtIni.Enabled && dtpDtFim.Enabled))
                return;
            try
            {
                // Photos use imagemBD.Data and videos use video.Data; a photo without imagemBD
                // throws, and the catch ends the loop.
                foreach (UserControl uc1 in (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items)
                {
                    if (uc1 is ucVideoWPF)
                    {
                        if ((uc1 as ucVideoWPF) != null && (uc1 as ucVideoWPF).video.Data < dtpDtIni.Value || (uc1 as ucVideoWPF).video.Data > dtpDtFim.Value)
                            uc1.Visibility = System.Windows.Visibility.Collapsed;
                        else
                            uc1.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (uc1 is ucPhotoWPF)
                    {
                        if ((uc1 as ucPhotoWPF) != null && (uc1 as ucPhotoWPF).imagemBD.Data < dtpDtIni.Value || (uc1 as ucPhotoWPF).imagemBD.Data > dtpDtFim.Value)
                            uc1.Visibility = System.Windows.Visibility.Collapsed;
                        else
                            uc1.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called once per image row; sender is object[] { DataRowView, index, total, add flag }.
        /// The first row creates the slots, every row fills slot "foto"+index, and the last row
        /// finishes: it selects the last item, sets the date range, button images and permissions,
        /// and resumes a cached automatic capture if there is one.
        /// </summary>
        protected override void LoadImages(object sender, EventArgs e)
        {

            LogMessageToFile("Start LoadImages");

            DataRowView dr;
            int iNum, iTotal;

            // Same element check as LoadVideos; a fourth element must still be present.
            if (sender == null || !(sender is Object[]) || !((sender as Object[])[0] is DataRowView) || !((sender as Object[])[1] is int) || !((sender as Object[])[2] is int))
                return;
            dr = (DataRowView)(sender as Object[])[0];
            iNum = (int)(sender as Object[])[1];
            iTotal = (int)(sender as Object[])[2];

            bool bAdd = false;
            if ((sender as Object[])[3] != null && (sender as Object[])[3] is Boolean)
                bAdd = (bool)(sender as Object[])[3];

            // On the first row the progress is reset and all slots are created at once, in the
            // selected tab's list when adding, otherwise in ehwImages.
            if (iNum == 0)
            {
                frmProgressTmp.strHeader = ml_string(229, "Carregando imagens");
                frmProgressTmp.ProgressValue = 0;
                if (bAdd)
                    createPicturesFlow((object)(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, iTotal);
                else
                    createPicturesFlow(iTotal);
            }

            // The slot named foto+iNum must exist, so rows must arrive with index 0 first.
            PrepareControlImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[FindImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, "foto" + iNum)], dr);

            // When adding to an existing tab, only the final row selects the last item; the date,
            // button and permission setup below is skipped.
            if (bAdd)
            {
                // "Last row" means iNum + 1 ≥ iTotal: with 5 rows, index 4.
                if (iNum + 1 >= iTotal)
                {
                    if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count > 0)
                    {
                        if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] is ucPhotoWPF)
                            ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = true;
                        else if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] is ucVideoWPF)
                            ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucVideoWPF).ucPhotoWPF1.isSelected = true;
                    }
                }
                return;
            }
            else
            {
                // The start picker moves back to the first row's date when that date is earlier.
                if (iNum == 0)
                {
                    if (((DateTime)dr["data"] < dtpDtIni.Value))
                    {
                        dtpDtIni.Value = (DateTime)dr["data"];
                    }
                }
                // Everything below runs once, after the last row.
                if (iNum + 1 >= iTotal)
                {
                    dtpDtFim.Value = DateTime.Now;
                    // The filter handlers are subscribed only after loading, so setting the
                    // pickers during the load does not filter the list.
                    dtpDtIni.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);
                    dtpDtFim.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);

                    if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count > 0)
                    {
                        if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] is ucPhotoWPF)
                            ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = true;
                        else if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] is ucVideoWPF)
                            ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucVideoWPF).ucPhotoWPF1.isSelected = true;
                    }
                    LogMessageToFile("before PosicionaImagem(flwPictures.Controls.Count)");
                    // Selects and focuses the last item, since the item count is always out of
                    // range.
                    PosicionaImagem((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count);
                    btnTwainCapture.Texto = ml_string(163, "Iniciar");
                    // Button images are loaded by name from the project resources.
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager("EvviZa.Properties.Resources", global::System.Reflection.Assembly.GetExecutingAssembly());
                    btnLoadMode.ButtonImage = (System.Drawing.Bitmap)resources.GetObject("conectar_iniciar");
                    btnTwainCapture.ButtonImage = (System.Drawing.Bitmap)resources.GetObject("conectar_iniciar");
                    // For the "en" language the X-ray capture button is disabled and hidden.
                    if (DataBase.DataBase.strIdioma.ToLower() == "en")
                    {
                        btnCapturaRaioX.Enabled = false;
                        btnCapturaRaioX.Visible = false;
                    }
                    LogMessageToFile("before if (CheckCache(btnLoadMode) == cacheStatus.csContinue)");
                    // When CheckCache reports an unfinished cached capture, the load mode is
                    // restarted and the slots are refilled from the cache, and the connect button
                    // is hidden.
                    if (CheckCache(btnLoadMode) == cacheStatus.csContinue)
                    {
                        LoadMode(btnLoadMode, null, true);
                        LogMessageToFile("after LoadMode(btnLoadMode, null, true)");
                        CacheUpdate();
                        LogMessageToFile("after CacheUpdate()");
                        btnConnect.Visible = false;
                    }
                    LogMessageToFile("After if (CheckCache(btnLoadMode) == cacheStatus.csContinue)");
                    // The image-dependent buttons follow whether the list has items; the
                    // CollectionChanged hook then turns them off when the list becomes empty.
                    SetButtonsNoImage((ehwImages.myListBox.Items.Count > 0));
                    (ehwImages.myListBox.Items as System.Collections.Specialized.INotifyCollectionChanged).CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ListView_CollectionChanged);
                    // App_Version of 0 or less disables both capture buttons.
                    if ((clsGeneral.dmConfig.dmApplication.App_Version) <= 0)
                    {
                        btnCapturaCamera.Enabled = false;
                        btnCapturaRaioX.Enabled = false;
                    }
                    else
                    {
                        btnCapturaCamera.Enabled = true;
                        btnCapturaRaioX.Enabled = true;
                    }

                    SetBtnSDKTitle();
                    // access_control -1 disables classify, locate and delete in the context menu.
                    if (DataBase.DataBase.access_control == -1)
                    {
                        mnuClassificar.IsEnabled = false;
                        mnuLocalizacao.IsEnabled = false;
                        mnuApaga.IsEnabled = false;
                    }
                    // The 8 bit of App_Version disables capture, edit, import and delete while
                    // keeping visualization enabled; it is applied last, so it overrides the
                    // earlier enablement.
                    if ((clsGeneral.dmConfig.dmApplication.App_Version & 8) == 8)
                    {
                        btnCapturaCamera.Enabled = false;
                        btnCapturaRaioX.Enabled = false;
                        btnImageEdit.Enabled = false;
                        btnImportImage.Enabled = false;
                        mnuApaga.IsEnabled = false;
                        btnVisualizacao.Enabled = true;
                    }
                }
            }
            LogMessageToFile("finish LoadImages");
            ImgPreview2.Invalidate();
        }

        /// <summary>
        /// Turns off the image-dependent buttons when a removal leaves the list empty; other
        /// changes are ignored.
        /// </summary>
        protected virtual void ListView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (ehwImages.myListBox.Items.Count == 0)
                    SetButtonsNoImage(false);
            }
        }

        /// <summary>
        /// Selects and focuses the item at iPosition when it exists, otherwise the last item; an
        /// empty list does nothing. Example: 3 items and position 3 select index 2.
        /// </summary>
        protected override void PosicionaImagem(int iPosition)
        {
            if (ehwImages.myListBox.Items.Count > iPosition)
            {
                (ehwImages.myListBox.Items[iPosition] as ucPhotoWPF).isSelected = true;
                (ehwImages.myListBox.Items[iPosition] as ucPhotoWPF).Focus();
                return;
            }
            // This fallback is how callers select the last item, by passing the item count.
            if (ehwImages.myListBox.Items.Count > 0)
            {
                (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = true;
                (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).Focus();
            }
        }

        /// <summary>
        /// Same as PosicionaImagem(int) on a given list box.
        /// </summary>
        protected void PosicionaImagem(System.Windows.Controls.ListBox lstItems, int iPosition)
        {
            if (lstItems.Items.Count > iPosition)
            {
                (lstItems.Items[iPosition] as ucPhotoWPF).isSelected = true;
                (lstItems.Items[iPosition] as ucPhotoWPF).Focus();
                return;
            }
            if (lstItems.Items.Count > 0)
            {
                (lstItems.Items[lstItems.Items.Count - 1] as ucPhotoWPF).isSelected = true;
                (lstItems.Items[lstItems.Items.Count - 1] as ucPhotoWPF).Focus();
            }
        }

        /// <summary>
        /// Restores cached automatic-capture results: for each cached image row it looks among the
        /// last N entries of flwControls (N = current item count) for the thumbnail with the same
        /// non-zero image id, then copies its record and image into every slot whose Localizacao_ID
        /// equals the row's location id.
        /// </summary>
        protected override void CacheUpdate()
        {
            // Video mode uses no image cache.
            if (rdbVideo.Checked)
                return;
            foreach (DataRow dr in dsDadosCache.Tables["Imagens"].Rows)
            {
                // Lower bound is max(flwControls length − item count, 0): with 10 controls and 4
                // items, i runs from 9 down to 6.
                for (int i = (flwControls.Count() - 1); i >= ((flwControls.Count() - ehwImages.myListBox.Items.Count) >= 0 ? flwControls.Count() - ehwImages.myListBox.Items.Count : 0); i--)
                {
                    // Videos have no image id and are skipped.
                    if (!(flwControls[i] is ucVideoWPF))
                        if ((int)dr["ID_Imagem"] != 0 && (int)dr["ID_Imagem"] == (flwControls[i] as ucPhotoWPF).imagemBD.ID_Imagem)
                        {
                            foreach (object uPict in ehwImages.myListBox.Items)
                            {
                                // More than one slot with the same location id each receive the
                                // same record and image.
                                if (uPict is ucPhotoWPF && (uPict as ucPhotoWPF).Localizacao_ID == (int)dr["localizacao_id"])
                                {
                                    (uPict as ucPhotoWPF).imagemBD = (flwControls[i] as ucPhotoWPF).imagemBD;
                                    (uPict as ucPhotoWPF).Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#2b467e");
                                    (uPict as ucPhotoWPF).ImgControl = (flwControls[i] as ucPhotoWPF).ImgControl;
                                }
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Keeps the list box 10 px narrower than its host on every resize, for ehwImages and for
        /// the current tab's panel.
        /// </summary>
        private void frmCapturaTablet_SizeChanged(object sender, EventArgs e)
        {
            // ehwImages is resized even when another tab is current.
            ehwImages.myListBox.Width = ehwImages.ClientSize.Width - 10; 
            if ((tbcImages.SelectedTab.Controls[0] is ElementHostWrapPanel))
                (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Width = (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).ClientSize.Width - 10;
        }

        /// <summary>
        /// Opens the editor only when the current tab has items; EditImage itself checks that the
        /// current item is a selected photo.
        /// </summary>
        protected override void btnImageEdit_Click(object sender, EventArgs e)
        {
            if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count > 0)
                EditImage(sender);
        }

        /// <summary>
        /// Sets up the capture state, then starts the video. Manual image capture either connects
        /// (next photo index, info label, CapturaImagem) or disconnects (removes a trailing empty
        /// slot and clears the freeze); manual video sets bSaveVideo; other modes clear it.
        /// </summary>
        protected override void Connect(object sender, EventArgs e)
        {
            if (rdbManual.Checked)
            {
                if (rdbImagem.Checked)
                {
                    // Connect and disconnect are told apart by the parent control's text compared
                    // with the localized "conectar", ignoring case.
                    if ((sender as Control).Parent.Text.ToLower() == ml_string(203, "conectar"))
                    {
                        // iFoto becomes the photo count, the index the next captured photo takes.
                        iFoto = (ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox));
                        lblVideoInfo.Visible = true;
                        lblVideoInfo.Text = "";
                        CapturaImagem();
                    }
                    else
                    {
                        // On disconnect an empty last slot is removed: 4 items with an empty last
                        // one leave 3, and iFoto = 3 − 1 − videos.
                        if ((ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).ImgControl == null)
                        {
                            ehwImages.myListBox.Items.Remove(ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1]);
                            iFoto = (ehwImages.myListBox.Items.Count - 1 - getTotalVideos(ehwImages.myListBox));
                        }
                        // The default DateTime clears the time of the last frozen frame.
                        dtNewFrameCapture = new DateTime(1, 1, 1);
                        pcbFreeze.Visible = false;
                        lblVideoInfo.Text = "";
                        lblVideoInfo.Visible = false;
                    }
                    bSaveVideo = false;
                }
                else
                {
                    // Manual video mode: bSaveVideo makes the Descongelar menu write 111 instead
                    // of 11.
                    lblVideoInfo.Visible = true;
                    lblVideoInfo.Text = "";
                    bSaveVideo = true;
                }
            }
            else
            {
                // Automatic and diagnosis modes do not record video.
                lblVideoInfo.Visible = true;
                lblVideoInfo.Text = "";
                bSaveVideo = false;
            }
            // Every path ends by starting the video source.
            StartVideo(sender);
        }

        /// <summary>
        /// After the base connect, in any mode other than diagnosis, when the parent's Tag is true
        /// and the current item is a photo, that photo becomes the capture target.
        /// </summary>
        protected override void btnConnect_Click(object sender, EventArgs e)
        {
            base.btnConnect_Click(sender, e);
            // The Tag must be a bool set to true; any other Tag skips ChangeImage.
            if (rdbDiagnostico.Checked == false && (sender as Control).Parent.Tag is bool
            && (bool)(sender as Control).Parent.Tag && GetImageItem("foto" + iFoto) is ucPhotoWPF)
                ChangeImage(ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF);
        }

        /// <summary>
        /// Called when a recording stops; sender is the frame as a JPEG MemoryStream. The video
        /// writer is closed first so the temp file is complete. cameraButton 11 just returns to
        /// live view; 12 or 112 returns to live view and then, with write access, adds a video
        /// slot, sets its thumbnail and saves the video.
        /// </summary>
        public override void addVideoFlowButton2(object sender, EventArgs e)
        {
            // Closing and disposing the writer before saving releases the temp file so
            // SalvarVideoBD can read it.
            if (writer2 != null && writer2 is VideoFileWriter)
            {
                (writer2 as VideoFileWriter).Close();
                (writer2 as VideoFileWriter).Dispose();
                writer2 = null;
            }

            // The preview caption shows the video capture label.
            pcvView.strLocalizacaoAtual = ml_string(184, "Captura de Video");
            // Code 11 drops the frozen frame and resets the code to 0 without saving.
            if (cameraButton == 11)
            {
                lblVideoInfo.Text = "";
                pcbFreeze.Visible = false;
                pcbFreeze.BackgroundImage = null;
                ((Control)videoSourcePlayer).Visible = true;
                cameraButton = 0;
            }
            else if (cameraButton == 12 || cameraButton == 112)
            {
                lblVideoInfo.Text = "";
                pcbFreeze.Visible = false;
                pcbFreeze.BackgroundImage = null;
                ((Control)videoSourcePlayer).Visible = true;
                cameraButton = 0;
                // With access_control -1 the live view returns but nothing is saved.
                if (DataBase.DataBase.access_control == -1)
                {
                    return;
                }
                // iFoto = item count, so with 4 items createVideoFlow(1) passes its check (4 > 3)
                // and adds "video4".
                iFoto = ehwImages.myListBox.Items.Count;
                createVideoFlow(1);
                // The slot is filled only when video+iFoto resolves to a video.
                if (GetImageItem("video" + iFoto) is ucVideoWPF)
                {
                    (ehwImages.myListBox.Items[FindImage("video" + iFoto)] as ucVideoWPF).ucPhotoWPF1.ImgControl = ucPhotoWPF.JpegStreamToImageSource(sender as System.IO.MemoryStream).Clone();
                    // The end date moves to now so the new video stays inside the filter range.
                    SalvarVideoBD(ehwImages.myListBox.Items[FindImage("video" + iFoto)] as ucVideoWPF);
                    dtpDtFim.Value = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Stores the last recording. The temp AVI is read whole into Filme, the thumbnail becomes
        /// the sample, and the info gets the camera name, duration, size and frame rate. On a
        /// successful insert the large fields are released and the record goes onto the slot. A
        /// missing temp file skips everything.
        /// </summary>
        private void SalvarVideoBD(ucVideoWPF _ucVideo)
        {
            // Nothing is saved when the temp file does not exist.
            if (File.Exists(System.IO.Path.GetTempPath() + "\\tmpVideoRecord.avi"))
            {
                Video _Video = new Video();
                using (FileStream fStr = File.OpenRead(System.IO.Path.GetTempPath() + "\\tmpVideoRecord.avi"))
                {
                    _Video.Filme = new MemoryStream();
                    // The stream is sized to the file first and then filled through its buffer in
                    // one Read; the int cast requires the file to be smaller than int.MaxValue
                    // bytes.
                    _Video.Filme.SetLength(fStr.Length);
                    fStr.Read(_Video.Filme.GetBuffer(), 0, (int)fStr.Length);
                }
                // The sample is converted from the thumbnail's WPF bitmap.
                _Video.Amostra = NorbeNex.General.ConvertToBitmap2(_ucVideo.ucPhotoWPF1.ImgControl as System.Windows.Media.Imaging.BitmapSource);
                _Video.ID_Paciente = _paciente.ID_Paciente;
                _Video.Descricao = "Video - " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                _Video.Formato = "MPG";
                _Video.Data = DateTime.Now;
                _Video.Info = "EvviZa" + "\r\n" + ml_string(186, "Origem=") + cmbCamera.Text+"\r\n";
                          
                DateTime now = DateTime.Now;
                // Elapsed time since iniVideoRecord.
                TimeSpan ts = new TimeSpan(now.Ticks - iniVideoRecord.Ticks);
                // ts.Seconds is only the seconds part of the span: a 75-second recording reports
                // 15.
                _Video.Info += "Video " + ts.Seconds + ml_string(188," segundos - ") + clsGeneral.dmConfig.dmCaptura.VideoWidth + " x " + clsGeneral.dmConfig.dmCaptura.VideoHeight + " / Frame Rate=" + clsGeneral.dmConfig.dmCaptura.VideoFrameRate;
                // Filme and Amostra are released only after a positive insert; on failure the slot
                // keeps no record.
                if (_Video.Inserir() > 0)
                {
                    _Video.Filme = null;
                    _Video.Amostra = null;
                    _ucVideo.video = _Video;
                }
                
            }
        }

        /// <summary>
        /// Handles a camera frame (sender is a System.Drawing.Image) for photo capture.
        /// cameraButton 1 freezes the frame and usually waits; 11 unfreezes and returns; 2 or 12
        /// unfreezes and saves. The frame is saved as a new image or as an update of an automatic
        /// slot, then the selection moves on, in automatic mode to the next empty slot, and manual
        /// mode prepares the next capture.
        /// </summary>
        public override void addPictureFlowButton2(object sender, EventArgs e)
        {
            // The current name foto+iFoto must resolve to a photo.
            if (GetImageItem("foto" + iFoto) is ucPhotoWPF)
            {
                ucPhotoWPF picture;
                // Automatic mode writes into the current sequence slot; manual mode writes into
                // the last item, the empty slot CapturaImagem added.
                if (rdbAutomatico.Checked)
                {
                    picture = ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF;
                }
                else
                {
                    picture = ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF;
                }
                pcvView.strLocalizacaoAtual = ml_string(180, "Captura Manual");
                // Code 1 shows the frame on pcbFreeze over the hidden player.
                if (cameraButton == 1)
                {
                    dtNewFrameCapture = DateTime.Now;
                    // The prompt text depends on whether the camera name contains "sopro",
                    // ignoring case.
                    if (cmbCamera.SelectedItem.ToString().ToLower().IndexOf("sopro") >= 0)
                        lblVideoInfo.Text = ml_string(584,"Imagem Salva. Pressione o botão para descongelar");
                    else
                        lblVideoInfo.Text = ml_string(192,"Pressione para descongelar ou mantenha pressionado para salvar");
                    // The freeze box gets a clone, so the frame itself can be released.
                    pcbFreeze.BackgroundImage = (System.Drawing.Image)(sender as System.Drawing.Image).Clone();
                    pcbFreeze.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                    pcbFreeze.Size = ((Control)videoSourcePlayer).Size;

                    pcbFreeze.Location = ((Control)videoSourcePlayer).Location;
                    pcbFreeze.Visible = true;
                    ((Control)videoSourcePlayer).Visible = false;
                    // Cameras whose name lacks that text stop here and wait for the Gravar or
                    // Descongelar menu; the others go straight on to save.
                    if (cmbCamera.SelectedItem.ToString().ToLower().IndexOf("sopro") < 0)
                        return;
                }
                else if (cameraButton == 11)
                {
                    // Code 11 drops the frozen frame and returns to live view without saving.
                    lblVideoInfo.Text = "";
                    pcbFreeze.Visible = false;
                    pcbFreeze.BackgroundImage = null;
                    ((Control)videoSourcePlayer).Visible = true;
                    cameraButton = 0;
                    return;
                }
                else if (cameraButton == 12 || cameraButton == 2)
                {
                    // Codes 12 and 2 return to live view and go on to save the frame.
                    lblVideoInfo.Text = "";
                    pcbFreeze.Visible = false;
                    pcbFreeze.BackgroundImage = null;
                    ((Control)videoSourcePlayer).Visible = true;
                    cameraButton = 0;
                }
                // The slot takes the name of the current photo index.
                picture.Name = "foto" + iFoto;
                picture.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 43, 70, 126));
                // Origin text with the camera name; SalvarImagemBD copies it into Info.
                picture.chkMultiSelect.Tag = "EvviZa" + "\r\n" + ml_string(186, "Origem=") + cmbCamera.Text;
                // With access_control -1 the frame is not saved.
                if (DataBase.DataBase.access_control == -1)
                    return;
                // Manual: iFoto becomes the photo count, e.g. 4 items with 1 video give 3.
                // Automatic: iFoto advances by one.
                if(rdbManual.Checked)
                    iFoto = ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox);
                else
                    iFoto++;
                // An automatic slot that already has an image is updated in place (bNew false);
                // otherwise a new record is inserted.
                if (rdbAutomatico.Checked && picture.ImgControl != null)
                {
                    picture.ImgControl = NorbeNex.General.ImageToImageSource((System.Drawing.Image)(sender as System.Drawing.Image).Clone());
                    SalvarImagemBD((object)picture, false, false);
                }
                else
                {
                    picture.ImgControl = NorbeNex.General.ImageToImageSource((System.Drawing.Image)(sender as System.Drawing.Image).Clone());
                    // On a failed insert iFoto drops back to the last photo index and the slot is
                    // emptied.
                    if (SalvarImagemBD(picture, true, false) == false)
                    {
                        // Last photo index: items − 1 − videos.
                        iFoto = (ehwImages.myListBox.Items.Count - 1 - getTotalVideos(ehwImages.myListBox));
                        picture.ImgControl = null;
                        return;
                    }
                }
                // The end date moves to now so the new image stays visible under the filter.
                dtpDtFim.Value = DateTime.Now;
                // Automatic progress is written to the XML cache after each saved image.
                if (rdbAutomatico.Checked)
                    SalvarCache(picture);
                // Passa para a imagem posterior
                if (iFoto < (ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox)))
                {
                    // When iFoto is still a photo index, that slot is selected and the views are
                    // refreshed; with an area loaded it becomes the capture target.
                    if (_area != null)
                        ChangeImage(ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF);
                    (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).isSelected = true;
                    pcvImagem.Refresh();
                    pcvImagem.Invalidate();
                    pcvView.Invalidate();
                    ehwImages.myListBox.ScrollIntoView(ehwImages.myListBox.Items[FindImage("foto" + iFoto)]);
                }
                // Automatic mode looks first for the next empty slot from iFoto onward, then for
                // one before it; the first found becomes current and the method returns.
                if (rdbAutomatico.Checked)
                {
                    int iCout;

                    // Verifica próximas imagens
                    for (iCout = iFoto; iCout < ehwImages.myListBox.Items.Count; iCout++)
                    {
                        // An empty slot is one whose ImgControl is null.
                        if ((ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF).ImgControl == null)
                        {
                            ucPhotoPosition(ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF);
                            return;
                        }
                    }
                    // Verifica imagens anteriores
                    for (iCout = 0; iCout < iFoto; iCout++)
                    {
                        // Wraps around to earlier slots left empty or cleared by delete.
                        if ((ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF).ImgControl == null)
                        {
                            ucPhotoPosition(ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF);
                            return;
                        }
                    }
                    // With no empty slot left, the load-mode button becomes "Finalizar", the user
                    // is told to press it, and the cache is deleted.
                    btnLoadMode.Texto = ml_string(190,"Finalizar");
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager("EvviZa.Properties.Resources", global::System.Reflection.Assembly.GetExecutingAssembly());
                    btnLoadMode.ButtonImage = (System.Drawing.Bitmap)resources.GetObject("finalizar1");
                    MessageBox.Show(ml_string(234,"Clique no botão Finalizar para encerrar a captura"));
                    // ApagarCache removes the cache so a later load does not offer to resume this
                    // sequence.
                    ApagarCache();
                }
                // Manual mode prepares the next slot right away.
                if (rdbManual.Checked)
                    CapturaImagem();
            }
            else if (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] == null)
            {
                // Clears the freeze and shows the live player again, resetting the code to 0.
                lblVideoInfo.Text = "";
                pcbFreeze.Visible = false;
                pcbFreeze.BackgroundImage = null;
                ((Control)videoSourcePlayer).Visible = true;
                cameraButton = 0;
            }
        }

        /// <summary>
        /// Writes the progress of an automatic capture to an XML cache. The general row holds
        /// patient, area, sequence and time, and the image rows hold the location, date, image id
        /// and teeth of each slot. The DataSet is loaded on first use and written back, with its
        /// schema, after each call.
        /// </summary>
        protected override void SalvarCache(object imagemAtualObj)
        {
            ucPhotoWPF _ucPhoto1 = new ucPhotoWPF();
            if (imagemAtualObj is ucPhotoWPF)
                _ucPhoto1 = imagemAtualObj as ucPhotoWPF;
            else if (imagemAtualObj is ucVideoWPF)
                _ucPhoto1 = (imagemAtualObj as ucVideoWPF).ucPhotoWPF1;
            // Video mode does not use the cache.
            if (rdbVideo.Checked)
                return;
            // Area and sequence ids come from the current rows of the binding sources, so both
            // need a current row.
            _cacheGeral = new CacheGeral(clsGeneral.id_paciente, (int)(bsMasterArea.Current as DataRowView)["id"], (int)(bsSequencia.Current as DataRowView)["id"], DateTime.Now);
            // The XML lives in a language-dependent subfolder of the Windows Public folder; it is
            // loaded only when the DataSet has no tables yet.
            if (dsDadosCache.Tables.Count == 0)
                if (clsGeneral.dmConfig.dmApplication.Language.ToLower() != "en")
                    dsDadosCache = _cacheGeral.conectaXML(Environment.GetEnvironmentVariable("public") + "\\EvviZa", "CapturaCache.xml", "DataCache");
                else
                    dsDadosCache = _cacheGeral.conectaXML(Environment.GetEnvironmentVariable("public") + "\\DorvoVio", "CapturaCache.xml", "DataCache");
            // The general row is added once per patient; a negative insert result shows an error
            // but the image rows are still written.
            if (!_cacheGeral.FindPaciente(dsDadosCache))
                if (_cacheGeral.InserirXML(dsDadosCache) < 0)
                    MessageBox.Show(ml_string(271, "Erro ao inserir dados em Cache (Tabela Geral)"));

            _cacheImagens = new CacheImagens();
            // If the cache already has image rows, only the current slot's row is updated;
            // otherwise one row is inserted per item in the list.
            if (_cacheImagens.FindImagem(dsDadosCache))
            {
                _cacheImagens.ID_Paciente = clsGeneral.id_paciente;
                _cacheImagens.Localizacao_ID = _ucPhoto1.Localizacao_ID;
                if (_ucPhoto1.imagemBD != null)
                {
                    _cacheImagens.Data = _ucPhoto1.imagemBD.Data;
                    _cacheImagens.ID_Imagem = _ucPhoto1.imagemBD.ID_Imagem;
                }
                else
                    _cacheImagens.ID_Imagem = 0;
                // The teeth bitmask is stored as ulong.
                _cacheImagens.Teeth = (ulong)_ucPhoto1.Teeth;
                if (!_cacheImagens.AlterarXML(dsDadosCache))
                    MessageBox.Show(ml_string(272, "Erro ao alterar dados em Cache (Tabela Imagens)"));
            }
            else
            {
                // The first write stores every slot, including empty ones with image id 0, so the
                // whole sequence can be rebuilt later.
                foreach (ucPhotoWPF uPhoto in ehwImages.myListBox.Items)
                {
                    _cacheImagens.ID_Paciente = clsGeneral.id_paciente;
                    _cacheImagens.Localizacao_ID = uPhoto.Localizacao_ID;
                    if (uPhoto.imagemBD != null)
                    {
                        _cacheImagens.Data = uPhoto.imagemBD.Data;
                        _cacheImagens.ID_Imagem = uPhoto.imagemBD.ID_Imagem;
                    }
                    else
                        _cacheImagens.ID_Imagem = 0;
                    _cacheImagens.Teeth = (ulong)uPhoto.Teeth;
                    if (_cacheImagens.InserirXML(dsDadosCache) < 0)
                        MessageBox.Show(ml_string(273, "Erro ao inserir dados em Cache (Tabela Imagens)"));
                }
            }
            // WriteSchema keeps the column types so the file reloads with the same structure.
            dsDadosCache.WriteXml(_cacheGeral.XmlPath + "\\CapturaCache.xml", XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Inserts or updates the image of a photo or video slot, reading the pixels from the
        /// thumbnail itself. Descriptions use the localized date format. With filters on, the
        /// bitmap is encoded as TIFF into a BitmapEx and filtered. Returns true only when Inserir
        /// or Alterar reports a positive result.
        /// </summary>
        protected override bool SalvarImagemBD(object _ucPhotoObj, bool bNew, bool applyFilters)
        {
            ucPhotoWPF _ucPhoto1 = new ucPhotoWPF();
            if (_ucPhotoObj is ucPhotoWPF)
                _ucPhoto1 = _ucPhotoObj as ucPhotoWPF;
            else if (_ucPhotoObj is ucVideoWPF)
                _ucPhoto1 = (_ucPhotoObj as ucVideoWPF).ucPhotoWPF1;

            LogMessageToFile("SalvarImagemBD#1 start...");

            bool bRetorno = false;

            ImagemBD _imagemBD = new ImagemBD();
            // New records: patient from _paciente, jpg format, service 0 and the slot's
            // sequence-control id; a date in btnPlay.Tag replaces now.
            if (bNew)
            {
                _imagemBD.ID_Paciente = _paciente.ID_Paciente;
                _imagemBD.Descricao = ml_string(225, "Imagem - ") + DateTime.Now.ToString(ml_string(185, "dd/MM/yyyy HH:mm:ss"));
                _imagemBD.Formato = "jpg";
                _imagemBD.ID_Servico = 0;
                _imagemBD.Seq_Controle_ID = _ucPhoto1.Seq_Controle_ID;
                if (_ucPhoto1.btnPlay.Tag == null)
                    _imagemBD.Data = DateTime.Now;
                else
                {
                    _imagemBD.Data = (DateTime)_ucPhoto1.btnPlay.Tag;
                    _imagemBD.Descricao = ml_string(225, "Imagem - ") + ((DateTime)_ucPhoto1.btnPlay.Tag).ToString(ml_string(185, "dd/MM/yyyy HH:mm:ss"));
                }
            }
            else
            {
                // Updates keep the stored record and refresh its date.
                _imagemBD = _ucPhoto1.imagemBD;
                _imagemBD.Data = DateTime.Now;
            }
            // Capture-mode lines are added only when the slot has an info string and the camera is
            // running outside video mode.
            if (_ucPhoto1.chkMultiSelect.Tag != null &&  _ucPhoto1.chkMultiSelect.Tag is string)
            {
                _imagemBD.Info = (string)_ucPhoto1.chkMultiSelect.Tag;
                if (videoSourcePlayer.IsRunning == true && rdbVideo.Checked == false)
                    if (rdbAutomatico.Checked == true)
                        _imagemBD.Info += "\r\n" + ml_string(226, "Captura Automática - ") + cmbArea.Text + "/" + cmbSequencia.Text;
                    else
                        _imagemBD.Info += "\r\n" + ml_string(180, "Captura Manual");
            }

            // The stored image is the thumbnail's pixels, so it has the thumbnail's size.
            _imagemBD.Imagem = NorbeNex.General.ConvertToBitmap2(_ucPhoto1.ImgControl as System.Windows.Media.Imaging.BitmapSource);
            // The size line is appended in every case; if Info was never set, the null string acts
            // as empty, giving "\r\nImagem 640 x 480".
            _imagemBD.Info += "\r\n" + ml_string(194, "Imagem ") + _imagemBD.Imagem.Width + " x " + _imagemBD.Imagem.Height;

            if (bNew)
            {
                // Without filters no processed image is set here before inserting.
                if (applyFilters)
                {
                    using (MemoryStream mStr = new MemoryStream())
                    {
                        // The bitmap is written as TIFF into memory so BitmapEx can load it.
                        _imagemBD.Imagem.Save(mStr, ImageFormat.Tiff);
                        _imagemBD.ImagemEx = new BitmapEx(mStr);
                    }
                    _imagemBD.Imagem_Processada = ApplyFilters(_imagemBD.ImagemEx);
                }
                try
                {
                    // An insert error is shown to the user and returns false.
                    if (_imagemBD.Inserir() > 0)
                    {
                        _ucPhoto1.ImgControl = NorbeNex.General.ImageToImageSource((System.Drawing.Image) _imagemBD.Amostra.Clone());
                        _imagemBD.Amostra = null;
                        _imagemBD.Imagem_Processada = null;
                        _imagemBD.ImagemEx = null;
                        _imagemBD.Imagem = null;
                        _ucPhoto1.imagemBD = _imagemBD;
                        bRetorno = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ml_string(195, "Erro ao inserir imagem - ") + ex.Message);
                    bRetorno = false;
                }
            }
            else
            {
                // The update path has no try/catch, so database exceptions reach the caller.
                if (_imagemBD.Alterar() > 0)
                {
                    _imagemBD.Imagem_Processada = null;
                    _imagemBD.Imagem = null;
                    _imagemBD.Amostra = null;
                    _imagemBD.ImagemEx = null;
                    _ucPhoto1.imagemBD = _imagemBD;
                    bRetorno = true;
                }
                else
                    bRetorno = false;
            }
            LogMessageToFile("SalvarImagemBD#1 finish...");
            return bRetorno;
        }

        /// <summary>
        /// Selects the given slot (a video is handled through its inner photo), sets iFoto from its
        /// Tag and scrolls to foto+iFoto.
        /// </summary>
        protected override void ucPhotoPosition(object ImagemObj)
        {
            ucPhotoWPF _ucPhotoObj = new ucPhotoWPF();
            if (ImagemObj is ucPhotoWPF)
                _ucPhotoObj = ImagemObj as ucPhotoWPF;
            else if (ImagemObj is ucVideoWPF)
                _ucPhotoObj = (ImagemObj as ucVideoWPF).ucPhotoWPF1;
            _ucPhotoObj.isSelected = true;
            // Scrolling expects a photo with the name foto+Tag.
            iFoto = (int)_ucPhotoObj.Tag;
            ehwImages.myListBox.ScrollIntoView(ehwImages.myListBox.Items[FindImage("foto" + iFoto)]);
        }

        /// <summary>
        /// Prepares the slots for a capture sequence. With an area loaded, it empties the list,
        /// creates Total_Imagem black slots and gives them the teeth, sequence, location, layout
        /// and image-sequence ids of the sequence-control rows in order, and shows the first
        /// location's caption and image. Without an area, it places the 32 teeth at fixed
        /// coordinates on pcvImagem. The first slot then becomes the capture target.
        /// </summary>
        protected override void LoadTeeth()
        {
            // The area branch needs current rows in bsSequencia, bsSeq_Controle and bsLocalizacao.
            if (_area != null)
            {
                pcvImagem.Teeth = new TeethPosition[32];
                pcvView.Teeth = new TeethPosition[32];
                ehwImages.myListBox.Items.Clear();
                iFoto = 0;
                // iFoto is 0 and the list empty, so createPicturesFlow creates foto0 to foto(n−1).
                createPicturesFlow((int)(bsSequencia.Current as DataRowView)["Total_Imagem"]);
                foreach (object uPict in ehwImages.myListBox.Items)
                {
                    (uPict as ucPhotoWPF).Background = System.Windows.Media.Brushes.Black;
                }
                // Rows are ordered by sequence and then image order, so slot i matches the i-th
                // control row.
                bsSeq_Controle.Sort = "Sequencia_ID, Seq_Imagem";
                bsSeq_Controle.MoveFirst();
                // The loop index also advances inside the body for rows whose Total is above 1.
                for (int i = 0; i < (int)(bsSequencia.Current as DataRowView)["Total_Imagem"]; i++)
                {
                    (ehwImages.myListBox.Items[i] as ucPhotoWPF).Teeth = (clsGeneral.Teeth)System.Convert.ToUInt64((bsLocalizacao.Current as DataRowView)["Teeth"]);
                    (ehwImages.myListBox.Items[i] as ucPhotoWPF).Seq_Controle_ID = (int)(bsSeq_Controle.Current as DataRowView)["id"];
                    (ehwImages.myListBox.Items[i] as ucPhotoWPF).Sequencia_ID = (int)(bsSeq_Controle.Current as DataRowView)["Sequencia_ID"];
                    (ehwImages.myListBox.Items[i] as ucPhotoWPF).Localizacao_ID = (int)(bsSeq_Controle.Current as DataRowView)["Localizacao_ID"];
                    (ehwImages.myListBox.Items[i] as ucPhotoWPF).Layout_Item_ID = (int)(bsSeq_Controle.Current as DataRowView)["Layout_Item_ID"];
                    (ehwImages.myListBox.Items[i] as ucPhotoWPF).Imagem_Seq_ID = (int)(bsLocalizacao.Current as DataRowView)["Imagem_Seq_ID"];
                    (ehwImages.myListBox.Items[i] as ucPhotoWPF).Titulo = (bsLocalizacao.Current as DataRowView)["Descricao"].ToString() + "\r\n" + DateTime.Now.ToString(ml_string(177, "dd/MM/yyyy"));
                    // Only the first slot sets the caption and picture shown on the two views.
                    if (i == 0)
                    {
                        // Without a stored template image only the location name is shown.
                        if (bsImagem.Current == null || (bsImagem.Current as DataRowView)["ImagemData"] == DBNull.Value)
                            pcvImagem.strLocalizacaoAtual = (bsLocalizacao.Current as DataRowView)["Descricao"].ToString();
                        else
                        {
                            pcvImagem.Image = System.Drawing.Image.FromStream(new MemoryStream((byte[])(bsImagem.Current as DataRowView)["ImagemData"]));
                            pcvView.pcbView.Image = System.Drawing.Image.FromStream(new MemoryStream((byte[])(bsImagem.Current as DataRowView)["ImagemData"]));
                        }
                        pcvImagem.strLocalizacaoAtual = (bsLocalizacao.Current as DataRowView)["Descricao"].ToString();
                        pcvView.strLocalizacaoAtual = (bsLocalizacao.Current as DataRowView)["Descricao"].ToString();
                    }
                    // LoadTeethPosition runs once per control row.
                    LoadTeethPosition();
                    // Stops at the last control row when it covers a single slot.
                    if ((bsSeq_Controle.Position + 1) >= bsSeq_Controle.Count && (int)(bsSeq_Controle.Current as DataRowView)["Total"] <= 1)
                        break;

                    // A row with Total 3 gives its teeth mask to the next two slots as well; only
                    // the first of the three gets the row's ids.
                    for (int iCout = 1; iCout < (int)(bsSeq_Controle.Current as DataRowView)["Total"]; iCout++)
                    {
                        i++;
                        (ehwImages.myListBox.Items[i] as ucPhotoWPF).Teeth = (clsGeneral.Teeth)System.Convert.ToUInt64((bsLocalizacao.Current as DataRowView)["Teeth"]);
                    }
                    // Moves to the next control row for the next loop index.
                    bsSeq_Controle.MoveNext();
                }
                pcvImagem.Refresh();
                pcvView.Refresh();
            }
            else
            {
                // Fixed pixel coordinates for the teeth on the default picture; pcvImagem uses
                // them when no area is loaded.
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
            // Items[0] must exist; in the area branch it is the first sequence slot.
            ChangeImage(ehwImages.myListBox.Items[0] as ucPhotoWPF);
        }

        /// <summary>
        /// Ticks every photo and video for multi-selection and returns them all through
        /// SelectedImages.
        /// </summary>
        protected override List<object> SetAfterAutomatico()
        {
            foreach (object uPict in ehwImages.myListBox.Items)
            {
                if(uPict is ucPhotoWPF)
                    (uPict as ucPhotoWPF).isMultiSelected = true;
                else if (uPict is ucVideoWPF)
                    (uPict as ucVideoWPF).ucPhotoWPF1.isMultiSelected = true;
            }
            List<object> lstSelectedImages = SelectedImages(); 
            return lstSelectedImages;
        }

        /// <summary>
        /// Swaps the list back to the controls kept in flwControls, then merges the thumbnails that
        /// were showing. A photo with an image whose id matches an entry near the end of the
        /// restored list updates that entry; one that matches nothing is appended with the next
        /// photo index. Finally the views show the logo and the last item is reselected.
        /// </summary>
        protected override void ReLoadMainScreen2()
        {
            LogMessageToFile("Test #1");
            // The current items are copied first because the list is emptied before flwControls is
            // loaded.
            System.Windows.Controls.Control[] ctrlList = new System.Windows.Controls.Control[ehwImages.myListBox.Items.Count];
            LogMessageToFile("Test #2");

            ehwImages.myListBox.Items.CopyTo(ctrlList, 0);
            LogMessageToFile("Test #3");

            LogMessageToFile(ehwImages.myListBox.Items.Count.ToString());
            ehwImages.myListBox.Items.Clear();
            LogMessageToFile(ehwImages.myListBox.Items.Count.ToString());
            LogMessageToFile(flwControls.ToString());
            // The saved controls are added back in their stored order.
            for (int iCout = 0; iCout < flwControls.Count(); iCout++)
            {
                ehwImages.myListBox.Items.Add(flwControls[iCout]);
            }
            LogMessageToFile("Test #4");

            // flwControls is cleared and set to null after use.
            Array.Clear(flwControls, 0, flwControls.Count());
            flwControls = null;

            LogMessageToFile("Test #5");
            // Only photos that have an image are merged.
            foreach (object relCtrl in ctrlList)
            {
                if (relCtrl is ucPhotoWPF && (relCtrl as ucPhotoWPF).ImgControl != null)
                {
                    LogMessageToFile("Test #6");
                    bool bAdd = false;
                    // Only the last N restored items are searched, N being the number of copied
                    // items: 8 restored and 3 copied give i = 7, 6, 5.
                    for (int i = ehwImages.myListBox.Items.Count - 1; i >= (ehwImages.myListBox.Items.Count - ctrlList.Count() >= 0 ? ehwImages.myListBox.Items.Count - ctrlList.Count() : 0); i--)
                    {
                        LogMessageToFile("Test #7");
                        // A match (same non-zero image id) updates the restored entry; each photo
                        // that does not match sets bAdd, so if only videos are scanned the photo
                        // is not appended.
                        if (!(ehwImages.myListBox.Items[i] is ucVideoWPF))
                            if (i >= 0 && (relCtrl as ucPhotoWPF).imagemBD.ID_Imagem != 0 && ((relCtrl as ucPhotoWPF).imagemBD.ID_Imagem == (ehwImages.myListBox.Items[i] as ucPhotoWPF).imagemBD.ID_Imagem))
                            {
                                (ehwImages.myListBox.Items[i] as ucPhotoWPF).imagemBD = (relCtrl as ucPhotoWPF).imagemBD;
                                (ehwImages.myListBox.Items[i] as ucPhotoWPF).ImgControl = (relCtrl as ucPhotoWPF).ImgControl;
                                bAdd = false;
                                break;
                            }
                            else
                                bAdd = true;
                        LogMessageToFile("Test #8");
                    }
                    // Appended photos are named and tagged with the photo count, continuing the
                    // numbering.
                    if (bAdd)
                    {
                        LogMessageToFile("Test #9");
                        (relCtrl as ucPhotoWPF).Tag = ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox);
                        (relCtrl as ucPhotoWPF).Name = "foto" + (ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox)).ToString();
                        ehwImages.myListBox.Items.Add(relCtrl);
                        LogMessageToFile("Test #10");
                    }
                }
            }
            // The logo depends on the application language.
            if (clsGeneral.dmConfig.dmApplication.Language.ToLower() != "en")
            {
                pcvImagem.Image = (System.Drawing.Bitmap)EvviZa.Properties.Resources.logo_preto;
                pcvView.pcbView.Image = (System.Drawing.Bitmap)EvviZa.Properties.Resources.logo_preto;
            }
            else
            {
                pcvImagem.Image = EvviZa.Properties.Resources.DigitalDoc_Logo;
                pcvView.pcbView.Image = EvviZa.Properties.Resources.DigitalDoc_Logo;
            }
            LogMessageToFile("Test #11");
            pcvView.strLocalizacaoAtual = "";
            // The tooth array keeps its length; its entries are cleared to null, so the paint code
            // draws no markers.
            Array.Clear(pcvView.Teeth, 0, pcvView.Teeth.Length);
            if (ehwImages.myListBox.Items.Count > 0)
            {
                LogMessageToFile("Test #12");
                // Deselecting and then reselecting the last item makes the selection handler run
                // even when it was already selected.
                if (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] is ucPhotoWPF)
                {
                    (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = false;
                    (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = true;
                }
                else
                {
                    (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucVideoWPF).ucPhotoWPF1.isSelected = false;
                    (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucVideoWPF).ucPhotoWPF1.isSelected = true;
                }
                LogMessageToFile("Test #13");
            }
            LogMessageToFile("Test #14");
        }

        /// <summary>
        /// Draws tooth markers over the view picture. The image is fitted to the box with its
        /// aspect ratio kept, which gives scale factors and offsets, and each tooth position is
        /// mapped through them. Markers are drawn only while a camera or Twain capture runs and
        /// tooth positions are loaded; a filled circle's colour shows the state of its slot, and
        /// the current photo's teeth get a blue ring.
        /// </summary>
        protected override void pictureBox1_Paint2(object sender, PaintEventArgs e)
        {
            // dRatio = height / width of the image, e.g. 500 / 400 = 1.25.
            dRatio = (double)pcvView.pcbView.Image.Height / (double)pcvView.pcbView.Image.Width;

            // If the box is relatively taller than the image, the image fills the width and is
            // centred vertically: a 300×600 box (2.0 > 1.25) gives 300×375 with offsetY 112.5.
            if ((float)pcvView.pcbView.Height / (float)pcvView.pcbView.Width > dRatio)
            {
                imgWidth = (double)(pcvView.pcbView.Width);
                imgHeight = (double)(pcvView.pcbView.Width * dRatio);
                imgOffsetX = 0;
                imgOffsetY = (double)(pcvView.pcbView.Height - imgHeight) / 2;
            }
            else
            {
                // Otherwise the image fills the height and is centred horizontally.
                imgHeight = pcvView.pcbView.Height;
                imgWidth = (double)(pcvView.pcbView.Height / dRatio);
                imgOffsetY = 0;
                imgOffsetX = (double)(pcvView.Width - imgWidth) / 2;
            }
            // Image pixels are mapped to box pixels through these factors; in the example both are
            // 0.75. pcvImagem_MouseClick2 uses the same values.
            fatorX = imgWidth / pcvView.pcbView.Image.Width;
            fatorY = imgHeight / pcvView.pcbView.Image.Height;
            try
            {
                // Markers appear only while the camera or Twain is running and tooth positions
                // exist.
                if (((bsTeethPosition.Count > 0 && videoDevice != null && videoDevice.IsRunning) || (bsTeethPosition.Count > 0 && TwainRunning)))
                {
                    using (System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 14.0f ))
                    {
                        // ARGB brushes with alpha 70: translucent red, blue and green.
                        SolidBrush drawBrushBack = new SolidBrush(Color.FromArgb(70, 255, 0, 0));
                        SolidBrush drawBrushBack2 = new SolidBrush(Color.FromArgb(70, 0, 0, 255));
                        SolidBrush drawBrushBack2StandBy = new SolidBrush(Color.FromArgb(70, 0, 255, 0));

                        // Index of the first selected item, or -1; with -1 no filled circle is
                        // drawn.
                        int iSelected = -1;
                        for (int i = 0; i < ehwImages.myListBox.Items.Count; i++)
                        {
                            if ((ehwImages.myListBox.Items[i] as ucPhotoWPF).isSelected == true)
                            {
                                iSelected = i;
                                break;
                            }
                        }
                        // iTeeth holds the previous slot's mask, so a slot with the same mask as
                        // the slot before it draws nothing.
                        clsGeneral.Teeth iTeeth = 0;
                        foreach (ucPhotoWPF ucPhoto in ehwImages.myListBox.Items)
                        {
                            // Blue for a slot with isAbove set, green for one that has an image,
                            // red for an empty one; only slots in the same image sequence as the
                            // selected slot are drawn.
                            if (ucPhoto.isAbove)
                            {
                                for (int j = 0; j < 32; j++)
                                    if (pcvView.Teeth != null && pcvView.Teeth[j] != null &&
                                    ((ucPhoto.Teeth & pcvView.Teeth[j].Tooth) == pcvView.Teeth[j].Tooth) &&
                                    iTeeth != ucPhoto.Teeth && pcvView.Teeth[j].toothPosition != new System.Drawing.Point(0, 0)
                                    && iSelected >= 0 && ucPhoto.Imagem_Seq_ID == (ehwImages.myListBox.Items[iSelected] as ucPhotoWPF).Imagem_Seq_ID)
                                    {
                                        e.Graphics.FillEllipse(drawBrushBack2, new System.Drawing.Rectangle((int)(pcvView.Teeth[j].toothPosition.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[j].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY)));
                                    }
                            }
                            else if (ucPhoto.ImgControl != null)
                            {
                                for (int j = 0; j < 32; j++)
                                    if (pcvView.Teeth != null && pcvView.Teeth[j] != null &&
                                    ((ucPhoto.Teeth & pcvView.Teeth[j].Tooth) == pcvView.Teeth[j].Tooth) &&
                                    iTeeth != ucPhoto.Teeth && pcvView.Teeth[j].toothPosition != new System.Drawing.Point(0, 0)
                                    && iSelected >= 0 && ucPhoto.Imagem_Seq_ID == (ehwImages.myListBox.Items[iSelected] as ucPhotoWPF).Imagem_Seq_ID)
                                    {
                                        e.Graphics.FillEllipse(drawBrushBack2StandBy, new System.Drawing.Rectangle((int)(pcvView.Teeth[j].toothPosition.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[j].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY)));
                                    }
                            }
                            else
                            {
                                for (int j = 0; j < 32; j++)
                                {
                                    if (pcvView.Teeth != null && pcvView.Teeth[j] != null && ((ucPhoto.Teeth & pcvView.Teeth[j].Tooth) == pcvView.Teeth[j].Tooth)
                                        && iTeeth != ucPhoto.Teeth
                                        && pcvView.Teeth[j].toothPosition != new System.Drawing.Point(0, 0)
                                        && iSelected >= 0 && ucPhoto.Imagem_Seq_ID == (ehwImages.myListBox.Items[iSelected] as ucPhotoWPF).Imagem_Seq_ID)
                                    {
                                        e.Graphics.FillEllipse(drawBrushBack, new System.Drawing.Rectangle((int)(pcvView.Teeth[j].toothPosition.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[j].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY)));
                                    }
                                }
                            }
                            // The mask is recorded after each slot for the next slot's comparison.
                            iTeeth = ucPhoto.Teeth;
                        }
                        // The teeth of the current photo get a blue 3-px outline over the filled
                        // circles.
                        for (int i = 0; i < 32; i++)
                        {
                            if (pcvView.Teeth != null && pcvView.Teeth[i] != null && GetImageItem("foto" + iFoto) is ucPhotoWPF && ((((ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).Teeth & pcvView.Teeth[i].Tooth) == pcvView.Teeth[i].Tooth) && pcvView.Teeth[i].toothPosition != new System.Drawing.Point(0, 0)))
                                e.Graphics.DrawEllipse(new Pen(System.Drawing.Brushes.Blue, 3), new System.Drawing.Rectangle((int)(pcvView.Teeth[i].toothPosition.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[i].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY)));
                        }
                    }
                }
            }
            catch
            {
                // Any drawing failure shows a message box.
                MessageBox.Show(ml_string(231, "Erro ao atualizar imagem"));
            }
        }

        /// <summary>
        /// Restores the state of the tab that was chosen: patient id and name, the selected item
        /// (reselected so the selection handler runs again), and a date range worked out from the
        /// visible items. The filter handlers are detached during this, so the changes do not
        /// filter the list.
        /// </summary>
        protected override void tbcImages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The tab's list Tag must hold a PacienteSelecao; Load sets one for the first tab.
            clsGeneral.id_paciente = (tbcImages.SelectedTab.Controls[0].Tag as frmCapturaBase.PacienteSelecao).ID_Paciente;
            if (tbcImages.SelectedTab.Controls[0].Tag is frmCapturaBase.PacienteSelecao)
            {
                if (tbcImages.SelectedTab.Controls[0].Controls.Count > 0)
                {
                    // iFoto comes back from the tab's saved selection; a photo is looked up as
                    // foto+iFoto, otherwise a video as video+iFoto.
                    iFoto = (tbcImages.SelectedTab.Controls[0].Tag as frmCapturaBase.PacienteSelecao).ID_Selected;
                    if (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[FindImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, "foto" + iFoto)]) is ucPhotoWPF)
                    {
                        ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[FindImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, "foto" + iFoto)] as ucPhotoWPF).isSelected = false;
                        ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[FindImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, "foto" + iFoto)] as ucPhotoWPF).isSelected = true;
                    }
                    else if (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[FindImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, "video" + iFoto)]) is ucVideoWPF)
                    {
                        ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[FindImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, "video" + iFoto)] as ucVideoWPF).ucPhotoWPF1.isSelected = false;
                        ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[FindImage((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox, "video" + iFoto)] as ucVideoWPF).ucPhotoWPF1.isSelected = true;
                    }
                }
                else
                    iFoto = 0;
            }
            else
                iFoto = 0;

            // Database and form patient ids are updated together, and the tab text becomes the
            // patient name.
            DataBase.DataBase.id_paciente = clsGeneral.id_paciente;
            _paciente.ID_Paciente = clsGeneral.id_paciente;
            clsGeneral.strNome_Paciente = tbcImages.SelectedTab.Text;
            txtPaciente.Text = clsGeneral.strNome_Paciente;
            // Detaching before setting the values keeps the date filter from running on the
            // intermediate values.
            dtpDtIni.ValueChanged -= new EventHandler(dtpDtIni_Fim_ValueChanged);
            dtpDtFim.ValueChanged -= new EventHandler(dtpDtIni_Fim_ValueChanged);
            // The start value is a sentinel meaning "not set yet".
            dtpDtIni.Value = new DateTime(1800, 1, 1);
            dtpDtFim.Value = DateTime.Now;

            // The first visible item sets the start, and every visible item overwrites the end, so
            // the end is the last visible item's date.
            foreach (UserControl uc1 in (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items)
            {
                if (uc1.IsVisible)
                {
                    if (uc1 is ucVideoWPF)
                    {
                        if (dtpDtIni.Value == new DateTime(1800, 1, 1))
                            dtpDtIni.Value = (uc1 as ucVideoWPF).video.Data;
                        dtpDtFim.Value = (uc1 as ucVideoWPF).video.Data;
                    }
                    else if (uc1 is ucPhotoWPF)
                    {
                        if (dtpDtIni.Value == new DateTime(1800, 1, 1))
                            dtpDtIni.Value = (uc1 as ucPhotoWPF).imagemBD.Data;
                        dtpDtFim.Value = (uc1 as ucPhotoWPF).imagemBD.Data;
                    }
                }
            }
            // If the list is empty, or its last item's date equals the end, the end becomes now so
            // new captures stay inside the range.
            if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count == 0 || (((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucPhotoWPF) is ucPhotoWPF))
            {
                if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count == 0 || ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucPhotoWPF).imagemBD.Data == dtpDtFim.Value)
                    dtpDtFim.Value = DateTime.Now;
            }
            else if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count == 0 || ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items[(tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count - 1] as ucVideoWPF).video.Data == dtpDtFim.Value)
                    dtpDtFim.Value = DateTime.Now;
            // Subscribed once again after the -= above.
            dtpDtIni.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);
            dtpDtFim.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);
        }

        /// <summary>
        /// Calls the base implementation unchanged.
        /// </summary>
        protected override void createTab(int iID_Paciente)
        {
            base.createTab(iID_Paciente);
        }

        /// <summary>
        /// Calls the base implementation unchanged.
        /// </summary>
        protected override void backgroundWorker1_RunWorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
        {
            base.backgroundWorker1_RunWorkerCompleted2(sender, e);
        }


        /// <summary>
        /// Click on a tooth marker: finds the first tooth whose mapped rectangle contains the
        /// click, then moves the capture target to the first slot whose teeth include that tooth
        /// and whose image-sequence id equals the current bsImagem row's id.
        /// </summary>
        protected override void pcvImagem_MouseClick2(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < 32; i++)
                if (pcvView.Teeth != null && pcvView.Teeth[i] != null)
                {
                    System.Drawing.Point varP = pcvView.Teeth[i].toothPosition;
                    // Same mapping as the painter: position × factor + offset.
                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)(varP.X * fatorX + imgOffsetX), (int)(pcvView.Teeth[i].toothPosition.Y * fatorY + imgOffsetY), (int)(iconSize.Width * fatorX), (int)(iconSize.Height * fatorY));
                    // The hit area starts at the mapped corner and extends iconSize.Width by
                    // iconSize.Height.
                    if (e.X >= rect.X && e.X <= rect.X + iconSize.Width && e.Y >= rect.Y && e.Y <= rect.Y + iconSize.Height)
                    {
                        ucPhotoWPF _ucPhoto1 = new ucPhotoWPF();
                        foreach (object uPict in ehwImages.myListBox.Items)
                        {
                            if (uPict is ucPhotoWPF)
                                _ucPhoto1 = uPict as ucPhotoWPF;
                            else
                                _ucPhoto1 = (uPict as ucVideoWPF).ucPhotoWPF1;
                            // Videos are tested through their inner photo control; bsImagem needs
                            // a current row.
                            if ((_ucPhoto1.Teeth & pcvView.Teeth[i].Tooth) == pcvView.Teeth[i].Tooth && _ucPhoto1.Imagem_Seq_ID == (int)(bsImagem.Current as DataRowView)["id"])
                            {
                                ucPhotoPosition(uPict);
                                break;
                            }
                        }
                        // Only the first tooth hit is handled.
                        break;
                    }
                }
        }

        /// <summary>
        /// Handles an image from an X-ray sensor (sender is a BitmapEx). Automatic mode writes into
        /// the current slot; manual mode picks a free photo name, creates a slot and writes there.
        /// Info is built by SetInfoImage, the image is saved with the sensor filter setting, and
        /// the selection moves on as in camera capture. The preview then shows the raw sensor
        /// image.
        /// </summary>
        protected override void addPictureEvoFlow(object sender, EventArgs e)
        {
            if (DataBase.DataBase.access_control == -1)
            {
                return;
            }
            // Runs when foto+iFoto is a photo or iFoto is 0, so the first capture into an empty
            // list works.
            if (GetImageItem("foto" + iFoto) is ucPhotoWPF || iFoto == 0)
            {
                ucPhotoWPF picture = new ucPhotoWPF();
                if (rdbAutomatico.Checked)
                {
                    picture = ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF;
                }
                else
                {
                    // Manual: iFoto advances once when the list has items; if foto+iFoto is taken,
                    // it restarts at the item count and counts up to the first free name. Example:
                    // foto0 to foto2 with iFoto 1 gives 2, taken, then 3, free.
                    if (ehwImages.myListBox.Items.Count > 0)
                        iFoto++;
                    // This search keeps a manual capture from reusing a name that already exists.
                    if (FindImage("foto" + iFoto) > -1)
                    {
                        iFoto = ehwImages.myListBox.Items.Count;
                        while (FindImage("foto" + iFoto) > -1)
                            iFoto++;
                    }
                    // createPicturesFlow adds the slot and the code writes into the last item.
                    createPicturesFlow(1);
                    picture = ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF;
                }
                picture.Name = "foto" + iFoto;
                picture.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 43, 70, 126));
                // Automatic mode advances iFoto past the slot just filled.
                if (!rdbManual.Checked)
                    iFoto++;
                // SetInfoImage writes the sensor, filter and mode text into chkMultiSelect.Tag,
                // which SalvarImagemBD copies into Info.
                SetInfoImage(sender, picture);
                // An automatic slot that already has an image is updated; all other cases insert a
                // new record.
                if (rdbAutomatico.Checked && picture.ImgControl != null)
                {
                    picture.ImgControl = (sender as BitmapEx).GetSource();
                    // The BitmapEx is passed so the full sensor image is stored, filtered when
                    // XRayFilterEnable is on.
                    SalvarImagemBD((object)picture, false, (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable), sender as BitmapEx);
                }
                else
                {
                    picture.ImgControl = (sender as BitmapEx).GetSource();
                    // A failed insert removes the manual slot just added, shows an error and
                    // returns.
                    if (SalvarImagemBD(picture, true, (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable), sender as BitmapEx) == false)
                    {
                        // In automatic mode the slot is part of the sequence and stays.
                        if (!rdbAutomatico.Checked)
                            ehwImages.myListBox.Items.RemoveAt(ehwImages.myListBox.Items.Count - 1);
                        MessageBox.Show(ml_string(233, "Erro ao adicionar imagem"));
                        return;
                    }
                }

                // When iFoto is within the item count, foto+iFoto is selected, the views refresh
                // and the list scrolls to it.
                if (iFoto < ehwImages.myListBox.Items.Count)
                {
                    if (_area != null)
                        ChangeImage(ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF);
                    (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).isSelected = true;
                    pcvImagem.Refresh();
                    pcvImagem.Invalidate();
                    pcvView.Invalidate();
                    ehwImages.myListBox.ScrollIntoView(ehwImages.myListBox.Items[FindImage("foto" + iFoto)]);
                }

                // Same search for the next empty slot, forward then from the start; a hit also
                // refreshes the end date and preview before returning.
                if (rdbAutomatico.Checked)
                {
                    int iCout;

                    // Verifica próximas imagens
                    for (iCout = iFoto; iCout < ehwImages.myListBox.Items.Count; iCout++)
                    {
                        if ((ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF).ImgControl == null)
                        {
                            ucPhotoPosition(ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF);
                            dtpDtFim.Value = DateTime.Now;
                            ImgPreview2.Images.ClearAndDisposeItems();
                            ImgPreview2.Images.Add(new VintasoftImage((sender as BitmapEx).GetImage(), false));
                            return;
                        }
                    }
                    // Verifica imagens anteriores
                    for (iCout = 0; iCout < iFoto; iCout++)
                    {
                        if ((ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF).ImgControl == null)
                        {
                            ucPhotoPosition(ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF);
                            dtpDtFim.Value = DateTime.Now;
                            ImgPreview2.Images.ClearAndDisposeItems();
                            ImgPreview2.Images.Add(new VintasoftImage((sender as BitmapEx).GetImage(), false));
                            return;
                        }
                    }
                    // No empty slot left: the Twain capture button becomes "Finalizar", the user
                    // is told, and the cache is deleted.
                    btnTwainCapture.Texto = ml_string(190, "Finalizar");
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager("EvviZa.Properties.Resources", global::System.Reflection.Assembly.GetExecutingAssembly());
                    btnTwainCapture.ButtonImage = (System.Drawing.Bitmap)resources.GetObject("finalizar1");
                    MessageBox.Show(ml_string(234, "Clique no botão Finalizar para encerrar a captura"));
                    ApagarCache();
                }
            }
            // Unless a search above returned, the end date and preview update with the new image.
            dtpDtFim.Value = DateTime.Now;
            ImgPreview2.Images.ClearAndDisposeItems();
            ImgPreview2.Images.Add(new VintasoftImage((sender as BitmapEx).GetImage(), false));
            // In manual mode the last photo is deselected and reselected so the selection handler
            // runs.
            if(rdbManual.Checked && ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] is ucPhotoWPF)
            {
                (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = false;
                (ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF).isSelected = true;
            }
        }

        /// <summary>
        /// Builds the capture info text on chkMultiSelect.Tag from the sensor image's Mark prefix,
        /// compared without case: e1/e2 use the Evo settings, s1/s2 and f1/f2 the Fit settings,
        /// h1/h2 the Hama settings. It then appends integration time and emitter, the filter values
        /// when X-ray filters are on, the capture mode, and the first element of a
        /// List&lt;object&gt; Tag.
        /// </summary>
        protected override void SetInfoImage(object sender, Object pict1Obj)
        {
            ucPhotoWPF _ucPhoto1 = pict1Obj as ucPhotoWPF;
            // Each branch replaces the Tag with the origin line and device, then adds that
            // sensor's gamma, brightness and contrast, e.g. "G=1.2; B=10; C=5;", or the
            // filters-off text.
            if ((sender as BitmapEx).Mark.ToLower().StartsWith("e1") || (sender as BitmapEx).Mark.ToLower().StartsWith("e2"))
            {
                _ucPhoto1.chkMultiSelect.Tag = "EvviZa" + "\r\n" + ml_string(235, "Origem = SDK Sensor Driver ") + (sender as BitmapEx).GetDevice() + "\r\n";
                if (clsGeneral.dmConfig.dmEvoComm.ApplyFilters)
                {
                    _ucPhoto1.chkMultiSelect.Tag += "G=" + clsGeneral.dmConfig.dmEvoComm.Gamma.ToString() +
                    "; B=" + clsGeneral.dmConfig.dmEvoComm.Brightness.ToString() +
                    "; C=" + clsGeneral.dmConfig.dmEvoComm.Contrast.ToString() + ";\r\n";
                }
                else
                {
                    _ucPhoto1.chkMultiSelect.Tag += ml_string(236, "Filtros desabilitados") + "\r\n";
                }
            }
            else if ((sender as BitmapEx).Mark.ToLower().StartsWith("s1") || (sender as BitmapEx).Mark.ToLower().StartsWith("s2"))
            {
                // s-prefixed marks use the Fit settings.
                _ucPhoto1.chkMultiSelect.Tag = "EvviZa" + "\r\n" + ml_string(235, "Origem = SDK Sensor Driver ") + (sender as BitmapEx).GetDevice() + "\r\n";
                if (clsGeneral.dmConfig.dmFitComm.ApplyFilters)
                {
                    _ucPhoto1.chkMultiSelect.Tag += "G=" + clsGeneral.dmConfig.dmFitComm.Gamma.ToString() +
                    "; B=" + clsGeneral.dmConfig.dmFitComm.Brightness.ToString() +
                    "; C=" + clsGeneral.dmConfig.dmFitComm.Contrast.ToString() + ";\r\n";
                }
                else
                {
                    _ucPhoto1.chkMultiSelect.Tag += ml_string(236, "Filtros desabilitados") + "\r\n";
                }
            }
            else if ((sender as BitmapEx).Mark.ToLower().StartsWith("h1") || (sender as BitmapEx).Mark.ToLower().StartsWith("h2"))
            {
                _ucPhoto1.chkMultiSelect.Tag = "EvviZa" + "\r\n" + ml_string(235, "Origem = SDK Sensor Driver ") + (sender as BitmapEx).GetDevice() + "\r\n";
                if (clsGeneral.dmConfig.dmHamaComm.ApplyFilters)
                {
                    _ucPhoto1.chkMultiSelect.Tag += "G=" + clsGeneral.dmConfig.dmHamaComm.Gamma.ToString() +
                    "; B=" + clsGeneral.dmConfig.dmHamaComm.Brightness.ToString() +
                    "; C=" + clsGeneral.dmConfig.dmHamaComm.Contrast.ToString() + ";\r\n";
                }
                else
                {
                    _ucPhoto1.chkMultiSelect.Tag += ml_string(236, "Filtros desabilitados") + "\r\n";
                }
            }
            else if ((sender as BitmapEx).Mark.ToLower().StartsWith("f1") || (sender as BitmapEx).Mark.ToLower().StartsWith("f2"))
            {
                // f-prefixed marks also use the Fit settings.
                _ucPhoto1.chkMultiSelect.Tag = "EvviZa" + "\r\n" + ml_string(235, "Origem = SDK Sensor Driver ") + (sender as BitmapEx).GetDevice() + "\r\n";
                if (clsGeneral.dmConfig.dmFitComm.ApplyFilters)
                {
                    _ucPhoto1.chkMultiSelect.Tag += "G=" + clsGeneral.dmConfig.dmFitComm.Gamma.ToString() +
                    "; B=" + clsGeneral.dmConfig.dmFitComm.Brightness.ToString() +
                    "; C=" + clsGeneral.dmConfig.dmFitComm.Contrast.ToString() + ";\r\n";
                }
                else
                {
                    _ucPhoto1.chkMultiSelect.Tag += ml_string(236, "Filtros desabilitados") + "\r\n";
                }
            }
            // This and the following lines are appended after any previous Tag text, so a mark
            // with none of these prefixes keeps the old Tag in front.
            _ucPhoto1.chkMultiSelect.Tag += "IT=" + clsGeneral.dmConfig.dmCaptura.IntegrationTime + "; Emissor=" + clsGeneral.dmConfig.dmCaptura.XRayEmissor + ";\r\n";
            // The shared X-ray filter values are added only when X-ray filtering is on.
            if (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable)
            {
                _ucPhoto1.chkMultiSelect.Tag += "AE=" + clsGeneral.dmConfig.dmCaptura.AutoEqualize + "; U=" + clsGeneral.dmConfig.dmCaptura.UnSharpRadius + "; G=" + clsGeneral.dmConfig.dmCaptura.Gamma +
                "; B=" + clsGeneral.dmConfig.dmCaptura.Brightness + "; C=" + clsGeneral.dmConfig.dmCaptura.Contrast + ";\r\n";
            }
            // Automatic mode names the area and sequence; manual mode adds the manual label.
            if (rdbAutomatico.Checked)
                _ucPhoto1.chkMultiSelect.Tag += ml_string(238, "Captura automática=") + cmbArea.Text + "/" + cmbSequencia.Text;
            else
                _ucPhoto1.chkMultiSelect.Tag += ml_string(239,"Captura manual");
            
            // A Tag holding a List<object> adds its first element's text as a last line.
            if ((sender as BitmapEx).Tag != null && ((sender as BitmapEx).Tag is System.Collections.Generic.List<Object>))
                _ucPhoto1.chkMultiSelect.Tag += "\r\n" + ((sender as BitmapEx).Tag as System.Collections.Generic.List<Object>)[0].ToString();
        }

        /// <summary>
        /// Handles an image from a Twain scan; sender is a System.Drawing.Image or a BitmapEx. The
        /// steps match addPictureEvoFlow: choose or create the slot, write the origin and filter
        /// info, save, then move to the next slot. Filters apply only when both the X-ray filter
        /// and the Twain filter options are on. A copy of the input is written to the temp folder
        /// before each new insert.
        /// </summary>
        protected override void addPictureTwainFlow(object sender, EventArgs e)
        {
            if (DataBase.DataBase.access_control == -1)
            {
                return;
            }
            // Manual mode first points iFoto at the last photo, e.g. 4 items with 1 video give 2.
            if (rdbManual.Checked && ehwImages.myListBox.Items.Count > 0)
                iFoto = ehwImages.myListBox.Items.Count - 1 - getTotalVideos(ehwImages.myListBox);
            // Runs when foto+iFoto is a photo or iFoto is 0.
            if (GetImageItem("foto" + iFoto) is ucPhotoWPF || iFoto == 0)
            {
                ucPhotoWPF picture = new ucPhotoWPF();
                if (rdbAutomatico.Checked)
                {
                    picture = ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF;
                }
                else
                {
                    // Manual: iFoto moves past the last photo and createPicturesFlow adds the slot
                    // that receives the image.
                    if (ehwImages.myListBox.Items.Count > 0)
                        iFoto++;
                    createPicturesFlow(1);
                    picture = ehwImages.myListBox.Items[ehwImages.myListBox.Items.Count - 1] as ucPhotoWPF;
                }
                picture.Name = "foto" + iFoto;
                picture.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 43, 70, 126));
                // Manual: iFoto becomes the photo count, which now includes the new slot;
                // automatic: it advances by one.
                if (rdbManual.Checked)
                    iFoto = ehwImages.myListBox.Items.Count - getTotalVideos(ehwImages.myListBox);
                else
                    iFoto++;

                // The origin text ends with the input's Tag.
                picture.chkMultiSelect.Tag = "EvviZa" + "\r\n" + ml_string(240, "Origem=Twain - ") + (sender is System.Drawing.Image ?  (sender as System.Drawing.Image).Tag : (sender as BitmapEx).Tag) + "\r\n";
                // Filter values are recorded only when both filter options are on, matching the
                // flag given to SalvarImagemBD.
                if (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters)
                    picture.chkMultiSelect.Tag += "AE=" + clsGeneral.dmConfig.dmCaptura.AutoEqualize + "; U=" + clsGeneral.dmConfig.dmCaptura.UnSharpRadius + "; G=" + clsGeneral.dmConfig.dmCaptura.Gamma +
                    "; B=" + clsGeneral.dmConfig.dmCaptura.Brightness + "; C=" + clsGeneral.dmConfig.dmCaptura.Contrast + ";\r\n";
                if (rdbAutomatico.Checked)
                    picture.chkMultiSelect.Tag += ml_string(226, "Captura Automática - ") + cmbArea.Text + "/" + cmbSequencia.Text;
                else
                    picture.chkMultiSelect.Tag += ml_string(180, "Captura Manual");

                // An automatic slot that already has an image is updated; all other cases insert a
                // new record, using the overload that matches the input type.
                if (rdbAutomatico.Checked && picture.ImgControl != null)
                {
                    picture.ImgControl = NorbeNex.General.ImageToImageSource((System.Drawing.Image)(sender is System.Drawing.Image ? (sender as System.Drawing.Image).Clone() : (sender as BitmapEx).GetImage()));
                    if (sender is System.Drawing.Image)
                        SalvarImagemBD((object)picture, false, (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters));
                    else
                        SalvarImagemBD((object)picture, false, (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters), sender as BitmapEx);
                }
                else
                {
                    picture.ImgControl = NorbeNex.General.ImageToImageSource((System.Drawing.Image)(sender is System.Drawing.Image ?  (sender as System.Drawing.Image).Clone() : (sender as BitmapEx).GetImage()));
                    // The input is first written to the temp folder as JPEG (Image) or TIFF
                    // (BitmapEx).
                    if (sender is System.Drawing.Image)
                        (sender as System.Drawing.Image).Save(System.IO.Path.GetTempPath() + "\\beforesaveBDTwain.jpg");
                    else
                        (sender as BitmapEx).Save(System.IO.Path.GetTempPath() + "\\beforesaveBDTwain.tif");
                    if (sender is System.Drawing.Image)
                    {
                        if (SalvarImagemBD(picture, true, (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters)) == false)
                        {
                            // A failed insert removes the manual slot and returns with no message.
                            if(!rdbAutomatico.Checked)
                                ehwImages.myListBox.Items.RemoveAt(ehwImages.myListBox.Items.Count - 1);
                            return;
                        }
                    }
                    else
                    {
                        if (SalvarImagemBD(picture, true, (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters), sender as BitmapEx) == false)
                        {
                            if (!rdbAutomatico.Checked)
                                ehwImages.myListBox.Items.RemoveAt(ehwImages.myListBox.Items.Count - 1);
                            return;
                        }
                    }
                }
                
                // When iFoto is within the item count, that photo is selected and shown, and
                // becomes the capture target when an area is loaded.
                if (iFoto < ehwImages.myListBox.Items.Count)
                {
                    if (_area != null)
                        ChangeImage(ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF);
                    (ehwImages.myListBox.Items[FindImage("foto" + iFoto)] as ucPhotoWPF).isSelected = true;
                    pcvImagem.Refresh();
                    pcvImagem.Invalidate();
                    pcvView.Invalidate();
                    ehwImages.myListBox.ScrollIntoView(ehwImages.myListBox.Items[FindImage("foto" + iFoto)]);
                }

                // Automatic mode searches for the next empty slot forward, then from the start; a
                // hit refreshes the end date and preview, then returns.
                if (rdbAutomatico.Checked)
                {
                    // Verifica próximas imagens
                    for (int iCout = iFoto; iCout < ehwImages.myListBox.Items.Count; iCout++)
                    {
                        if ((ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF).ImgControl == null)
                        {
                            ucPhotoPosition(ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF);
                            dtpDtFim.Value = DateTime.Now;
                            ImgPreview2.Images.ClearAndDisposeItems();
                            ImgPreview2.Images.Add(new VintasoftImage(sender is System.Drawing.Image ? (sender as System.Drawing.Image).Clone() as System.Drawing.Image : (sender as BitmapEx).GetImage(), false));
                            return;
                        }
                    }
                    // Verifica imagens anteriores
                    for (int iCout = 0; iCout < iFoto; iCout++)
                    {
                        if ((ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF).ImgControl == null)
                        {
                            ucPhotoPosition(ehwImages.myListBox.Items[FindImage("foto" + iCout)] as ucPhotoWPF);
                            dtpDtFim.Value = DateTime.Now;
                            ImgPreview2.Images.ClearAndDisposeItems();
                            ImgPreview2.Images.Add(new VintasoftImage(sender is System.Drawing.Image ?  (sender as System.Drawing.Image).Clone() as System.Drawing.Image : (sender as BitmapEx).GetImage(), false));
                            return;
                        }
                    }
                    // With every slot filled, the button becomes "Finalizar", the user is told,
                    // and the cache is deleted.
                    btnTwainCapture.Texto = ml_string(190, "Finalizar");
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager("EvviZa.Properties.Resources", global::System.Reflection.Assembly.GetExecutingAssembly());
                    btnTwainCapture.ButtonImage = (System.Drawing.Bitmap)resources.GetObject("finalizar1");
                    MessageBox.Show(ml_string(234, "Clique no botão Finalizar para encerrar a captura"));
                    ApagarCache();
                }
            }
            // Unless a search above returned, the end date and preview update with the scanned
            // image.
            dtpDtFim.Value = DateTime.Now;
            ImgPreview2.Images.ClearAndDisposeItems();
            ImgPreview2.Images.Add(new VintasoftImage(sender is System.Drawing.Image ?  (sender as System.Drawing.Image).Clone() as System.Drawing.Image : (sender as BitmapEx).GetImage(), false));
        }

        /// <summary>
        /// Exports the selected items and returns the folder used. With bTemp the dialog is skipped
        /// and photos are written as numbered JPEGs into a fresh subfolder of a fixed temp folder
        /// that is emptied first; otherwise the dialog's folder is used (optionally a per-patient
        /// subfolder) and photos are saved in the chosen format with their annotations burnt in.
        /// Videos are copied as AVI. Email follows when ticked.
        /// </summary>
        protected override string ExportImage(bool bTemp)
        {
            string strDefaultPath = "";
            // The dialog is built even when bTemp skips showing it, because its email tickbox and
            // format are still read.
            using (frmExportImage frmExport = new frmExportImage(SelectedImages().Count))
            {
                // The last folder used is shown again as the default.
                if (strDirToUse != "")
                    frmExport.txtFolder.Text = strDirToUse;
                // || skips the dialog when bTemp is true.
                if (bTemp || frmExport.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    _paciente = new Paciente();
                    string paciente_handle = "";
                    // The patient's handle comes from the database; on any failure the numeric id
                    // is used instead.
                    try
                    {
                        paciente_handle = _paciente.Selecionar(clsGeneral.id_paciente)[0]["handle"].ToString();
                    }
                    catch
                    {
                        paciente_handle = clsGeneral.id_paciente.ToString();
                    }

                    // For a temporary export the fixed temp folder is created or emptied; files or
                    // subfolders that cannot be deleted are left behind.
                    if (bTemp) // Caso uma seleção ou todas para impressão, foram selecionadas
                    {
                        if (!Directory.Exists(Path.GetTempPath() + "\\DorvoVioTemp"))
                        {
                            Directory.CreateDirectory(Path.GetTempPath() + "\\DorvoVioTemp");
                        }
                        else
                        {
                            DirectoryInfo di2 = new DirectoryInfo(Path.GetTempPath() + "\\DorvoVioTemp");
                            foreach (FileInfo fi2 in di2.GetFiles())
                            {
                                try
                                {
                                    File.Delete(fi2.FullName);
                                }
                                catch
                                {
                                }
                            }
                            foreach (DirectoryInfo subdir in di2.GetDirectories())
                            {
                                try
                                {
                                    Directory.Delete(subdir.FullName, true);
                                }
                                catch
                                {
                                }
                            }
                        }
                        // Each run gets its own subfolder "<handle>_<yyyyMMddHHmmss>", e.g. "123_"
                        // followed by the timestamp.
                        strDirToUse = Path.GetTempPath() + "\\DorvoVioTemp\\" + paciente_handle.ToString() + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
                        if (!Directory.Exists(strDirToUse))
                            Directory.CreateDirectory(strDirToUse);
                    }
                    else
                    {
                        // For a user export the dialog's folder is used, and with the patient
                        // option a "<handle> - <name>" subfolder inside it; the subfolder is
                        // created only when the base folder exists.
                        strDirToUse = frmExport.txtFolder.Text;
                        try
                        {
                            // strDefaultPath keeps the base folder so it can be restored
                            // afterwards; without the option it stays "".
                            if (frmExport.chkPatient.Checked)
                            {
                                strDefaultPath = strDirToUse;
                                // An existing patient subfolder is reused.
                                if (Directory.Exists(strDirToUse + "\\" + paciente_handle + " - " + clsGeneral.strNome_Paciente.Trim()))
                                    strDirToUse = strDirToUse + "\\" + paciente_handle + " - " + clsGeneral.strNome_Paciente.Trim();
                                else if (Directory.Exists(strDirToUse))
                                {
                                    Directory.CreateDirectory(strDirToUse + "\\" + paciente_handle + " - " + clsGeneral.strNome_Paciente.Trim());
                                    strDirToUse = strDirToUse + "\\" + paciente_handle + " - " + clsGeneral.strNome_Paciente.Trim();
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    try
                    {
                        // iNum numbers the temporary files: 1 gives "0001.jpg".
                        int iNum = 1;
                        List<string> lstFileNames = new List<string>();
                        // SelectedImages is called again here, so the dialog and the export may
                        // see different selections if they change in between.
                        foreach (object uPhoto in SelectedImages())
                        {
                            if ((uPhoto is ucPhotoWPF && ((uPhoto as ucPhotoWPF).isMultiSelected || (uPhoto as ucPhotoWPF).isSelected))
                                || (uPhoto is ucVideoWPF && ((uPhoto as ucVideoWPF).ucPhotoWPF1.isMultiSelected || (uPhoto as ucVideoWPF).ucPhotoWPF1.isSelected)))
                            {
                                // Videos are copied from the stored film to "<first title
                                // line>.avi"; an existing file of that name is overwritten.
                                if (uPhoto is ucVideoWPF)
                                {
                                    using (DataView dv = new Video().Selecionar((uPhoto as ucVideoWPF).video.ID_Paciente, (uPhoto as ucVideoWPF).video.ID_Video))
                                    {
                                        if (dv.Count > 0 && dv[0]["filme"] != DBNull.Value)
                                        {
                                            using (MemoryStream mStr2 = new MemoryStream((byte[])dv[0]["filme"]))
                                            {
                                                using (FileStream fStr2 = new FileStream(strDirToUse + "\\" + (uPhoto as ucVideoWPF).ucPhotoWPF1.Titulo.Substring(0, (uPhoto as ucVideoWPF).ucPhotoWPF1.Titulo.IndexOf("\r\n")) + ".avi", FileMode.Create))
                                                {
                                                    mStr2.CopyTo(fStr2);
                                                    lstFileNames.Add(fStr2.Name);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // An off-screen 640×480 annotation viewer renders each photo
                                    // so its annotations can be burnt into the saved image.
                                    AnnotationViewer _ImgPreview = new AnnotationViewer();
                                    _ImgPreview.Size = new System.Drawing.Size(640, 480);
                                    _ImgPreview.SizeMode = ImageSizeMode.FitToWidth;
                                    _ImgPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
                                    _ImgPreview.AnnotationInteractionMode = AnnotationInteractionMode.View;
                                    ImagemBD _ImagemBD = new ImagemBD();
                                    // The processed image is loaded from the database and copied
                                    // into a new Bitmap for the viewer.
                                    using (System.Drawing.Image image = new System.Drawing.Bitmap(_ImagemBD.GetImagemBD((uPhoto as ucPhotoWPF).imagemBD.ID_Paciente,
                                        new List<int> { (uPhoto as ucPhotoWPF).imagemBD.ID_Imagem }, ImagemBD.eImage.imgProcessada)[0]))
                                    {
                                        _ImgPreview.Images.ClearAndDisposeItems();
                                        _ImgPreview.Images.Add(new VintasoftImage(image, true));
                                        GetAnotacoes_Imagem((uPhoto as ucPhotoWPF).imagemBD.ID_Imagem, (uPhoto as ucPhotoWPF).imagemBD.ID_Paciente, _ImgPreview);
                                        // The stored annotations are loaded and burnt into the
                                        // viewer's image before saving.
                                        _ImgPreview.AnnotationViewController.BurnAnnotationCollectionOnImage(ImgPreview2.Images.Count - 1);
                                        // A user export names files after the first line of the
                                        // title and picks the encoder from the text of the chosen
                                        // format entry.
                                        if (bTemp == false)
                                        {
                                            if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("jpg") >= 0)
                                            {
                                                _ImgPreview.Image.Save(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".jpg", new JpegEncoder());
                                                lstFileNames.Add(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".jpg");
                                            }
                                            else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("tif") >= 0)
                                            {
                                                _ImgPreview.Image.Save(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".tif", new TiffEncoder());
                                                lstFileNames.Add(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".tif");
                                            }
                                            else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("bmp") >= 0)
                                            {
                                                _ImgPreview.Image.Save(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".bmp", new BmpEncoder());
                                                lstFileNames.Add(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".bmp");
                                            }
                                            // PNG, GIF and DICOM form a separate chain after JPG,
                                            // TIF and BMP, tested by substring of the format text.
                                            if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("png") >= 0)
                                            {
                                                _ImgPreview.Image.Save(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".png", new PngEncoder());
                                                lstFileNames.Add(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".png");
                                            }
                                            else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("gif") >= 0)
                                            {
                                                _ImgPreview.Image.Save(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".gif", new GifEncoder());
                                                lstFileNames.Add(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".gif");
                                            }
                                            else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("dcm") >= 0)
                                            {
                                                // DICOM is written through DicomFileSave, not a
                                                // Vintasoft encoder.
                                                DicomFileSave(_ImgPreview.Image, strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".dcm");
                                                lstFileNames.Add(strDirToUse + "\\" + (uPhoto as ucPhotoWPF).Titulo.Substring(0, (uPhoto as ucPhotoWPF).Titulo.IndexOf("\r\n")) + ".dcm");
                                            }
                                        }
                                        else
                                        {
                                            // A temporary export always writes numbered JPEGs,
                                            // which the print code collects with "*.jpg".
                                            _ImgPreview.Image.Save(strDirToUse + "\\" + iNum.ToString("0000") + ".jpg", new JpegEncoder());
                                            lstFileNames.Add(strDirToUse + "\\" + iNum.ToString("0000") + ".jpg");
                                            iNum++;
                                        }
                                    }
                                }
                            }
                        }
                        // Email goes out with every path written.
                        if (frmExport.chkEmail.Checked)
                        {
                            SendEmail(lstFileNames);
                        }
                        // Messages appear only for user exports; a temporary export fails silently
                        // here.
                        if (!bTemp)
                            MessageBox.Show(ml_string(216, "Exportação realizada com sucesso..."));
                    }
                    catch
                    {
                        if (!bTemp)
                            MessageBox.Show(ml_string(217, "Ocorreram problemas na exportação..."));
                    }
                    // After a user export the folder goes back to the base folder (or "" without
                    // the patient option) for the next dialog.
                    if (!bTemp)
                        strDirToUse = strDefaultPath;
                    this.Cursor = System.Windows.Forms.Cursors.Default;

                }
            }
            // A temporary export returns its per-run folder, which menuItemImprimir_Click reads.
            return strDirToUse;
        }

        /// <summary>
        /// On a camera-tab change, when the Twain select button is visible, the X-ray layout values
        /// set by btnCapturaRaioX_ButtonClicked are applied again.
        /// </summary>
        private void tbcCameraCaptura_TabIndexChanged(object sender, EventArgs e)
        {
            if (btnTwainSelect.Visible)
            {
                grbAmbienteGeral.Height = 270;
                grbConfig.Height = 165;

                btnTwainCapture.Top = 40;
                pnlAmbiente.Top = 130;
                btnTwainSelect.Left = (grbConfig.Width - btnTwainSelect.Width) / 2;
                btnTwainSelect.Top = 90;
            }
        }
    }
}
