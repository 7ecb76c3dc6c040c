// Stand-in for Vintasoft Imaging (visual tools of the viewer), which no package registry serves.
// Tools get the viewer's mouse: selection rectangles in image pixels, zoom to a rectangle, crop, and a magnifier
// that shows the region under the mouse enlarged (and processed by its command).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Vintasoft.Imaging.ImageProcessing;

namespace Vintasoft.Imaging.UI.VisualTools.UserInteraction
{
    /// <summary>A named part of an annotation that the mouse acts on ("Move", "Resize", ...).</summary>
    public partial class InteractionArea
    {
        public InteractionArea(string interactionName) { InteractionName = interactionName; }
        public string InteractionName { get; private set; }
    }

    public interface IInteractionController
    {
        InteractionArea FocusedInteractionArea { get; }
    }
}

namespace Vintasoft.Imaging.UI.VisualTools
{
    public partial class VisualTool
    {
        public ImageViewer ImageViewer { get; private set; }

        internal virtual void Attach(ImageViewer viewer) { ImageViewer = viewer; }
        internal virtual void Deactivate() { }
        public virtual void Reset() { }
        internal virtual void MouseDown(MouseEventArgs e) { }
        internal virtual void MouseMove(MouseEventArgs e) { }
        internal virtual void MouseUp(MouseEventArgs e) { }
        internal virtual void Paint(Graphics g) { }
    }

    /// <summary>Several tools that all get the mouse, in order.</summary>
    public partial class CompositeVisualTool : VisualTool, IEnumerable<VisualTool>
    {
        readonly List<VisualTool> _tools;

        public CompositeVisualTool(params VisualTool[] tools) { _tools = new List<VisualTool>(tools); }

        internal override void Attach(ImageViewer viewer)
        {
            base.Attach(viewer);
            foreach (VisualTool t in _tools) if (t != null) t.Attach(viewer);
        }
        internal override void Deactivate() { foreach (VisualTool t in _tools) if (t != null) t.Deactivate(); }
        public override void Reset() { foreach (VisualTool t in _tools) if (t != null) t.Reset(); }
        internal override void MouseDown(MouseEventArgs e) { foreach (VisualTool t in _tools) if (t != null) t.MouseDown(e); }
        internal override void MouseMove(MouseEventArgs e) { foreach (VisualTool t in _tools) if (t != null) t.MouseMove(e); }
        internal override void MouseUp(MouseEventArgs e) { foreach (VisualTool t in _tools) if (t != null) t.MouseUp(e); }
        internal override void Paint(Graphics g) { foreach (VisualTool t in _tools) if (t != null) t.Paint(g); }

        public IEnumerator<VisualTool> GetEnumerator() { return _tools.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _tools.GetEnumerator(); }
    }

    /// <summary>Selects a rectangle of the image by dragging.</summary>
    public partial class RectangularSelectionTool : VisualTool
    {
        PointF? _start;

        public event EventHandler BuildingFinished;

        /// <summary>The selection in image pixels, clipped to the image.</summary>
        public Rectangle Rectangle { get; set; }

        public override void Reset() { _start = null; Rectangle = Rectangle.Empty; }

