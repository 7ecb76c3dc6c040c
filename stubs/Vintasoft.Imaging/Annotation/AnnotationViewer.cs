// Stand-in for Vintasoft Imaging (annotation viewer, views and their tools), which no package registry serves.
// The viewer shows its image with the annotations of that image drawn on it; annotations are built by dragging the
// mouse, selected by clicking, burnt onto the image, rotated with it, cut/copied/pasted and deleted; a right click opens
// the annotation's context menu, and a change of an annotation (or of its image) redraws the viewer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Vintasoft.Imaging.Annotation.UI.VisualTools;
using Vintasoft.Imaging.Annotation.UI.VisualTools.UserInteraction;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.UI.VisualTools.UserInteraction;
using Vintasoft.Imaging.UIActions;

namespace Vintasoft.Imaging.UIActions
{
    /// <summary>An action of a tool (delete, cut, copy, paste).</summary>
    public partial class UIAction
    {
        readonly Func<bool> _isEnabled;
        readonly Action _execute;
        internal UIAction(Func<bool> isEnabled, Action execute) { _isEnabled = isEnabled; _execute = execute; }
        public bool IsEnabled { get { return _isEnabled(); } }
        public void Execute() { if (IsEnabled) _execute(); }
    }

    /// <summary>Pastes the copied items moved by an offset.</summary>
    public partial class PasteItemWithOffsetUIAction : UIAction
    {
        internal PasteItemWithOffsetUIAction(Func<bool> isEnabled, Action execute) : base(isEnabled, execute) { }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
    }
}

namespace Vintasoft.Imaging.Annotation.UI.VisualTools.UserInteraction
{
    public enum GripMode { Rectangular, Points, RectangularAndPoints }

    /// <summary>Builds a point-based annotation from the points the mouse passes while its button is down.</summary>
    public partial class PointBasedAnnotationFreehandBuilder : IInteractionController
    {
        public PointBasedAnnotationFreehandBuilder(IPointBasedAnnotation annotation, int minPointCount, float minStep)
        {
            Annotation = annotation; MinPointCount = minPointCount; MinStep = minStep;
            FinishBuildingByDoubleMouseClick = true;
        }
        public IPointBasedAnnotation Annotation { get; private set; }
        public int MinPointCount { get; private set; }
        public float MinStep { get; private set; }
        public bool FinishBuildingByDoubleMouseClick { get; set; }
        public InteractionArea FocusedInteractionArea { get { return null; } }
    }
}

namespace Vintasoft.Imaging.Annotation.UI.VisualTools
{
    public partial class AnnotationViewEventArgs : EventArgs
    {
        public AnnotationViewEventArgs(AnnotationView annotationView) { AnnotationView = annotationView; }
        public AnnotationView AnnotationView { get; private set; }
    }

    /// <summary>The selected views of a viewer.</summary>
    public partial class AnnotationViewSelection : IEnumerable<AnnotationView>
    {
        readonly List<AnnotationView> _items = new List<AnnotationView>();
        public event EventHandler Changed;
        void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
        public int Count { get { return _items.Count; } }
        public AnnotationView this[int index] { get { return _items[index]; } }
        public bool Contains(AnnotationView v) { return _items.Contains(v); }
        public void Add(AnnotationView v) { if (v != null && !_items.Contains(v)) { _items.Add(v); OnChanged(); } }
        public void Remove(AnnotationView v) { if (_items.Remove(v)) OnChanged(); }
        public void Clear() { if (_items.Count > 0) { _items.Clear(); OnChanged(); } }
        internal void Retain(Func<AnnotationView, bool> keep) { if (_items.RemoveAll(v => !keep(v)) > 0) OnChanged(); }
        public IEnumerator<AnnotationView> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>The tool that draws, selects and edits annotations of its viewer.</summary>
    public partial class AnnotationVisualTool : VisualTool
    {
        readonly AnnotationViewer _viewer;
        List<AnnotationData> _clipboard = new List<AnnotationData>();

