/*
 * Shows a parameter dialog for one image-processing command and previews its result live on the
 * main form's active viewer. The constructor saves the viewer's size and serializes its
 * annotations, then keeps a working copy and an untouched copy of the viewer's image. Control
 * changes flow through UpdateCommand, which copies control values into the command, and then
 * Applycmd, which runs the command on the working copy and shows the result. Both do nothing while
 * bMonting is true, so callers must build the controls and then call SetSizeForm before any
 * preview happens. Cancel and unchecking auto-apply put back a clone of the saved original, and
 * closing restores the viewer's size and position.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DMComponents;
using System.Drawing;
using Vintasoft.Imaging;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.ImageProcessing.Filters;
using Vintasoft.Imaging.ImageProcessing.Effects;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.ImageProcessing.Fft.Filtering;
using Vintasoft.Imaging.ImageProcessing.Transforms;
using Vintasoft.Imaging.ImageProcessing.Fft.Filters;
using Vintasoft.Imaging.UI;

namespace ImageProcess
{
    public class frmOptions : Form
    {
        #region Fields

        /// <summary>
        /// Owner form whose ActiveViewer is read, resized and repainted by this dialog.
        /// </summary>
        frmImageProcess _mainForm;

        /// <summary>
        /// Working copy the command runs on; it is replaced by a fresh clone of originalImage after
        /// every preview, so results never accumulate.
        /// </summary>
        VintasoftImage applyImage;
        /// <summary>
        /// Snapshot of the viewer image taken when the dialog opens; the restore paths assign
        /// clones of it and never the snapshot itself.
        /// </summary>
        VintasoftImage originalImage;

        ProcessingCommandBase command;
        private bool _autoApply;
        /// <summary>
        /// Stays true until SetSizeForm runs, which blocks UpdateCommand and Applycmd while
        /// controls are still being added and hooked.
        /// </summary>
        bool bMonting = true;
        Size sizeOriginal = new Size();
        /// <summary>
        /// Percentage used to scale the viewer; at 100 the size is unchanged and only the centering
        /// takes effect.
        /// </summary>
        double scaleTmp = 100;
        /// <summary>
        /// Viewer annotations serialized at construction, so they can be re-added after each image
        /// swap.
        /// </summary>
        MemoryStream mStrAnnotationDC;
        #endregion


        #region Constructor

        public frmOptions()
        {
            InitializeComponent();
        }
        /// <summary>
        /// When cmd is not a ProcessingCommandBase, command stays null and no command branch will
        /// ever run.
        /// </summary>
        public frmOptions(frmImageProcess mainForm, object cmd, bool autoApply)
        {
            // The annotations and the size are captured before anything changes, so FormClosed and
            // the ChildImage setter can restore them later.
            mStrAnnotationDC = mainForm.AnnotationToStream(mainForm.ActiveViewer.AnnotationDataCollection);
            sizeOriginal = mainForm.ActiveViewer.Size;
            _mainForm = mainForm;
            if (cmd is ProcessingCommandBase)
            {
                command = cmd as ProcessingCommandBase;
            }
            // ChildImage is read here before InitializeComponent, so the viewer must already hold
            // an image.
            applyImage = new VintasoftImage(ChildImage.SourceInfo);
            originalImage = ((VintasoftImage)(ChildImage.Clone()));

            InitializeComponent();
            // The checkbox handler is already wired, so this may run UpdateCommand and Applycmd,
            // but both return early because bMonting is still true.
            AutoApply = autoApply;
            if (!(autoApply))
            {
                chkAutoApply.Enabled = false;
            }
            _mainForm.ActiveViewer.Height = (int)(_mainForm.ActiveViewer.Height * scaleTmp / 100);
            _mainForm.ActiveViewer.Width = (int)(_mainForm.ActiveViewer.Width * scaleTmp / 100);
            // Centers the viewer in its parent, e.g. parent width 800 and viewer width 600 give
            // Left 100.
            _mainForm.ActiveViewer.Left = (_mainForm.ActiveViewer.Parent.Width - _mainForm.ActiveViewer.Width) / 2;
            _mainForm.ActiveViewer.Top = (_mainForm.ActiveViewer.Parent.Height - _mainForm.ActiveViewer.Height) / 2;

        }
        
        /// <summary>
        /// Copies no images and sets no command, so originalImage stays null and the Cancel and
        /// checkbox paths skip their restore.
        /// </summary>
        public frmOptions(frmImageProcess mainForm, bool autoApply = false)
        {
            mStrAnnotationDC = mainForm.AnnotationToStream(mainForm.ActiveViewer.AnnotationDataCollection);
            sizeOriginal = mainForm.ActiveViewer.Size;
            _mainForm = mainForm;
           
            InitializeComponent();
            AutoApply = autoApply;
            if (!(autoApply))
            {
                chkAutoApply.Enabled = false;
            }
            _mainForm.ActiveViewer.Height = (int)(_mainForm.ActiveViewer.Height * scaleTmp / 100);
            _mainForm.ActiveViewer.Width = (int)(_mainForm.ActiveViewer.Width * scaleTmp / 100);
            _mainForm.ActiveViewer.Left = (_mainForm.ActiveViewer.Parent.Width - _mainForm.ActiveViewer.Width) / 2;
            _mainForm.ActiveViewer.Top = (_mainForm.ActiveViewer.Parent.Height - _mainForm.ActiveViewer.Height) / 2;

        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Runs the current command on applyImage and shows the result, only when auto-apply is on
        /// and the controls are done loading.
        /// </summary>
        private void Applycmd()
        {

                        
                try
                {

                    if (_autoApply && !bMonting)
                    {
                        // Radius is capped at 50 per pass; a larger value is split into two
                        // chained passes, e.g. 70 runs as 50 and then 20, after a conversion to
                        // Bgra32.
                        if (command is ImageSharpeningCommand)
                        {
                            float value = (command as ImageSharpeningCommand).Radius;
                            (command as ImageSharpeningCommand).Radius = (value > 50) ? 50 : value;
                            CompositeCommand tmpCmd;
                            if (value > 50)
                            {
                                var cmd1 = new ImageSharpeningCommand();
                                cmd1.BlendingMode = (command as ImageSharpeningCommand).BlendingMode;
                                cmd1.Filter = (command as ImageSharpeningCommand).Filter;
                                cmd1.OverlayAlpha = 1f;
                                cmd1.Radius = value - 50;

                                tmpCmd = new CompositeCommand(new ChangePixelFormatCommand(PixelFormat.Bgra32), command, cmd1);
                            }
                            else
                            {
                                tmpCmd = new CompositeCommand(new ChangePixelFormatCommand(PixelFormat.Bgra32), command);
                            }
                            // The caller's Radius is put back afterwards, so UpdateCommand and
                            // GetCommand still see the full value.
                            tmpCmd.ExecuteInPlace(applyImage);
                            (command as ImageSharpeningCommand).Radius = value;
                        }
                        else if (command is BooleanEdgeDetection)
                        {
                            // These two commands return a new image instead of working in place,
                            // so applyImage is reassigned.
                            applyImage = (command as BooleanEdgeDetection).Process(applyImage);
                        }
                        else if (command is Unsharp)
                        {
                            applyImage = (command as Unsharp).Process(applyImage);
                        }
                        else
                        {
                            if (command is MeanCommand)
                            {
                                // The image is converted to BGR before the mean filter runs.
                                new ChangePixelFormatToBgrCommand().ExecuteInPlace(applyImage);
                            }
                            if (command is ChangeGammaCommand)
                            {
                                // Below a slider value of 20 a fixed 0.2 gamma pass runs first,
                                // then the command is set to (value+80)/100, e.g. 10 gives 0.2 and
                                // then 0.9, and that value is applied by the shared call below.
                                if ((Controls["trb_Red"] as ucTrackBar).Value < 20)
                                {
                                    (command as ChangeGammaCommand).Red = 0.2;
                                    (command as ChangeGammaCommand).Blue = 0.2;
                                    (command as ChangeGammaCommand).Green = 0.2;
                                    command.ExecuteInPlace(applyImage);
                                    (command as ChangeGammaCommand).Red = ((Controls["trb_Red"] as ucTrackBar).Value + 80) / 100.0;
                                    (command as ChangeGammaCommand).Blue = (command as ChangeGammaCommand).Red;
                                    (command as ChangeGammaCommand).Green = (command as ChangeGammaCommand).Red;
                                }
                            }
                            command.ExecuteInPlace(applyImage);

                        }
                        // The viewer gets a clone, and applyImage is reset from the original, so
                        // each preview starts from the unmodified image.
                        ChildImage = (VintasoftImage)applyImage.Clone();
                        applyImage = (VintasoftImage)originalImage.Clone();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from a command is caught here, and the viewer keeps whatever
                    // image it had before.
                    ex.Message.ToString();
                }

        }
        /// <summary>
        /// Copies the current control values into the command's properties, choosing the branch by
        /// the command's runtime type; the controls are found by name through ObjectValue.
        /// </summary>
        private void UpdateCommand()
        {
            if (!bMonting)
            {
                if (command is ImageSharpeningCommand)
                {
                    // The blending mode, filter and overlay alpha are fixed here; only the radius
                    // comes from the UI.
                    int value = (int)ObjectValue("trb_Radius");
                    ImageSharpeningCommand cmd = command as ImageSharpeningCommand;
                    cmd.BlendingMode = BlendingMode.Multiply;
                    cmd.Filter = FrequencyFilterType.Gaussian;
                    cmd.OverlayAlpha = 1;
                    cmd.Radius = value;
                }
                else if (command is EmbossCommand)
                {
                    EmbossCommand cmd = command as EmbossCommand;
                    cmd.LightDirection = (int)ObjectValue("trb_LightDirection");
                    cmd.Depth = (int)ObjectValue("trb_Depth");
                }
                else if (command is ChangeBrightnessContrastCommand)
                {
                    ChangeBrightnessContrastCommand cmd = command as ChangeBrightnessContrastCommand;
                    cmd.Brightness = (int)ObjectValue("trb_Brightness");
                    cmd.Contrast = (int)ObjectValue("trb_Contrast");
                }
                else if (command is ChangeGammaCommand)
                {
                    ChangeGammaCommand cmd = command as ChangeGammaCommand;
                    // The slider is in hundredths, e.g. 150 gives gamma 1.5, applied equally to
                    // all three channels.
                    cmd.Red = Convert.ToDouble(ObjectValue("trb_Red")) / 100;
                    cmd.Blue = cmd.Red;
                    cmd.Green = cmd.Blue;
                }
                else if (command is ResizeCommand)
                {
                    ResizeCommand cmd = command as ResizeCommand;
                    cmd.InterpolationMode = (System.Drawing.Drawing2D.InterpolationMode)ObjectValue("cmb_InterpolationMode");
                    cmd.Width = (int)ObjectValue("trb_Width");
                    cmd.Height = (int)ObjectValue("trb_Height");
                }
                else if (command is RotateCommand)
                {
                    RotateCommand cmd = command as RotateCommand;
                    cmd.Angle = Convert.ToDouble(ObjectValue("trb_Angle"));
                    cmd.BorderColor = Color.Black;

                }
                else if (command is MosaicCommand)
                {
                    MosaicCommand cmd = command as MosaicCommand;
                    cmd.TileSize = (int)ObjectValue("trb_TileSize");
                }
                else if (command is ChangeHueSaturationLuminanceCommand)
                {
                    ChangeHueSaturationLuminanceCommand cmd = command as ChangeHueSaturationLuminanceCommand;
                    cmd.Hue = (int)ObjectValue("trb_Hue");
                    cmd.Luminance = (int)ObjectValue("trb_Luminance");
                    cmd.Saturation = (int)ObjectValue("trb_Saturation");
                }
                else if (command is MeanCommand)
                {
                    MeanCommand cmd = command as MeanCommand;
                    int tmpWindowSize = (int)ObjectValue("trb_WindowSize");
                    // The window size is forced to be odd, e.g. 4 becomes 5 and 5 stays 5.
                    tmpWindowSize = (tmpWindowSize % 2 != 0) ? tmpWindowSize : (tmpWindowSize + 1);
                    cmd.WindowSize = tmpWindowSize;
                }
                else if (command is PosterizeCommand)
                {
                    PosterizeCommand cmd = command as PosterizeCommand;
                    cmd.ColorCount = (int)ObjectValue("trb_Colorcount");
                }
                else if (command is RemapColorsCommand)
                {
                    RemapColorsCommand cmd = command as RemapColorsCommand;
                    // Integer division by 10, e.g. a slider value of 25 gives 2.
                    cmd.Blue = (int)ObjectValue("trb_Blue") / 10;
                    cmd.Green = (int)ObjectValue("trb_Green") / 10;
                    cmd.Red = (int)ObjectValue("trb_Red") / 10;
                }
                else if (command is Unsharp)
                {
                    Unsharp cmd = command as Unsharp;
                    cmd.Intensity = (int)ObjectValue("trb_Intensity");
                    cmd.uMatrix = (InternalDefault.Matrix.eMatrix)ObjectValue("cmb_uMatrix");
                }
                else if (command is ConvolutionCommand)
                {
                    ConvolutionCommand cmd = command as ConvolutionCommand;
                    // Uses a fixed 3x3 kernel whose weights add up to 16; only the offset and the
                    // divisor come from the UI.
                    long[,] matrix = new long[3, 3] { { 1, 2, 1 }, { 2, 4, 2 }, { 1, 2, 1 } };
                    cmd.KernelMatrix = matrix;
                    cmd.Offset = Convert.ToInt64(ObjectValue("trb_OffSet"));
                    cmd.Divisor = Convert.ToInt64(ObjectValue("trb_Divisor"));
                }
                else if (command is BooleanEdgeDetection)
                {
                    BooleanEdgeDetection cmd = command as BooleanEdgeDetection;
                    cmd.Threshold = (int)ObjectValue("trb_Threshold");
                }
                
            }
        }

        private void FreeImage(VintasoftImage image)
        {
            if (image != null)
                image.Dispose();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Reads and writes the image of the owner's active viewer; every write re-adds the saved
        /// annotations and repaints.
        /// </summary>
        private VintasoftImage ChildImage
        {
            get
            {
                return _mainForm.ActiveViewer.Image;
            }
            set
            {
                _mainForm.ActiveViewer.Image = value;
                if (mStrAnnotationDC.Length > 0)
                {
                    // The stream is rewound because every assignment reads it again from the
                    // start.
                    mStrAnnotationDC.Position = 0;
                    // Annotations are added using the resolution of the image just assigned.
                    _mainForm.ActiveViewer.AnnotationDataCollection.AddFromStream(mStrAnnotationDC, _mainForm.ActiveViewer.Image.Resolution);
                }
                _mainForm.ActiveViewer.Invalidate();
            }
        }

        /// <summary>
        /// The setter writes the checkbox first; that fires chkAutoApply_CheckedChanged only when
        /// the value actually changes, and the handler sets the same value again, so there is no
        /// loop.
        /// </summary>
        public bool AutoApply
        {
            get { return _autoApply; }
            private set
            {
                chkAutoApply.Checked = value;
                _autoApply = value;
            }
        }

        #endregion


        #region Event Handling

        /// <summary>
        /// Pushes the final control values into the command before closing.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            UpdateCommand();
            DialogResult = DialogResult.OK;
            PropsSave();
            // For a rotation, the viewer goes back to the original image.
            if (command is RotateCommand)
            {
				ChildImage = (VintasoftImage)originalImage.Clone();
            }
            Close();
        }
        private void PropsSave()
        {
        }
        /// <summary>
        /// Setting DialogResult closes a modal dialog, and FormClosed then restores the viewer
        /// layout.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (originalImage != null)
            {
                ChildImage = (VintasoftImage)originalImage.Clone();
            }
            DialogResult = DialogResult.Cancel;
   
        }
        /// <summary>
        /// Parses the text as it would be after this key, e.g. "1.5" plus '2' gives 1.52; if
        /// parsing fails the box shows 0.
        /// </summary>
        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            float F;
            float.TryParse((sender as TextBox).Text + e.KeyChar, out F);
            MessageBox.Show(F.ToString());
        }
        /// <summary>
        /// Returns the value boxed as the control's own type: int for ucTrackBar, decimal for
        /// NumericUpDown, the selected item for ComboBox, bool for check and radio buttons; null
        /// for a missing or other control.
        /// </summary>
        public object ObjectValue(string Name)
        {
            object tmpCtr;
            tmpCtr = GetObject(Name);
            if (tmpCtr != null)
            {
                if (tmpCtr is ComboBox)
                {
                    return (tmpCtr as ComboBox).SelectedItem;
                }
                else if (tmpCtr is ucTrackBar)
                {
                    return (tmpCtr as ucTrackBar).Value;
                }
                else if (tmpCtr is NumericUpDown)
                {
                    return (tmpCtr as NumericUpDown).Value;
                }
                else if (tmpCtr is RadioButton)
                {
                    return (tmpCtr as RadioButton).Checked;
                }
                else if (tmpCtr is CheckBox)
                {
                    return (tmpCtr as CheckBox).Checked;
                }
            }
            return null;
        }
        /// <summary>
        /// Reads any public property by name through reflection, e.g. ("trb_Width", "Maximum").
        /// </summary>
        public object ObjectValue(string Name,string Property)
        {
            object tmpCtr;
            tmpCtr = GetObject(Name);
            if (tmpCtr != null)
            {
                return (tmpCtr.GetType().GetProperty(Property) as System.Reflection.PropertyInfo).GetValue(tmpCtr,null);
            }
            return null;
        }
        /// <summary>
        /// Value must already be the exact type the control expects (int, decimal or bool), because
        /// each branch unboxes it directly.
        /// </summary>
        private void SetObjectValue(string Name, object Value)
        {
            object tmpCtr;
            tmpCtr = GetObject(Name);
            if (tmpCtr != null)
            {
                if (tmpCtr is ComboBox)
                {
                    (tmpCtr as ComboBox).SelectedItem = Value;
                }
                else if (tmpCtr is ucTrackBar)
                {
                    (tmpCtr as ucTrackBar).Value = (int)Value;
                }
                else if (tmpCtr is NumericUpDown)
                {
                    (tmpCtr as NumericUpDown).Value = (decimal)Value;
                }
                else if (tmpCtr is RadioButton)
                {
                    (tmpCtr as RadioButton).Checked = (bool)Value;
                }
                else if (tmpCtr is CheckBox)
                {
                    (tmpCtr as CheckBox).Checked = (bool)Value;
                }
            }
        }
        /// <summary>
        /// Every add selects index 0 again, so the first item added stays selected.
        /// </summary>
        public void AddComboItem(string Name, object Item)
        {
            Control ctr = GetObject(Name);
            if (ctr != null)
            {
                if (ctr is ComboBox)
                {
                    (ctr as ComboBox).Items.Add(Item);
                    (ctr as ComboBox).SelectedIndex = 0;
                }
            }
        }
        public void ComboSetItem(string Name, object Item)
        {
            Control ctr = GetObject(Name);
            if (ctr != null)
            {
                if (ctr is ComboBox)
                {
                    (ctr as ComboBox).SelectedItem = Item;
                }
            }
        }


        /// <summary>
        /// Searches child controls at every depth and returns the first match, or null.
        /// </summary>
        public Control GetObject(string Name)
        {
            Control[] Ctrs = Controls.Find(Name, true);
            if (Ctrs.Length > 0)
            {
                return Ctrs[0];
            }
            return null;
        }
     
        /// <summary>
        /// Grows the form to fit every direct child plus room for the buttons, e.g. a control
        /// bottom of 230 with a 23-pixel OK button needs 263; the form never shrinks.
        /// </summary>
        public void SetSizeForm()
        {
            int width = 0, height = 0;
            foreach (Control ctr in Controls)
            {
                width = Math.Max(width, ctr.Left + ctr.Width);
                height = Math.Max(height, ctr.Top + ctr.Height + btnOk.Height + 10);
            }
            if (height > ClientSize.Height)
            {
                this.Height = this.Height + (height - ClientSize.Height);
            }
            if (width > ClientSize.Width)
            {
                this.Width = this.Width + (width - ClientSize.Width + 10);
            }
            // Controls are complete at this point, so previews are enabled, and a first preview is
            // shown when auto-apply is on.
            bMonting = false;
            if (_autoApply && !bMonting)
            {
                UpdateCommand();
                Applycmd();
            }

        }
      

        /// <summary>
        /// Routes the change events of each control added to the form to the preview handler. It is
        /// subscribed after InitializeComponent adds its own controls, so chkAutoApply is not
        /// routed here.
        /// </summary>
        private void frmOptions_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is ucTrackBar)
            {
                (e.Control as ucTrackBar).trbValue.ValueChanged += new EventHandler(trbValue_ValueChanged);
            }
            else if (e.Control is NumericUpDown)
            {
                (e.Control as NumericUpDown).ValueChanged += new EventHandler(trbValue_ValueChanged);
            }
            else if (e.Control is RadioButton)
            {
                (e.Control as RadioButton).CheckedChanged += new EventHandler(trbValue_ValueChanged);
            }
            else if (e.Control is CheckBox)
            {
                (e.Control as CheckBox).CheckedChanged += new EventHandler(trbValue_ValueChanged);
            }
            else if (e.Control is ComboBox)
            {
                (e.Control as ComboBox).SelectedIndexChanged += new EventHandler(trbValue_ValueChanged);
            }
        }

        /// <summary>
        /// Every hooked control change rebuilds the command and previews it when auto-apply is on.
        /// </summary>
        void trbValue_ValueChanged(object sender, EventArgs e)
        {
            if (AutoApply)
            {
                UpdateCommand();
                Applycmd();
            }
        }
        public ProcessingCommandBase GetCommand()
        {
            return command;
        }


        /// <summary>
        /// Turning auto-apply off restores the original image; turning it on previews the current
        /// settings at once.
        /// </summary>
        private void chkAutoApply_CheckedChanged(object sender, EventArgs e)
        {
            AutoApply = chkAutoApply.Checked;
            if (!chkAutoApply.Checked)
            {
                if (originalImage != null)
                {
                    ChildImage = (VintasoftImage)originalImage.Clone();
                }
            }
            else
            {
                UpdateCommand();
                Applycmd();
            }
        }
        /// <summary>
        /// Puts the viewer back to its saved size at the top-left corner, undoing the centering
        /// done in the constructors.
        /// </summary>
        private void frmOptions_FormClosed(object sender, FormClosedEventArgs e)
        {
          
            _mainForm.ActiveViewer.Size = sizeOriginal;
            _mainForm.ActiveViewer.Left = 0;
            _mainForm.ActiveViewer.Top = 0;
            _mainForm.ActiveViewer.Invalidate();
        }

        /// <summary>
        /// PropsLoad ends by setting AutoApply to true, whatever the constructor received; the
        /// checkbox's Enabled state is left as it was.
        /// </summary>
        private void frmOptions_Load(object sender, EventArgs e)
        {
            PropsLoad();
            // For a resize, width and height are linked so the original aspect ratio is kept.
            if (command is ResizeCommand)
            {
                (Controls["trb_Width"] as ucTrackBar).trbValue.ValueChanged += new EventHandler(frmOptions_trb_WidthValueChanged);
                (Controls["trb_Height"] as ucTrackBar).trbValue.ValueChanged += new EventHandler(frmOptions_trb_HeightValueChanged);
            }
        }

        /// <summary>
        /// The other handler is detached while writing, so the two sliders do not keep updating
        /// each other; e.g. an 800x600 original with width 400 gives height 300, clamped to between
        /// 1 and the slider maximum.
        /// </summary>
        void frmOptions_trb_WidthValueChanged(object sender, EventArgs e)
        {
            (Controls["trb_Height"] as ucTrackBar).trbValue.ValueChanged -= new EventHandler(frmOptions_trb_HeightValueChanged);
            (Controls["trb_Height"] as ucTrackBar).Value = (int)Math.Min(Math.Max(1,(decimal)(Controls["trb_Width"] as ucTrackBar).trbValue.Value * originalImage.Height / originalImage.Width), (Controls["trb_Height"] as ucTrackBar).Maximum);             
            (Controls["trb_Height"] as ucTrackBar).trbValue.ValueChanged += new EventHandler(frmOptions_trb_HeightValueChanged);
        }
        /// <summary>
        /// Mirror of the width handler: width = height * original width / original height, with the
        /// same detaching and clamping.
        /// </summary>
        void frmOptions_trb_HeightValueChanged(object sender, EventArgs e)
        {
            (Controls["trb_Width"] as ucTrackBar).trbValue.ValueChanged -= new EventHandler(frmOptions_trb_WidthValueChanged);
            (Controls["trb_Width"] as ucTrackBar).Value = (int)Math.Min(Math.Max(1, (decimal)(Controls["trb_Height"] as ucTrackBar).trbValue.Value * originalImage.Width / originalImage.Height), (Controls["trb_Width"] as ucTrackBar).Maximum);
            (Controls["trb_Width"] as ucTrackBar).trbValue.ValueChanged += new EventHandler(frmOptions_trb_WidthValueChanged);            
        }

        #endregion

        #region PropsConfig
        private void PropsLoad()
        {
            try
            {

         }
            finally
            {
                AutoApply = true;
            }
        }
        /// <summary>
        /// Splits on ';' and spaces, then returns the text after the first token that starts with
        /// propName, ignoring case, e.g. ("depth", "Radius=5;Depth=3") gives "3"; null when nothing
        /// matches.
        /// </summary>
        public string GetPropsValue(string propName, string propValues)
        {
            string value = null;
            string[] tmp = propValues.Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string prop in tmp)
            {
                if (prop.ToLower().StartsWith(propName.ToLower()))
                {
                    // One extra character is skipped for the separator after the name. Matching is
                    // by prefix, so a shorter name also matches a longer key.
                    value = prop.Substring(propName.Length + 1);
                    break;
                }
            }

            return value;
        }
        /// <summary>
        /// Returns false for anything other than a CompositeCommand; otherwise it stops at the
        /// first inner command whose type name equals that of the argument's runtime type.
        /// </summary>
        private bool GetCommandBaseIndex(ProcessingCommandBase compositeCommand, string command)
        {
            bool getCmd =false;
            if (compositeCommand is CompositeCommand)
            {
                foreach (ProcessingCommandBase prop in (compositeCommand as CompositeCommand).GetCommands())
                {
                    if (prop.GetType().Name == command.GetType().Name)
                    {
                        getCmd = true;
                        break;
                    }
                }       
            }
            return getCmd;   
        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private Button btnOk;
        private Button btnCancel;
        private CheckBox chkAutoApply;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Accept and Cancel buttons map Enter and Escape to OK and Cancel; ControlAdded is
        /// subscribed after the three designer controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptions));
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.chkAutoApply = new CheckBox();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // chkAutoApply
            // 
            resources.ApplyResources(this.chkAutoApply, "chkAutoApply");
            this.chkAutoApply.Name = "chkAutoApply";
            this.chkAutoApply.UseVisualStyleBackColor = true;
            this.chkAutoApply.CheckedChanged += new EventHandler(this.chkAutoApply_CheckedChanged);
            // 
            // frmOptions
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkAutoApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new FormClosedEventHandler(this.frmOptions_FormClosed);
            this.Load += new EventHandler(this.frmOptions_Load);
            this.ControlAdded += new ControlEventHandler(this.frmOptions_ControlAdded);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

}
