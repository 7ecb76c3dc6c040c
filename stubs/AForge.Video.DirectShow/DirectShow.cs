// Stand-in for AForge.Video.DirectShow (AForge.NET), which no package registry serves here.
// The camera is a device: this machine has none, so the device list holds two stand-in cameras that
// deliver synthetic frames (a grey gradient with the time written on it): a plain one and one whose name
// holds "sopro", the kind of device (blow/air trigger) that EvviZa saves on the first press. FileVideoSource plays back
// the files that the AForge.Video.FFMPEG stand-in's VideoFileWriter writes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using AForge.Video;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString) { Name = name; MonikerString = monikerString; }
        public string Name { get; }
        public string MonikerString { get; }
    }

    /// <summary>The devices of a category: the stand-in cameras for VideoInputDevice.</summary>
    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
        {
            if (category == FilterCategory.VideoInputDevice)
            {
                Add(new FilterInfo("Stand-in Camera", VideoCaptureDevice.StandInMoniker));
                Add(new FilterInfo("Stand-in Sopro Camera", VideoCaptureDevice.StandInSoproMoniker));
            }
        }
    }

    /// <summary>A stand-in camera: 640x480 frames at about 15 per second.</summary>
    public class VideoCaptureDevice : ThreadedVideoSource
    {
        public const string StandInMoniker = "@device:standin:camera0";
        public const string StandInSoproMoniker = "@device:standin:camera1";
        private readonly string moniker;
        public VideoCaptureDevice(string deviceMoniker) { moniker = deviceMoniker; }
        public override string Source { get { return moniker; } }

        /// <summary>The driver's property page: the stand-in camera has no settings to show.</summary>
        public void DisplayPropertyPage(IntPtr parentWindow) { }

        protected override ReasonToFinishPlaying Produce()
        {
            if (moniker != StandInMoniker && moniker != StandInSoproMoniker) return ReasonToFinishPlaying.DeviceLost;
            int n = 0;
            using (Font font = new Font(FontFamily.GenericSansSerif, 20f))
                while (!StopRequested)
                {
                    if (!IsPaused)
                        using (Bitmap frame = new Bitmap(640, 480, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                        {
                            using (Graphics g = Graphics.FromImage(frame))
                            using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 640, 480), Color.FromArgb(60, 60, 60), Color.FromArgb(200, 200, 200), (n * 6) % 360))
                            {
                                g.FillRectangle(brush, 0, 0, 640, 480);
                                g.DrawString(DateTime.Now.ToString("HH:mm:ss.f") + "  #" + n, font, Brushes.Yellow, 20, 420);
                            }
                            Deliver(frame);
                        }
                    n++;
                    Thread.Sleep(66);
                }
            return ReasonToFinishPlaying.StoppedByUser;
        }
    }

    /// <summary>
    /// Plays a file written by AForge.Video.FFMPEG.VideoFileWriter (stand-in format: "AFVS", width,
    /// height, frame rate, then per frame its time in ticks, byte count and JPEG bytes), frame times kept.
    /// </summary>
    public class FileVideoSource : ThreadedVideoSource
    {
        private readonly string fileName;
        public FileVideoSource(string fileName) { this.fileName = fileName; }
        public override string Source { get { return fileName; } }

        protected override ReasonToFinishPlaying Produce()
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                if (new string(reader.ReadChars(4)) != "AFVS") return ReasonToFinishPlaying.VideoSourceError;
                reader.ReadInt32(); reader.ReadInt32(); reader.ReadInt32();
                DateTime start = DateTime.Now;
                TimeSpan pausedFor = TimeSpan.Zero;
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    TimeSpan at = new TimeSpan(reader.ReadInt64());
                    byte[] data = reader.ReadBytes(reader.ReadInt32());
                    while (!StopRequested && (IsPaused || DateTime.Now - start - pausedFor < at))
                    {
                        Thread.Sleep(10);
                        if (IsPaused) pausedFor += TimeSpan.FromMilliseconds(10);
                    }
                    if (StopRequested) return ReasonToFinishPlaying.StoppedByUser;
                    using (MemoryStream ms = new MemoryStream(data))
                    using (Bitmap frame = new Bitmap(ms))
                        Deliver(frame);
                }
            }
            return ReasonToFinishPlaying.EndOfStreamReached;
        }
    }
}
