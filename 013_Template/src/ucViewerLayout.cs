/*
 * Hosts an annotation viewer whose background is a plain black image, a black image with a
 * burned-in grid, or a black or white image at index 1, and whose layout cells are DMAnnImageData
 * annotations placed by CreateLayout, CreateNewPosition or Draw. Cells get pictures from a file
 * drop, a dragged bitmap or the ImagemBD database, and database pictures first have their stored
 * annotations burned in by GetAnotacoes_Imagem. Rotation, mirroring, borders and effects on a
 * cell's picture are recorded as text such as "B=2;CMD=90R/;EFFECT=1INVERT/;" in the picture's
 * Tag, and ApplyParamImg replays that text through the same methods. Each cell's size is kept in
 * ModifiedBy as "W=...;H=..." and read back whenever a picture is cleared or replaced. EditMode
 * and Draw switch to building mode with red fills and the edit menu, while view mode uses
 * transparent fills and the per-cell image menu; changing Grid or BlackBackground snapshots the
 * cells, swaps the background and rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vintasoft.Imaging;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.UI.VisualTools.UserInteraction;
using Vintasoft.Imaging.Codecs.Encoders;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.Annotation.Utils;
using Vintasoft.Imaging.UIActions;
using Vintasoft.Imaging.Annotation.UI.VisualTools;
using Vintasoft.Imaging.Codecs;
using Vintasoft.Imaging.ColorManagement;
using Vintasoft.Imaging.Drawing;
using System.Drawing;
using DataBase;
using System.Runtime.InteropServices;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.Annotation.Formatters;
using FreeImageAPI;
using System.IO;
using MedicalPortable;

namespace Template
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ucViewerLayout : UserControl
    {
        /// <summary>
        /// Innermost, non-composite data of the focused view; FocusedAnnotationData_PropertyChanged
        /// is hooked on it, and compositeData_PropertyChanged moves that hook to a sticky note's
        /// first child when the note collapses or expands.
        /// </summary>
        AnnotationData _focusedAnnotationData;

        /// <summary>
        /// Midpoint of the selected annotations' locations, taken by GetCopyPosition at cut or copy
        /// time; tsmPasteAnnotation_Click subtracts it from curMousePos to get the paste offset.
        /// </summary>
        System.Drawing.PointF copyMousePos = new Point();
        /// <summary>
        /// Last mouse position in image pixels rescaled to 96 per inch, kept current by
        /// _Viewer_MouseMove so a paste lands relative to where the pointer was last seen over the
        /// image.
        /// </summary>
        System.Drawing.PointF curMousePos = new Point();

        /// <summary>
        /// When true, finishing the interactive build of an annotation whose ModifiedBy was empty
        /// immediately starts building another zero-size cell; CreateNewPosition sets it after
        /// adding a cell with a nonzero size, and nothing in this class sets it back to false.
        /// </summary>
        public bool bAutoNew = false;

        /// <summary>
        /// Passing the viewer's handle suspends its repainting and passing IntPtr.Zero releases it;
        /// CreateLayout brackets its cell-adding loop with these two calls so the cells appear
        /// together.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool LockWindowUpdate(IntPtr hWndLock);

        public AnnotationViewer Viewer
        {
            get
            {
                return _Viewer;
            }

        }

        private string _nome_paciente;

        public string Nome_Paciente
        {
            get { return _nome_paciente; }
            set { _nome_paciente = value; }
        }

        /// <summary>
        /// Set to true at start-up and when a cell receives a picture by database id, and to false
        /// after a build finishes, after cut, paste or delete, and after a plain file is dropped
        /// onto a cell.
        /// </summary>
        private bool _cansave;

        public bool CanSave
        {
            get { return _cansave; }
            set { _cansave = value; }
        }

        private bool _grid = false;

        public bool Grid
        {
            get { return _grid; }
            set
            {
                // The field is updated before the background work, so the getter already reports
                // the new value while the cells are being rebuilt.
                _grid = value;
                if (Viewer.AnnotationDataCollection != null)
                {
                    AnnotationVintasoftXmpFormatter form = new AnnotationVintasoftXmpFormatter();

                    AnnotationDataCollection annDataCollection = Viewer.AnnotationDataController[Viewer.FocusedIndex];
                    // A snapshot is taken only when the focused image has annotations; otherwise
                    // lstAnnImage keeps whatever an earlier call stored in it.
                    if (annDataCollection.Count > 0)
                    {
                        SaveMemoryAnnotation();
                    }
                }

                // True burns a fresh grid onto a black background through CreateGrid; false just
                // shows the plain black background resource, so grid lines burned earlier go away
                // with the old image.
                if (value)
                {
                    CreateGrid();
                }
                else
                {
                    this._Viewer.Image = new VintasoftImage(Template.Properties.Resource.BlackBackground, false);
                }


                // The snapshot's cells are rebuilt on the new background; since lstAnnImage is
                // replaced only when a snapshot is taken, this rebuilds the most recent snapshot,
                // which may come from an earlier call.
                if (lstAnnImage.Count > 0)
                {
                    RestoreMemoryAnnotation(this.Viewer);
                }

            }
        }

        /// <summary>
        /// Chooses between the black and white background resources for the image at index 1 of the
        /// viewer.
        /// </summary>
        private bool _blackBackground = true;
        public bool BlackBackground
        {
            get { return _blackBackground; }
            set
            {
                // Setting the same value returns at once, so no snapshot, swap or rebuild happens.
                if (this._blackBackground == value)
                {
                    return;
                }
                _blackBackground = value;

                if (Viewer.AnnotationDataCollection != null)
                {
                    AnnotationVintasoftXmpFormatter form = new AnnotationVintasoftXmpFormatter();

                    AnnotationDataCollection annDataCollection = Viewer.AnnotationDataController[Viewer.FocusedIndex];
                    if (annDataCollection.Count > 0)
                    {
                        SaveMemoryAnnotation();
                    }
                }

                if (value)
                {
                    // Only the image at index 1 is swapped, so the viewer must already hold at
                    // least two images when this setter changes the value.
                    this.Viewer.Images[1].SetImage(new VintasoftImage(Template.Properties.Resource.BlackBackground, false));
                }
                else
                {
                    this.Viewer.Images[1].SetImage(new VintasoftImage(Template.Properties.Resource.WhiteBackground, false));
                }

                if (lstAnnImage.Count > 0)
                {
                    RestoreMemoryAnnotation(this.Viewer);
                }


            }
        }

        /// <summary>
        /// Snapshot of the layout cells, filled by SaveMemoryAnnotation and read by
        /// RestoreMemoryAnnotation when a background is replaced; it keeps its contents between
        /// calls.
        /// </summary>
        List<DMAnnImageData> lstAnnImage = new List<DMAnnImageData>();

        /// <summary>
        /// A new list is made on each call and only DMAnnImageData entries are cloned, so grid
        /// lines and other annotation types are left out; CreateGrid burns its lines into the
        /// background image, so they need no saving.
        /// </summary>
        private void SaveMemoryAnnotation()
        {

            lstAnnImage = new List<DMAnnImageData>();
            for (int i = 0; i < this.Viewer.AnnotationDataCollection.Count; i++)
            {
                if (this.Viewer.AnnotationDataCollection[i] is DMAnnImageData)
                    lstAnnImage.Add(this.Viewer.AnnotationDataCollection[i].Clone() as DMAnnImageData);
            }
        }

        /// <summary>
        /// Rebuilds each non-null snapshot entry by adding it and finishing its build at once.
        /// </summary>
        private void RestoreMemoryAnnotation(AnnotationViewer annViewer)
        {
            AnnotationInteractionMode tmpMode = annViewer.AnnotationInteractionMode;
            try
            {
                // The mode is forced to New while cells are rebuilt and put back in finally; an
                // exception stops the loop, so later entries are not added, and the exception
                // itself is swallowed.
                annViewer.AnnotationInteractionMode = AnnotationInteractionMode.New;
                for (int i = 0; i < lstAnnImage.Count; i++)
                {
                    if (lstAnnImage[i] != null)
                    {
                        annViewer.AddAndBuildAnnotation(lstAnnImage[i]);
                        annViewer.FinishAnnotationBuilding();
                    }
                }

            }
            catch { }
            finally
            {
                annViewer.AnnotationInteractionMode = tmpMode;
            }


        }

        /// <summary>
        /// Classic ContextMenu copy of cmsAnnotationEdit without its undo item, filled in
        /// InitClass; setContextMenu puts it on the viewer in edit mode and UpdateUI enables its
        /// items by Name.
        /// </summary>
        ContextMenu cmAnnotationEdit = new ContextMenu();

        /// <summary>
        /// Reading tells whether the viewer is in New interaction mode; writing switches the whole
        /// control between layout editing and viewing.
        /// </summary>
        public bool EditMode
        {
            get
            {
                return Viewer.AnnotationInteractionMode == AnnotationInteractionMode.New;
            }
            set
            {
                if (value)
                {
                    // The grid, with its snapshot and rebuild of the cells, is applied only on a
                    // real change into New, so repeating EditMode = true does not redraw the
                    // background.
                    if (Viewer.AnnotationInteractionMode != AnnotationInteractionMode.New)
                    {
                        Viewer.AnnotationInteractionMode = AnnotationInteractionMode.New;
                        Grid = true;
                    }

                    Viewer.AllowDrop = false;
                    // Coloring comes after the Grid setter, which rebuilds the cells, so the
                    // rebuilt cells are the ones that turn red.
                    setAnnotationsColor(Color.Red);
                    // Any half-built annotation is dropped before the menus are swapped.
                    Viewer.CancelAnnotationBuilding();
                    setContextMenu(true);
                }
                else
                {
                    // The plain black background replaces the grid only on a real change out of
                    // New; then cells become transparent, drops are accepted again and every view
                    // gets the image context strip.
                    if (Viewer.AnnotationInteractionMode != AnnotationInteractionMode.None)
                    {

                        Viewer.AnnotationInteractionMode = AnnotationInteractionMode.None;
                        Grid = false;
                    }

                    Viewer.AllowDrop = true;
                    setAnnotationsColor(Color.Transparent);
                    Viewer.CancelAnnotationBuilding();
                    setContextMenu(false);
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run first because InitClass configures _Viewer and reads
        /// cmsAnnotationEdit.Items.
        /// </summary>
        public ucViewerLayout()
        {
            InitializeComponent();
            InitClass();
        }

        /// <summary>
        /// Repeats the viewer settings, hooks the viewer's drag, mouse, delete-key, build and
        /// selection events, and shows the black background; any exception in this block is
        /// swallowed, while the menu building after it runs regardless.
        /// </summary>
        private void InitClass()
        {
            try
            {
                CanSave = true;
                _Viewer.Dock = DockStyle.Fill;
                _Viewer.AllowDrop = true;
                _Viewer.BackColor = Color.Black;
                _Viewer.BorderStyle = BorderStyle.FixedSingle;
                _Viewer.Cursor = Cursors.Default;
                _Viewer.IsAnnotationBoundingRectEnabled = true;
                _Viewer.ShortcutCopy = Shortcut.None;
                _Viewer.ShortcutCut = Shortcut.None;
                _Viewer.ShortcutInsert = Shortcut.None;
                _Viewer.ShortcutSelectAll = Shortcut.None;
                _Viewer.SizeMode = ImageSizeMode.ActualSize;
                _Viewer.Zoom = 10;
                _Viewer.ZoomExtended = 10;
                _Viewer.AnnotationBuildingFinished += new EventHandler<AnnotationViewEventArgs>(_Viewer_AnnotationBuildingFinished);
                _Viewer.DragEnter += new DragEventHandler(_Viewer_DragEnter);
                _Viewer.DragDrop += new DragEventHandler(_Viewer_DragDrop);
                _Viewer.MouseMove += new MouseEventHandler(_Viewer_MouseMove);
                _Viewer.DeleteKeyPressed += new KeyEventHandler(_Viewer_DeleteKeyPressed);
                _Viewer.AnnotationVisualTool.SelectedAnnotations.Changed += new EventHandler(SelectedAnnotations_Changed);

                // The black background resource is the starting image; the Grid and
                // BlackBackground setters replace it later.
                _Viewer.Image = new VintasoftImage(Template.Properties.Resource.BlackBackground, false);

                Viewer.AnnotationInteractionMode = AnnotationInteractionMode.None;
            }
            catch
            {
            }

            // Items are read by position: index 0 (undo) and index 5 (separator) are skipped, so
            // reordering cmsAnnotationEdit.Items changes which text goes with which handler. The
            // Name values are the keys UpdateUI looks up.
            this.cmAnnotationEdit.MenuItems.Add(new MenuItem(this.cmsAnnotationEdit.Items[1].Text, new EventHandler(this.tsmCutAnnotation_Click)) { Name = "miCutAnnotation" });
            this.cmAnnotationEdit.MenuItems.Add(new MenuItem(this.cmsAnnotationEdit.Items[2].Text, new EventHandler(this.tsmCopyAnnotation_Click)) { Name = "miCopyAnnotation" });
            this.cmAnnotationEdit.MenuItems.Add(new MenuItem(this.cmsAnnotationEdit.Items[3].Text, new EventHandler(this.tsmPasteAnnotation_Click)) { Name = "miPasteAnnotation" });
            this.cmAnnotationEdit.MenuItems.Add(new MenuItem(this.cmsAnnotationEdit.Items[4].Text, new EventHandler(this.tsmDeleteAnnotation_Click)) { Name = "miDeleteAnnotation" });
            this.cmAnnotationEdit.MenuItems.Add("-");
            this.cmAnnotationEdit.MenuItems.Add(new MenuItem(this.cmsAnnotationEdit.Items[6].Text, new EventHandler(this.trazerParaFrenteToolStripMenuItem_Click)) { Name = "miTrazerParaFrente" });
            this.cmAnnotationEdit.MenuItems.Add(new MenuItem(this.cmsAnnotationEdit.Items[7].Text, new EventHandler(this.enviarParaTrasToolStripMenuItem_Click)) { Name = "miEnviarParaTras" });

            // Refreshing on Popup makes the enabled states match the selection at the moment the
            // menu opens.
            cmAnnotationEdit.Popup += new EventHandler(cmAnnotationEdit_Popup);
        }

        private void cmAnnotationEdit_Popup(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Keeps both edit menus' enabled states in step with selection changes, whether made by
        /// mouse or by code.
        /// </summary>
        private void SelectedAnnotations_Changed(object sender, EventArgs e)
        {
            UpdateUI();
        }


        /// <summary>
        /// Stores the pointer in image pixels divided by the image resolution and multiplied by 96,
        /// the scale GetAnnotationViewerLocation also uses; for a 300 dpi image, pixel 600 becomes
        /// 600 / 300 * 96 = 192. Nothing is stored while no image is shown.
        /// </summary>
        private void _Viewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Viewer.Image != null)
            {
                PointF clickLocation = _Viewer.PointToImageF(e.Location);
                curMousePos = new PointF(clickLocation.X / _Viewer.Image.Resolution.Horizontal * 96, clickLocation.Y / _Viewer.Image.Resolution.Vertical * 96);
            }
        }

        /// <summary>
        /// Runs after each annotation build: records the built size, hooks clicks on the new view
        /// and marks the layout as unsaved.
        /// </summary>
        private void _Viewer_AnnotationBuildingFinished(object sender, AnnotationViewEventArgs e)
        {
            // The handler detaches itself while it runs, so the FinishAnnotationBuilding and
            // AddAndBuildAnnotation calls below cannot re-enter it, and reattaches at the end.
            _Viewer.AnnotationBuildingFinished -= new EventHandler<AnnotationViewEventArgs>(_Viewer_AnnotationBuildingFinished);
            // Both branches write the same text; the branch only decides whether an auto-new cell
            // follows. A view of 200 by 150 gets "W=200;H=150", written with the invariant culture
            // so it matches the invariant parsing done later.
            if (e.AnnotationView.ModifiedBy.Equals(string.Empty))
            {
                e.AnnotationView.ModifiedBy = "W=" + e.AnnotationView.Size.Width.ToString(CultureInfo.InvariantCulture) + ";H=" + e.AnnotationView.Size.Height.ToString(CultureInfo.InvariantCulture);
                // With bAutoNew set, the finished cell is closed and a zero-size centered cell is
                // started at once, so cells can be drawn one after another.
                if (bAutoNew)
                {
                    _Viewer.FinishAnnotationBuilding();
                    _Viewer.AddAndBuildAnnotation(StartNewPosition(new SizeF(0, 0)));
                }


            }
            else
            {
                e.AnnotationView.ModifiedBy = "W=" + e.AnnotationView.Size.Width.ToString(CultureInfo.InvariantCulture) + ";H=" + e.AnnotationView.Size.Height.ToString(CultureInfo.InvariantCulture);
            }

            e.AnnotationView.Click += new MouseEventHandler(AnnotationView_Click);
            CanSave = false;
            _Viewer.AnnotationBuildingFinished += new EventHandler<AnnotationViewEventArgs>(_Viewer_AnnotationBuildingFinished);

        }


        /// <summary>
        /// In view mode the Delete key empties a picture cell instead of deleting it: the picture
        /// is removed, the cell returns to its recorded size and its mirroring is reset.
        /// </summary>
        private void _Viewer_DeleteKeyPressed(object sender, KeyEventArgs e)
        {
            if (_Viewer.AnnotationInteractionMode == AnnotationInteractionMode.None)
            {
                for (int i = 0; i < _Viewer.AnnotationDataCollection.Count; i++)
                {
                    // The target is the first annotation with a yellow outline, the color
                    // StartNewPosition gives new cells; the search stops at that first match even
                    // when it holds no embedded image.
                    if (_Viewer.AnnotationDataCollection[i].Outline.Color == Color.Yellow)
                    {
                        if (_Viewer.AnnotationDataCollection[i] != null && _Viewer.AnnotationDataCollection[i] is EmbeddedImageAnnotationData)
                        {
                            ((_Viewer.AnnotationDataCollection[i] as EmbeddedImageAnnotationData) as ImageAnnotationData).Image = null;
                            ((_Viewer.AnnotationDataCollection[i] as EmbeddedImageAnnotationData) as ImageAnnotationData).MaintainAspectRatio = false;

                            float lastWidth = 0;
                            float lastHeight = 0;
                            // ModifiedBy must hold the "W=...;H=..." text; splitting "W=200;H=150"
                            // on ';' and '=' gives W, 200, H, 150, so indexes 1 and 3 are the
                            // width and height.
                            lastWidth = Convert.ToSingle((_Viewer.AnnotationDataCollection[i] as EmbeddedImageAnnotationData).ModifiedBy.Split(";=".ToCharArray())[1], CultureInfo.InvariantCulture);
                            lastHeight = Convert.ToSingle((_Viewer.AnnotationDataCollection[i] as EmbeddedImageAnnotationData).ModifiedBy.Split(";=".ToCharArray())[3], CultureInfo.InvariantCulture);
                            (_Viewer.AnnotationDataCollection[i] as EmbeddedImageAnnotationData).Size = new System.Drawing.SizeF(lastWidth, lastHeight);
                            (_Viewer.AnnotationDataCollection[i] as EmbeddedImageAnnotationData).HorizontalMirrored = false;
                            (_Viewer.AnnotationDataCollection[i] as EmbeddedImageAnnotationData).VerticalMirrored = false;
                        }
                        // apagarDelToolStripMenuItem_Click passes null args, so the key is
                        // suppressed only for a real key press.
                        if (e != null)
                            e.SuppressKeyPress = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed only between a cut or copy and the next setContextMenu call; each added
        /// annotation, such as a pasted cell, gets its size recorded in ModifiedBy and a click
        /// handler.
        /// </summary>
        private void AnnotationDataCollection_Changed(object sender, CollectionChangeEventArgs<AnnotationData> e)
        {
            if (e.Action == CollectionChangeActionType.Add)
            {
                if (e.NewValue.ModifiedBy.Equals(string.Empty))
                {
                    e.NewValue.ModifiedBy = "W=" + e.NewValue.Size.Width.ToString(CultureInfo.InvariantCulture) + ";H=" + e.NewValue.Size.Height.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    e.NewValue.ModifiedBy = "W=" + e.NewValue.Size.Width.ToString(CultureInfo.InvariantCulture) + ";H=" + e.NewValue.Size.Height.ToString(CultureInfo.InvariantCulture);
                }


                // The view is looked up by the data's index, which relies on
                // AnnotationViewCollection being in the same order as AnnotationDataCollection.
                int docIndex = _Viewer.AnnotationDataCollection.IndexOf(e.NewValue);
                _Viewer.AnnotationViewCollection[docIndex].Click += new MouseEventHandler(AnnotationView_Click);

            }
        }

        /// <summary>
        /// Gives every view a solid white outline and the image context strip.
        /// </summary>
        private void UnSelectAllAnnotations()
        {
            for (int i = 0; i < _Viewer.AnnotationViewCollection.Count; i++)
            {
                _Viewer.AnnotationViewCollection[i].Outline.DashStyle = AnnotationPenDashStyle.Solid;
                _Viewer.AnnotationViewCollection[i].Outline.Color = Color.White;
                _Viewer.AnnotationViewCollection[i].ContextMenuStrip = cmsAnnotationImage;
            }
        }

        // a callback method to receive mouse-down events
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            System.Drawing.Image img = (sender as PictureBox).Image;
        }

        private void _Viewer_DragDrop(object sender, DragEventArgs e)
        {
            // A file drop is taken only when it is one image file, or the DMDrag.txt of a database
            // image; anything else leaves the cell as it was.
            String droppedFile;
            // Only file drops are filtered here; Bitmap and "myFormat" drops go on to the cell
            // lookup. With Copy allowed, GetFilename fills the path whenever exactly one path was
            // dropped, even with an unaccepted extension, which is how the DMDrag.txt case gets
            // past this check.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) && !GetFilename(out droppedFile, e) && droppedFile != Path.Combine(Path.GetTempPath(), "DMDrag.txt"))
                return;

            // DragEventArgs holds screen coordinates, which FindAnnotation converts; only a drop
            // on a cell holding embedded image data does anything.
            int idx = FindAnnotation(_Viewer.AnnotationDataCollection, new PointF(e.X, e.Y));
            // The target cell is reset before loading: aspect ratio kept, mirroring off and the
            // image id cleared to 0.
            if (idx >= 0 && _Viewer.AnnotationDataCollection[idx] is EmbeddedImageAnnotationData)
            {
                (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).MaintainAspectRatio = true;
                (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).HorizontalMirrored = false;
                (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).VerticalMirrored = false;
                (_Viewer.AnnotationDataCollection[idx] as DMAnnImageData).ID_Imagem = 0;
                _Viewer.Tag = null;

                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    String filename;

                    GetFilename(out filename, e);
                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Image = null;
                    float lastWidth = 0;
                    float lastHeight = 0;
                    // The old picture is removed and the cell is put back to its recorded size, so
                    // the new picture fills the original rectangle rather than the size left by
                    // the previous picture.
                    lastWidth = Convert.ToSingle((_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ModifiedBy.Split(";=".ToCharArray())[1], CultureInfo.InvariantCulture);
                    lastHeight = Convert.ToSingle((_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ModifiedBy.Split(";=".ToCharArray())[3], CultureInfo.InvariantCulture);
                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Size = new System.Drawing.SizeF(lastWidth, lastHeight);

                    // DMDrag.txt holds comma-separated fields: image id first, tooltip text
                    // second, patient id third, so "12,text,7" loads image 12 of patient 7 with
                    // tooltip "text".
                    if (Path.Combine(Path.GetTempPath(), string.Format("{0}.txt", "DMDrag")) == filename)
                    {
                        string InfosBD = File.ReadAllText(filename);
                        using (MemoryStream img = new MemoryStream())
                        {
                            int ID_Paciente = Convert.ToInt32(InfosBD.Split(",".ToCharArray())[2]);

                            int ID_Imagem = Convert.ToInt32(InfosBD.Split(",".ToCharArray())[0]);

                            ImagemBD imgBD = new ImagemBD();

                            // The first processed image returned for that id is copied into a new
                            // Bitmap before its stored annotations are burned in by
                            // GetAnotacoes_Imagem.
                            Bitmap tmpImg = new Bitmap(new Bitmap(imgBD.GetImagemBD(ID_Paciente, new List<int> { ID_Imagem }, ImagemBD.eImage.imgProcessada)[0]));

                            (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Image = GetAnotacoes_Imagem(ID_Imagem, ID_Paciente, new VintasoftImage(tmpImg, false));
                            (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ToolTip = InfosBD.Split(",".ToCharArray())[1];
                            (_Viewer.AnnotationDataCollection[idx] as DMAnnImageData).ID_Imagem = ID_Imagem;
                            CanSave = true;
                            AnnotationView_Click(_Viewer.AnnotationDataCollection[idx], null);

                        }
                    }
                    else
                    {
                        (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Image = new VintasoftImage(filename);
                        (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ToolTip = "Image " + (idx + 1).ToString();
                        // A picture from a plain file has no database id, so the layout is marked
                        // unsaved and the tooltip shows the 1-based cell number, such as "Image 3"
                        // for index 2.
                        CanSave = false;
                        AnnotationView_Click(_Viewer.AnnotationDataCollection[idx], null);
                    }


                }
                else if (e.Data.GetDataPresent(DataFormats.Bitmap))
                {
                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Image = null;
                    float lastWidth = 0;
                    float lastHeight = 0;
                    lastWidth = Convert.ToSingle((_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ModifiedBy.Split(";=".ToCharArray())[1], CultureInfo.InvariantCulture);
                    lastHeight = Convert.ToSingle((_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ModifiedBy.Split(";=".ToCharArray())[3], CultureInfo.InvariantCulture);
                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Size = new System.Drawing.SizeF(lastWidth, lastHeight);


                    // For a dragged bitmap the ids come from its Tag, a List<object> laid out like
                    // DMDrag.txt: image id at 0, tooltip at 1, patient id at 2.
                    int ID_Paciente = (int)((System.Collections.Generic.List<object>)((System.Drawing.Image)e.Data.GetData(typeof(System.Drawing.Bitmap))).Tag)[2];

                    int ID_Imagem = (int)((System.Collections.Generic.List<object>)((System.Drawing.Image)e.Data.GetData(typeof(System.Drawing.Bitmap))).Tag)[0];

                    ImagemBD imgBD = new ImagemBD();

                    Bitmap tmpImg = new Bitmap(new Bitmap(imgBD.GetImagemBD(ID_Paciente, new List<int> { ID_Imagem }, ImagemBD.eImage.imgProcessada)[0]));

                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Image = GetAnotacoes_Imagem(ID_Imagem, ID_Paciente, new VintasoftImage(tmpImg, false));
                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ToolTip = ((System.Collections.Generic.List<object>)((System.Drawing.Image)e.Data.GetData(typeof(System.Drawing.Bitmap))).Tag)[1].ToString();
                    (_Viewer.AnnotationDataCollection[idx] as DMAnnImageData).ID_Imagem = ID_Imagem;


                    CanSave = true;
                    AnnotationView_Click(_Viewer.AnnotationDataCollection[idx], null);

                }
                else if (e.Data.GetDataPresent("myFormat"))
                {
                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Image = null;
                    float lastWidth = 0;
                    float lastHeight = 0;
                    lastWidth = Convert.ToSingle((_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ModifiedBy.Split(";=".ToCharArray())[1], CultureInfo.InvariantCulture);
                    lastHeight = Convert.ToSingle((_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ModifiedBy.Split(";=".ToCharArray())[3], CultureInfo.InvariantCulture);
                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Size = new System.Drawing.SizeF(lastWidth, lastHeight);


                    // Reads the same Tag layout as the Bitmap branch, but leaves ID_Imagem at the
                    // 0 set above.
                    int ID_Paciente = (int)((System.Collections.Generic.List<object>)((System.Drawing.Image)e.Data.GetData(typeof(System.Drawing.Bitmap))).Tag)[2];

                    int ID_Imagem = (int)((System.Collections.Generic.List<object>)((System.Drawing.Image)e.Data.GetData(typeof(System.Drawing.Bitmap))).Tag)[0];

                    ImagemBD imgBD = new ImagemBD();

                    Bitmap tmpImg = new Bitmap(new Bitmap(imgBD.GetImagemBD(ID_Paciente, new List<int> { ID_Imagem }, ImagemBD.eImage.imgProcessada)[0]));

                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Image = GetAnotacoes_Imagem(ID_Imagem, ID_Paciente, new VintasoftImage(tmpImg, false));
                    (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).ToolTip = ((System.Collections.Generic.List<object>)((System.Drawing.Image)e.Data.GetData(typeof(System.Drawing.Bitmap))).Tag)[1].ToString();


                    CanSave = true;
                    AnnotationView_Click(_Viewer.AnnotationDataCollection[idx], null);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first annotation whose bounding box contains the point, edges
        /// included, or -1 when the collection is empty or nothing is hit; with overlapping cells
        /// the lower index wins.
        /// </summary>
        private int FindAnnotation(AnnotationDataCollection annotationDataCollection, PointF pos)
        {
            int idx = -1;
            if (annotationDataCollection.Count == 0)
                return idx;

            // pos must be in screen coordinates; it is truncated to whole pixels and turned into
            // image pixels at 96 per inch, and that result is compared with each GetBoundingBox.
            PointF ptLocation = GetAnnotationViewerLocation(new System.Drawing.Point((int)pos.X, (int)pos.Y));

            pos = ptLocation;

            for (int i = 0; i < annotationDataCollection.Count; i++)
            {
                if (pos.X >= annotationDataCollection[i].GetBoundingBox().Left)
                    if (pos.X <= annotationDataCollection[i].GetBoundingBox().Right)
                        if (pos.Y >= annotationDataCollection[i].GetBoundingBox().Top)
                            if (pos.Y <= annotationDataCollection[i].GetBoundingBox().Bottom)
                            {
                                idx = i;
                                break;
                            }
            }
            return idx;
        }

        /// <summary>
        /// A drag is offered the Copy effect only when it carries files or a bitmap; the file type
        /// is checked later, on drop.
        /// </summary>
        private void _Viewer_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent(DataFormats.Bitmap))
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// True only when Copy is allowed and exactly one path with a .jpg, .png, .bmp or .tif
        /// extension was dropped, compared case-insensitively, so "scan.TIF" passes while ".jpeg",
        /// ".tiff" or two files fail. filename stays empty unless one path was dropped, and is set
        /// even when the extension fails.
        /// </summary>
        protected bool GetFilename(out String filename, DragEventArgs e)
        {
            bool ret = false;
            filename = String.Empty;

            if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                Array data = e.Data.GetData("FileDrop") as Array;
                if (data != null)
                {
                    if ((data.Length == 1) && (data.GetValue(0) is String))
                    {
                        filename = ((string[])data)[0];
                        string ext = Path.GetExtension(filename).ToLower();
                        if ((ext == ".jpg") || (ext == ".png") || (ext == ".bmp") || (ext == ".tif"))
                        {
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds an unattached cell with a border, a 2-wide yellow outline, red fill and free
        /// aspect ratio, centered in the viewer control: in an 800 by 600 viewer a 200 by 100 cell
        /// lands at (300, 250). Size (0, 0) puts it at the control's center for interactive
        /// drawing.
        /// </summary>
        protected DMAnnImageData StartNewPosition(SizeF size)
        {
            DMAnnImageData DMAnnotationImageData = new DMAnnImageData();
            DMAnnotationImageData.Border = true;
            DMAnnotationImageData.Outline.Width = 2;
            DMAnnotationImageData.IsVisible = true;
            DMAnnotationImageData.FillBrush = new AnnotationSolidBrush(Color.Red);
            DMAnnotationImageData.MaintainAspectRatio = false;
            DMAnnotationImageData.Outline.Color = Color.Yellow;
            DMAnnotationImageData.Size = size;
            // Centering uses the control's pixel size, not the image size, and the result is
            // truncated to whole numbers.
            DMAnnotationImageData.Location = new System.Drawing.PointF((int)((_Viewer.Width - DMAnnotationImageData.Size.Width) / 2), (int)((_Viewer.Height - DMAnnotationImageData.Size.Height) / 2));
            return DMAnnotationImageData;

        }

        /// <summary>
        /// Red is used while editing and Transparent while viewing; every annotation in the
        /// collection gets a new solid brush.
        /// </summary>
        private void setAnnotationsColor(Color color)
        {

            for (int i = 0; i < this._Viewer.AnnotationDataCollection.Count; i++)
            {
                _Viewer.AnnotationDataCollection[i].FillBrush = new AnnotationSolidBrush(color);
            }
        }

        /// <summary>
        /// In edit mode the viewer gets cmAnnotationEdit and views keep their strips; in view mode
        /// every view gets cmsAnnotationImage and the viewer's own menus are cleared.
        /// </summary>
        private void setContextMenu(bool isEdit)
        {
            for (int i = 0; i < _Viewer.AnnotationViewCollection.Count; i++)
            {
                if (isEdit)
                    _Viewer.ContextMenu = cmAnnotationEdit;
                else
                {
                    _Viewer.AnnotationViewCollection[i].ContextMenuStrip = cmsAnnotationImage;
                    _Viewer.ContextMenu = null;
                }


            }

            // Repeated after the loop so the viewer menu is set even when there are no views.
            if (isEdit)
                _Viewer.ContextMenu = cmAnnotationEdit;
            else
            {
                _Viewer.ContextMenuStrip = null;
                _Viewer.ContextMenu = null;
            }
            UpdateUI();
            // Ends the paste-tracking subscription started by cut or copy.
            _Viewer.AnnotationDataCollection.Changed -= AnnotationDataCollection_Changed;

        }

        /// <summary>
        /// Recomputes the enabled states of the edit strip and mirrors them onto cmAnnotationEdit
        /// by Name; the undo item is not touched.
        /// </summary>
        private void UpdateUI()
        {
            // Cut, copy and delete need a focused or selected annotation, New mode and the
            // viewer's own action enabled; paste needs only New mode and its action; front and
            // back need only a focused or selected annotation.
            bool isAnnotationFocused = _Viewer.FocusedAnnotationView != null || _Viewer.SelectedAnnotations.Count > 0;
            bool isNewAnnotationMode = _Viewer.AnnotationInteractionMode == AnnotationInteractionMode.New;

            tsmPasteAnnotation.Enabled = isNewAnnotationMode && _Viewer.AnnotationVisualTool.PasteAction.IsEnabled;
            tsmCutAnnotation.Enabled = isAnnotationFocused && isNewAnnotationMode && _Viewer.AnnotationVisualTool.CutAction.IsEnabled;
            tsmCopyAnnotation.Enabled = isAnnotationFocused && isNewAnnotationMode && _Viewer.AnnotationVisualTool.CopyAction.IsEnabled;
            tsmDeleteAnnotation.Enabled = isAnnotationFocused && isNewAnnotationMode && _Viewer.AnnotationVisualTool.DeleteAction.IsEnabled;
            trazerParaFrenteToolStripMenuItem.Enabled = isAnnotationFocused;
            enviarParaTrasToolStripMenuItem.Enabled = isAnnotationFocused;

            cmAnnotationEdit.MenuItems["miPasteAnnotation"].Enabled = tsmPasteAnnotation.Enabled;
            cmAnnotationEdit.MenuItems["miCutAnnotation"].Enabled = tsmCutAnnotation.Enabled;
            cmAnnotationEdit.MenuItems["miCopyAnnotation"].Enabled = tsmCopyAnnotation.Enabled;
            cmAnnotationEdit.MenuItems["miDeleteAnnotation"].Enabled = tsmDeleteAnnotation.Enabled;
            cmAnnotationEdit.MenuItems["miTrazerParaFrente"].Enabled = trazerParaFrenteToolStripMenuItem.Enabled;
            cmAnnotationEdit.MenuItems["miEnviarParaTras"].Enabled = enviarParaTrasToolStripMenuItem.Enabled;
        }

        /// <summary>
        /// Converter location(client coordinates) para Annotacoes(annotation viewer coordinates)
        /// </summary>
        /// <param name="location">posicao do mouse</param>
        private PointF GetAnnotationViewerLocation(Point location)
        {
            // location must be in screen coordinates and an image must be loaded, since its
            // resolution is read. For a 300 dpi image hRatio is 3.125, so image pixel 625 becomes
            // 625 / 3.125 = 200.
            Point mouseLocation = _Viewer.PointToClient(location);

            PointF ptLocation = _Viewer.PointToImageF(new PointF(mouseLocation.X, mouseLocation.Y));

            float hRatio, vRatio;
            hRatio = _Viewer.Image.Resolution.Horizontal / 96;
            vRatio = _Viewer.Image.Resolution.Vertical / 96;

            float x = ptLocation.X / hRatio;
            float y = ptLocation.Y / vRatio;

            return new PointF(x, y);
        }



        /// <summary>
        /// The copy position is taken before the cut runs, while the selection still exists.
        /// </summary>
        private void tsmCutAnnotation_Click(object sender, EventArgs e)
        {
            GetCopyPosition();
            _Viewer.AnnotationVisualTool.CutAction.Execute();
            CanSave = false;
            UpdateUI();
            // Removing before adding keeps exactly one subscription, however often cut or copy is
            // used.
            _Viewer.AnnotationDataCollection.Changed -= AnnotationDataCollection_Changed;
            _Viewer.AnnotationDataCollection.Changed += AnnotationDataCollection_Changed;
        }

        private void tsmCopyAnnotation_Click(object sender, EventArgs e)
        {
            GetCopyPosition();
            _Viewer.AnnotationVisualTool.CopyAction.Execute();
            UpdateUI();
            _Viewer.AnnotationDataCollection.Changed -= AnnotationDataCollection_Changed;
            _Viewer.AnnotationDataCollection.Changed += AnnotationDataCollection_Changed;
        }

        /// <summary>
        /// The center is that of the box spanned by the selected views' Location points, not their
        /// full sizes: locations (100, 50) and (300, 250) give (200, 150). With nothing selected
        /// both corners stay at (0, 0), so the result is (0, 0).
        /// </summary>
        private void GetCopyPosition()
        {
            PointF posRightBottom = new PointF();

            PointF posLeftTop = new PointF();
            foreach (AnnotationView av in this.Viewer.AnnotationVisualTool.SelectedAnnotations)
            {
                // A PointF at (0, 0) counts as empty, so each corner takes the first nonzero
                // location seen as its starting value.
                if (posRightBottom.IsEmpty)
                    posRightBottom = new PointF(av.Location.X, av.Location.Y);

                posRightBottom.X = Math.Max(posRightBottom.X, av.Location.X);
                posRightBottom.Y = Math.Max(posRightBottom.Y, av.Location.Y);

                if (posLeftTop.IsEmpty)
                    posLeftTop = new PointF(av.Location.X, av.Location.Y);

                posLeftTop.X = Math.Min(posLeftTop.X, av.Location.X);
                posLeftTop.Y = Math.Min(posLeftTop.Y, av.Location.Y);
            }


            copyMousePos.X = ((posRightBottom.X - posLeftTop.X) / 2) + posLeftTop.X;
            copyMousePos.Y = ((posRightBottom.Y - posLeftTop.Y) / 2) + posLeftTop.Y;



        }


        /// <summary>
        /// Moves the pasted items by the distance from the copy center to the last mouse position:
        /// copy center (200, 150) and mouse (500, 400) give an offset of (300, 250).
        /// </summary>
        private void tsmPasteAnnotation_Click(object sender, EventArgs e)
        {
            int count = _Viewer.AnnotationViewCollection.Count;
            PasteItemWithOffsetUIAction imgTmp = _Viewer.AnnotationVisualTool.PasteAction;
            imgTmp.OffsetX = curMousePos.X - copyMousePos.X;
            imgTmp.OffsetY = curMousePos.Y - copyMousePos.Y;
            imgTmp.Execute();

            CanSave = false;
            UpdateUI();

        }

        /// <summary>
        /// Deletes through the viewer's own action, which acts on the current selection.
        /// </summary>
        private void tsmDeleteAnnotation_Click(object sender, EventArgs e)
        {
            _Viewer.AnnotationVisualTool.DeleteAction.Execute();
            CanSave = false;
            UpdateUI();
        }


        /// <summary>
        /// Changes only the z-order of the focused annotation.
        /// </summary>
        private void trazerParaFrenteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _Viewer.BringFocusedAnnotationToFront();
            UpdateUI();
        }

        private void enviarParaTrasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _Viewer.BringFocusedAnnotationToBack();
            UpdateUI();
        }

        /// <summary>
        /// Both handlers refresh the strip's enabled states before it is laid out or opened.
        /// </summary>
        private void cmsAnnotationEdit_Layout(object sender, LayoutEventArgs e)
        {
            UpdateUI();
        }

        private void cmsAnnotationEdit_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UpdateUI();
        }

        private void apagarDelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same path as the Delete key, so it only empties the yellow-outlined cell and only
            // while the viewer is in None mode.
            _Viewer_DeleteKeyPressed(sender, null);
            UpdateUI();
        }

        /// <summary>
        /// This item turns the first selected annotation by +90 degrees; rotação90ToolStripMenuItem
        /// turns it by -90. Both need at least one selected annotation.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            EffectRotation(_Viewer.AnnotationVisualTool.SelectedAnnotations[0], 90);
        }

        private void rotação90ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EffectRotation(_Viewer.AnnotationVisualTool.SelectedAnnotations[0], -90);
        }

        /// <summary>
        /// Adds radius degrees to the view's rotation and keeps the result between 0 and 360: 270 +
        /// 90 gives 0, and 0 - 90 gives 360 - 0 - 90 = 270.
        /// </summary>
        private void EffectRotation(AnnotationView annView, float radius)
        {
            float rot = annView.Rotation;
            float newRot = 0;

            if (rot + radius >= 360)
                newRot = (rot + radius) - 360;
            else if (rot + radius < 0)
                newRot = 360 - rot + radius;
            else
                newRot = rot + radius;
            // The viewer may refuse the new angle; reading it back detects that, and the old angle
            // is restored with message 25 of MultiLang shown.
            annView.Rotation = newRot;

            if (annView.Rotation != newRot)
            {
                annView.Rotation = rot;
                MessageBox.Show(MultiLang.ml.ml_string(25, "Rotação não pode ser executada, imagem próxima da borda"));
            }
            else
            {
                // Only cells holding a picture get their CMD record rewritten.
                if ((annView.Data as EmbeddedImageAnnotationData).Image != null)
                {
                    String Comments = GetComment((annView.Data as EmbeddedImageAnnotationData).Image);
                    String Param = "";

                    String[] vals = Comments.Split(";".ToCharArray());
                    foreach (String val in vals)
                    {
                        if (val.ToUpper().StartsWith("CMD="))
                        {
                            Param = val.Split("=".ToCharArray())[1];
                            break;
                        }


                    }

                    // The CMD text is rebuilt from the cell's current state rather than appended:
                    // rotation 90 with horizontal mirroring gives "90R/1H/".
                    Param = "";

                    AddRotationEvent("r", (annView.Data as EmbeddedImageAnnotationData).Rotation, ref Param);

                    if ((annView.Data as EmbeddedImageAnnotationData).HorizontalMirrored == true)
                        Param = Param + "1H" + "/";

                    if ((annView.Data as EmbeddedImageAnnotationData).VerticalMirrored == true)
                        Param = Param + "1V" + "/";

                    // The CMD entry is replaced in the full Tag text, which then replaces the Tag;
                    // SetComment removes a "0R/" step, so rotation 0 with no mirroring leaves no
                    // CMD entry at all.
                    SetValueParameter("cmd", Param, ref Comments);
                    SetComment(Comments, (annView.Data as EmbeddedImageAnnotationData).Image, false);
                }
            }

        }

        private void espelhoVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EffectMirror(false);
        }

        /// <summary>
        /// Toggles vertical (false) or horizontal (true) mirroring on the first selected annotation
        /// and adds a step to the existing CMD history; cells without a picture are left alone.
        /// </summary>
        private void EffectMirror(bool isHorizontal)
        {
            if ((_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image != null)
            {
                // CanMirror is turned on before the mirror flag is flipped.
                _Viewer.AnnotationVisualTool.SelectedAnnotations[0].CanMirror = true;
                String Comments = GetComment((_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image);
                String Param = "";

                String[] vals = Comments.Split(";".ToCharArray());
                foreach (String val in vals)
                {
                    if (val.ToUpper().StartsWith("CMD="))
                    {
                        Param = val.Split("=".ToCharArray())[1];
                        break;
                    }
                }

                if (isHorizontal == false)
                {
                    _Viewer.AnnotationVisualTool.SelectedAnnotations[0].VerticalMirrored = !_Viewer.AnnotationVisualTool.SelectedAnnotations[0].VerticalMirrored;
                    // A second mirror on the same axis right after the first cancels it in the
                    // history: "90R/" becomes "90R/1V/", and another vertical mirror brings it
                    // back to "90R/".
                    AddRotationEvent("v", 1, ref Param);
                }
                else
                {
                    _Viewer.AnnotationVisualTool.SelectedAnnotations[0].HorizontalMirrored = !_Viewer.AnnotationVisualTool.SelectedAnnotations[0].HorizontalMirrored;
                    AddRotationEvent("h", 1, ref Param);
                }
                SetValueParameter("cmd", Param, ref Comments);
                SetComment(Comments, (_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image, false);
            }
        }

        private void espelhoHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EffectMirror(true);
        }

        private void inversãoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EffectImg(_Viewer.AnnotationVisualTool.SelectedAnnotations[0].Data as DMAnnImageData, "Invert");
        }



        /// <summary>
        /// Adds a plain embedded image annotation with a yellow outline at (0, 0), sized to half
        /// the viewer control.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            EmbeddedImageAnnotationData dataB = new EmbeddedImageAnnotationData();
            dataB.Border = true;
            dataB.IsVisible = true;
            dataB.MaintainAspectRatio = false;
            dataB.Outline.Color = Color.Yellow;
            dataB.Location = new PointF(0, 0);
            dataB.Size = new SizeF(this._Viewer.Width / 2, this._Viewer.Height / 2);
            this._Viewer.AnnotationDataCollection.Add(dataB);
        }

        /// <summary>
        /// Adds a centered cell of the given size; for a nonzero size it records the size, runs
        /// AnnotationView_Click on the new view, switches to the edit menu, hooks clicks and turns
        /// on bAutoNew. A zero-size cell is only added.
        /// </summary>
        public void CreateNewPosition(SizeF size)
        {
            Viewer.AnnotationDataCollection.Add(StartNewPosition(size));
            if (Viewer.AnnotationDataCollection.Count > 0)
            {
                // Relies on the last view matching the last data item just added.
                if (Viewer.AnnotationDataCollection.Last().Size.Width != 0 || Viewer.AnnotationDataCollection.Last().Size.Height != 0)
                {
                    Viewer.AnnotationViewCollection.Last().ModifiedBy = "W=" + Viewer.AnnotationViewCollection.Last().Size.Width.ToString(CultureInfo.InvariantCulture) + ";H=" + Viewer.AnnotationViewCollection.Last().Size.Height.ToString(CultureInfo.InvariantCulture);
                    AnnotationView_Click(Viewer.AnnotationViewCollection.Last(), null);
                    setContextMenu(true);
                    Viewer.AnnotationViewCollection.Last().Click += new MouseEventHandler(AnnotationView_Click);
                    bAutoNew = true;
                }
            }
        }

        /// <summary>
        /// Same steps as CreateNewPosition for a ready-made cell, without turning on bAutoNew;
        /// CreateLayout uses it for each cell.
        /// </summary>
        private void AddNewImage(DMAnnImageData annImage)
        {
            Viewer.AnnotationDataCollection.Add(annImage);
            if (Viewer.AnnotationDataCollection.Count > 0)
            {
                if (Viewer.AnnotationDataCollection.Last().Size.Width != 0 || Viewer.AnnotationDataCollection.Last().Size.Height != 0)
                {
                    Viewer.AnnotationViewCollection.Last().ModifiedBy = "W=" + Viewer.AnnotationViewCollection.Last().Size.Width.ToString(CultureInfo.InvariantCulture) + ";H=" + Viewer.AnnotationViewCollection.Last().Size.Height.ToString(CultureInfo.InvariantCulture);
                    AnnotationView_Click(Viewer.AnnotationViewCollection.Last(), null);
                    setContextMenu(true);
                    Viewer.AnnotationViewCollection.Last().Click += new MouseEventHandler(AnnotationView_Click);
                }
            }
        }

        /// <summary>
        /// Enters drawing without the Grid switch that EditMode makes, starts a zero-size centered
        /// cell unless one is already being built, and applies the edit colors and menu.
        /// </summary>
        public void Draw()
        {
            this.Viewer.AnnotationInteractionMode = AnnotationInteractionMode.New;
            this.Viewer.AllowDrop = false;
            if (!this.Viewer.IsAnnotationBuilding)
            {
                this.Viewer.AddAndBuildAnnotation(StartNewPosition(new SizeF(0, 0)));
            }
            this.setAnnotationsColor(Color.Red);
            setContextMenu(true);

        }

        /// <summary>
        /// Builds an off-screen 640 by 480 viewer holding a copy of img, loads the annotations
        /// stored for that patient and image, burns them onto the copy and returns it. With no
        /// stored record or an empty stream the copy comes back without changes; any exception
        /// returns null.
        /// </summary>
        public VintasoftImage GetAnotacoes_Imagem(int ID_Imagem, int ID_Paciente, VintasoftImage img)
        {
            try
            {
                AnnotationViewer annViewer = new AnnotationViewer();
                annViewer.Size = new System.Drawing.Size(640, 480);
                annViewer.SizeMode = ImageSizeMode.ActualSize;
                annViewer.BorderStyle = BorderStyle.None;
                annViewer.AnnotationInteractionMode = AnnotationInteractionMode.None;
                if (annViewer.AnnotationDataCollection != null)
                {
                    annViewer.AnnotationDataCollection.ClearAndDisposeItems();
                }
                annViewer.Images.Add(new VintasoftImage(img.GetAsVintasoftBitmap(), false));
                Anotacao anotBD = new Anotacao();

                if (anotBD.SelecionarImagem(ID_Paciente, ID_Imagem))
                {

                    if (anotBD.Anotacao_File.Length > 0)
                    {
                        // The stream is rewound so reading starts at its first byte.
                        anotBD.Anotacao_File.Position = 0;
                        annViewer.AnnotationDataCollection.AddFromStream(anotBD.Anotacao_File, annViewer.Image.Resolution);
                    }

                }
                // Burns into image 0, the only image this viewer holds.
                annViewer.AnnotationViewController.BurnAnnotationCollectionOnImage(0);

                return annViewer.Image;
            }
            catch { return null; }
        }

        /// <summary>
        /// Each border item passes a clone of the cell's current picture, so the new border is
        /// drawn over any border added before.
        /// </summary>
        private void borda1ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if ((_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image != null)
            {
                AddBorderEvent((VintasoftImage)(_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image.Clone(), 1);
            }
        }
        /// <summary>
        /// The Tag text is read from the current picture before it is replaced by the one AddBorder
        /// builds, then gets "B=n": "CMD=90R/;" with border 2 becomes "CMD=90R/;B=2;", and a later
        /// border 3 turns it into "CMD=90R/;B=3;". Any failure shows message 26.
        /// </summary>
        private void AddBorderEvent(VintasoftImage img, int BorderNumber)
        {

            try
            {
                String Param = "";
                Param = GetComment((_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image);
                (_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image = AddBorder(img, BorderNumber);

                SetValueParameter("b", BorderNumber.ToString(), ref Param);
                SetComment(Param, (_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image, true);

            }
            catch { MessageBox.Show(MultiLang.ml.ml_string(26, "Erro ao adicionar borda.")); }
        }

        /// <summary>
        /// Re-encodes the picture as JPEG into memory, loads it as a GDI+ bitmap, draws it into a
        /// 32-bit premultiplied-alpha bitmap, stretches border resource 1 to 4 over it (any other
        /// number uses 1), outlines it in black 3 pixels wide and wraps the result in a new
        /// VintasoftImage.
        /// </summary>
        private VintasoftImage AddBorder(VintasoftImage img, int BorderNumber)
        {
            VintasoftImage retImg = null;
            using (MemoryStream stg = new MemoryStream())
            {
                // JPEG is lossy, so each border step re-compresses the picture.
                img.Save(stg, new JpegEncoder());
                stg.Position = 0;
                Bitmap Border = null;
                switch (BorderNumber)
                {
                    case 1:
                        Border = new Bitmap(Template.Properties.Resource.borda);
                        break;
                    case 2:
                        Border = new Bitmap(Template.Properties.Resource.borda_2);
                        break;
                    case 3:
                        Border = new Bitmap(Template.Properties.Resource.borda_3);
                        break;
                    case 4:
                        Border = new Bitmap(Template.Properties.Resource.borda_4);
                        break;
                    default:
                        Border = new Bitmap(Template.Properties.Resource.borda);
                        break;
                }
                Bitmap bmp1 = (Bitmap)Bitmap.FromStream(stg);

                try
                {
                    Bitmap bitmap = new Bitmap(bmp1.Width, bmp1.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    try
                    {
                        // The border is turned 90 degrees when its orientation differs from the
                        // picture's, such as a portrait border on a landscape picture; a square
                        // picture or a square border never causes a turn.
                        if ((bmp1.Width > bmp1.Height && Border.Width < Border.Height) || (bmp1.Height > bmp1.Width && Border.Height < Border.Width))
                            Border.RotateFlip(RotateFlipType.Rotate90FlipNone);

                        Graphics g = Graphics.FromImage(bitmap);
                        try
                        {
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g.DrawImage(bmp1, 0, 0, bmp1.Width, bmp1.Height);
                            // Stretched over the whole bitmap, so the border takes the picture's
                            // proportions.
                            g.DrawImage(Border, new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height));
                            g.DrawRectangle(new Pen(Brushes.Black, 3), 0, 0, bitmap.Width, bitmap.Height);
                            retImg = new VintasoftImage(new Bitmap((Image)
                            bitmap.Clone()), false);
                        }
                        finally
                        {
                            if (g != null)
                                ((IDisposable)g).Dispose();
                        }
                    }
                    finally
                    {
                        if (bitmap != null)
                            ((IDisposable)bitmap).Dispose();
                    }
                }
                finally
                {
                    if (bmp1 != null)
                        ((IDisposable)bmp1).Dispose();
                }
            }
            return (VintasoftImage)retImg.Clone();
        }

        private void borda2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image != null)
            {
                AddBorderEvent((VintasoftImage)(_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image.Clone(), 2);
            }
        }

        private void borda3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image != null)
            {
                AddBorderEvent((VintasoftImage)(_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image.Clone(), 3);
            }
        }

        private void borda4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image != null)
            {
                AddBorderEvent((VintasoftImage)(_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image.Clone(), 4);
            }
        }

        private void falsoColoridoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EffectImg(_Viewer.AnnotationVisualTool.SelectedAnnotations[0].Data as DMAnnImageData, "Colorize");
        }

        /// <summary>
        /// Applies one effect named, case-insensitively, "Colorize", "Invert", "HighContrast" or
        /// "Light" to img and returns a clone of the result.
        /// </summary>
        private VintasoftImage ApplyEffects(VintasoftImage img, String strEffect)
        {

            VintasoftImage imgRet = null;
            String Param = "";
            String NumEffect = "";

            // The EFFECT history is read from img, the clone passed in, and the updated history is
            // written to the picture of the first selected annotation, not to the returned image.
            Param = GetComment(img);

            String[] vals = Param.Split(";".ToCharArray());
            foreach (String val in vals)
            {
                if (val.ToUpper().StartsWith("EFFECT="))
                {
                    NumEffect = val.Split("=".ToCharArray())[1];
                    break;
                }
            }


            // Colorize saves a clone as TIFF into memory, loads it into a FreeImage bitmap and
            // maps it through the Jet lookup table of InternalDefault.DMFilters.
            if (strEffect.ToLower().Equals("colorize"))
            {
                try
                {
                    FreeImageAPI.FreeImageBitmap tmpJpeg;
                    using (MemoryStream img2 = new MemoryStream())
                    {

                        (img.Clone() as VintasoftImage).Save(img2, new TiffEncoder());
                        img2.Position = 0;
                        tmpJpeg = new FreeImageAPI.FreeImageBitmap(img2);
                    }

                    imgRet = new VintasoftImage(InternalDefault.DMFilters.FreeBmpToStream(InternalDefault.DMFilters.Colorize(tmpJpeg, InternalDefault.clsLUT.eTypesLUT.Jet)), true).Clone() as VintasoftImage;
                    AddEffectsEvent("Colorize", 1, ref NumEffect);
                }
                catch
                {
                    imgRet = null;
                }
            }
            else if (strEffect.ToLower().Equals("invert"))
            {
                try
                {
                    imgRet = new InvertCommand().Execute(img);
                    AddEffectsEvent("Invert", 1, ref NumEffect);
                }
                catch
                {
                    imgRet = null;
                }
            }
            else if (strEffect.ToLower().Equals("highcontrast"))
            {
                try
                {
                    // Brightness unchanged, contrast raised by 100.
                    imgRet = new ChangeBrightnessContrastCommand(0, 100).Execute(img);
                    AddEffectsEvent("HighContrast", 1, ref NumEffect);
                }
                catch
                {
                    imgRet = null;
                }
            }
            else if (strEffect.ToLower().Equals("light"))
            {
                try
                {
                    // Hue and saturation unchanged, luminance raised by 40.
                    imgRet = new ChangeHueSaturationLuminanceCommand(0, 0, 40).Execute(img);
                    AddEffectsEvent("Light", 1, ref NumEffect);
                }
                catch
                {
                    imgRet = null;
                }
            }

            if (NumEffect != string.Empty)
            {
                SetValueParameter("effect", NumEffect, ref Param);
                SetComment(Param, (_Viewer.SelectedAnnotations[0].Data as EmbeddedImageAnnotationData).Image, true);
            }

            return (imgRet.Clone() as VintasoftImage);
        }

        private void altoContrasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EffectImg(_Viewer.AnnotationVisualTool.SelectedAnnotations[0].Data as DMAnnImageData, "HighContrast");
        }

        /// <summary>
        /// Replaces the cell's picture with the effect applied to a clone, then writes the EFFECT
        /// history, built from the Tag read before the effect ran, onto the new picture.
        /// </summary>
        private void EffectImg(DMAnnImageData AnnImage, String strEffect)
        {
            if ((AnnImage as EmbeddedImageAnnotationData).Image != null)
            {
                String Comments = GetComment((AnnImage as EmbeddedImageAnnotationData).Image);

                (AnnImage as EmbeddedImageAnnotationData).Image = ApplyEffects((VintasoftImage)(AnnImage as EmbeddedImageAnnotationData).Image.Clone(), strEffect);

                String NumEffect = "";

                String[] vals = Comments.Split(";".ToCharArray());
                foreach (String val in vals)
                {
                    if (val.ToUpper().StartsWith("EFFECT="))
                    {
                        NumEffect = val.Split("=".ToCharArray())[1];
                        break;
                    }
                }

                // A new effect is appended and a repeat raises the count of the last step:
                // "1INVERT/" plus Light gives "1INVERT/1LIGHT/", and a further Light gives
                // "1INVERT/2LIGHT/".
                AddEffectsEvent(strEffect, 1, ref NumEffect);
                // When the history comes back empty, as when a lone "1INVERT/" is cancelled by a
                // second Invert, nothing is written to the new picture.
                if (NumEffect != string.Empty)
                {
                    SetValueParameter("effect", NumEffect, ref Comments);
                    SetComment(Comments, (AnnImage as EmbeddedImageAnnotationData).Image, true);
                }
            }


        }

        private void luzToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EffectImg(_Viewer.AnnotationVisualTool.SelectedAnnotations[0].Data as DMAnnImageData, "Light");

        }


        /// <summary>
        /// With append, a string Tag gets comment added to its end and a null Tag receives comment;
        /// without append the Tag is replaced; a Tag that is neither null nor a string is left as
        /// it is when append is set.
        /// </summary>
        public void SetComment(String comment, VintasoftImage image, bool append)
        {
            if (append && image.Tag != null && image.Tag is String)
                image.Tag = image.Tag.ToString() + comment;
            else if (!append || image.Tag == null)
                image.Tag = comment;

            // A bare zero rotation is dropped: the whole "CMD=0R/;" entry goes when it is alone,
            // as when the cell is neither turned nor mirrored.
            if (image.Tag.ToString().ToLower().Contains("cmd=0r/;"))
                image.Tag = image.Tag.ToString().Remove(image.Tag.ToString().ToLower().IndexOf("cmd=0r/;"), "cmd=0r/;".Length);

            // Otherwise a leading "0R/" step is cut out of a CMD value, so "CMD=0R/1H/;" becomes
            // "CMD=1H/;".
            if (image.Tag.ToString().ToLower().Contains("=0r/"))
                image.Tag = image.Tag.ToString().Remove(image.Tag.ToString().ToLower().IndexOf("0r/"), "0r/".Length);
        }

        /// <summary>
        /// Returns the picture's Tag text, or "" when the Tag is null or not a string.
        /// </summary>
        public String GetComment(VintasoftImage image)
        {
            if (image.Tag != null && image.Tag is String)
            {
                return image.Tag.ToString(); ;
            }
            return "";
        }

        /// <summary>
        /// Updates an effect history such as "1INVERT/2LIGHT/": the string's last character, the
        /// closing '/', is dropped and the last step is split into a count and a name, matched in
        /// the order INVERT, COLORIZE, HIGHCONTRAST, LIGHT.
        /// </summary>
        private void AddEffectsEvent(string cmd, int value, ref string histEvents)
        {
            string opt = "";
            String strOpt = "";
            int lastVal = 0;

            // An empty history starts as value plus the upper-cased name, such as "1INVERT/".
            if (histEvents.Length > 0)
            {
                // Equal first and last '/' means the history holds one step, which is then the
                // whole string; otherwise the last step is the text after the last remaining '/'.
                if (histEvents.LastIndexOf("/") == histEvents.IndexOf("/"))
                {
                    opt = histEvents.Substring(0, histEvents.Length - 1);
                    histEvents = histEvents.Substring(0, histEvents.Length - 1);

                    if (opt.Contains("INVERT"))
                        strOpt = "INVERT";
                    else if (opt.Contains("COLORIZE"))
                        strOpt = "COLORIZE";
                    else if (opt.Contains("HIGHCONTRAST"))
                        strOpt = "HIGHCONTRAST";
                    else if (opt.Contains("LIGHT"))
                        strOpt = "LIGHT";

                    lastVal = int.TryParse(opt.Substring(0, opt.IndexOf(strOpt)), out lastVal) ? Convert.ToInt32(opt.Substring(0, opt.IndexOf(strOpt))) : 0;
                }
                else
                {
                    histEvents = histEvents.Substring(0, histEvents.Length - 1);
                    opt = histEvents.Substring(histEvents.LastIndexOf("/") + 1);

                    if (opt.Contains("INVERT"))
                        strOpt = "INVERT";
                    else if (opt.Contains("COLORIZE"))
                        strOpt = "COLORIZE";
                    else if (opt.Contains("HIGHCONTRAST"))
                        strOpt = "HIGHCONTRAST";
                    else if (opt.Contains("LIGHT"))
                        strOpt = "LIGHT";

                    lastVal = int.TryParse(opt.Substring(0, opt.IndexOf(strOpt)), out lastVal) ? Convert.ToInt32(opt.Substring(0, opt.IndexOf(strOpt))) : 0;

                }

                if (opt.Length > 0)
                {
                    // Invert following Invert removes the last step, so two inverts in a row
                    // cancel: "1LIGHT/1INVERT/" becomes "1LIGHT/".
                    if (cmd.ToUpper() == "INVERT" && strOpt.ToUpper() == "INVERT")
                    {
                        //INVERSÃO DTC_TK_03-018519
                        if (histEvents.LastIndexOf("/") >= 0)
                            histEvents = histEvents.Substring(0, histEvents.LastIndexOf("/"));
                        else
                            histEvents = "";
                    }
                    else if (cmd.ToUpper() == strOpt.ToUpper())
                    {
                        // The same non-invert effect again raises the last step's count:
                        // "1INVERT/1LIGHT/" becomes "1INVERT/2LIGHT/".
                        if (histEvents.LastIndexOf("/") >= 0)
                            histEvents = histEvents.Remove(histEvents.LastIndexOf('/') + 1) + (++lastVal) + cmd.ToUpper();

                    }
                    else if (strOpt.ToUpper() != cmd.ToUpper())
                    {
                        // A different effect is appended as a new step with count value.
                        histEvents = histEvents + "/" + value + cmd.ToUpper() + "/";
                    }
                }
            }
            else
                histEvents = value + cmd.ToUpper() + "/";

            // Every non-empty result ends with '/'; an empty one stays empty.
            if (histEvents.Length > 0)
            {
                if (histEvents[histEvents.Length - 1].ToString() != "/")
                    histEvents = histEvents + "/";
            }
        }



        /// <summary>
        /// Same scheme as AddEffectsEvent for the CMD history, where a step is a number followed by
        /// one letter: R for rotation, V and H for mirroring.
        /// </summary>
        private void AddRotationEvent(string cmd, float value, ref string histEvents)
        {
            string opt = "";
            String strOpt = "";
            int lastVal = 0;

            if (histEvents.Length > 0)
            {
                if (histEvents.LastIndexOf("/") == histEvents.IndexOf("/"))
                {
                    opt = histEvents.Substring(0, histEvents.Length - 1);
                    histEvents = histEvents.Substring(0, histEvents.Length - 1);
                    // The step's letter is its last character and the number is everything before
                    // it, so "90R" gives R and 90.
                    strOpt = opt.Substring(opt.Length - 1).ToString();
                    lastVal = int.TryParse(opt.Substring(0, opt.Length - 1), out lastVal) ? Convert.ToInt32(opt.Substring(0, opt.Length - 1)) : 0;

                }
                else
                {
                    histEvents = histEvents.Substring(0, histEvents.Length - 1);
                    opt = histEvents.Substring(histEvents.LastIndexOf("/") + 1);
                    strOpt = opt.Substring(opt.Length - 1).ToString();
                    lastVal = int.TryParse(opt.Substring(0, opt.Length - 1), out lastVal) ? Convert.ToInt32(opt.Substring(0, opt.Length - 1)) : 0;

                }


                if (opt.Length > 0)
                {
                    // R following R leaves the history as it was, with its trailing '/' restored
                    // below.
                    if (cmd.ToUpper() == "R" && strOpt.ToUpper() == "R")
                    {
                        //ROTAÇÃO
                    }
                    else if (cmd.ToUpper() == "V" && strOpt.ToUpper() == "V")
                    {
                        //MIH VERTICAL
                        if (histEvents.LastIndexOf("/") >= 0)
                            histEvents = histEvents.Substring(0, histEvents.LastIndexOf("/"));
                        else
                            histEvents = "";
                    }
                    else if (cmd.ToUpper() == "H" && strOpt.ToUpper() == "H")
                    {
                        //MIH HORIZONTAL
                        if (histEvents.LastIndexOf("/") >= 0)
                            histEvents = histEvents.Substring(0, histEvents.LastIndexOf("/"));
                        else
                            histEvents = "";
                    }
                    else if (strOpt.ToUpper() != cmd.ToUpper())
                    {
                        // A different letter appends a step, so "90R/" plus V with value 1 gives
                        // "90R/1V/".
                        histEvents = histEvents + "/" + value + cmd.ToUpper() + "/";
                    }

                }
            }
            else
                histEvents = value + cmd.ToUpper() + "/";


            if (histEvents.Length > 0)
            {
                if (histEvents[histEvents.Length - 1].ToString() != "/")
                    histEvents = histEvents + "/";
            }
        }

        /// <summary>
        /// Sets entry Param, upper-cased, in text made of "KEY=value;" entries: an existing entry's
        /// value is replaced, an empty value removes the entry with its ';', and a missing entry
        /// with a value is appended, so "CMD=90R/;" with b = 2 becomes "CMD=90R/;B=2;".
        /// </summary>
        private void SetValueParameter(string Param, String value, ref string comment)
        {
            // The key is searched case-sensitively in upper case, and an existing entry must end
            // in ';', as this method always writes it.
            if (comment.IndexOf(Param.ToUpper() + "=") >= 0)
            {
                int pos = comment.IndexOf(Param.ToUpper() + "=");

                String strRetirar = comment.Substring(pos);

                strRetirar = comment.Substring(pos, comment.Substring(pos).IndexOf(";"));

                if (value != "")
                {
                    comment = comment.Replace(comment.Substring(pos, comment.Substring(pos).IndexOf(";")), Param.ToUpper() + "=" + value);
                }
                else
                {
                    comment = comment.Replace(comment.Substring(pos, comment.Substring(pos).IndexOf(";") + 1), "");
                }
            }
            else if (value != "")
                comment = comment + Param.ToUpper() + "=" + value + ";";

            // An emptied CMD entry is removed completely.
            comment = comment.Replace("CMD=/;", "");
        }

        /// <summary>
        /// Rebuilds the layout from parallel arrays: l and t give each cell's left and top, r and b
        /// are passed as its width and height, and id gives its Layout_Item_ID. t, r and b must be
        /// at least as long as l.
        /// </summary>
        public void CreateLayout(float[] l, float[] t, float[] r, float[] b, int[] id)
        {
            // Existing annotations are cleared and disposed first, so the layout replaces what was
            // shown instead of adding to it.
            Viewer.AnnotationDataCollection.ClearAndDisposeItems();

            try
            {
                LockWindowUpdate(this.Viewer.Handle);

                for (int i = 0; i < l.Length; i++)
                {
                    DMAnnImageData ann = StartNewPosition(new SizeF(r[i], b[i]));
                    ann.Location = new PointF(l[i], t[i]);
                    // A cell is added only when id is non-null and has an entry for it; otherwise
                    // the built cell is discarded.
                    if (id != null)
                    {
                        if (i < id.Length)
                        {
                            try
                            {
                                ann.Layout_Item_ID = id[i];
                                AddNewImage(ann);
                            }
                            catch (Exception ex)
                            {
                                // A failing cell is reported and the loop goes on with the next
                                // one.
                                MessageBox.Show(ex.Message);
                            }
                        }
                    }
                    // Every pass leaves the viewer in None mode, even though AddNewImage puts the
                    // edit menu on it.
                    Viewer.AnnotationInteractionMode = AnnotationInteractionMode.None;

                }
            }
            finally
            {
                // Releasing in finally keeps the viewer from staying frozen when a cell throws.
                LockWindowUpdate(IntPtr.Zero);
            }
        }

        /// <summary>
        /// Replays stored parameter text onto cell idxAux, for example
        /// "B=2;CMD=90R/1V/;EFFECT=1INVERT/2LIGHT/;", handling entries in the order they appear in
        /// the text. The cmd and effect values are split on '=' and '/', so the key token and empty
        /// tokens match none of the suffixes. An R token rotates by its number. A V or H token
        /// toggles the mirror once whatever its count, and Invert also runs once. Colorize,
        /// HighContrast and Light run count times. The border and mirror steps act on the first
        /// selected annotation, so cell idxAux is selected first. Each replayed step records itself
        /// again through the same methods that wrote the text.
        /// </summary>
        private void ApplyParamImg(int idxAux, String Param)
        {
            DMAnnImageData DMAnnData = (this._Viewer.AnnotationDataCollection[idxAux] as DMAnnImageData);
            AnnotationView_Click(DMAnnData, null);

            int value = 0;
            if (Param != "")
            {

                String[] opts = Param.Split(";".ToCharArray());
                foreach (String opt in opts)
                {
                    if (opt.ToUpper().StartsWith("B="))
                    {
                        if (int.TryParse(opt.Substring(opt.IndexOf('=') + 1), out value))
                        {
                            // The border is given the cell's current picture itself, not a clone.
                            AddBorderEvent(DMAnnData.Image, value);
                        }
                    }
                    else if (opt.ToUpper().StartsWith("CMD="))
                    {

                        String[] cmds = opt.Split("=/".ToCharArray());
                        foreach (String cmd in cmds)
                        {
                            if (cmd.ToUpper().EndsWith("R"))
                            {
                                if (int.TryParse(cmd.Substring(0, cmd.ToUpper().IndexOf('R')), out value))
                                {

                                    // The stored number is added to the cell's current rotation:
                                    // "90R" turns a cell at 0 to 90.
                                    EffectRotation(_Viewer.AnnotationViewCollection[idxAux], value);
                                }
                            }
                            else if (cmd.ToUpper().EndsWith("V"))
                            {
                                if (int.TryParse(cmd.Substring(0, cmd.ToUpper().IndexOf('V')), out value))
                                {
                                    EffectMirror(false);
                                }
                            }
                            else if (cmd.ToUpper().EndsWith("H"))
                            {
                                if (int.TryParse(cmd.Substring(0, cmd.ToUpper().IndexOf('H')), out value))
                                {
                                    EffectMirror(true);
                                }
                            }
                        }
                    }
                    else if (opt.ToUpper().StartsWith("EFFECT="))
                    {
                        String[] effect = opt.Split("=/".ToCharArray());
                        foreach (String cmd in effect)
                        {
                            if (cmd.ToUpper().EndsWith("INVERT"))
                            {
                                if (int.TryParse(cmd.Substring(0, cmd.ToUpper().IndexOf("INVERT")), out value))
                                {
                                    EffectImg(_Viewer.AnnotationViewCollection[idxAux].Data as DMAnnImageData, "Invert");
                                }
                            }
                            else if (cmd.ToUpper().EndsWith("COLORIZE"))
                            {
                                if (int.TryParse(cmd.Substring(0, cmd.ToUpper().IndexOf("COLORIZE")), out value))
                                {
                                    
                                    for (int i = 0; i < value; i++)
                                    {
                                        EffectImg(_Viewer.AnnotationViewCollection[idxAux].Data as DMAnnImageData, "Colorize");
                                    }
                                }
                            }
                            else if (cmd.ToUpper().EndsWith("HIGHCONTRAST"))
                            {
                                if (int.TryParse(cmd.Substring(0, cmd.ToUpper().IndexOf("HIGHCONTRAST")), out value))
                                {
                                    for (int i = 0; i < value; i++)
                                    {
                                        EffectImg(_Viewer.AnnotationViewCollection[idxAux].Data as DMAnnImageData, "HighContrast");
                                    }
                                }
                            }
                            else if (cmd.ToUpper().EndsWith("LIGHT"))
                            {
                                if (int.TryParse(cmd.Substring(0, cmd.ToUpper().IndexOf("LIGHT")), out value))
                                {
                                    for (int i = 0; i < value; i++)
                                    {
                                        EffectImg(_Viewer.AnnotationViewCollection[idxAux].Data as DMAnnImageData, "Light");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the collection index of the first cell with that Layout_Item_ID, or -1 when none
        /// has it; each item is read as DMAnnImageData.
        /// </summary>
        public int getCellIndex(int Layout_Item_ID)
        {

            for (int i = 0; i < _Viewer.AnnotationDataCollection.Count; i++)
            {
                if ((_Viewer.AnnotationDataCollection[i] as DMAnnImageData).Layout_Item_ID == Layout_Item_ID)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// idx is a Layout_Item_ID; it is resolved here to check the cell exists and to pass its
        /// index to ApplyParamImg, while the four-argument overload resolves it again.
        /// </summary>
        public void SetImage(System.Drawing.Image imagem, int idx, int ID_Imagem, int ID_Paciente, string Param)
        {
            int idxAux = getCellIndex(idx); ;

            if (idxAux >= 0)
            {
                SetImage(imagem, idx, ID_Imagem, ID_Paciente);
                if (Param != "")
                {
                    ApplyParamImg(idxAux, Param);
                }

                // Repaints so the replayed steps show.
                _Viewer.Invalidate();
            }
        }

        /// <summary>
        /// Loads the processed database picture for the ids, burns its stored annotations in and
        /// puts it in the cell with Layout_Item_ID idx; imagem is only checked for null and is not
        /// displayed. idx 0 or an empty collection does nothing.
        /// </summary>
        public void SetImage(System.Drawing.Image imagem, int idx, int id_imagem, int id_paciente)
        {
            if (idx != 0)
            {
                if (imagem != null)
                {
                    if ((_Viewer.AnnotationDataCollection as AnnotationDataCollection).Count > 0)
                    {
                        idx = getCellIndex(idx);
                        if (idx >= 0)
                        {
                            ImagemBD imgBD = new ImagemBD();

                            Bitmap tmpImg = new Bitmap(new Bitmap(imgBD.GetImagemBD(id_paciente, new List<int> { id_imagem }, ImagemBD.eImage.imgProcessada)[0]));

                            (_Viewer.AnnotationDataCollection[idx] as EmbeddedImageAnnotationData).Image = GetAnotacoes_Imagem(id_imagem, id_paciente, new VintasoftImage(tmpImg, false));

                            (_Viewer.AnnotationDataCollection[idx] as DMAnnImageData).MaintainAspectRatio = true;
                            (_Viewer.AnnotationDataCollection[idx] as DMAnnImageData).ID_Imagem = id_imagem;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Replaces the background with the black resource and burns a dark gray grid onto it: 16
        /// horizontal and 20 vertical lines offset by 5 pixels, plus one line along the bottom
        /// edge.
        /// </summary>
        void CreateGrid()
        {
            this._Viewer.Image = new VintasoftImage(Template.Properties.Resource.BlackBackground, false);

            LineAnnotationData line;
            // Integer steps: a 1280 by 1024 image gives stepX = 64 and stepY = 64, so horizontal
            // lines sit at y = 5, 69, ... 965 and vertical ones at x = 5, 69, ... 1221.
            int stepX = this.Viewer.Image.Width / 20;
            int stepY = this.Viewer.Image.Height / 16;

            for (int i = 0; i < 16; i++)
            {
                line = new LineAnnotationData();
                line.StartPoint = new PointF(0, (i * stepY) + 5);
                line.EndPoint = new PointF(this.Viewer.Image.Width, (i * stepY) + 5);
                line.Outline.Color = Color.FromArgb(64, 64, 64);
                line.CanResize = false;
                this.Viewer.AddAndBuildAnnotation(line);
            }

            for (int i = 0; i < 20; i++)
            {
                line = new LineAnnotationData();
                line.StartPoint = new PointF((i * stepX) + 5, 0);
                line.EndPoint = new PointF((i * stepX) + 5, this.Viewer.Image.Height);
                line.Outline.Color = Color.FromArgb(64, 64, 64);
                line.CanResize = false;
                this.Viewer.AddAndBuildAnnotation(line);
            }

            // The last row of pixels gets its own line, since the loop's last horizontal line
            // stops short of the bottom.
            line = new LineAnnotationData();
            line.StartPoint = new PointF(0, this.Viewer.Image.Height - 1);
            line.EndPoint = new PointF(this.Viewer.Image.Width, this.Viewer.Image.Height - 1);
            line.Outline.Color = Color.FromArgb(64, 64, 64);
            line.CanResize = false;
            this.Viewer.AddAndBuildAnnotation(line);

            // Burning fixes the lines into the background image itself.
            this.Viewer.AnnotationViewController.BurnAnnotationCollectionOnImage(_Viewer.Image);
        }

        /// <summary>
        /// Moves the location-change handler from the old focused view to the new one, descending
        /// through composite data by first child to the innermost item; sticky notes passed on the
        /// way get or lose the collapse handler.
        /// </summary>
        private void annotationViewer1_FocusedAnnotationViewChanged(object sender, AnnotationViewChangedEventArgs e)
        {
            AnnotationView oldAnnotationView = e.OldValue;
            if (oldAnnotationView != null)
            {
                AnnotationData focusedData = oldAnnotationView.Data;
                while (focusedData is CompositeAnnotationData)
                {
                    // if sticky note is focused
                    CompositeAnnotationData compositeAnnotationData = (CompositeAnnotationData)focusedData;
                    if (compositeAnnotationData is StickyNoteAnnotationData)
                        compositeAnnotationData.PropertyChanged -= new EventHandler<ObjectPropertyChangedEventArgs>(compositeData_PropertyChanged);

                    foreach (AnnotationData data in compositeAnnotationData)
                    {
                        focusedData = data;
                        break;
                    }
                }

                // Unhooking follows the same descent as hooking, so it reaches the item that was
                // hooked when this view gained focus.
                focusedData.PropertyChanged -= new EventHandler<ObjectPropertyChangedEventArgs>(FocusedAnnotationData_PropertyChanged);
            }

            AnnotationView newAnnotationView = e.NewValue;
            if (newAnnotationView != null)
            {
                AnnotationData focusedData = newAnnotationView.Data;
                while (focusedData is CompositeAnnotationData)
                {
                    // if sticky note is focused
                    CompositeAnnotationData compositeAnnotationData = (CompositeAnnotationData)focusedData;
                    if (compositeAnnotationData is StickyNoteAnnotationData)
                        compositeAnnotationData.PropertyChanged += new EventHandler<ObjectPropertyChangedEventArgs>(compositeData_PropertyChanged);

                    foreach (AnnotationData data in compositeAnnotationData)
                    {
                        focusedData = data;
                        break;
                    }
                }
                focusedData.PropertyChanged += new EventHandler<ObjectPropertyChangedEventArgs>(FocusedAnnotationData_PropertyChanged);
                // Kept so compositeData_PropertyChanged can move the handler later.
                _focusedAnnotationData = focusedData;
            }
        }

        /// <summary>
        /// When annotation data property are changed.
        /// </summary>
        void FocusedAnnotationData_PropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            // When the focused item is dragged with the Move interaction while several annotations
            // are selected, the same shift is applied to the others: a move from (10, 10) to (15,
            // 20) moves every other selected item by (5, 10).
            if (e.PropertyName == "Location")
            {
                if (Viewer.SelectedAnnotations.Count > 1)
                {
                    AnnotationView annotationView = Viewer.AnnotationVisualTool.FocusedAnnotationView;
                    if (annotationView != null && annotationView.InteractionController != null)
                    {
                        InteractionArea focusedInteractionArea = annotationView.InteractionController.FocusedInteractionArea;
                        if (focusedInteractionArea != null && focusedInteractionArea.InteractionName == "Move")
                        {
                            PointF oldPos = (PointF)e.OldValue;
                            PointF newPos = (PointF)e.NewValue;
                            PointF delta = new PointF(newPos.X - oldPos.X, newPos.Y - oldPos.Y);
                            AnnotationData[] datas = new AnnotationData[Viewer.SelectedAnnotations.Count];
                            for (int i = 0; i < Viewer.SelectedAnnotations.Count; i++)
                            {
                                datas[i] = Viewer.SelectedAnnotations[i].Data;
                            }
                            ChangeLocation(delta, datas, (AnnotationData)sender);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes the location of specified annotations by specified delta.
        /// </summary>
        /// <param name="locationDelta">The delta that will be applied to location of annotation view.</param>
        /// <param name="annotations">The new annotation views.</param>
        /// <param name="source">The source annotation data.</param>
        private void ChangeLocation(PointF locationDelta, AnnotationData[] annotations, AnnotationData source)
        {
            foreach (AnnotationData annData in annotations)
            {
                // Composite data is expanded into its children, recursively, so only leaf items
                // are moved.
                if (annData is CompositeAnnotationData)
                {
                    CompositeAnnotationData compositeData = (CompositeAnnotationData)annData;
                    List<AnnotationData> datas = new List<AnnotationData>();
                    foreach (AnnotationData data in compositeData)
                    {
                        datas.Add(data);
                    }
                    ChangeLocation(locationDelta, datas.ToArray(), source);
                }
                else
                {
                    // The sender is skipped because its own move already happened.
                    if (annData != source)
                    {
                        PointF location = annData.Location;
                        annData.Location = new PointF(location.X + locationDelta.X, location.Y + locationDelta.Y);
                    }
                }
            }
        }

        /// <summary>
        /// When a sticky note is collapsed or expanded, the location handler is moved from
        /// _focusedAnnotationData to the note's first child.
        /// </summary>
        void compositeData_PropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            StickyNoteAnnotationData stickyAnnotationData = sender as StickyNoteAnnotationData;
            if (stickyAnnotationData != null)
            {
                if (e.PropertyName == "CollapsedType" || e.PropertyName == "IsCollapsed")
                {
                    if (_focusedAnnotationData != null)
                        _focusedAnnotationData.PropertyChanged -= new EventHandler<ObjectPropertyChangedEventArgs>(FocusedAnnotationData_PropertyChanged);
                    foreach (AnnotationData data in (CompositeAnnotationData)stickyAnnotationData)
                    {
                        _focusedAnnotationData = data;
                        _focusedAnnotationData.PropertyChanged += new EventHandler<ObjectPropertyChangedEventArgs>(FocusedAnnotationData_PropertyChanged);
                        break;
                    }
                }
            }
        }

    }
}
