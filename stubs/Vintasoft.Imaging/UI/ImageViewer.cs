// Stand-in for Vintasoft Imaging (image viewer), which no package registry serves.
// A WinForms control that shows the focused image of its collection, zoomed, and hands the mouse to its visual tool.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vintasoft.Imaging.UI.VisualTools;

namespace Vintasoft.Imaging
{
    public enum ImageRotateFlipType { Horizontal, Vertical }

    /// <summary>Images of a viewer.</summary>
    public partial class ImageCollection : IEnumerable<VintasoftImage>
    {
        readonly List<VintasoftImage> _items = new List<VintasoftImage>();

        /// <summary>Raised after any change (the viewer redraws and its annotations follow).</summary>
        internal event EventHandler Changed;

        void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

        public int Count { get { return _items.Count; } }
        public VintasoftImage this[int index] { get { return _items[index]; } }
        public int IndexOf(VintasoftImage image) { return _items.IndexOf(image); }

        public void Add(VintasoftImage image) { _items.Add(image); OnChanged(); }

        /// <summary>Adds a copy of a GDI+ image; with disposeImage the given image is disposed afterwards.</summary>
        public void Add(Image image, bool disposeImage)
        {
            _items.Add(new VintasoftImage(image, false));
            if (disposeImage) image.Dispose();
            OnChanged();
        }

        public void Insert(int index, VintasoftImage image) { _items.Insert(index, image); OnChanged(); }
        public void RemoveAt(int index) { _items.RemoveAt(index); OnChanged(); }
        internal void SetItem(int index, VintasoftImage image) { _items[index] = image; OnChanged(); }

        public void ClearAndDisposeItems()
        {
            VintasoftImage[] old = _items.ToArray();
            _items.Clear();
            OnChanged();
            foreach (VintasoftImage i in old) if (i != null) i.Dispose();
        }

        public IEnumerator<VintasoftImage> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
    }
}

namespace Vintasoft.Imaging.UI
{
    public enum ImageSizeMode { Normal, ActualSize, BestFit, FitToWidth, FitToHeight, Zoom }

    public partial class VisualToolChangedEventArgs : EventArgs
    {
        public VisualToolChangedEventArgs(VisualTool oldValue, VisualTool newValue) { OldValue = oldValue; NewValue = newValue; }
        public VisualTool OldValue { get; private set; }
        public VisualTool NewValue { get; private set; }
    }

    /// <summary>Shows the focused image; coordinates of the visual tools are image pixels.</summary>
    public partial class ImageViewer : UserControl
    {
        readonly ImageCollection _images = new ImageCollection();
        int _focusedIndex;
        VisualTool _visualTool;
        float _zoom = 100;
        ImageSizeMode _sizeMode = ImageSizeMode.BestFit;
        Bitmap _cache;
        VintasoftImage _cacheOf;

        public event EventHandler<VisualToolChangedEventArgs> VisualToolChanged;

        public ImageViewer()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
            _images.Changed += (s, e) => { if (_focusedIndex >= _images.Count) _focusedIndex = Math.Max(0, _images.Count - 1); OnImagesChanged(); Invalidate(); };
        }

        /// <summary>Called after the image collection changed.</summary>
        internal virtual void OnImagesChanged() { }

        public ImageCollection Images { get { return _images; } }

        public int FocusedIndex
        {
            get { return _focusedIndex; }
            set { _focusedIndex = value; OnImagesChanged(); Invalidate(); }
        }

        /// <summary>The focused image; setting it replaces the focused image (or adds the first one).</summary>
        public VintasoftImage Image
        {
            get { return _focusedIndex < _images.Count ? _images[_focusedIndex] : null; }
            set
            {
                if (_images.Count == 0) { if (value != null) _images.Add(value); }
                else _images.SetItem(_focusedIndex, value);
            }
        }

        public VisualTool VisualTool
        {
            get { return _visualTool; }
            set
            {
                VisualTool old = _visualTool;
                if (old != null && old != value) old.Deactivate();
                _visualTool = value;
                if (value != null) value.Attach(this);
                if (VisualToolChanged != null) VisualToolChanged(this, new VisualToolChangedEventArgs(old, value));
                Invalidate();
            }
        }

