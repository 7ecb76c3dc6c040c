// Stand-in for the native drivers of the Fit/iRay and Hamamatsu intra-oral X-ray sensors (devices), which no registry
// serves: one sensor per model, reached by the FitComm and HamaComm controls. Once armed, WaitForImage delivers:
//  - armed as a simulator (testImage): one second after arming, a test image it draws (a gray gradient with a bright
//    disc), as PNG bytes;
//  - otherwise: the bytes of the file named by the environment variable XRAY_SENSOR_IMAGE, standing for an exposure:
//    each file (name and last write time) is delivered once; with no new file, nothing arrives within the timeout.
// One image per arming: the caller arms again for the next one.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace SensorDriver
{
    public class SensorDevice
    {
        static string _lastExposure;
        bool _open, _armed, _testImage;
        DateTime _armedAt;

        public SensorDevice(string model)
        {
            Name = model + " stand-in #1";
        }

        public string Name { get; private set; }
        public int IntegrationTime { get; set; }
        public int Gain { get; set; }
        public int Threshold { get; set; }
        public int EndThreshold { get; set; }

        public bool Open()
        {
            _open = true;
            return true;
        }

        public bool Arm(bool testImage)
        {
            if (!_open)
                return false;
            _armed = true;
            _testImage = testImage;
            _armedAt = DateTime.Now;
            return true;
        }

        /// <summary>Waits up to timeout ms for an image; returns the image file's bytes, or null.</summary>
        public byte[] WaitForImage(int timeout)
        {
            if (!_armed)
                return null;
            byte[] image = null;
            string path = Environment.GetEnvironmentVariable("XRAY_SENSOR_IMAGE");
            string exposure = !string.IsNullOrEmpty(path) && File.Exists(path) ? path + File.GetLastWriteTimeUtc(path).Ticks : null;
            TimeSpan simulated = _armedAt.AddSeconds(1) - DateTime.Now;
            if (_testImage && simulated.TotalMilliseconds <= 0)
                image = DrawTestImage();
            else if (_testImage)
                Thread.Sleep((int)Math.Min(timeout, simulated.TotalMilliseconds));
            else if (exposure != null && exposure != _lastExposure)
            {
                image = File.ReadAllBytes(path);
                _lastExposure = exposure;
            }
            else
                Thread.Sleep(Math.Max(0, timeout));
            if (image != null)
                _armed = false;
            return image;
        }

        public void Disarm()
        {
            _armed = false;
        }

        public void Close()
        {
            _armed = _open = false;
        }

        static byte[] DrawTestImage()
        {
            using (Bitmap bmp = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(bmp))
            using (var fundo = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 400, 300), Color.FromArgb(40, 40, 40), Color.FromArgb(160, 160, 160), 0f))
            using (MemoryStream ms = new MemoryStream())
            {
                g.FillRectangle(fundo, 0, 0, 400, 300);
                g.FillEllipse(Brushes.Gainsboro, 125, 75, 150, 150);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
