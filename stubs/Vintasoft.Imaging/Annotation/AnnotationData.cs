// Stand-in for Vintasoft Imaging (annotation data), which no package registry serves.
// Annotation data keep their properties, draw themselves with GDI+ and are written/read back by the formatters.
// Locations are the top-left corner of the annotation in image pixels; point-based data keep absolute points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Vintasoft.Imaging
{
    public partial class PropertyChangedEventArgs<T> : EventArgs
    {
        public PropertyChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public partial class ObjectPropertyChangedEventArgs : EventArgs
    {
        public ObjectPropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
        { PropertyName = propertyName; OldValue = oldValue; NewValue = newValue; }
        public string PropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public enum CollectionChangeActionType { Add, Remove, Clear }

    public partial class CollectionChangeEventArgs<T> : EventArgs
    {
        public CollectionChangeEventArgs(CollectionChangeActionType action, T oldValue, T newValue)
        { Action = action; OldValue = oldValue; NewValue = newValue; }
        public CollectionChangeActionType Action { get; private set; }
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public enum UnitOfMeasure { Pixels, Millimeters, Centimeters, Inches }
}

namespace Vintasoft.Imaging.ImageProcessing
{
    /// <summary>How the corners uncovered by a rotation are filled.</summary>
    public enum BorderColorType { Transparent, AutoColor, Black, White }
}

namespace Vintasoft.Imaging.Annotation
{
    public enum AnnotationFontUnit { Pixel, Point }
    public enum AnnotationPenDashCap { Flat, Round, Triangle }
    public enum AnnotationPenDashStyle { Solid, Dash, Dot, DashDot, DashDotDot, Custom }
    public enum LineCapStyles { None, Arrow, RightArrow, Circle, Square }

    public abstract partial class AnnotationBrush
    {
        internal abstract Brush CreateBrush();
        internal abstract Color MainColor { get; }
        public AnnotationBrush Clone() { return (AnnotationBrush)MemberwiseClone(); }
    }

    public partial class AnnotationSolidBrush : AnnotationBrush
    {
        public AnnotationSolidBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        internal override Brush CreateBrush() { return new SolidBrush(Color); }
        internal override Color MainColor { get { return Color; } }
    }

    public partial class AnnotationLineCap
    {
        public LineCapStyles Style { get; set; }
        public SizeF Size { get; set; }
    }

    public partial class AnnotationPen
    {
        public AnnotationPen(Color color, float width) { Color = color; Width = width; }
        public Color Color { get; set; }
        public float Width { get; set; }
        public AnnotationPenDashCap DashCap { get; set; }
        public AnnotationPenDashStyle DashStyle { get; set; }
        public float[] DashPattern { get; set; }
        public AnnotationLineCap StartCap { get; private set; } = new AnnotationLineCap();
        public AnnotationLineCap EndCap { get; private set; } = new AnnotationLineCap();

        internal Pen CreatePen()
        {
            Pen p = new Pen(Color, Math.Max(1f, Width));
            if (DashStyle == AnnotationPenDashStyle.Custom && DashPattern != null && DashPattern.Length > 0)
                p.DashPattern = DashPattern;
            else if (DashStyle != AnnotationPenDashStyle.Custom)
                p.DashStyle = (System.Drawing.Drawing2D.DashStyle)(int)DashStyle;
            if (EndCap.Style == LineCapStyles.Arrow || EndCap.Style == LineCapStyles.RightArrow)
                p.CustomEndCap = new AdjustableArrowCap(4, 4);
            if (StartCap.Style == LineCapStyles.Arrow || StartCap.Style == LineCapStyles.RightArrow)
                p.CustomStartCap = new AdjustableArrowCap(4, 4);
            return p;
        }

        public AnnotationPen Clone()
        {
            AnnotationPen p = (AnnotationPen)MemberwiseClone();
            p.StartCap = new AnnotationLineCap { Style = StartCap.Style, Size = StartCap.Size };
            p.EndCap = new AnnotationLineCap { Style = EndCap.Style, Size = EndCap.Size };
            p.DashPattern = DashPattern == null ? null : (float[])DashPattern.Clone();
            return p;
        }
    }

    public partial class AnnotationFont
    {
        public AnnotationFont(string familyName, float size, bool bold, bool italic, bool strikeout, bool underline, AnnotationFontUnit unit)
        {
            FamilyName = familyName; Size = size; Bold = bold; Italic = italic; Strikeout = strikeout; Underline = underline; Unit = unit;
        }
        public string FamilyName { get; private set; }
        public float Size { get; private set; }
        public bool Bold { get; private set; }
        public bool Italic { get; private set; }
        public bool Strikeout { get; private set; }
        public bool Underline { get; private set; }
        public AnnotationFontUnit Unit { get; private set; }

        internal Font CreateFont()
        {
            FontStyle st = (Bold ? FontStyle.Bold : 0) | (Italic ? FontStyle.Italic : 0) | (Strikeout ? FontStyle.Strikeout : 0) | (Underline ? FontStyle.Underline : 0);
            return new Font(FamilyName, Math.Max(1f, Size), st, Unit == AnnotationFontUnit.Pixel ? GraphicsUnit.Pixel : GraphicsUnit.Point);
        }
    }

    /// <summary>Rulers and multi-rulers: a length shown in UnitOfMeasure, pixels scaled by Calibration.</summary>
    public interface IRuler
    {
        float Calibration { get; set; }
        string FormatString { get; set; }
        UnitOfMeasure UnitOfMeasure { get; set; }
    }

    /// <summary>Base of every annotation: geometry, pen, brush and the text that callers keep in ModifiedBy.</summary>
    public partial class AnnotationData : IDisposable
    {
        PointF _location;
        SizeF _size;
        bool _isVisible = true;

        public event EventHandler<ObjectPropertyChangedEventArgs> PropertyChanged;

        public AnnotationData()
        {
            Outline = new AnnotationPen(Color.Black, 1);
            FillBrush = null;
            Border = true;
            ModifiedBy = string.Empty;
            CanResize = true;
            ToolTip = string.Empty;
        }

        protected void OnPropertyChanged(string name, object oldValue, object newValue)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new ObjectPropertyChangedEventArgs(name, oldValue, newValue));
        }

        public virtual PointF Location
        {
            get { return _location; }
            set { PointF old = _location; _location = value; if (old != value) OnPropertyChanged("Location", old, value); }
        }

        public virtual SizeF Size
        {
            get { return _size; }
            set { SizeF old = _size; _size = value; if (old != value) OnPropertyChanged("Size", old, value); }
        }

        public AnnotationPen Outline { get; set; }
        public AnnotationBrush FillBrush { get; set; }
        public bool Border { get; set; }
        public bool IsVisible
        {
            get { return _isVisible; }
            set { bool old = _isVisible; _isVisible = value; if (old != value) OnPropertyChanged("IsVisible", old, value); }
        }
        public string ModifiedBy { get; set; }
        public string ToolTip { get; set; }
        /// <summary>A name the caller gives the annotation (templates find their parts by it).</summary>
        public string Name { get; set; }
        public bool CanResize { get; set; }
        float _rotation;
        public float Rotation
        {
            get { return _rotation; }
            set { float old = _rotation; _rotation = value; if (old != value) OnPropertyChanged("Rotation", old, value); }
        }
        public Vintasoft.Imaging.ImageProcessing.BlendingMode BlendingMode { get; set; }

        public virtual RectangleF GetBoundingBox()
        {
            return new RectangleF(Location, Size);
        }

        /// <summary>Moves the annotation so that its top-left corner is at the new location (point-based data move their points).</summary>
        internal virtual void Offset(float dx, float dy)
        {
            Location = new PointF(Location.X + dx, Location.Y + dy);
        }

        /// <summary>Sets the geometry from a drag between two image points (used while building with the mouse).</summary>
        internal virtual void SetFromDrag(PointF start, PointF end)
        {
            Location = new PointF(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y));
            Size = new SizeF(Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y));
        }

        /// <summary>Draws the annotation on a graphics whose units are image pixels.</summary>
        internal virtual void Draw(Graphics g)
        {
            RectangleF r = GetBoundingBox();
            if (FillBrush != null)
                using (Brush b = FillBrush.CreateBrush()) g.FillRectangle(b, r);
            if (Border && Outline != null)
                using (Pen p = Outline.CreatePen()) g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
        }

        public virtual object Clone()
        {
            AnnotationData d = (AnnotationData)MemberwiseClone();
            d.PropertyChanged = null;
            d.Outline = Outline == null ? null : Outline.Clone();
            d.FillBrush = FillBrush == null ? null : FillBrush.Clone();
            return d;
        }

        public virtual void Dispose() { }
    }

    public partial class RectangleAnnotationData : AnnotationData { }

    public partial class EllipseAnnotationData : AnnotationData
    {
        internal override void Draw(Graphics g)
        {
            RectangleF r = GetBoundingBox();
            if (FillBrush != null)
                using (Brush b = FillBrush.CreateBrush()) g.FillEllipse(b, r);
            if (Border && Outline != null)
                using (Pen p = Outline.CreatePen()) g.DrawEllipse(p, r);
        }
    }

    public partial class HighlightAnnotationData : AnnotationData
    {
        public HighlightAnnotationData() { FillBrush = new AnnotationSolidBrush(Color.FromArgb(50, Color.Yellow)); }
    }

    public partial class LinkAnnotationData : AnnotationData { }

    public partial class TextAnnotationData : AnnotationData
    {
        public TextAnnotationData()
        {
            Text = string.Empty;
            Font = new AnnotationFont("Arial", 12, false, false, false, false, AnnotationFontUnit.Point);
            FontBrush = new AnnotationSolidBrush(Color.Black);
        }
        public string Text { get; set; }
        public AnnotationFont Font { get; set; }
        public AnnotationBrush FontBrush { get; set; }
        public ContentAlignment TextAlign { get; set; } = ContentAlignment.TopLeft;

        internal override void SetFromDrag(PointF start, PointF end)
        {
            base.SetFromDrag(start, end);
            if (Size.Width < 2 || Size.Height < 2) Size = new SizeF(Math.Max(Size.Width, 200), Math.Max(Size.Height, 40));
        }

        internal override void Draw(Graphics g)
        {
            base.Draw(g);
            using (Font f = Font.CreateFont())
            using (Brush b = FontBrush != null ? FontBrush.CreateBrush() : new SolidBrush(Color.Black))
            using (StringFormat sf = new StringFormat())
            {
                int a = (int)Math.Log((int)TextAlign, 2);   // TopLeft..BottomRight as bits 0,1,2,4,5,6,8,9,10
                sf.LineAlignment = (StringAlignment)(a / 4);
                sf.Alignment = (StringAlignment)(a % 4);
                g.DrawString(Text ?? "", f, b, GetBoundingBox(), sf);
            }
        }
    }

    public partial class FreeTextAnnotationData : TextAnnotationData
    {
        public FreeTextAnnotationData() { LeaderOutline = new AnnotationPen(Color.Black, 1); Border = false; }
        public AnnotationPen LeaderOutline { get; set; }

        public override object Clone()
        {
            FreeTextAnnotationData d = (FreeTextAnnotationData)base.Clone();
            d.LeaderOutline = LeaderOutline.Clone();
            return d;
        }
    }

    public partial class StampAnnotationData : TextAnnotationData { }

    /// <summary>An annotation that shows an image inside its rectangle.</summary>
    public partial class ImageAnnotationData : AnnotationData
    {
        VintasoftImage _image;
        public VintasoftImage Image
        {
            get { return _image; }
            set { VintasoftImage old = _image; _image = value; if (old != value) OnPropertyChanged("Image", old, value); }
        }
        public bool MaintainAspectRatio { get; set; }

        internal override void Draw(Graphics g)
        {
            RectangleF r = GetBoundingBox();
            if (Image != null)
            {
                using (Bitmap bmp = Image.GetAsBitmap())
                {
                    RotateFlipType flip = RotateFlipType.RotateNoneFlipNone;
                    EmbeddedImageAnnotationData e = this as EmbeddedImageAnnotationData;
                    if (e != null && e.HorizontalMirrored && e.VerticalMirrored) flip = RotateFlipType.RotateNoneFlipXY;
                    else if (e != null && e.HorizontalMirrored) flip = RotateFlipType.RotateNoneFlipX;
                    else if (e != null && e.VerticalMirrored) flip = RotateFlipType.RotateNoneFlipY;
                    int quarter = (((int)Math.Round(Rotation / 90f)) % 4 + 4) % 4;
                    flip = (RotateFlipType)(((int)flip & 4) | (((int)flip & 3) + quarter) % 4);
                    if (flip != RotateFlipType.RotateNoneFlipNone) bmp.RotateFlip(flip);
                    RectangleF dst = r;
                    if (MaintainAspectRatio && bmp.Width > 0 && bmp.Height > 0)
                    {
                        float s = Math.Min(r.Width / bmp.Width, r.Height / bmp.Height);
                        dst = new RectangleF(r.X + (r.Width - bmp.Width * s) / 2, r.Y + (r.Height - bmp.Height * s) / 2, bmp.Width * s, bmp.Height * s);
                    }
                    g.DrawImage(bmp, dst);
                }
            }
            else if (FillBrush != null)
                using (Brush b = FillBrush.CreateBrush()) g.FillRectangle(b, r);
            if (Border && Outline != null)
                using (Pen p = Outline.CreatePen()) g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
        }

        public override object Clone()
        {
            ImageAnnotationData d = (ImageAnnotationData)base.Clone();
            d.Image = Image == null ? null : Image.Clone();
            return d;
        }
    }

    /// <summary>An image annotation whose image is read from a file.</summary>
    public partial class ReferencedImageAnnotationData : ImageAnnotationData
    {
        string _filename;
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; if (value != null && System.IO.File.Exists(value)) Image = new VintasoftImage(value); }
        }
    }

    public partial class EmbeddedImageAnnotationData : ImageAnnotationData
    {
        bool _horizontalMirrored, _verticalMirrored;
        public bool HorizontalMirrored
        {
            get { return _horizontalMirrored; }
            set { bool old = _horizontalMirrored; _horizontalMirrored = value; if (old != value) OnPropertyChanged("HorizontalMirrored", old, value); }
        }
        public bool VerticalMirrored
        {
            get { return _verticalMirrored; }
            set { bool old = _verticalMirrored; _verticalMirrored = value; if (old != value) OnPropertyChanged("VerticalMirrored", old, value); }
        }
    }

    /// <summary>Annotations defined by a list of absolute points.</summary>
    public partial class PointBasedAnnotationData : AnnotationData
    {
        List<PointF> _points = new List<PointF>();

        public PointF[] Points
        {
            get { return _points.ToArray(); }
            set { _points = value == null ? new List<PointF>() : new List<PointF>(value); }
        }

        internal List<PointF> PointList { get { return _points; } }

        public override PointF Location
        {
            get { return _points.Count == 0 ? PointF.Empty : new PointF(_points.Min(p => p.X), _points.Min(p => p.Y)); }
            set
            {
                PointF old = Location;
                Offset(value.X - old.X, value.Y - old.Y);
                if (old != value) OnPropertyChanged("Location", old, value);
            }
        }

        public override SizeF Size
        {
            get { return _points.Count == 0 ? SizeF.Empty : new SizeF(_points.Max(p => p.X) - _points.Min(p => p.X), _points.Max(p => p.Y) - _points.Min(p => p.Y)); }
            set { }
        }

        internal override void Offset(float dx, float dy)
        {
            for (int i = 0; i < _points.Count; i++) _points[i] = new PointF(_points[i].X + dx, _points[i].Y + dy);
        }

        internal override void SetFromDrag(PointF start, PointF end)
        {
            if (_points.Count == 0) _points.Add(start);
            if (_points.Count == 1) _points.Add(end); else _points[_points.Count - 1] = end;
        }

        internal virtual bool Closed { get { return false; } }

        internal override void Draw(Graphics g)
        {
            if (_points.Count < 2 || Outline == null) return;
            using (Pen p = Outline.CreatePen())
            {
                if (Closed)
                {
                    if (FillBrush != null)
                        using (Brush b = FillBrush.CreateBrush()) g.FillPolygon(b, _points.ToArray());
                    g.DrawPolygon(p, _points.ToArray());
                }
                else
                    g.DrawLines(p, _points.ToArray());
            }
        }

        public override object Clone()
        {
            PointBasedAnnotationData d = (PointBasedAnnotationData)base.Clone();
            d._points = new List<PointF>(_points);
            return d;
        }
    }

    public partial class LineAnnotationData : PointBasedAnnotationData
    {
        public LineAnnotationData() { PointList.Add(PointF.Empty); PointList.Add(PointF.Empty); }
        public PointF StartPoint { get { return PointList[0]; } set { PointList[0] = value; } }
        public PointF EndPoint { get { return PointList[1]; } set { PointList[1] = value; } }

        internal override void SetFromDrag(PointF start, PointF end) { StartPoint = start; EndPoint = end; }
    }

    public partial class ArrowAnnotationData : LineAnnotationData
    {
        public ArrowAnnotationData() { Outline.EndCap.Style = LineCapStyles.Arrow; }
        public bool BothCaps { get; set; }
    }

    public partial class LinesAnnotationData : PointBasedAnnotationData
    {
        public bool UseInterpolation { get; set; }
    }

    public partial class PolygonAnnotationData : LinesAnnotationData
    {
        internal override bool Closed { get { return true; } }
    }

    /// <summary>Shared text and measurement of rulers and angles.</summary>
    internal static class MeasureText
    {
        internal static void Draw(Graphics g, AnnotationFont font, Color color, string text, PointF at)
        {
            using (Font f = font.CreateFont())
            using (Brush b = new SolidBrush(color))
                g.DrawString(text, f, b, at);
        }

        internal static double Length(IList<PointF> pts)
        {
            double len = 0;
            for (int i = 1; i < pts.Count; i++)
                len += Math.Sqrt(Math.Pow(pts[i].X - pts[i - 1].X, 2) + Math.Pow(pts[i].Y - pts[i - 1].Y, 2));
            return len;
        }
    }

    public partial class RulerAnnotationData : LineAnnotationData, IRuler
    {
        public RulerAnnotationData()
        {
            Font = new AnnotationFont("Arial", 12, false, false, false, false, AnnotationFontUnit.Point);
            ForeColor = Color.Black; Calibration = 1; FormatString = "0.00"; UnitOfMeasure = UnitOfMeasure.Pixels;
        }
        public AnnotationFont Font { get; set; }
        public Color ForeColor { get; set; }
        public float Calibration { get; set; }
        public string FormatString { get; set; }
        public UnitOfMeasure UnitOfMeasure { get; set; }

        /// <summary>The measured length: pixels times the calibration.</summary>
        public double Length { get { return MeasureText.Length(PointList) * Calibration; } }

        internal override void Draw(Graphics g)
        {
            base.Draw(g);
            MeasureText.Draw(g, Font, ForeColor, Length.ToString(FormatString), EndPoint);
        }
    }

    public partial class RulersAnnotationData : LinesAnnotationData, IRuler
    {
        public RulersAnnotationData()
        {
            Font = new AnnotationFont("Arial", 12, false, false, false, false, AnnotationFontUnit.Point);
            ForeColor = Color.Black; Calibration = 1; FormatString = "0.00"; UnitOfMeasure = UnitOfMeasure.Pixels;
        }
        public AnnotationFont Font { get; set; }
        public Color ForeColor { get; set; }
        public float Calibration { get; set; }
        public string FormatString { get; set; }
        public UnitOfMeasure UnitOfMeasure { get; set; }
        public double Length { get { return MeasureText.Length(PointList) * Calibration; } }

        internal override void Draw(Graphics g)
        {
            base.Draw(g);
            if (PointList.Count > 1) MeasureText.Draw(g, Font, ForeColor, Length.ToString(FormatString), PointList[PointList.Count - 1]);
        }
    }

    /// <summary>Angle between the two segments that meet at the second point.</summary>
    public partial class AngleAnnotationData : LinesAnnotationData
    {
        public AngleAnnotationData()
        {
            Font = new AnnotationFont("Arial", 12, false, false, false, false, AnnotationFontUnit.Point);
            ForeColor = Color.Black;
        }
        public AnnotationFont Font { get; set; }
        public Color ForeColor { get; set; }

        public double Angle
        {
            get
            {
                if (PointList.Count < 3) return 0;
                PointF a = PointList[0], o = PointList[1], b = PointList[2];
                double ang = Math.Abs(Math.Atan2(a.Y - o.Y, a.X - o.X) - Math.Atan2(b.Y - o.Y, b.X - o.X)) * 180 / Math.PI;
                return ang > 180 ? 360 - ang : ang;
            }
        }

        internal override void Draw(Graphics g)
        {
            base.Draw(g);
            if (PointList.Count > 2) MeasureText.Draw(g, Font, ForeColor, Angle.ToString("0.0") + "°", PointList[1]);
        }
    }

    /// <summary>Annotation made of other annotations.</summary>
    public partial class CompositeAnnotationData : AnnotationData, IEnumerable<AnnotationData>
    {
        protected List<AnnotationData> Items = new List<AnnotationData>();
        public IEnumerator<AnnotationData> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }

        internal override void Draw(Graphics g)
        {
            foreach (AnnotationData d in Items) if (d.IsVisible) d.Draw(g);
        }

        public override object Clone()
        {
            CompositeAnnotationData d = (CompositeAnnotationData)base.Clone();
            d.Items = Items.Select(i => (AnnotationData)i.Clone()).ToList();
            return d;
        }
    }

    /// <summary>A note: a rectangle with its text as the only child.</summary>
    public partial class StickyNoteAnnotationData : CompositeAnnotationData
    {
        bool _isCollapsed;
        public StickyNoteAnnotationData() { Items.Add(new TextAnnotationData()); }
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set { bool old = _isCollapsed; _isCollapsed = value; if (old != value) OnPropertyChanged("IsCollapsed", old, value); }
        }
        public override PointF Location { get { return Items[0].Location; } set { Items[0].Location = value; } }
        public override SizeF Size { get { return Items[0].Size; } set { Items[0].Size = value; } }
        internal override void SetFromDrag(PointF start, PointF end) { Items[0].SetFromDrag(start, end); }
    }
}
