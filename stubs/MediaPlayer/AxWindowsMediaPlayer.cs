// Stand-in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer), which
// needs Windows. It plays no sound: title, author and duration are read from the file's tags with
// TagLib, and the position runs with the clock while playing and stops at the duration.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public class AxWindowsMediaPlayer : Control, ISupportInitialize, IWMPControls, IWMPSettings
    {
        private string url;
        private IWMPMedia media;
        private WMPPlayState state = WMPPlayState.wmppsStopped;
        private double position;   // seconds, as of 'since' while playing
        private DateTime since;
        private int volume = 50;
        private readonly Timer endTimer = new Timer();

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        public AxWindowsMediaPlayer()
        {
            endTimer.Tick += delegate { Stop(); };
        }

        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Loading another file stops the current one first.</summary>
        public string URL
        {
            get { return url; }
            set
            {
                Stop();
                url = value;
                media = String.IsNullOrEmpty(value) ? null : newMedia(value);
            }
        }

        public WMPPlayState playState
        {
            get { return state; }
        }

        public IWMPControls Ctlcontrols
        {
            get { return this; }
        }

        public IWMPSettings settings
        {
            get { return this; }
        }

        public IWMPMedia currentMedia
        {
            get { return media; }
        }

        public IWMPMedia newMedia(string bstrURL)
        {
            return new Media(bstrURL);
        }

        public void close()
        {
            URL = null;
        }

        void IWMPControls.play()
        {
            if (media == null || state == WMPPlayState.wmppsPlaying)
                return;
            if (position >= media.duration)
                position = 0;
            Run();
            SetState(WMPPlayState.wmppsPlaying);
        }

        void IWMPControls.pause()
        {
            if (state != WMPPlayState.wmppsPlaying)
                return;
            position = Position;
            endTimer.Stop();
            SetState(WMPPlayState.wmppsPaused);
        }

        void IWMPControls.stop()
        {
            Stop();
        }

        private double Position
        {
            get
            {
                if (state != WMPPlayState.wmppsPlaying)
                    return position;
                return Math.Min(position + (DateTime.Now - since).TotalSeconds, media.duration);
            }
        }

        double IWMPControls.currentPosition
        {
            get { return Position; }
            set
            {
                position = Math.Max(0, media == null ? 0 : Math.Min(value, media.duration));
                if (state == WMPPlayState.wmppsPlaying)
                    Run();
            }
        }

        string IWMPControls.currentPositionString
        {
            get { return Media.ToTimeString(Position); }
        }

        int IWMPSettings.volume
        {
            get { return volume; }
            set { volume = Math.Max(0, Math.Min(100, value)); }
        }

        /// <summary>Starts the clock at the current position and sets the end of the media.</summary>
        private void Run()
        {
            since = DateTime.Now;
            endTimer.Stop();
            endTimer.Interval = Math.Max(1, (int)((media.duration - position) * 1000));
            endTimer.Start();
        }

        private void Stop()
        {
            endTimer.Stop();
            position = 0;
            SetState(WMPPlayState.wmppsStopped);
        }

        private void SetState(WMPPlayState newState)
        {
            if (state == newState)
                return;
            state = newState;
            if (PlayStateChange != null)
                PlayStateChange(this, new _WMPOCXEvents_PlayStateChangeEvent((int)newState));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                endTimer.Dispose();
            base.Dispose(disposing);
        }

        private class Media : IWMPMedia
        {
            private readonly string title;
            private readonly string author = "";
            private readonly double seconds;

            public Media(string file)
            {
                // Like the real control, a file without a title tag is titled by its name.
                title = Path.GetFileNameWithoutExtension(file);
                try
                {
                    using (TagLib.File tags = TagLib.File.Create(file))
                    {
                        if (!String.IsNullOrEmpty(tags.Tag.Title))
                            title = tags.Tag.Title;
                        author = tags.Tag.FirstPerformer ?? "";
                        seconds = tags.Properties.Duration.TotalSeconds;
                    }
                }
                catch (Exception)
                {
                    // Not a readable media file: no tags and no length.
                }
            }

            public double duration
            {
                get { return seconds; }
            }

            public string durationString
            {
                get { return ToTimeString(seconds); }
            }

            public string getItemInfo(string bstrItemName)
            {
                if (bstrItemName == "Title")
                    return title;
                if (bstrItemName == "Author")
                    return author;
                return "";
            }

            public static string ToTimeString(double seconds)
            {
                int s = (int)seconds;
                return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
            }
        }
    }
}
