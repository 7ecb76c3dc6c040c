// Stand-in for AForge.Video.FFMPEG (AForge.NET over FFmpeg), which no package registry serves here.
// VideoFileWriter keeps every frame with its time, in a plain file that the AForge.Video.DirectShow
// stand-in's FileVideoSource plays back: "AFVS", width, height, frame rate, then per frame its time in
// ticks, byte count and JPEG bytes. The codec and bit rate are accepted and not used.
using System;
using System.Drawing;
using System.IO;

namespace AForge.Video.FFMPEG
{
    public enum VideoCodec { Default = -1, MPEG4 = 0, WMV1, WMV2, MSMPEG4v2, MSMPEG4v3, H263P, FLV1, MPEG2, Raw }

    public class VideoFileWriter : IDisposable
    {
        private BinaryWriter writer;
        private int width, height;
        private long frames;

        public bool IsOpen { get { return writer != null; } }

        public void Open(string fileName, int width, int height, int frameRate, VideoCodec codec, int bitRate)
        {
            Close();
            this.width = width;
            this.height = height;
            frames = 0;
            writer = new BinaryWriter(File.Create(fileName));
            writer.Write("AFVS".ToCharArray());
            writer.Write(width);
            writer.Write(height);
            writer.Write(frameRate);
        }

        public void WriteVideoFrame(Bitmap frame, TimeSpan timestamp)
        {
            if (writer == null) throw new IOException("The video file is not open.");
            if (frame.Width != width || frame.Height != height)
                throw new ArgumentException("Bitmap size must be of the same as video size, which was specified on opening video file.");
            using (MemoryStream ms = new MemoryStream())
            {
                frame.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                writer.Write(timestamp.Ticks);
                writer.Write((int)ms.Length);
                writer.Write(ms.ToArray());
            }
            frames++;
        }

        public void Close()
        {
            if (writer == null) return;
            writer.Close();
            writer = null;
        }

        public void Dispose() { Close(); }
    }
}
