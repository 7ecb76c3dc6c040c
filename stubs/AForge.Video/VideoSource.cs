// Stand-in for AForge.Video (AForge.NET), which no package registry serves here: the video source
// contract that the camera, the file player and the player control share (only the members EvviZa calls).
using System;
using System.Drawing;

namespace AForge.Video
{
    /// <summary>Why a video source stopped delivering frames.</summary>
    public enum ReasonToFinishPlaying { EndOfStreamReached, StoppedByUser, DeviceLost, VideoSourceError }

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame) { Frame = frame; }
        public Bitmap Frame { get; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);
    public delegate void PlayingFinishedEventHandler(object sender, ReasonToFinishPlaying reason);

    /// <summary>A source that raises NewFrame on its own thread between Start and Stop.</summary>
    public interface IVideoSource
    {
        event NewFrameEventHandler NewFrame;
        event PlayingFinishedEventHandler PlayingFinished;
        string Source { get; }
        bool IsRunning { get; }
        void Start();
        void SignalToStop();
        void WaitForStop();
        void Stop();
    }

    /// <summary>Runs a frame loop on a background thread; subclasses make the frames.</summary>
    public abstract class ThreadedVideoSource : IVideoSource
    {
        private System.Threading.Thread thread;
        private volatile bool stopRequested;
        private volatile bool paused;
        public event NewFrameEventHandler NewFrame;
        public event PlayingFinishedEventHandler PlayingFinished;
        public abstract string Source { get; }
        public bool IsRunning { get { return thread != null && thread.IsAlive; } }
        /// <summary>Paused sources keep their thread but deliver no frames.</summary>
        public bool IsPaused { get { return paused; } set { paused = value; } }

        public void Start()
        {
            if (IsRunning) return;
            stopRequested = false;
            paused = false;
            thread = new System.Threading.Thread(Run) { IsBackground = true, Name = GetType().Name };
            thread.Start();
        }
        public void SignalToStop() { stopRequested = true; }
        public void WaitForStop() { if (thread != null) { thread.Join(); thread = null; } }
        /// <summary>Ends the thread at once (a thread waiting for the UI would otherwise never see the stop flag).</summary>
        public void Stop() { if (IsRunning) { thread.Abort(); WaitForStop(); } }

        protected bool StopRequested { get { return stopRequested; } }

        /// <summary>Produces frames until stopped or the stream ends; returns the reason.</summary>
        protected abstract ReasonToFinishPlaying Produce();

        protected void Deliver(Bitmap frame)
        {
            NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
        }

        private void Run()
        {
            ReasonToFinishPlaying reason;
            try { reason = Produce(); }
            catch (Exception) { reason = ReasonToFinishPlaying.VideoSourceError; }
            PlayingFinished?.Invoke(this, reason);
        }
    }
}