        internal AnnotationVisualTool(AnnotationViewer viewer)
        {
            _viewer = viewer;
            Attach(viewer);
            DeleteAction = new UIAction(() => SelectedAnnotations.Count > 0, () =>
            {
                foreach (AnnotationView v in SelectedAnnotations.ToArray()) _viewer.AnnotationDataCollection.Remove(v.Data);
            });
            CopyAction = new UIAction(() => SelectedAnnotations.Count > 0, () =>
            {
                _clipboard = SelectedAnnotations.Select(v => (AnnotationData)v.Data.Clone()).ToList();
            });
            CutAction = new UIAction(() => SelectedAnnotations.Count > 0, () => { CopyAction.Execute(); DeleteAction.Execute(); });
            PasteAction = new PasteItemWithOffsetUIAction(() => _clipboard.Count > 0, () =>
            {
                foreach (AnnotationData d in _clipboard)
                {
                    AnnotationData c = (AnnotationData)d.Clone();
                    c.Offset(PasteAction.OffsetX, PasteAction.OffsetY);
                    _viewer.AnnotationDataCollection.Add(c);
                }
            });
        }

        public AnnotationViewSelection SelectedAnnotations { get { return _viewer.SelectedAnnotations; } }
        public AnnotationView FocusedAnnotationView { get { return _viewer.FocusedAnnotationView; } }
        public UIAction DeleteAction { get; private set; }
        public UIAction CopyAction { get; private set; }
        public UIAction CutAction { get; private set; }
        public PasteItemWithOffsetUIAction PasteAction { get; private set; }

        public override void Reset() { _viewer.CancelAnnotationBuilding(); }
        internal override void Attach(ImageViewer viewer) { if (ImageViewer == null) base.Attach(viewer); }
        internal override void MouseDown(MouseEventArgs e) { _viewer.AnnotationMouseDown(e); }
        internal override void MouseMove(MouseEventArgs e) { _viewer.AnnotationMouseMove(e); }
        internal override void MouseUp(MouseEventArgs e) { _viewer.AnnotationMouseUp(e); }
    }
}

namespace Vintasoft.Imaging.Annotation.UI
{
    public enum AnnotationInteractionMode { None, View, Author, New }

    public partial class AnnotationViewChangedEventArgs : PropertyChangedEventArgs<AnnotationView>
    {
        public AnnotationViewChangedEventArgs(AnnotationView oldValue, AnnotationView newValue) : base(oldValue, newValue) { }
    }

    public partial class AnnotationInteractionModeChangingEventArgs : PropertyChangedEventArgs<AnnotationInteractionMode>
    {
        public AnnotationInteractionModeChangingEventArgs(AnnotationInteractionMode oldValue, AnnotationInteractionMode newValue) : base(oldValue, newValue) { }
    }

    public partial class AnnotationLinkClickedEventArgs : EventArgs
    {
        public AnnotationLinkClickedEventArgs(string linkText) { LinkText = linkText; }
        public string LinkText { get; private set; }
    }

    public interface IPointBasedAnnotation
    {
        PointF[] Points { get; set; }
    }

    /// <summary>What the viewer shows of one annotation data; geometry and pen are the data's.</summary>
    public partial class AnnotationView : IInteractionController
    {
        public AnnotationView(AnnotationData data) { Data = data; Transformer = this; }

        public AnnotationData Data { get; private set; }
        public PointF Location { get { return Data.Location; } set { Data.Location = value; } }
        public SizeF Size { get { return Data.Size; } set { Data.Size = value; } }
        public AnnotationPen Outline { get { return Data.Outline; } set { Data.Outline = value; } }
        public string ModifiedBy { get { return Data.ModifiedBy; } set { Data.ModifiedBy = value; } }
        public float Rotation { get { return Data.Rotation; } set { Data.Rotation = value; } }
        public string ToolTip { get { return Data.ToolTip; } set { Data.ToolTip = value; } }
        public bool CanMirror { get; set; }
        public bool HorizontalMirrored
        {
            get { EmbeddedImageAnnotationData e = Data as EmbeddedImageAnnotationData; return e != null && e.HorizontalMirrored; }
            set { EmbeddedImageAnnotationData e = Data as EmbeddedImageAnnotationData; if (e != null) e.HorizontalMirrored = value; }
        }
        public bool VerticalMirrored
        {
            get { EmbeddedImageAnnotationData e = Data as EmbeddedImageAnnotationData; return e != null && e.VerticalMirrored; }
            set { EmbeddedImageAnnotationData e = Data as EmbeddedImageAnnotationData; if (e != null) e.VerticalMirrored = value; }
        }
        public ContextMenuStrip ContextMenuStrip { get; set; }

