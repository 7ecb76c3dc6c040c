/*
 * Windows Forms base form for capturing and browsing a patient's camera images, X-ray images and
 * videos. The patient constructor runs PrepareEnvironment, which localizes the buttons, applies
 * version and access flags, lists the video input devices into cmbCamera and opens the chosen one
 * as videoDevice. Long jobs run on backgroundWorker1: its handlers update frmProgressTmp and then
 * clean up the thumbnail tab. EditImage sends the selected thumbnail and its siblings to the image
 * editor, and the two refreshPictures overloads write the edited images back. refreshVideoImage
 * rebuilds the thumbnail panel from the database through createVideoFlow, tracking the current
 * thumbnail in iFoto.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using NorbeNex;
using System.IO;
using DataBase;
using AForge.Video;
using AForge.Video.DirectShow;
using System.Drawing;
using System.Drawing.Printing;
using HamaComm;
using EvoComm;
using FitComm;
using Template;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        #region vars
        protected PrintDocument pDoc;
        private AForge.Controls.Joystick joy = new AForge.Controls.Joystick();
        private AForge.Controls.Joystick.Status joyStatus;
        Form frmTmp;
        protected ucPictureView pcvImagem = new ucPictureView();
        protected object[] flwControls;
        protected DataSet dsDados = new DataSet("CapturaBD");
        protected DataSet dsDadosCache = new DataSet("DataCache");
        protected CacheGeral _cacheGeral;
        protected CacheImagens _cacheImagens;
        protected Area _area;
        protected Paciente _paciente;
        protected BindingSource bsMasterArea = new BindingSource();
        protected BindingSource bsSequencia = new BindingSource();
        protected BindingSource bsSeq_Controle = new BindingSource();
        protected BindingSource bsLocalizacao = new BindingSource();
        protected BindingSource bsImagem = new BindingSource();
        protected BindingSource bsTeethPosition = new BindingSource();
        private CamViewer camViewer = new CamViewer();
        protected Receita _receita;
        protected Vintasoft.Imaging.Annotation.UI.AnnotationViewer ImgPreview2;
        protected AForge.Controls.VideoSourcePlayer videoSourcePlayer;
        /// <summary>
        /// Maps each camera name shown in cmbCamera to its device moniker string; filled in
        /// PrepareEnvironment, where repeated device names get a numeric suffix.
        /// </summary>
        protected Dictionary<string, string> cameraDict = new Dictionary<string, string>();
        protected bool bThreadRunning;
        private Thread threadCapture;
        /// <summary>
        /// Set by timerHoldBtn_Tick once the hold timer elapses, together with the new cameraButton
        /// value.
        /// </summary>
        protected bool bPressed;
        protected int cameraButton;
        protected bool bSaveVideo;
        protected object writer2;
        protected DateTime iniVideoRecord = new DateTime();
        //Camera
        protected FilterInfoCollection cameras;
        protected VideoCaptureDevice videoDevice;
        /// <summary>
        /// Numeric suffix of the current thumbnail control, looked up by name as "foto" + iFoto or
        /// "video" + iFoto.
        /// </summary>
        protected int iFoto;
        protected Size iconSize = new Size(30, 30);
        protected Point ToothPosition = new Point();
        protected string strDirToUse = "";
        protected DateTime dtNewFrameCapture = new DateTime(1, 1, 1);
        /// <summary>
        /// Image sizes recorded in PrepareEnvironment, and only when pcvImagem or pcvView already
        /// holds an image; otherwise they stay empty.
        /// </summary>
        protected Size ImageOriginal = new Size();
        protected Size ImageOriginal2 = new Size();
        /// <summary>
        /// One-shot hold timer: PrepareEnvironment gives it a 1000 ms interval, and its tick
        /// handler stops it before changing cameraButton.
        /// </summary>
        protected System.Windows.Forms.Timer timerHoldBtn = new System.Windows.Forms.Timer();
        protected ucViewerLayout Viewer;
        protected bool TwainRunning = false;
        /// <summary>
        /// PrepareEnvironment turns on progress reporting and cancellation and wires both handlers.
        /// frmProgressTmp must be assigned before the worker runs, because both handlers use it.
        /// </summary>
        protected BackgroundWorker backgroundWorker1 = new BackgroundWorker();
        protected Size originalVideoSize = new Size();
        protected ucXRayEvo XrayEvo;
        protected ucXRayFit XrayFit;
        protected ucXRayHama XrayHama;
        protected int _currentPrintPageNumber;
        protected frmProgress frmProgressTmp;
        protected double imgWidth = 0;
        protected double imgHeight = 0;
        protected double imgOffsetX = 0;
        protected double imgOffsetY = 0;
        protected double dRatio;
        protected double fatorX = 1d;
        protected double fatorY = 1d;
        // Recorte automático, rotação e edição do paciente, que access_control -1 desabilita
        // (frmCapturaBase.ModesAndTabs.cs): esta tela não os mostra.
        private Button btnRecorteAutomatico = new Button(), btnRotate = new Button(), btnPacienteEditar = new Button();
        #endregion
        private IContainer components;
        private ContextMenuStrip cmnuImageMenu;
        protected ToolStripMenuItem mnuClassificar;
        private ToolStripSeparator toolStripSeparator1;
        protected ToolStripMenuItem mnuLocalizacao;
        private ToolStripMenuItem informacaoToolStripMenuItem;
        protected ToolStripMenuItem mnuApaga;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnuSelectAll;
        private ToolStripMenuItem mnuInvertSelect;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem imprimirSeleçãoToolStripMenuItem;
        private ToolTip toolTip1;
        private ContextMenuStrip cmnuImportExport;
        private ToolStripMenuItem mncbImport;
        private ToolStripMenuItem mncbExport;
        private Panel pnlBody;
        protected SplitContainer splitContainer1;
        private Panel pnlVideo;
        protected SplitContainer splitContainer2;
        private Panel pnlVideoInfo;
        protected Label lblVideoInfo;
        protected System.Windows.Forms.PictureBox pcbFreeze;
        protected Panel pnlCaptura;
        protected GroupBox grbConfig;
        protected TabControl tbcConfigVideoCaptura;
        private TabPage tbpConfVideo;
        protected Button button10;
        private TabPage tbpConfCaptura;
        protected Button btnConfigCaptura;
        protected NorbeNex.ucTitleButton btnTwainSelect;
        protected NorbeNex.ucTitleButton btnConfigXRay;
        protected NorbeNex.ucTitleButton btnConfig;
        protected GroupBox grbAmbienteGeral;
        private Label lblTipoConexao;
        protected NorbeNex.ucTitleButton btnSDK;
        protected NorbeNex.ucTitleButton btnTwainCapture;
        protected NorbeNex.ucTitleButton btnCapture;
        protected NorbeNex.ucTitleButton btnConnect;
        protected NorbeNex.ucTitleButton btnLoadMode;
        protected Button button6;
        protected ComboBox cmbCamera;
        protected Panel pnlAmbiente;
        protected GroupBox grbTipoCaptura;
        protected RadioButton rdbVideo;
        protected RadioButton rdbImagem;
        protected GroupBox grbAmbiente;
        protected RadioButton rdbDiagnostico;
        protected RadioButton rdbAutomatico;
        protected RadioButton rdbManual;
        protected ComboBox cmbSequencia;
        protected ComboBox cmbArea;
        protected Button btnVideoForm;
        protected ucPictureView pcvView;
        protected TabControl tbcImages;
        private TabPage tabPage1;
        private FlowLayoutPanel flwPictures;
        private Panel pnlHeader;
        protected TextBox txtPaciente;
        private Label lblPaciente;
        private Panel pnlCommand;
        private TextBox textBox1;
        protected NorbeNex.ucTitleButton btnCapturaRaioX;
        protected NorbeNex.ucTitleButton btnCapturaCamera;
        protected internal Label lblDtFim;
        protected internal Label lblDtIni;
        protected DateTimePicker dtpDtFim;
        protected internal DateTimePicker dtpDtIni;
        private GroupBox grbGeral;
        protected NorbeNex.ucTitleButton btnVisualizacao;
        protected NorbeNex.ucTitleButton btnMultiView;
        protected NorbeNex.ucTitleButton btnImportImage;
        protected NorbeNex.ucTitleButton btnImageEdit;
        protected Panel pnlTemplate;
        protected GroupBox groupBox2;
        protected Label label2;
        protected NorbeNex.ucTitleButton btnDicomPrint;
        protected NorbeNex.ucTitleButton btnWinPrint;
        protected NorbeNex.ucTitleButton btnConfigDICOM;
        protected NorbeNex.ucTitleButton btnConfigWindows;
        protected GroupBox groupBox3;
        protected NorbeNex.ucTitleButton btnNewLayout;
        protected NorbeNex.ucTitleButton btnPacientes;
        protected GroupBox grbTemplate;
        protected NorbeNex.ucTitleButton btnSaveTemplate;
        protected NorbeNex.ucTitleButton btnDeleteTemplate;
        protected ComboBox cmbSelLayout;
        private Label lblTemplate;
        protected NorbeNex.ucTitleButton btnTemplate_LoadLayout;
        protected NorbeNex.ucTitleButton btnLoadTemplate;
        private Label lblTemplateLayout;
        protected ComboBox cmbTemplate;
        protected Panel pnlLayout;
        protected GroupBox grbLayout;
        protected NorbeNex.ucTitleButton btnLayoutBack;
        protected NorbeNex.ucTitleButton btnDesignRun;
        protected NorbeNex.ucTitleButton btnDraw;
        protected NorbeNex.ucTitleButton btnLayoutSave;
        protected NorbeNex.ucTitleButton btnLayoutNew;
        protected NorbeNex.ucTitleButton btnLayoutDelete;
        protected NorbeNex.ucTitleButton btnLayoutLoad;
        protected Button btnImportLayout;
        protected ComboBox cmbLayout;
        protected Button btnSaveAll;
        protected NorbeNex.ucTitleButton btnLayoutTemplate;
        private CheckBox chbGrid;
        #region Constructor
        /// <summary>
        /// Calls only InitializeComponent. It does not hook frmCaptura_Load or run
        /// PrepareEnvironment, so no camera list, button texts or worker handlers are set up.
        /// </summary>
        public frmCapturaBase()
        {
            InitializeComponent();
        }
        public frmCapturaBase(int id_paciente)
        {
            InitializeComponent();
            // Load is hooked before PrepareEnvironment runs, so frmCaptura_Load fires only when
            // the form is first shown, after the environment is ready.
            this.Load += new EventHandler(frmCaptura_Load);
            clsGeneral.id_paciente = id_paciente;
            PrepareEnvironment(id_paciente);
        }

        /// <summary>
        /// Windows Forms calls an EventHandler invoked with one argument as (argument, EventArgs.Empty), which the
        /// background workers of this form rely on; Mono's Control.Invoke does not, so the form hands the second one.
        /// </summary>
        public new object Invoke(Delegate method, params object[] args)
        {
            // Only an EventHandler with exactly one argument is rewritten. For example,
            // Invoke(handler, sender) becomes (sender, EventArgs.Empty); other delegates and
            // argument counts pass through unchanged.
            if (method is EventHandler && args != null && args.Length == 1)
                args = new object[] { args[0], EventArgs.Empty };
            return base.Invoke(method, args);
        }

        private void PrepareEnvironment(int id_paciente)
        {
            // The wait cursor is set and the thread pauses 100 ms before the environment work
            // starts.
            Cursor.Current = Cursors.WaitCursor;
            Thread.Sleep(100);
            this.timerHoldBtn.Interval = 1000;
            this.timerHoldBtn.Tick += new EventHandler(timerHoldBtn_Tick);

            this.ucTitleButtonInit();

            // When bit 8 of App_Version is set, capture, layout, edit, import and delete are
            // disabled and only the viewer button stays enabled.
            if ((clsGeneral.dmConfig.dmApplication.App_Version & 8) == 8)
            {
                btnCapturaCamera.Enabled = false;
                btnCapturaRaioX.Enabled = false;
                btnLayoutTemplate.Enabled = false;
                btnImageEdit.Enabled = false;
                btnImportImage.Enabled = false;
                mnuApaga.Enabled = false;
                btnVisualizacao.Enabled = true;
            }

            clsGeneral.id_paciente = id_paciente;

            this.videoCreate();
            this.cameras = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            // Suffix counter shared by all repeated names. Devices named A, A, B, B become A, A-1,
            // B, B-2.
            int i = 1;
            foreach (FilterInfo fi in this.cameras)
            {
                if (!cameraDict.ContainsKey(fi.Name))
                {
                    cameraDict.Add(fi.Name, fi.MonikerString);
                }
                else
                {
                    cameraDict.Add(fi.Name + "-" + i.ToString(), fi.MonikerString);
                    i++;
                }
            }

            // The handler is unhooked while the list is bound and the saved camera restored, so
            // binding does not open a device or overwrite LastCamera; it is re-added and called
            // once by hand below.
            cmbCamera.SelectedIndexChanged -= new EventHandler(cbCamera_SelectedIndexChanged);
            cmbCamera.DataSource = new List<string>(cameraDict.Keys);
            // The saved LastCamera is restored only when more than one camera exists. If that name
            // is not in the list, Text stays empty and the first camera is used.
            if(cameraDict.Count>1){
                cmbCamera.SelectedItem = clsGeneral.dmConfig.dmCaptura.LastCamera;
                if (cmbCamera.Text.Equals(""))
                {
                    cmbCamera.SelectedIndex = 0;
                }
            }

            // With the English language setting, a camera named "iris" (any case) takes precedence
            // over the saved one.
            if (DataBase.DataBase.strIdioma.ToLower() == "en")
            {
                for (int i1 = 0; i1 < cmbCamera.Items.Count; i1++)
                {
                    if (((string)cmbCamera.Items[i1]).ToLower() == "iris")
                    {
                        cmbCamera.SelectedIndex = i1;
                        break;
                    }
                }
            }
            
            cmbCamera.SelectedIndexChanged += new EventHandler(cbCamera_SelectedIndexChanged);

            // Direct call with null arguments, only when an item is selected, to create
            // videoDevice and store LastCamera for the starting selection.
            if (cmbCamera.SelectedIndex >= 0)
            {
                cbCamera_SelectedIndexChanged(null, null);
            }

            if (pcvImagem.Image != null)
            {
                this.ImageOriginal = pcvImagem.Image.Size;
            }
            if (pcvView.pcbView.Image != null)
            {
                this.ImageOriginal2 = pcvView.pcbView.Image.Size;
            }
            
            // Start in the not-capturing state: btnCapture is off and btnConfigCaptura is on.
            setButtonsState(false);

            // access_control -1 also turns off saving and deleting of templates and layouts.
            if (DataBase.DataBase.access_control == -1)
            {
                btnSaveTemplate.Enabled = false;
                btnDeleteTemplate.Enabled = false;
                btnLayoutSave.Enabled = false;
                btnLayoutDelete.Enabled = false;
            }

            pnlVideoInfo.Visible = false;

            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);

            splitContainer2.Panel2MinSize = 250;
            // Tablet view allows a smaller window (1024x600) than desktop view (1280x720).
            if (General.TabletView)
            {
                this.MinimumSize = new Size(1024, 600);
            }
            else
            {
                this.MinimumSize = new Size(1280, 720);
            }

            if (EvviZa.Properties.Settings.Default.StartTwain)
            {
                this.lblTipoConexao.Text = "Twain Capture";
            }
        }

        void timerHoldBtn_Tick(object sender, EventArgs e)
        {
            timerHoldBtn.Stop();
            // A cameraButton of 0 becomes 2; any other value, for example 1, becomes 12. bPressed
            // then signals that the hold completed.
            if (cameraButton == 0)
            {
                cameraButton = 2;
            }
            else
            {
                cameraButton = 12;
            }
            bPressed = true;
        }

        private void ucTitleButtonInit()
        {
            // Each caption comes from ml_string with a numeric key and a default text; btnConnect
            // and btnTwainCapture share key 162.
            this.btnCapturaCamera.Texto = MultiLang.ml.ml_string(158, "Captura Camera Intra Oral");
            this.btnCapturaRaioX.Texto = MultiLang.ml.ml_string(159, "Captura Raio X");

            setBtnVisualizacao(true);

            this.btnMultiView.Texto = MultiLang.ml.ml_string(160, "Multipla Visualização");
            this.btnImportImage.Texto = MultiLang.ml.ml_string(35, "Exportar");
            this.btnImageEdit.Texto = MultiLang.ml.ml_string(161, "Editar");
            this.btnConnect.Texto = MultiLang.ml.ml_string(162, "Conectar");
            this.btnTwainCapture.Texto = MultiLang.ml.ml_string(162, "Conectar");
            this.btnLoadMode.Texto = MultiLang.ml.ml_string(163, "Iniciar");
            this.btnCapture.Texto = MultiLang.ml.ml_string(164, "Capturar");
            this.btnConfig.Texto = MultiLang.ml.ml_string(13, "Configurações de Vídeo");
            this.btnTwainSelect.Texto = MultiLang.ml.ml_string(165, "Twain");
            this.btnConfigXRay.Texto = MultiLang.ml.ml_string(166, "Configurações de Raio X");

            this.btnLayoutTemplate.Texto = "Layout / Template";
            this.btnTemplate_LoadLayout.Texto = MultiLang.ml.ml_string(568, "Carregar Layout");
            this.btnDeleteTemplate.Texto = MultiLang.ml.ml_string(66, "Apagar");
            this.btnSaveTemplate.Texto = MultiLang.ml.ml_string(106, "Salvar");
            this.btnLoadTemplate.Texto = MultiLang.ml.ml_string(569, "Carregar");
            // The DICOM and Windows configuration buttons get no caption; their tooltips carry the
            // label instead.
            this.btnConfigDICOM.Texto = "";
            this.btnConfigWindows.Texto = "";
            this.btnConfigDICOM.ToolTip = MultiLang.ml.ml_string(570, "Configurações DICOM");
            this.btnConfigWindows.ToolTip = MultiLang.ml.ml_string(571, "Configurações de Impressão");
            this.btnDicomPrint.Texto = "DICOM";
            this.btnWinPrint.Texto = "Windows";
            this.btnNewLayout.Texto = MultiLang.ml.ml_string(573, "Novo Layout");
            this.btnPacientes.Texto = MultiLang.ml.ml_string(574, "Multiplos Pacientes");
            this.btnLayoutSave.Texto = MultiLang.ml.ml_string(106, "Salvar");
            this.btnLayoutDelete.Texto = MultiLang.ml.ml_string(66, "Apagar");
            this.btnLayoutLoad.Texto = MultiLang.ml.ml_string(569, "Carregar");
            this.btnDesignRun.Texto = "Design";
            this.btnDraw.Texto = MultiLang.ml.ml_string(575, "Desenhar");
            this.btnLayoutNew.Texto = MultiLang.ml.ml_string(576, "Novo");
            this.btnLayoutBack.Texto = MultiLang.ml.ml_string(577, "Voltar");

        }

        private void setBtnVisualizacao(bool isManager)
        {
            // Tag records the mode: 1 for the manager, 2 for the viewer. Only the manager branch
            // sets Enabled and ToolTip, so the viewer branch keeps whatever those held before.
            if (isManager)
            {
                this.btnVisualizacao.Texto = MultiLang.ml.ml_string(167, "Gerenciador");
                this.btnVisualizacao.Tag = 1;
                this.btnVisualizacao.ButtonImage = global::EvviZa.Properties.Resources.Manager;
                this.btnVisualizacao.Enabled = true; 
                this.btnVisualizacao.ToolTip = MultiLang.ml.ml_string(168, "Gerenciador de Imagens");
            }
            else
            {
                this.btnVisualizacao.Texto = MultiLang.ml.ml_string(169, "Visualizador");
                this.btnVisualizacao.Tag = 2;
                this.btnVisualizacao.ButtonImage = global::EvviZa.Properties.Resources.tela_inicial;
            }
        }
        #endregion

        #region Aforge
        private void videoCreate()
        {
            // The player is built in code and placed in Panel1 of splitContainer2 at (59, 11),
            // beside the split that PrepareEnvironment gives a 250-pixel minimum for Panel2.
            this.videoSourcePlayer = new AForge.Controls.VideoSourcePlayer();
            this.videoSourcePlayer.AutoSizeControl = false;
            this.splitContainer2.Panel1.Controls.Add(this.videoSourcePlayer);
            this.videoSourcePlayer.Location = new System.Drawing.Point(59, 11);
            // Anchored top-left, the 640x480 player keeps its size on resize instead of stretching
            // (Mono moves an unanchored control by half the parent's Padding). It starts hidden.
            this.videoSourcePlayer.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.videoSourcePlayer.Size = new System.Drawing.Size(640, 480);
            // Every frame the player receives raises videoSourcePlayer_NewFrame.
            this.videoSourcePlayer.NewFrame += new AForge.Controls.VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame);
            this.videoSourcePlayer.Visible = false;
            RenewImagePreview(true, null);
        }
        #endregion

        #region Event Region
        private void ImgPreview2_DeleteKeyPressed(object sender, KeyEventArgs e)
        {
            // SuppressKeyPress also marks the event handled, so the Delete key goes no further in
            // the preview viewer.
            e.SuppressKeyPress = true;
        }

        #region Event_Region
        private void cbCamera_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no cameras, videoDevice keeps its previous value. Otherwise cmbCamera's
            // position i is used as cameras[i], so the names in cameraDict must stay in device
            // enumeration order.
            if (cameras.Count != 0)
            {
                this.videoDevice = new VideoCaptureDevice(cameras[cmbCamera.SelectedIndex].MonikerString);
            }
            //saves last device
            if (!cmbCamera.Text.Equals(""))
            {
                clsGeneral.dmConfig.dmCaptura.LastCamera = cmbCamera.Text;
            }
        }

        private void setButtonsState(bool isCaptureRunning)
        {
            // Capture and capture configuration are mutually exclusive: exactly one of the two
            // buttons is enabled.
            btnCapture.Enabled = isCaptureRunning;
            btnConfigCaptura.Enabled = !isCaptureRunning;
        }

        #endregion


        #endregion

        #region Funcoes

        void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The percentage is both appended to the localized text and used as the bar value; a
            // report of 40 shows "...40%".
            frmProgressTmp.strProgressText = MultiLang.ml.ml_string(170, "Em progresso, favor aguardar... ") + e.ProgressPercentage.ToString() + "%";
            frmProgressTmp.ProgressValue = e.ProgressPercentage;
        }

        void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // allowClose is raised before Close is called on the progress form.
            frmProgressTmp.allowClose = true;
            frmProgressTmp.Close();
            this.Cursor = Cursors.Default;

            // Only one message is shown, in this order: cancelled, then error, then a non-empty
            // result. The result is cast to string, so a worker that sets Result must set a
            // string.
            if (e.Cancelled)
            {
                MessageBox.Show(MultiLang.ml.ml_string(171, "Processo cancelado pelo usuário."));
            }
            else if (e.Error != null)
            {
                MessageBox.Show(MultiLang.ml.ml_string(172, "Erro: ") + e.Error.Message);
            }
            else if (e.Result != null && e.Result.ToString() != "")
            {
                MessageBox.Show((string)e.Result);
            }

            // The form is re-enabled whatever the outcome.
            this.Enabled = true;

            // When the selected tab's thumbnail list is empty, the preview's images are cleared
            // and disposed so it shows nothing stale. Tablet view counts the WPF list items;
            // desktop view counts the child controls of the tab's first control.
            if (General.TabletView)
            {
                if (TabletListCount() == 0)
                {
                    this.ImgPreview2.Images.ClearAndDisposeItems();
                }
            }
            else
            {
                if (tbcImages.SelectedTab.Controls[0].Controls.Count == 0)
                {
                    this.ImgPreview2.Images.ClearAndDisposeItems();
                }
            }

            if (General.TabletView)
                SetTabletListVisibility(true);

            // Brings the form back to the front once the progress form has closed.
            Activate();
        }

        // (Mono cannot load WPF types: the tablet (WPF) branch stands in its own method so that this one loads.)
        private void SetTabletListVisibility(bool visible)
        {
            // Only an ElementHostWrapPanel is touched. WPF Hidden keeps the list's layout space,
            // unlike Collapsed.
            if (tbcImages.SelectedTab.Controls[0] is ElementHostWrapPanel)
            {
                (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Visibility = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }

        private int TabletListCount()
        {
            // In tablet view the selected tab's first control must be an ElementHostWrapPanel; the
            // cast result is used without a null check.
            return (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count;
        }

        protected virtual void EditImage(object sender)
        {
            try
            {
                // The license check runs before anything else. A deactivated computer gets an
                // error box and the form closes.
                if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == General.eVersion.Desativado)
                {
                    MessageBox.Show(MultiLang.ml.ml_string(173, "Computador não ativado, Favor verificar."),
                        MultiLang.ml.ml_string(174, "Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }

                // The selected tab's first control is taken as the thumbnail panel; the "foto" +
                // iFoto control must exist there and be selected, or the method does nothing.
                FlowLayoutPanel flwTmp = tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel;

                LogMessageToFile("Before frmImageProcess...");
                if (((ucPhoto)flwTmp.Controls["foto" + iFoto]) != null && ((flwTmp.Controls["foto" + iFoto]) as ucPhoto).isSelected)
                {
                    List<Image> lstImages = new List<Image>();
                    // Every control is cast to ucPhoto. Video thumbnails and empty pictures are
                    // skipped, so only still images reach the editor.
                    foreach (ucPhoto ctl in flwTmp.Controls)
                    {
                        if (ctl != null)
                        {
                            if (!(ctl is ucVideo))
                            {
                                if (ctl.pcbImagem.Image != null)
                                {
                                    lstImages.Add(ctl.pcbImagem.Image);
                                    // The image's Tag holds its database ID_Imagem, which
                                    // refreshPictures(List<Image>) uses to match edited images
                                    // back to thumbnails.
                                    lstImages[lstImages.Count - 1].Tag = ctl.imagemBD.ID_Imagem;
                                }
                            }
                        }
                    }

                    // The editor gets the patient and image IDs of the selected thumbnail plus all
                    // collected images, and is disposed when the dialog closes.
                    using (ImageProcess.frmImageProcess edit =
                        new ImageProcess.frmImageProcess(((ucPhoto)flwTmp.Controls["foto" + iFoto]).imagemBD.ID_Paciente,
                            ((ucPhoto)flwTmp.Controls["foto" + iFoto]).imagemBD.ID_Imagem, lstImages.ToArray()))
                    {
                        edit.ShowDialog(this);
                        // Only when the gallery option is on are the images reported by GetChanged
                        // pushed back into the thumbnails.
                        if (clsGeneral.dmConfig.dmImageProcess.ShowImageGallery)
                        {
                            refreshPictures(edit.GetChanged());
                        }
                    }

                    ((ucPhoto)flwTmp.Controls["foto" + iFoto]).pnlLabel.Visible = false;

                    // After hiding the selected thumbnail's label, its picture is reloaded from
                    // the database, which also re-selects it.
                    refreshPictures(new List<int>(new int[] { this.iFoto })); //update this file 

                    LogMessageToFile("After frmImageProcess...");

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(MultiLang.ml.ml_string(172, "Erro: ") + ex.Message);
            }
        }

        public void LogMessageToFile(string msg)
        {
        }

        private void refreshPictures(List<Image> lstImages)
        {
            // For each returned image, every non-video control is scanned and its picture replaced
            // where ID_Imagem equals the image's int Tag. Images with a null or non-int Tag are
            // ignored. For example, Tag 57 updates the thumbnail whose ID_Imagem is 57.
            if (lstImages.Count > 0)
            {
                FlowLayoutPanel flwTmp = tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel;
                for (int i = 0; i < lstImages.Count; i++)
                {
                    foreach (Control ctl in flwTmp.Controls)
                    {
                        if (!(ctl is ucVideo))
                        {
                            if (lstImages[i].Tag != null)
                            {
                                if (lstImages[i].Tag is int)
                                {
                                    if ((ctl as ucPhoto).imagemBD.ID_Imagem == (int)lstImages[i].Tag)
                                    {
                                        (ctl as ucPhoto).pcbImagem.Image = lstImages[i];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The list values are control-name suffixes ("foto" + value), not database IDs. Each
        /// control's own ID_Imagem selects the row. Afterwards the first listed control is set
        /// unselected and then selected, so its selection passes through a change even if it was
        /// already selected; an empty list does nothing.
        /// </summary>
        private void refreshPictures(List<int> pictures_ID)
        {
            if (pictures_ID.Count > 0)
            {
                FlowLayoutPanel flwTmp = tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel;
                DataBase.ImagemBD img = new DataBase.ImagemBD();
                for (int i = 0; i < pictures_ID.Count; i++)
                {
                    // Rows are selected by clsGeneral.id_paciente and the thumbnail's ID_Imagem;
                    // if no row comes back, the thumbnail keeps its current picture.
                    using (DataView dv = img.Selecionar(clsGeneral.id_paciente, ((ucPhoto)(flwTmp.Controls["foto" + pictures_ID[i]])).imagemBD.ID_Imagem))
                    {
                        if (dv.Count > 0)
                        {
                            // The "amostra" column holds the encoded image bytes.
                            using (System.IO.MemoryStream ms = new MemoryStream((byte[])dv[0]["amostra"]))
                            {
                                // An image loaded with Image.FromStream needs its stream to stay
                                // open, so it is copied into a new Bitmap before the stream and
                                // the temporary image are disposed.
                                using (Image tmpImg = Image.FromStream(ms))
                                {
                                    ((ucPhoto)(flwTmp.Controls["foto" + pictures_ID[i]])).pcbImagem.Image = new Bitmap(tmpImg);
                                }
                            }
                        }
                    }
                }

                ((ucPhoto)(flwTmp.Controls["foto" + pictures_ID[0]])).isSelected = false;
                ((ucPhoto)(flwTmp.Controls["foto" + pictures_ID[0]])).isSelected = true;
            }
        }

        private void refreshVideoImage()
        {
            // Rebuilds the thumbnails from the database: videos first, then images, then sets the
            // date range and selects the last control.
            ImgPreview2.Images.ClearAndDisposeItems();

            DataBase.Video video = new DataBase.Video();
            // Loads the patient's videos for the current _paciente.
            DataView dvVideos = video.Selecionar(_paciente.ID_Paciente, 0);

            // A non-zero iFoto makes createVideoFlow add the video controls even when flwPictures
            // already holds one control.
            if (dvVideos.Count > 0)
            {
                iFoto = 1;
            }

            // With three videos on an empty panel this creates video0 to video2, scrolls to video1
            // and selects the last one.
            createVideoFlow(dvVideos.Count);

            for (int i = 0; i < dvVideos.Count; i++)
            {
                PrepareControlImage(flwPictures.Controls["video" + i] as ucVideo, dvVideos[i]);
                if (i == 0)
                {
                    dtpDtIni.Value = (DateTime)dvVideos[i]["data"];
                }
            }

            DataBase.ImagemBD img = new DataBase.ImagemBD();
            // iFoto holds the video count while createPicturesFlow runs and is reset to 0
            // afterwards.
            iFoto = dvVideos.Count;
            dvVideos = img.Selecionar(_paciente.ID_Paciente, 0);
            createPicturesFlow(dvVideos.Count);
            iFoto = 0;

            for (int i = 0; i < dvVideos.Count; i++)
            {
                PrepareControlImage(flwPictures.Controls["foto" + i] as ucPhoto, dvVideos[i]);
                if (i == 0)
                {
                    // Only row 0 of each view is compared. The start date is the earlier of the
                    // first video's date and the first image's date; with no videos, the first
                    // image's date replaces the picker's value only if it is earlier.
                    if ((DateTime)dvVideos[i]["data"] < dtpDtIni.Value)
                    {
                        dtpDtIni.Value = (DateTime)dvVideos[i]["data"];
                    }
                }
            }


            // The end of the range is always the current time.
            dtpDtFim.Value = DateTime.Now;

            // The change handlers are attached only after both pickers are filled, so these
            // assignments do not trigger them.
            dtpDtIni.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);
            dtpDtFim.ValueChanged += new EventHandler(dtpDtIni_Fim_ValueChanged);

            // The last control in the panel, whether photo or video, ends up selected.
            if ((flwPictures.Controls.Count > 0))
            {
                if (flwPictures.Controls[flwPictures.Controls.Count - 1] is ucPhoto)
                {
                    (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = true;
                }
                else if (flwPictures.Controls[flwPictures.Controls.Count - 1] is ucVideo)
                {
                    (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucVideo).isSelected = true;
                }
            }
        }

        
        /// <summary>
        /// Builds the video thumbnails in flwPictures, then leaves only the last control selected.
        /// Lookups are by name "video" + i, so controls with other names are skipped.
        /// </summary>
        protected virtual void createVideoFlow(int iTotalVideo)
        {
            createVideoFlow(flwPictures, iTotalVideo);
            for (int i = 0; i < flwPictures.Controls.Count; i++)
            {
                if (flwPictures.Controls["video" + i] is ucVideo)
                {
                    if (i == (flwPictures.Controls.Count - 1))
                    {
                        (flwPictures.Controls["video" + i] as ucVideo).isSelected = true;
                    }
                    else
                    {
                        (flwPictures.Controls["video" + i] as ucVideo).isSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Adds iTotalVideo ucVideo thumbnails to the panel passed as sender, or to a new panel
        /// that is not on the form when sender is not a FlowLayoutPanel.
        /// </summary>
        protected virtual void createVideoFlow(object sender, int iTotalVideo)
        {
            FlowLayoutPanel flwPictures = new FlowLayoutPanel();

            if (sender is FlowLayoutPanel)
            {
                flwPictures = sender as FlowLayoutPanel;
            }

            // Controls are added only when iFoto exceeds the last control index. An empty panel
            // gives -1, so any iFoto of 0 or more passes.
            if (iFoto > flwPictures.Controls.Count - 1)
            {
                for (int i = 0; i < iTotalVideo; i++)
                {
                    ucVideo ucb;
                    // A single video continues the numbering after the existing controls: with 4
                    // controls it becomes "video4", index 4. Several videos are numbered from 0,
                    // as "video0" to "videoN-1".
                    if (iTotalVideo == 1)
                    {
                        ucb = new ucVideo("video" + (i + flwPictures.Controls.Count), PictureBoxSizeMode.Zoom, i + flwPictures.Controls.Count);
                    }
                    else
                    {
                        ucb = new ucVideo("video" + i, PictureBoxSizeMode.Zoom, i);
                    }


                    // The title shows the control name and today's date, formatted with the
                    // localized pattern from key 177.
                    ucb.lblTitle.Text = ucb.Name + "\r\n" + System.DateTime.Now.ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));
                    ucb.btnPlay.Click += new EventHandler(btnPlayVideo_Click);
                    ucb.isSelectedChanged += new EventHandler(ucVideo1_isSelectedChanged);
                    ucb.MouseEnter += new EventHandler(ucPhoto1_MouseEnter);
                    ucb.MouseLeave += new EventHandler(ucPhoto1_MouseLeave);
                    flwPictures.Controls.Add(ucb);
                    ucb.isSelected = false;
                }
                // Scrolls the panel to the thumbnail named "video" + iFoto.
                flwPictures.ScrollControlIntoView(flwPictures.Controls["video" + this.iFoto]);
                // This selection pass runs over the form's flwPictures field, not the panel passed
                // in, and selects only its last control.
                for (int i = 0; i < this.flwPictures.Controls.Count; i++)
                {
                    if (this.flwPictures.Controls["video" + i] is ucVideo)
                    {
                        if (i == (this.flwPictures.Controls.Count - 1))
                        {
                            (this.flwPictures.Controls["video" + i] as ucVideo).isSelected = true;
                        }
                        else
                        {
                            (this.flwPictures.Controls["video" + i] as ucVideo).isSelected = false;
                        }
                    }
                }
            }
        }

        #endregion

    }
}
