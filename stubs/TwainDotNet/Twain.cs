// Stand-in for TwainDotNet (a TWAIN scanning wrapper, here in the variant that hands over a NorbeNex.BitmapEx),
// which no package registry serves here. The scanner is a device: this machine has none, so the one
// stand-in source "Stand-in Scanner" delivers one grey 600x800 image (as a TIFF BitmapEx and an Image) per scan.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using NorbeNex;

namespace TwainDotNet
{
    /// <summary>The window whose message loop the TWAIN session uses.</summary>
    public interface IWindowsMessageHook
    {
        IntPtr WindowHandle { get; }
        /// <summary>Runs an action on the window's thread after the current message.</summary>
        void Post(Action action);
    }

    public class ScanSettings
    {
        public bool ShowTwainUI { get; set; }
        public bool ShowProgressIndicatorUI { get; set; }
    }

    public class TransferImageEventArgs : EventArgs
    {
        public TransferImageEventArgs(Image image, BitmapEx bitmapEx, bool continueScanning)
        {
            Image = image; BitmapEx = bitmapEx; ContinueScanning = continueScanning;
        }
        public Image Image { get; }
        public BitmapEx BitmapEx { get; }
        public bool ContinueScanning { get; set; }
    }

    public class ScanningCompleteEventArgs : EventArgs
    {
        public ScanningCompleteEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public class Twain
    {
        public const string StandInSource = "Stand-in Scanner";
        private readonly IWindowsMessageHook hook;
        public event EventHandler<TransferImageEventArgs> TransferImage;
        public event EventHandler<ScanningCompleteEventArgs> ScanningComplete;

        public Twain(IWindowsMessageHook messageHook) { hook = messageHook; }

        public string DefaultSourceName { get; private set; } = StandInSource;

        /// <summary>The source chooser: the stand-in has a single source, which is taken.</summary>
        public void SelectSource() { DefaultSourceName = StandInSource; }

        /// <summary>Scans one image from the source after the current message, then completes.</summary>
        public void StartScanning(ScanSettings settings, bool keepOpen = false)
        {
            hook.Post(() =>
            {
                Exception error = null;
                try
                {
                    using (Bitmap image = Scan())
                    using (MemoryStream tiff = new MemoryStream())
                    {
                        image.Save(tiff, ImageFormat.Tiff);
                        BitmapEx bitmapEx = new BitmapEx(tiff) { Tag = DefaultSourceName };
                        image.Tag = DefaultSourceName;
                        TransferImage?.Invoke(this, new TransferImageEventArgs(image, bitmapEx, false));
                    }
                }
                catch (Exception ex) { error = ex; }
                ScanningComplete?.Invoke(this, new ScanningCompleteEventArgs(error));
            });
        }

        /// <summary>The scanned page: a 600x800 grey image, darker at the edges.</summary>
        private static Bitmap Scan()
        {
            Bitmap image = new Bitmap(600, 800, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(image))
            using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 600, 800), Color.FromArgb(40, 40, 40), Color.FromArgb(210, 210, 210), 90f))
            {
                g.FillRectangle(brush, 0, 0, 600, 800);
                g.FillEllipse(Brushes.WhiteSmoke, 200, 250, 200, 300);
            }
            return image;
        }
    }
}

namespace TwainDotNet.WinForms
{
    /// <summary>Hooks a WinForms window for the TWAIN session.</summary>
    public class WinFormsWindowMessageHook : IWindowsMessageHook
    {
        private readonly Control window;
        public WinFormsWindowMessageHook(Control window) { this.window = window; }
        public IntPtr WindowHandle { get { return window.Handle; } }
        public void Post(Action action)
        {
            if (window.IsHandleCreated) window.BeginInvoke(action);
            else action();
        }
    }
}
