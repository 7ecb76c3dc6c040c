/*
 * Drives three sensor controls through one helper. Acquire points XRAY_SENSOR_IMAGE at a blank PNG
 * from ExposureFile, or clears it, starts the control polling every 200 ms and waits up to ten
 * seconds for the first ImageAcquired. It then stops and disconnects the control. Each test checks
 * the size of the delivered image and the two-character prefix of its Mark.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using NorbeNex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each sensor control armed through its device stand-in: an exposure is the file named by XRAY_SENSOR_IMAGE,
    /// Simulator arms the sensor for a test image without exposure.
    /// </summary>
    public class XRaySensorTests
    {
        static BitmapEx Acquire(HamaComm.ucXRayBase control, string exposureFile)
        {
            Environment.SetEnvironmentVariable("XRAY_SENSOR_IMAGE", exposureFile);
            BitmapEx received = null;
            using (ManualResetEvent arrived = new ManualResetEvent(false))
            {
                // The event can fire again before Stop; only the first image is kept and the event
                // is set once.
                control.ImageAcquired += (sender, e) => { if (received == null) { received = sender as BitmapEx; arrived.Set(); } };
                control.Interval = 200;
                control.Start("");
                Assert.True(arrived.WaitOne(10000), "no ImageAcquired");
                control.Stop(control, null);
                control.Disconnect(true);
            }
            // Cleared so the next acquisition does not pick up this file.
            Environment.SetEnvironmentVariable("XRAY_SENSOR_IMAGE", null);
            return received;
        }

        static string ExposureFile(int width, int height)
        {
            string file = Path.Combine(Path.GetTempPath(), "XRaySensorTests_" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bmp = new Bitmap(width, height))
                bmp.Save(file, ImageFormat.Png);
            return file;
        }

        [Fact]
        public void Evo_ArmedThroughTheUsbDriver_DeliversTheExposure()
        {
            BitmapEx image = Acquire(new EvoComm.ucXRayEvo(), ExposureFile(90, 70));
            Assert.Equal(new Size(90, 70), new Size(image.Width, image.Height));
            Assert.StartsWith("e1", image.Mark);
            Assert.NotEqual("", image.GetDevice());
        }

        [Fact]
        public void Fit_ArmedThroughItsDriver_DeliversTheExposureWithImgMaxSize()
        {
            BitmapEx image = Acquire(new FitComm.ucXRayFit(DMConfigBase.eXRaySensor.xRayFit) { ImgMaxSize = 50 }, ExposureFile(100, 80));
            // ImgMaxSize 50 scales 100 by 80 so the longer side is 50, keeping the aspect: 50 by
            // 40.
            Assert.Equal(new Size(50, 40), new Size(image.Width, image.Height));
            Assert.StartsWith("f1", image.Mark);
        }

        [Fact]
        public void Hama_Simulator_DeliversAnImageWithoutExposure()
        {
            BitmapEx image = Acquire(new HamaComm.ucXRayHama { Simulator = true }, null);
            Assert.NotNull(image);
            Assert.StartsWith("h1", image.Mark);
        }
    }
}