        /// <summary>Zoom in percent, used while the size mode is Zoom (otherwise it reads the zoom the mode gives).</summary>
        public float Zoom
        {
            get { return _sizeMode == ImageSizeMode.Zoom || Image == null ? _zoom : ViewScale * 100; }
            set { _zoom = Math.Max(1, value); Invalidate(); }
        }

        public float ZoomExtended { get; set; }

        public ImageSizeMode SizeMode { get { return _sizeMode; } set { _sizeMode = value; Invalidate(); } }
        public bool CenterImage { get; set; }
        public Shortcut ShortcutCopy { get; set; }
        public Shortcut ShortcutCut { get; set; }
        public Shortcut ShortcutInsert { get; set; }
        public Shortcut ShortcutSelectAll { get; set; }

        /// <summary>Screen pixels per image pixel.</summary>
        internal float ViewScale
        {
            get
            {
                VintasoftImage img = Image;
                if (img == null || img.Width == 0 || img.Height == 0) return 1;
                switch (_sizeMode)
                {
                    case ImageSizeMode.Zoom: return _zoom / 100f;
                    case ImageSizeMode.BestFit: return Math.Max(0.01f, Math.Min((float)ClientSize.Width / img.Width, (float)ClientSize.Height / img.Height));
                    case ImageSizeMode.FitToWidth: return Math.Max(0.01f, (float)ClientSize.Width / img.Width);
                    case ImageSizeMode.FitToHeight: return Math.Max(0.01f, (float)ClientSize.Height / img.Height);
                    default: return 1;
                }
            }
        }

        /// <summary>Where the image is drawn, in control coordinates.</summary>
        internal RectangleF ImageRectangle
        {
            get
            {
                VintasoftImage img = Image;
                if (img == null) return RectangleF.Empty;
                float s = ViewScale, w = img.Width * s, h = img.Height * s;
                float x = CenterImage || _sizeMode == ImageSizeMode.BestFit ? Math.Max(0, (ClientSize.Width - w) / 2) : 0;
                float y = CenterImage || _sizeMode == ImageSizeMode.BestFit ? Math.Max(0, (ClientSize.Height - h) / 2) : 0;
                return new RectangleF(x, y, w, h);
            }
        }

        public PointF PointToImageF(PointF point)
        {
            RectangleF r = ImageRectangle;
            float s = ViewScale;
            return new PointF((point.X - r.X) / s, (point.Y - r.Y) / s);
        }

        public PointF PointToImageF(Point point) { return PointToImageF(new PointF(point.X, point.Y)); }

        internal PointF PointFromImage(PointF p)
        {
            RectangleF r = ImageRectangle;
            float s = ViewScale;
            return new PointF(r.X + p.X * s, r.Y + p.Y * s);
        }

        public bool IsPointOnImage(Point point)
        {
            return ImageRectangle.Contains(point);
        }

        /// <summary>The focused image as a bitmap, kept until the image changes.</summary>
        internal Bitmap DisplayBitmap
        {
            get
            {
                VintasoftImage img = Image;
                if (img == null) return null;
                if (_cache == null || _cacheOf != img || img.Bitmap == null || _cache.Size != new Size(img.Width, img.Height) || _cacheVersion != img.Bitmap)
                {
                    if (_cache != null) _cache.Dispose();
                    _cache = img.GetAsBitmap();
                    _cacheOf = img;
                    _cacheVersion = img.Bitmap;
                }
                return _cache;
            }
        }
        Bitmap _cacheVersion;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Bitmap bmp = DisplayBitmap;
            if (bmp == null) return;
            RectangleF r = ImageRectangle;
            e.Graphics.DrawImage(bmp, r);
            System.Drawing.Drawing2D.GraphicsState st = e.Graphics.Save();
            e.Graphics.TranslateTransform(r.X, r.Y);
            e.Graphics.ScaleTransform(ViewScale, ViewScale);
            PaintInImageSpace(e.Graphics);
            e.Graphics.Restore(st);
            if (_visualTool != null) _visualTool.Paint(e.Graphics);
        }

        /// <summary>Draws over the image; units are image pixels.</summary>
        internal virtual void PaintInImageSpace(Graphics g) { }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_visualTool != null) _visualTool.MouseDown(e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_visualTool != null) _visualTool.MouseMove(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_visualTool != null) _visualTool.MouseUp(e);
            base.OnMouseUp(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
    }
}
