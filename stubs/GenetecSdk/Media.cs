// Stands in for the host's SDK (the host program is not part of this project): its video player,
// an element that plays nothing. It keeps the state the callers set and raises no events.
using System;
using System.Windows;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Media
{
    /// <summary>
    /// A video player for one camera, live or from the archive. This one renders no frames.
    /// </summary>
    public class MediaPlayer : FrameworkElement
    {
        /// <summary>Raised for each rendered frame (never here).</summary>
        public event EventHandler<FrameRenderedEventArgs> FrameRendered;

        /// <summary>Raised when the player's state changes (never here).</summary>
        public event EventHandler<PlayerStateChangedEventArgs> PlayerStateChanged;

        /// <summary>The engine and camera given to Initialize.</summary>
        private IEngine m_engine;
        private Guid m_camera;

        /// <summary>The playback speed.</summary>
        public PlaySpeed PlaySpeed { get; set; }

        /// <summary>Whether the player shows the live stream.</summary>
        public bool IsPlayingLiveStream { get; private set; }

        /// <summary>The time (UTC) of the last frame shown: here, the last position asked for.</summary>
        public DateTime LastRenderedFrameTime { get; private set; }

        /// <summary>Prepares the player before a camera is set.</summary>
        public void PreInitialize(IEngine engine)
        {
            m_engine = engine;
        }

        /// <summary>Sets the camera to play.</summary>
        public void Initialize(IEngine engine, Guid camera)
        {
            m_engine = engine;
            m_camera = camera;
        }

        public void PlayLive()
        {
            IsPlayingLiveStream = true;
            LastRenderedFrameTime = DateTime.UtcNow;
        }

        /// <summary>Plays the archive from a time (UTC).</summary>
        public void PlayArchive(DateTime utc)
        {
            IsPlayingLiveStream = false;
            LastRenderedFrameTime = utc;
        }

        /// <summary>Moves the archive position to a time (UTC).</summary>
        public void Seek(DateTime utc)
        {
            IsPlayingLiveStream = false;
            LastRenderedFrameTime = utc;
        }

        public void Pause()
        {
        }

        public void ResumePlaying()
        {
        }

        public void Rewind()
        {
        }

        public void PlayNextFrame()
        {
        }

        public void PlayPreviousFrame()
        {
        }
    }

    /// <summary>
    /// Data of the FrameRendered event.
    /// </summary>
    public class FrameRenderedEventArgs : EventArgs
    {
        /// <summary>The frame's time (UTC).</summary>
        public DateTime FrameTime { get; private set; }
    }

    /// <summary>
    /// Data of the PlayerStateChanged event.
    /// </summary>
    public class PlayerStateChangedEventArgs : EventArgs
    {
    }
}
