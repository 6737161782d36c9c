using CsTTPlayer.control;

namespace CsTTPlayer.lrcScreen
{
    /// <summary>
    /// Overlay laid over the desktop lyric strip while the mouse is on it; dragging it carries the
    /// strip along.
    /// </summary>
    public class LrcScreenToolWindow : UcMoveWin
    {
        private LrcScreenFrm screenWindow;

        public LrcScreenFrm ScreenWindow
        {
            get { return screenWindow; }
            set { screenWindow = value; }
        }
    }
}