        /// <summary>Raised when the view is clicked in the viewer.</summary>
        public event MouseEventHandler Click;
        internal void OnClick(MouseEventArgs e) { if (Click != null) Click(this, e); }

        public IInteractionController InteractionController { get; set; }
        public IInteractionController Transformer { get; private set; }
        public IInteractionController Builder { get; set; }

        /// <summary>The part under the mouse while it is pressed ("Move" when the view is dragged).</summary>
        public InteractionArea FocusedInteractionArea { get; internal set; }

        internal bool HitTest(PointF p)
        {
            RectangleF r = Data.GetBoundingBox();
            r.Inflate(Math.Max(3, Data.Outline == null ? 3 : Data.Outline.Width), Math.Max(3, Data.Outline == null ? 3 : Data.Outline.Width));
            return r.Contains(p);
        }
    }

    public partial class LineAnnotationViewBase : AnnotationView, IPointBasedAnnotation
    {
        public LineAnnotationViewBase(AnnotationData data) : base(data) { }
        public GripMode GripMode { get; set; }
        public PointF[] Points
        {
            get { return ((PointBasedAnnotationData)Data).Points; }
            set { ((PointBasedAnnotationData)Data).Points = value; }
        }
    }

    public partial class RulerAnnotationView : LineAnnotationViewBase
    {
        public RulerAnnotationView(AnnotationData data) : base(data) { }
    }

    public partial class LinkAnnotationView : AnnotationView
    {
        public LinkAnnotationView(AnnotationData data) : base(data) { }
        public event EventHandler<AnnotationLinkClickedEventArgs> LinkClicked;
        internal void OnLinkClicked(string text) { if (LinkClicked != null) LinkClicked(this, new AnnotationLinkClickedEventArgs(text)); }
    }

    public static partial class AnnotationViewFactory
    {
        public static AnnotationView CreateView(AnnotationData data)
        {
            if (data is RulerAnnotationData) return new RulerAnnotationView(data);
            if (data is PointBasedAnnotationData) return new LineAnnotationViewBase(data);
            if (data is LinkAnnotationData) return new LinkAnnotationView(data);
            return new AnnotationView(data);
        }
    }

