/*
 * Implements a thumbnail tile for a photo list, or the inner tile of a ucVideoWPF. It tracks a
 * single selection, shown by a yellow border, and a separate multi-selection, shown by a green
 * border and a check box; hovering shows blue. Selecting one tile walks the hosting ListBox and
 * clears every other tile's selection. Mouse and touch overrides share the isTouch and startDrag
 * flags so that mouse events promoted from touch don't start drags. A left click on the selected
 * tile starts a file drag of a temporary text file holding the image and patient identifiers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.IO;
using System.Windows.Threading;
using NorbeNex;
using DataBase;
using Cadastro;
using System.Resources;
using System.Reflection;

namespace EvviZa
{
    /// <summary>
    /// Interaction logic for ucPhotoWPF.xaml
    /// </summary>
    public partial class ucPhotoWPF : UserControl
    {
        #region ucPhotoWPF methods

        /// <summary>
        /// Timestamp of the previous touch-down, stored as raw Timestamp units in the Ticks field;
        /// OnPreviewTouchDown compares against it to detect double taps.
        /// </summary>
        TimeSpan lastTouch = new TimeSpan(0L);
        /// <summary>
        /// When false, a touch has entered and OnMouseLeftButtonDown ignores the promoted mouse
        /// press; OnMouseUp, OnTouchDown on a selected tile, or deselection set it back to true.
        /// </summary>
        private bool startDrag;
        private bool isTouch;
        private bool _isSelected;
        private Color _clrBorder = Colors.Transparent;

        /// <summary>
        /// Setting this pushes the colour onto Border1 by round-tripping through its string form,
        /// for example "#FFFFFF00" for yellow, which BrushConverter parses into a SolidColorBrush.
        /// </summary>
        public Color clrBorder
        {
            get
            {
                return this._clrBorder;
            }
            set
            {
                this._clrBorder = value;
                this.Border1.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom(value.ToString());
            }
        }

        private clsGeneral.Teeth _Teeth;
        public clsGeneral.Teeth Teeth
        {
            get { return this._Teeth; }
            set { this._Teeth = value; }
        }

        /// <summary>
        /// The single-selection state, shown by a yellow border and an enabled play button.
        /// </summary>
        public bool isSelected
        {
            get { return _isSelected; }
            set
            {
                // The work also runs when btnPlay's enabled state is out of step with the flag, so
                // a repeated assignment can resynchronise the button.
                if ((_isSelected != value) || (this.btnPlay.IsEnabled != value))
                {
                    try
                    {
                        if (value)
                        {
                            // Siblings are cleared before this tile is marked, so at most one tile
                            // in the ListBox stays selected.
                            LimpaSelecao();
                            this.btnPlay.IsEnabled = true;
                        }
                        else
                        {
                            this.btnPlay.IsEnabled = false;
                        }

                        _isSelected = value;
                        // This assignment can re-enter chkMultiSelect_CheckedChange, which reads
                        // _isSelected; that field is already updated at this point.
                        chkMultiSelect.IsChecked = value;

                        if (_isSelected == true)
                        {
                            clrBorder = Colors.Yellow;
                        }
                        else
                        {
                            clrBorder = System.Windows.Media.Colors.Transparent;
                        }
                    }
                    catch
                    {
                    }
                }

                // Any deselection, even a repeated one, resets the touch flags to their mouse
                // defaults.
                if (value == false)
                {
                    isTouch = false;
                    startDrag = true;
                }

                // Raised on every assignment, including ones that change nothing.
                if (isSelectedChanged != null)
                    isSelectedChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// True while a mouse or touch pointer is over the tile; it is set in the Enter overrides
        /// and cleared in the Leave overrides.
        /// </summary>
        public bool isAbove;

        public int Seq_Controle_ID;

        public int Sequencia_ID;

        public int Localizacao_ID;

        public int Imagem_Seq_ID;

        public ImagemBD imagemBD;

        public int Layout_Item_ID;

        private bool _isMultiSelected;
        /// <summary>
        /// Unlike isSelected, this setter neither clears siblings nor raises an event, and it
        /// applies even if the tile is also selected.
        /// </summary>
        public bool isMultiSelected
        {
            get { return _isMultiSelected; }
            set
            {
                _isMultiSelected = value;
                chkMultiSelect.IsChecked = value;

                if (value == true)
                {
                    clrBorder = System.Windows.Media.Colors.Green;
                }
                else
                {
                    clrBorder = System.Windows.Media.Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Works only when lblTitle's content is an AccessText; otherwise the as-cast yields null
        /// and the access throws NullReferenceException.
        /// </summary>
        public string Titulo
        {
            get
            {
                return (lblTitle.Content as AccessText).Text;
            }
            set { (lblTitle.Content as AccessText).Text = value; }
        }

        /// <summary>
        /// Likewise requires Grid1.Background to be an ImageBrush.
        /// </summary>
        public ImageSource ImgControl
        {
            get { return (Grid1.Background as ImageBrush).ImageSource; }
            set { (Grid1.Background as ImageBrush).ImageSource = value; }
        }

        public ucPhotoWPF()
        {
            this.InitializeComponent();
            startDrag = true;
            isTouch = false;
        }

        /// <summary>
        /// Rewinds the stream first, so a stream that has just been written can be passed in
        /// directly; only the first frame is returned.
        /// </summary>
        public static System.Windows.Media.ImageSource PngStreamToImageSource(Stream pngStream)
        {
            pngStream.Position = 0;
            PngBitmapDecoder p = new PngBitmapDecoder(pngStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);

            return p.Frames[0];
        }

        public static System.Windows.Media.ImageSource JpegStreamToImageSource(Stream jpgStream)
        {
            jpgStream.Position = 0;
            // OnLoad reads all pixels during construction, so the caller may dispose the stream
            // once this returns.
            JpegBitmapDecoder p = new JpegBitmapDecoder(jpgStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);

            return p.Frames[0];
        }

        public ucPhotoWPF(string strName, object myTag)
        {
            this.InitializeComponent();
            this.Name = strName;
            this.Tag = myTag;
            startDrag = true;
            isTouch = false;
        }

        public event EventHandler isSelectedChanged;
        public event EventHandler OnTouchDoubleTap;

        /// <summary>
        /// Order matters: isSelected sets the border to yellow, and the blue set afterwards
        /// overrides it as the hover colour; the Leave handlers later restore yellow.
        /// </summary>
        public void SelectMyPicture(EventArgs e)
        {
            LogMessageToFile("SelectMyPicture ucPhoto...");
            LimpaSelecao();

            if (this.isSelected == false)
            {
                this.isSelected = true;
            }

            clrBorder = System.Windows.Media.Colors.Blue;
        }

        /// <summary>
        /// Finds the ListBox either as the direct parent or, for a tile nested inside a ucVideoWPF,
        /// through Grid, then Control, then ListBox. Nothing happens when the list holds one item
        /// or fewer.
        /// </summary>
        public void LimpaSelecao()
        {
            if (((this.Parent is ListBox) && ((this.Parent as ListBox).Items.Count > 1)) ||
                ((this.Parent is Grid) && (((((this.Parent as Grid).Parent as Control).Parent as ListBox).Items.Count > 1))))
            {
                ListBox lbx;
                if (this.Parent is ListBox)
                {
                    lbx = this.Parent as ListBox;
                }
                else
                {
                    lbx = ((((this.Parent as Grid).Parent as Control).Parent as ListBox));
                }

                foreach (var item in lbx.Items)
                {
                    if ((item is ucPhotoWPF) && (item != this))
                    {
                        (item as ucPhotoWPF).isMultiSelected = false;
                        (item as ucPhotoWPF).clrBorder = System.Windows.Media.Colors.Transparent;
                        if ((item as ucPhotoWPF).isSelected)
                        {
                            (item as ucPhotoWPF).isSelected = false;
                        }
                    }
                    else if ((item is ucVideoWPF) && (item != this))
                    {
                        (item as ucVideoWPF).ucPhotoWPF1.isMultiSelected = false;
                        (item as ucVideoWPF).ucPhotoWPF1.clrBorder = System.Windows.Media.Colors.Transparent;
                        if ((item as ucVideoWPF).ucPhotoWPF1.isSelected)
                        {
                            (item as ucVideoWPF).ucPhotoWPF1.isSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles multi-selection only on tiles that aren't the single selection; the selected
        /// tile ignores Ctrl-clicks.
        /// </summary>
        private void MultiSelectMyPicture(EventArgs e)
        {
            LogMessageToFile("MultiSelectMyPicture ucPhoto...");
            if (this.isSelected == false)
            {
                if (isMultiSelected == false)
                {
                    isMultiSelected = true;
                    clrBorder = System.Windows.Media.Colors.Green;
                }
                else
                {
                    isMultiSelected = false;
                    clrBorder = System.Windows.Media.Colors.Transparent;
                }
            }
        }

        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            // Both timestamps are fed straight into TimeSpan as ticks, so the test compares raw
            // Timestamp values: taps at 1000 and 1150 differ by 150, which is at most 200, so
            // OnTouchDoubleTap fires.
            if (((new TimeSpan((long)e.Timestamp) - this.lastTouch).Ticks <= (200)) && this.OnTouchDoubleTap != null)
                this.OnTouchDoubleTap((object)this, new EventArgs());
            this.lastTouch = new TimeSpan((long)e.Timestamp);
            base.OnPreviewTouchDown(e);
        }


        /// <summary>
        /// Marks the tile as touch-driven and blocks drags until the next mouse-up or touch-down,
        /// so the mouse press that WPF promotes from the touch doesn't start a drag.
        /// </summary>
        protected override void OnTouchEnter(TouchEventArgs e)
        {
            LogMessageToFile("OnTouchEnter... ");

            clrBorder = System.Windows.Media.Colors.Blue;

            isAbove = true;

            lblTitle.Visibility = Visibility.Visible;

            base.OnTouchEnter(e);

            e.Handled = true;

            startDrag = false;
            isTouch = true;
        }

        protected override void OnTouchUp(TouchEventArgs e)
        {
            LogMessageToFile("OnTouchUp... ");

            base.OnTouchUp(e);
        }

        protected override void OnTouchMove(TouchEventArgs e)
        {
            LogMessageToFile("OnTouchMove... ");

            base.OnTouchMove(e);
        }

        /// <summary>
        /// Restores the border by priority: yellow if selected, else green if multi-selected, else
        /// transparent.
        /// </summary>
        protected override void OnTouchLeave(TouchEventArgs e)
        {
            LogMessageToFile("OnTouchLeave...");
            if (!isSelected)
            {
                if (this._isMultiSelected == true)
                {
                    clrBorder = System.Windows.Media.Colors.Green;
                }
                else
                {
                    clrBorder = System.Windows.Media.Colors.Transparent;
                }
            }
            else
            {
                clrBorder = Colors.Yellow;
            }

            lblTitle.Visibility = Visibility.Hidden;
            
            isAbove = false;
            base.OnTouchLeave(e);
            e.Handled = true;
        }

        /// <summary>
        /// The base handler runs only when the tile is selected or Ctrl is held; if both hold, it
        /// runs twice.
        /// </summary>
        protected override void OnTouchDown(TouchEventArgs e)
        {
            LogMessageToFile("ucPhotoWPF_TouchDown...");
            // A touch on the already selected tile re-arms dragging, so the promoted mouse press
            // can start a drag.
            if (isSelected)
            {
                this.startDrag = true;
                e.Handled = true;
                base.OnTouchDown(e);
            }

            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                MultiSelectMyPicture(e);
                e.Handled = true;
                base.OnTouchDown(e);
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            LogMessageToFile("OnMouseEnter... ");

            base.OnMouseEnter(e);

            clrBorder = System.Windows.Media.Colors.Blue;
            isAbove = true;

            lblTitle.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses the same border priority as OnTouchLeave.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            LogMessageToFile("OnMouseLeave... ");
            base.OnMouseLeave(e);

            if (!isSelected)
            {
                if (this._isMultiSelected == true)
                {
                    clrBorder = System.Windows.Media.Colors.Green;
                }
                else
                {
                    clrBorder = System.Windows.Media.Colors.Transparent;
                }
            }
            else
            {
                clrBorder = Colors.Yellow;
            }

            lblTitle.Visibility = Visibility.Hidden;
            isAbove = false;
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            lblTitle.Visibility = Visibility.Hidden;
            base.OnMouseDoubleClick(e);
        }

        #endregion

        /// <summary>
        /// When the tile is selected, the box is forced back to checked, because the selected tile
        /// always shows as checked and unchecking it must not drop it into multi-selection.
        /// </summary>
        private void chkMultiSelect_CheckedChange(object sender, RoutedEventArgs e)
        {
            if (!isSelected)
            {
                isMultiSelected = chkMultiSelect.IsChecked.Value;

                if (isMultiSelected == true)
                {
                    clrBorder = System.Windows.Media.Colors.Green;
                }
                else
                {
                    clrBorder = System.Windows.Media.Colors.Transparent;
                }
            }
            else
            {
                // The condition is true when the box has just been unchecked.
                if (!chkMultiSelect.IsChecked.Value == true)
                {
                    chkMultiSelect.IsChecked = true;
                }
            }

            lblTitle.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// If the play icon can't be loaded from resources, the error is swallowed and the image
        /// stays empty. The play button and title show permanently only when the tile sits in a
        /// Grid inside a ucVideoWPF.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager("EvviZa.Properties.Resources", Assembly.GetExecutingAssembly());
                ImgBtnPlay.Source = General.ImageToImageSource((System.Drawing.Image)EvviZa.Properties.Resources.play);
            }
            catch { }

            if ((this.Parent is Grid) && ((this.Parent as Grid).Parent is ucVideoWPF))
            {
                btnPlay.Visibility = Visibility.Visible;
                lblTitle.Visibility = Visibility.Visible;
            }
            else
            {
                btnPlay.Visibility = Visibility.Hidden;
                lblTitle.Visibility = Visibility.Hidden;
            }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            LogMessageToFile("OnPreviewMouseDown...");
            // Ctrl plus left button toggles multi-selection here in the preview phase and marks
            // the event handled.
            if ((e.LeftButton == MouseButtonState.Pressed) && (Keyboard.Modifiers == ModifierKeys.Control))
            {
                MultiSelectMyPicture(e);
                e.Handled = true;
            }

            // Right presses on tiles that aren't selected are marked handled, so only the selected
            // tile passes them on.
            if ((e.RightButton == MouseButtonState.Pressed) && (!isSelected))
            {
                e.Handled = true;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            LogMessageToFile("OnMouseLeftButtonDown...");
            // Mouse presses promoted from a touch that hasn't been re-armed are passed to the base
            // handler without selecting or dragging.
            if (isTouch == true && startDrag == false)
            {
                LogMessageToFile(DateTime.Now.ToString() + " - OnMouseLeftButtonDown Ignorado");
                base.OnMouseLeftButtonDown(e);
                return;
            }

            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                SelectMyPicture(e);

                // A drag needs a database image, the selection just made, and an armed startDrag.
                if ((imagemBD != null) && (isSelected == true) && (startDrag == true))
                {
                    // The play button carries the image ID, patient name and patient ID, for
                    // example { 42, name, 7 }, set on every click including double clicks.
                    btnPlay.Tag = new List<object> { imagemBD.ID_Imagem, clsGeneral.strNome_Paciente, clsGeneral.id_paciente };

                    // Only the first click of a sequence starts a drag, so a double click doesn't
                    // begin a second drag operation.
                    if (e.ClickCount == 1)
                    {
                        System.Drawing.Image imgTemp = General.ConvertToBitmap2(ImgControl as BitmapSource);
                        imgTemp.Tag = new List<object> { imagemBD.ID_Imagem,
                                                           clsGeneral.strNome_Paciente,
                                                           clsGeneral.id_paciente};

                        string path = Path.Combine(Path.GetTempPath(), string.Format("{0}.txt", "DMDrag"));
                        // The drop target receives the identifiers as a comma-terminated line, for
                        // example "42,name,7,".
                        File.WriteAllText(path, imagemBD.ID_Imagem + "," + clsGeneral.strNome_Paciente + "," + clsGeneral.id_paciente + ",");

                        string[] filename = new string[1];
                        filename[0] = path;

                        // Funciona Drag And Drop == Create the data object and start drag operation
                        DataObject dataObject = new DataObject(DataFormats.FileDrop, filename);
                        dataObject.SetData(DataFormats.Text, filename[0]);
                        // DoDragDrop blocks until the drop finishes or is cancelled, so the
                        // temporary file exists for the whole drag and is deleted only after the
                        // drop.
                        System.Windows.DragDrop.DoDragDrop((DependencyObject)this,
                            dataObject, DragDropEffects.Copy);

                        File.Delete(path);
                    }

                }

                // The press is marked handled whether or not a drag took place.
                e.Handled = true;
                base.OnMouseLeftButtonDown(e);
            }
            else
            {
                base.OnMouseLeftButtonDown(e);
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            LogMessageToFile(DateTime.Now.ToString() + " - OnMouseUp");

            // Re-arms dragging after a touch sequence, so the next promoted press can select and
            // drag.
            if (isTouch == true)
            {
                startDrag = true;
            }

            base.OnMouseUp(e);
        }

        private void LogMessageToFile(string msg)
        {
        }
    }
}
