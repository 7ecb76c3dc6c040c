// Stand-in for AForge.Controls (AForge.NET), which no package registry serves here: the control that
// shows a video source's frames, and the joystick. The joystick (foot pedal) is a device: this machine
// has none, so the stand-in lists one, joystick 0 ("Pedal"), and reports the buttons set in Joystick.PressedButtons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;

namespace AForge.Controls
{
    public class VideoSourcePlayer : Control
    {
        public delegate void NewFrameHandler(object sender, ref Bitmap image);
        public event NewFrameHandler NewFrame;
        public event PlayingFinishedEventHandler PlayingFinished;

        private IVideoSource videoSource;
        private Bitmap currentFrame;
        private readonly object sync = new object();

        public VideoSourcePlayer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);   // Mono's double buffer left the shown player black until a resize
        }

        /// <summary>When set, the control takes the size of the frames.</summary>
        public bool AutoSizeControl { get; set; }

        public IVideoSource VideoSource
        {
            get { return videoSource; }
            set
            {
                if (videoSource != null)
                {
                    videoSource.NewFrame -= source_NewFrame;
                    videoSource.PlayingFinished -= source_PlayingFinished;
                }
                lock (sync)
                {
                    currentFrame?.Dispose();
                    currentFrame = null;
                }
                videoSource = value;
                if (videoSource != null)
                {
                    videoSource.NewFrame += source_NewFrame;
                    videoSource.PlayingFinished += source_PlayingFinished;
                }
                Invalidate();
            }
        }

        public bool IsRunning { get { return videoSource != null && videoSource.IsRunning; } }

        public void Start() { videoSource?.Start(); }
        public void Stop() { videoSource?.Stop(); }
        public void SignalToStop() { videoSource?.SignalToStop(); }
        public void WaitForStop() { videoSource?.WaitForStop(); }

        /// <summary>Pauses a running source, or resumes a paused one.</summary>
        public void Pause()
        {
            if (videoSource is ThreadedVideoSource threaded) threaded.IsPaused = !threaded.IsPaused;
        }

        /// <summary>A copy of the last frame shown, or null.</summary>
        public Bitmap GetCurrentVideoFrame()
        {
            lock (sync) return currentFrame == null ? null : (Bitmap)currentFrame.Clone();
        }

        private void source_NewFrame(object sender, NewFrameEventArgs e)
        {
            Bitmap frame = (Bitmap)e.Frame.Clone();
            NewFrame?.Invoke(this, ref frame);
            lock (sync)
            {
                currentFrame?.Dispose();
                currentFrame = frame;
            }
            if (AutoSizeControl && IsHandleCreated && frame != null && Size != frame.Size)
                BeginInvoke(new Action(() => { lock (sync) if (currentFrame != null) Size = currentFrame.Size; }));
            Invalidate();
        }

        private void source_PlayingFinished(object sender, ReasonToFinishPlaying reason)
        {
            PlayingFinished?.Invoke(this, reason);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            lock (sync)
            {
                if (currentFrame != null)
                    g.DrawImage(currentFrame, 0, 0, ClientSize.Width, ClientSize.Height);
                else if (videoSource == null)
                    TextRenderer.DrawText(g, "Not connected", Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            base.OnPaint(e);
        }
    }

    public class Joystick
    {
        [Flags]
        public enum Buttons : uint
        {
            Button1 = 1, Button2 = 2, Button3 = 4, Button4 = 8, Button5 = 16, Button6 = 32, Button7 = 64, Button8 = 128,
            Button9 = 256, Button10 = 512, Button11 = 1024, Button12 = 2048, Button13 = 4096, Button14 = 8192,
            Button15 = 16384, Button16 = 32768
        }

        /// <summary>The buttons that the stand-in device reports as held down.</summary>
        public static Buttons PressedButtons { get; set; }

        public class Status
        {
            private readonly Buttons buttons;
            internal Status(Buttons buttons) { this.buttons = buttons; }
            public Buttons Buttons { get { return buttons; } }
            public bool IsButtonPressed(Buttons button) { return (buttons & button) != 0; }
        }

        public Joystick() { }
        public Joystick(int id) { Init(id); }

        /// <summary>Opens the joystick with the given id: the stand-in device is joystick 0.</summary>
        public void Init(int id)
        {
            if (id != 0) throw new ArgumentException("Invalid joystick ID was specified.");
        }

        public Status GetCurrentStatus() { return new Status(PressedButtons); }

        public class DeviceInfo
        {
            public readonly string Name;
            internal DeviceInfo(string name) { Name = name; }
        }

        /// <summary>The attached joysticks: the stand-in device, joystick 0.</summary>
        public List<DeviceInfo> GetAvailableDevices() { return new List<DeviceInfo> { new DeviceInfo("Pedal") }; }
    }
}
