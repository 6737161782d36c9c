// Stand-in for the WMPLib types of the Windows Media Player ActiveX control, which needs Windows:
// only the members the player calls. AxWMPLib.AxWindowsMediaPlayer implements them.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3
    }

    public interface IWMPControls
    {
        void play();
        void pause();
        void stop();
        /// <summary>Position in seconds.</summary>
        double currentPosition { get; set; }
        /// <summary>Position as "mm:ss".</summary>
        string currentPositionString { get; }
    }

    public interface IWMPMedia
    {
        /// <summary>Length in seconds.</summary>
        double duration { get; }
        /// <summary>Length as "mm:ss".</summary>
        string durationString { get; }
        /// <summary>"Title" or "Author"; "" for anything else.</summary>
        string getItemInfo(string bstrItemName);
    }

    public interface IWMPSettings
    {
        int volume { get; set; }
    }
}