        internal override void MouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || ImageViewer == null || ImageViewer.Image == null) return;
            _start = ImageViewer.PointToImageF(e.Location);
            Rectangle = Rectangle.Empty;
        }

        internal override void MouseMove(MouseEventArgs e)
        {
            if (_start == null) return;
            SetRectangle(ImageViewer.PointToImageF(e.Location));
            ImageViewer.Invalidate();
        }

        internal override void MouseUp(MouseEventArgs e)
        {
            if (_start == null) return;
            SetRectangle(ImageViewer.PointToImageF(e.Location));
            _start = null;
            ImageViewer.Invalidate();
            if (BuildingFinished != null) BuildingFinished(this, EventArgs.Empty);
        }

        void SetRectangle(PointF end)
        {
            PointF s = _start.Value;
            Rectangle r = Rectangle.FromLTRB((int)Math.Min(s.X, end.X), (int)Math.Min(s.Y, end.Y), (int)Math.Max(s.X, end.X), (int)Math.Max(s.Y, end.Y));
            r.Intersect(new Rectangle(0, 0, ImageViewer.Image.Width, ImageViewer.Image.Height));
            Rectangle = r;
        }

        internal override void Paint(Graphics g)
        {
            if (Rectangle.IsEmpty || ImageViewer == null) return;
            PointF a = ImageViewer.PointFromImage(Rectangle.Location), b = ImageViewer.PointFromImage(new PointF(Rectangle.Right, Rectangle.Bottom));
            using (Pen p = new Pen(Color.White) { DashStyle = DashStyle.Dash })
                g.DrawRectangle(p, a.X, a.Y, b.X - a.X, b.Y - a.Y);
        }
    }

    /// <summary>Zooms the viewer to the selected rectangle.</summary>
    public partial class ZoomSelectionTool : RectangularSelectionTool
    {
        public void Zoom()
        {
            if (Rectangle.Width <= 0 || Rectangle.Height <= 0) return;
            float z = Math.Min((float)ImageViewer.ClientSize.Width / Rectangle.Width, (float)ImageViewer.ClientSize.Height / Rectangle.Height) * 100;
            ImageViewer.SizeMode = ImageSizeMode.Zoom;
            ImageViewer.Zoom = z;
            Rectangle = Rectangle.Empty;
        }
    }

    /// <summary>Crops the viewer's image to the selected rectangle.</summary>
    public partial class CropSelectionTool : RectangularSelectionTool
    {
        public void Crop()
        {
            if (Rectangle.Width <= 0 || Rectangle.Height <= 0) return;
            VintasoftImage img = ImageViewer.Image;
            using (Bitmap src = img.GetAsBitmap())
                img.Bitmap = src.Clone(Rectangle, src.PixelFormat);
            Rectangle = Rectangle.Empty;
            ImageViewer.Invalidate();
        }

        public override string ToString() { return "Crop selection"; }
    }

    /// <summary>Shows the region under the mouse enlarged, optionally processed by a command.</summary>
    public partial class MagnifierTool : VisualTool
    {
        Point? _mouse;

        public MagnifierTool() { Size = new Size(150, 150); Zoom = 200; }

        public Size Size { get; set; }
        public int Zoom { get; set; }
        public bool UseEllipticalOutline { get; set; }
        public ProcessingCommandBase ProcessingCommand { get; set; }

        internal override void MouseMove(MouseEventArgs e) { _mouse = e.Location; if (ImageViewer != null) ImageViewer.Invalidate(); }
        internal override void Deactivate() { _mouse = null; }

        /// <summary>The enlarged (and processed) region around an image point.</summary>
        internal Bitmap Magnify(PointF center)
        {
            VintasoftImage img = ImageViewer.Image;
            float s = ImageViewer.ViewScale * Math.Max(1, Zoom) / 100f;
            int w = Math.Max(1, (int)(Size.Width / s)), h = Math.Max(1, (int)(Size.Height / s));
            Rectangle src = new Rectangle((int)center.X - w / 2, (int)center.Y - h / 2, w, h);
            src.Intersect(new Rectangle(0, 0, img.Width, img.Height));
            if (src.Width <= 0 || src.Height <= 0) return null;
            Bitmap part;
            using (Bitmap full = img.GetAsBitmap()) part = full.Clone(src, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            if (ProcessingCommand != null)
            {
                using (VintasoftImage v = new VintasoftImage(part, false))
                {
                    part.Dispose();
                    VintasoftImage done = ProcessingCommand.Execute(v);
                    part = done.GetAsBitmap();
                    done.Dispose();
                }
            }
            return part;
        }

        internal override void Paint(Graphics g)
        {
            if (_mouse == null || ImageViewer == null || ImageViewer.Image == null || !ImageViewer.IsPointOnImage(_mouse.Value)) return;
            using (Bitmap part = Magnify(ImageViewer.PointToImageF(_mouse.Value)))
            {
                if (part == null) return;
                Rectangle dst = new Rectangle(_mouse.Value.X - Size.Width / 2, _mouse.Value.Y - Size.Height / 2, Size.Width, Size.Height);
                GraphicsState st = g.Save();
                if (UseEllipticalOutline)
                    using (GraphicsPath path = new GraphicsPath()) { path.AddEllipse(dst); g.SetClip(path); }
                g.DrawImage(part, dst);
                g.Restore(st);
                if (UseEllipticalOutline) g.DrawEllipse(Pens.White, dst); else g.DrawRectangle(Pens.White, dst);
            }
        }
    }
}