    /// <summary>The views of the focused image's annotations, in the same order.</summary>
    public partial class AnnotationViewCollection : IEnumerable<AnnotationView>
    {
        readonly AnnotationViewer _viewer;
        internal AnnotationViewCollection(AnnotationViewer viewer) { _viewer = viewer; }
        public int Count { get { return _viewer.AnnotationDataCollection.Count; } }
        public AnnotationView this[int index] { get { return _viewer.ViewOf(_viewer.AnnotationDataCollection[index]); } }
        public IEnumerator<AnnotationView> GetEnumerator() { return _viewer.AnnotationDataCollection.Select(d => _viewer.ViewOf(d)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

}

namespace Vintasoft.Imaging.Annotation
{
    using Vintasoft.Imaging.Annotation.UI;

    /// <summary>Annotations of each image of an image collection (a viewer's or one built by the caller).</summary>
    public partial class AnnotationDataController
    {
        readonly AnnotationViewer _viewer;
        readonly ConditionalWeakTable<VintasoftImage, AnnotationDataCollection> _byImage = new ConditionalWeakTable<VintasoftImage, AnnotationDataCollection>();
        internal AnnotationDataController(AnnotationViewer viewer) { _viewer = viewer; }
        public AnnotationDataController(ImageCollection images) { _images = images; }
        readonly ImageCollection _images;

        public ImageCollection Images { get { return _viewer != null ? _viewer.Images : _images; } }

        public AnnotationDataCollection this[int index] { get { return Of(Images[index]); } }

        public AnnotationDataCollection GetAnnotations(int index) { return this[index]; }

        internal AnnotationDataCollection Of(VintasoftImage image)
        {
            if (image == null) return null;
            return _byImage.GetValue(image, i => new AnnotationDataCollection());
        }

        /// <summary>Inserts at targetIndex a copy of image sourceIndex with copies of its annotations.</summary>
        public void CloneImageWithAnnotations(int sourceIndex, int targetIndex)
        {
            VintasoftImage copy = Images[sourceIndex].Clone();
            AnnotationDataCollection anns = (AnnotationDataCollection)this[sourceIndex].Clone();
            _byImage.Add(copy, anns);
            Images.Insert(targetIndex, copy);
        }

        /// <summary>Rotates the image (by any angle, clockwise in degrees) and moves its annotations with it.</summary>
        public void RotateImageWithAnnotations(VintasoftImage image, float angle, BorderColorType borderColorType)
        {
            int w = image.Width, h = image.Height;
            double rad = angle * Math.PI / 180, cos = Math.Cos(rad), sin = Math.Sin(rad);
            int nw = (int)Math.Round(Math.Abs(w * cos) + Math.Abs(h * sin)), nh = (int)Math.Round(Math.Abs(w * sin) + Math.Abs(h * cos));
            Color border = borderColorType == BorderColorType.White ? Color.White : Color.Black;
            Bitmap dst = new Bitmap(Math.Max(1, nw), Math.Max(1, nh), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Bitmap src = image.GetAsBitmap())
            {
                EditorCommandsUtil.CopyResolution(src, dst);
                using (Graphics g = Graphics.FromImage(dst))
                {
                    g.Clear(border);
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.TranslateTransform(nw / 2f, nh / 2f);
                    g.RotateTransform(angle);
                    g.TranslateTransform(-w / 2f, -h / 2f);
                    g.DrawImage(src, 0, 0, w, h);
                }
            }
            image.Bitmap = dst;
            foreach (AnnotationData d in Of(image))
            {
                Func<PointF, PointF> map = p =>
                {
                    double x = p.X - w / 2.0, y = p.Y - h / 2.0;
                    return new PointF((float)(x * cos - y * sin + nw / 2.0), (float)(x * sin + y * cos + nh / 2.0));
                };
                PointBasedAnnotationData pb = d as PointBasedAnnotationData;
                if (pb != null) { pb.Points = pb.Points.Select(map).ToArray(); continue; }
                RectangleF r = d.GetBoundingBox();
                PointF c = map(new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
                bool swap = Math.Abs(sin) > Math.Abs(cos);
                SizeF s = swap ? new SizeF(r.Height, r.Width) : r.Size;
                d.Size = s;
                d.Location = new PointF(c.X - s.Width / 2, c.Y - s.Height / 2);
            }
            if (_viewer != null) _viewer.Invalidate();
        }
    }
}

namespace Vintasoft.Imaging.Annotation.UI
{
    /// <summary>Burns annotations onto images.</summary>
    public partial class AnnotationViewController
    {
        readonly AnnotationViewer _viewer;
        internal AnnotationViewController(AnnotationViewer viewer) { _viewer = viewer; }
        public AnnotationViewController(AnnotationDataController dataController) { _dataController = dataController; }
        readonly AnnotationDataController _dataController;

        public AnnotationDataController DataController { get { return _viewer != null ? _viewer.AnnotationDataController : _dataController; } }
        public ImageCollection Images { get { return DataController.Images; } }

        public void BurnAnnotationCollectionOnImage(int index) { BurnAnnotationCollectionOnImage(Images[index]); }

        /// <summary>A copy of image index with its visible annotations drawn into its pixels; the image and its annotations stay as they are.</summary>
        public VintasoftImage GetImageWithAnnotations(int index)
        {
            VintasoftImage copy = Images[index].Clone();
            Bitmap bmp = Burn(copy.GetAsBitmap(), DataController[index]);
            copy.Bitmap = bmp;
            return copy;
        }

        static Bitmap Burn(Bitmap bmp, AnnotationDataCollection anns)
        {
            if ((bmp.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) != 0)
            {
                Bitmap rgb = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                EditorCommandsUtil.CopyResolution(bmp, rgb);
                using (Graphics g = Graphics.FromImage(rgb)) g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
                bmp.Dispose();
                bmp = rgb;
            }
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                foreach (AnnotationData d in anns) if (d.IsVisible) d.Draw(g);
            }
            return bmp;
        }

        /// <summary>Draws the image's visible annotations into its pixels and removes them from its collection.</summary>
        public void BurnAnnotationCollectionOnImage(VintasoftImage image)
        {
            AnnotationDataCollection anns = DataController.Of(image);
            if (anns.Count == 0) return;
            image.Bitmap = Burn(image.GetAsBitmap(), anns);
            anns.ClearAndDisposeItems();
            if (_viewer != null) _viewer.Invalidate();
        }
    }

    /// <summary>Image viewer that also shows, builds and edits the annotations of its images.</summary>
    public partial class AnnotationViewer : ImageViewer
    {
        readonly ConditionalWeakTable<AnnotationData, AnnotationView> _views = new ConditionalWeakTable<AnnotationData, AnnotationView>();
        readonly AnnotationViewSelection _selected = new AnnotationViewSelection();
        AnnotationDataCollection _watched;
        AnnotationView _focused;
        AnnotationView _building;
        PointF? _dragStart;
        PointF _lastMouse;
        AnnotationView _moving;

        public event EventHandler<AnnotationViewEventArgs> AnnotationBuildingStarted;
        public event EventHandler<AnnotationViewEventArgs> AnnotationBuildingFinished;
        public event EventHandler<AnnotationViewEventArgs> AnnotationBuildingCanceled;
        public event EventHandler<AnnotationViewChangedEventArgs> FocusedAnnotationViewChanged;
        public event KeyEventHandler DeleteKeyPressed;

        public AnnotationViewer()
        {
            AnnotationDataController = new AnnotationDataController(this);
            AnnotationViewController = new AnnotationViewController(this);
            AnnotationViewCollection = new AnnotationViewCollection(this);
            AnnotationVisualTool = new AnnotationVisualTool(this);
            AnnotationSelectionTool = new RectangularSelectionTool();
            AnnotationInteractionMode = AnnotationInteractionMode.Author;
            VisualTool = AnnotationVisualTool;
        }

        AnnotationInteractionMode _interactionMode;
        public event EventHandler<AnnotationInteractionModeChangingEventArgs> AnnotationInteractionModeChanging;

        /// <summary>How the mouse works on annotations; AnnotationInteractionModeChanging is raised before a new mode is set.</summary>
        public AnnotationInteractionMode AnnotationInteractionMode
        {
            get { return _interactionMode; }
            set
            {
                if (value != _interactionMode && AnnotationInteractionModeChanging != null)
                    AnnotationInteractionModeChanging(this, new AnnotationInteractionModeChangingEventArgs(_interactionMode, value));
                _interactionMode = value;
            }
        }
        public bool IsAnnotationBoundingRectEnabled { get; set; }

        /// <summary>Rectangle (image pixels) meant to bound the annotations; the stand-in keeps it but does not restrict moves.</summary>
        public Rectangle AnnotationBoundingRect { get; set; }
        public Shortcut ShortcutDelete { get; set; }
        public AnnotationVisualTool AnnotationVisualTool { get; private set; }
        public VisualTool AnnotationSelectionTool { get; private set; }
        public AnnotationDataController AnnotationDataController { get; private set; }
        public AnnotationViewController AnnotationViewController { get; private set; }
        public AnnotationViewCollection AnnotationViewCollection { get; private set; }
        public AnnotationViewSelection SelectedAnnotations { get { return _selected; } }

        /// <summary>Annotations of the focused image (empty collection while there is no image).</summary>
        public AnnotationDataCollection AnnotationDataCollection
        {
            get { return Image == null ? _noImage : AnnotationDataController.Of(Image); }
        }
        readonly AnnotationDataCollection _noImage = new AnnotationDataCollection();

        internal AnnotationView ViewOf(AnnotationData data) { return _views.GetValue(data, AnnotationViewFactory.CreateView); }

        /// <summary>Registers a view made by the caller for its data.</summary>
        void Register(AnnotationView view)
        {
            AnnotationView existing;
            if (_views.TryGetValue(view.Data, out existing)) { if (existing == view) return; _views.Remove(view.Data); }
            _views.Add(view.Data, view);
        }

        internal override void OnImagesChanged()
        {
            AnnotationDataCollection current = AnnotationDataCollection;
            if (_watched != current)
            {
                if (_watched != null) _watched.Changed -= Collection_Changed;
                _watched = current;
                _watched.Changed += Collection_Changed;
                foreach (AnnotationData d in _watched) Watch(d);
                _selected.Clear();
                FocusedAnnotationView = null;
            }
        }

        void Collection_Changed(object sender, CollectionChangeEventArgs<AnnotationData> e)
        {
            AnnotationDataCollection c = (AnnotationDataCollection)sender;
            _selected.Retain(v => c.Contains(v.Data));
            if (_focused != null && !c.Contains(_focused.Data)) FocusedAnnotationView = null;
            if (_building != null && !c.Contains(_building.Data)) _building = null;
            if (e.NewValue != null) Watch(e.NewValue);
            Invalidate();
        }

        /// <summary>Redraws when a property of the annotation (its image, rotation, mirroring, place) changes.</summary>
        void Watch(AnnotationData d)
        {
            d.PropertyChanged -= Data_PropertyChanged;
            d.PropertyChanged += Data_PropertyChanged;
        }

        void Data_PropertyChanged(object sender, ObjectPropertyChangedEventArgs e) { Invalidate(); }

        public AnnotationView FocusedAnnotationView
        {
            get { return _focused; }
            set
            {
                if (_focused == value) return;
                AnnotationView old = _focused;
                _focused = value;
                if (FocusedAnnotationViewChanged != null) FocusedAnnotationViewChanged(this, new AnnotationViewChangedEventArgs(old, value));
                Invalidate();
            }
        }

        public AnnotationData FocusedAnnotationData { get { return _focused == null ? null : _focused.Data; } }

        public bool IsAnnotationBuilding { get { return _building != null; } }

        public void AddAndBuildAnnotation(AnnotationData data) { AddAndBuildAnnotation(ViewOf(data)); }

        /// <summary>Adds the view's data to the focused image and lets the mouse draw it (drag from corner to corner).</summary>
        public void AddAndBuildAnnotation(AnnotationView view)
        {
            if (Image == null) throw new InvalidOperationException("The viewer has no image.");
            if (_building != null) FinishAnnotationBuilding();
            Register(view);
            AnnotationDataCollection.Add(view.Data);
            _building = view;
            _dragStart = null;
            FocusedAnnotationView = view;
            if (AnnotationBuildingStarted != null) AnnotationBuildingStarted(this, new AnnotationViewEventArgs(view));
        }

        public void FinishAnnotationBuilding()
        {
            AnnotationView v = _building;
            if (v == null) return;
            _building = null;
            _dragStart = null;
            if (AnnotationBuildingFinished != null) AnnotationBuildingFinished(this, new AnnotationViewEventArgs(v));
            Invalidate();
        }

        /// <summary>Removes the annotation that is being built.</summary>
        public void CancelAnnotationBuilding()
        {
            AnnotationView v = _building;
            if (v == null) return;
            _building = null;
            _dragStart = null;
            AnnotationDataCollection.Remove(v.Data);
            if (AnnotationBuildingCanceled != null) AnnotationBuildingCanceled(this, new AnnotationViewEventArgs(v));
            Invalidate();
        }

        public void BringFocusedAnnotationToFront() { MoveFocused(true); }
        public void BringFocusedAnnotationToBack() { MoveFocused(false); }

        void MoveFocused(bool front)
        {
            if (_focused == null) return;
            AnnotationDataCollection c = AnnotationDataCollection;
            AnnotationData d = _focused.Data;
            AnnotationView keep = _focused;
            c.Remove(d);
            if (front) c.Add(d); else c.Insert(0, d);
            FocusedAnnotationView = keep;
        }

        AnnotationView ViewAt(PointF imagePoint)
        {
            AnnotationDataCollection c = AnnotationDataCollection;
            for (int i = c.Count - 1; i >= 0; i--)
            {
                AnnotationView v = ViewOf(c[i]);
                if (c[i].IsVisible && v.HitTest(imagePoint)) return v;
            }
            return null;
        }

        internal void AnnotationMouseDown(MouseEventArgs e)
        {
            if (Image == null || e.Button != MouseButtons.Left) return;
            PointF p = PointToImageF(e.Location);
            _lastMouse = p;
            if (_building != null)
            {
                if (!IsPointOnImage(e.Location)) return;
                PointBasedAnnotationData pb = _building.Data as PointBasedAnnotationData;
                if (_dragStart != null && pb != null && !(pb is LineAnnotationData) && !(_building.Builder is PointBasedAnnotationFreehandBuilder))
                {
                    // polylines, polygons, multi-rulers and angles: each further click adds a point
                    pb.PointList.Add(p);
                    if (pb is AngleAnnotationData && pb.PointList.Count >= 3) FinishAnnotationBuilding();
                    else if (e.Clicks > 1) FinishAnnotationBuilding();
                    Invalidate();
                    return;
                }
                _dragStart = p;
                _building.Data.SetFromDrag(p, p);
                return;
            }
            AnnotationView hit = ViewAt(p);
            if (hit != null)
            {
                hit.OnClick(e);
                if (hit is LinkAnnotationView) ((LinkAnnotationView)hit).OnLinkClicked(hit.Data.ToolTip);
            }
            if (AnnotationInteractionMode != AnnotationInteractionMode.Author && AnnotationInteractionMode != AnnotationInteractionMode.New) return;
            if ((ModifierKeys & Keys.Control) == 0) _selected.Clear();
            if (hit != null)
            {
                _selected.Add(hit);
                hit.FocusedInteractionArea = new InteractionArea("Move");
                _moving = hit;
            }
            FocusedAnnotationView = hit;
        }

        internal void AnnotationMouseMove(MouseEventArgs e)
        {
            if (Image == null) return;
            PointF p = PointToImageF(e.Location);
            if (_building != null && _dragStart != null && e.Button == MouseButtons.Left)
            {
                PointBasedAnnotationData pb = _building.Data as PointBasedAnnotationData;
                if (pb != null && _building.Builder is PointBasedAnnotationFreehandBuilder) pb.PointList.Add(p);
                else if (pb != null && !(pb is LineAnnotationData)) pb.PointList[pb.PointList.Count - 1] = p;
                else _building.Data.SetFromDrag(_dragStart.Value, p);
                Invalidate();
            }
            else if (_moving != null && e.Button == MouseButtons.Left)
            {
                _moving.Data.Location = new PointF(_moving.Data.Location.X + p.X - _lastMouse.X, _moving.Data.Location.Y + p.Y - _lastMouse.Y);
                Invalidate();
            }
            _lastMouse = p;
        }

        internal void AnnotationMouseUp(MouseEventArgs e)
        {
            // a right click selects the annotation under the mouse (its Click) and opens its context menu
            AnnotationView hit = Image == null || e.Button != MouseButtons.Right ? null : ViewAt(PointToImageF(e.Location));
            if (hit != null)
            {
                hit.OnClick(e);
                if (hit.ContextMenuStrip != null) hit.ContextMenuStrip.Show(this, e.Location);
            }
            if (_moving != null) { _moving.FocusedInteractionArea = null; _moving = null; }
            if (_building == null || _dragStart == null || e.Button != MouseButtons.Left) return;
            PointBasedAnnotationData pb = _building.Data as PointBasedAnnotationData;
            bool multiPoint = pb != null && !(pb is LineAnnotationData) && !(_building.Builder is PointBasedAnnotationFreehandBuilder);
            if (multiPoint)
            {
                // the drag made the first segment; the next clicks add points, a double click finishes
                if (pb.PointList.Count < 2) pb.PointList.Add(PointToImageF(e.Location));
                return;
            }
            FinishAnnotationBuilding();
        }

        /// <summary>Over an annotation with a menu of its own, that menu is shown (AnnotationMouseUp) instead of the viewer's, as a child control's.</summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_CONTEXTMENU = 0x7B;
            AnnotationView v = m.Msg == WM_CONTEXTMENU && Image != null ? ViewAt(PointToImageF(PointToClient(Cursor.Position))) : null;
            if (v == null || v.ContextMenuStrip == null) base.WndProc(ref m);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete)
            {
                KeyEventArgs k = new KeyEventArgs(keyData);
                if (DeleteKeyPressed != null) DeleteKeyPressed(this, k);
                if (!k.SuppressKeyPress && AnnotationInteractionMode == AnnotationInteractionMode.Author) AnnotationVisualTool.DeleteAction.Execute();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        internal override void PaintInImageSpace(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (AnnotationData d in AnnotationDataCollection.ToArray())
                if (d.IsVisible) d.Draw(g);
            foreach (AnnotationView v in _selected)
            {
                RectangleF r = v.Data.GetBoundingBox();
                using (Pen p = new Pen(Color.DeepSkyBlue, 1 / Math.Max(0.01f, ViewScale)) { DashStyle = DashStyle.Dot })
                    g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            }
        }
    }
}
