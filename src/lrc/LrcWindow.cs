/*
 * Draws the lyrics of the playing song. LoadLrc builds an Lrc from a lyric file, LoadLrcTitle
 * shows a single text in its place, and OnPaint places the lines around the one that GetLrcIndex
 * picks for CurTime. CurTime is only stored here, so whatever plays the song must keep setting it.
 * StartShowLrc runs a background thread that asks for a repaint about ten times a second until
 * StopShowLrc is set. The right-click menu opens the lyric search for the song given through
 * SetSongInfo, or asks the main window for desktop lyrics.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AxWMPLib;
using CsTTPlayer.common;
using CsTTPlayer.songSearch;

namespace CsTTPlayer.lrc
{
    /// <summary>
    /// Lyric panel of LrcFrm. A drawing thread repaints it while lyrics show: the lines centred,
    /// the current one highlighted and kept in the middle.
    /// </summary>
    public class LrcWindow : UserControl
    {
        private Lrc lrc;
        private string lrcTitle;   //没有歌词时显示的文字
        private string lrcFile;
        private string curTime;
        private string endTime;
        /// <summary>
        /// The drawing thread reads this on each pass, while the UI thread writes it.
        /// </summary>
        private bool stopShowLrc;
        private Thread t;
        private SongInfo songInfo;
        private MainFrm mainWindow;
        private AxWindowsMediaPlayer player;
        private Color lineColor = Color.FromArgb(0x33, 0x66, 0x99);
        private Color curLineColor = Color.FromArgb(0xff, 0x33, 0x00);

        public LrcWindow()
        {
            // Double buffering keeps the frequent repaints from flickering.
            this.DoubleBuffered = true;
            ContextMenu menu = new ContextMenu();
            menu.MenuItems.Add("搜索歌词", new EventHandler(SearchLrc_Click));
            menu.MenuItems.Add("桌面歌词", new EventHandler(ScreenLrc_Click));
            this.ContextMenu = menu;
        }

        #region 属性
        public string LrcFile
        {
            get { return lrcFile; }
            set { lrcFile = value; }
        }

        public string CurTime
        {
            get { return curTime; }
            set { curTime = value; }
        }

        public string EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        public AxWindowsMediaPlayer Player
        {
            get { return player; }
            set { player = value; }
        }

        public MainFrm GetMainWindow
        {
            get { return mainWindow; }
            set { mainWindow = value; }
        }

        /// <summary>
        /// The playing song, which 搜索歌词 starts from.
        /// </summary>
        public SongInfo SetSongInfo
        {
            set { songInfo = value; }
        }

        /// <summary>
        /// True makes the drawing thread end.
        /// </summary>
        public bool StopShowLrc
        {
            get { return stopShowLrc; }
            set { stopShowLrc = value; }
        }

        public Thread GetThread
        {
            get { return t; }
        }
        #endregion

        /// <summary>
        /// 载入歌词
        /// </summary>
        public void LoadLrc(string lrcFile)
        {
            this.lrcFile = lrcFile;
            lrc = new Lrc(lrcFile, endTime);
            Invalidate();
        }

        /// <summary>
        /// Shows this one text in place of lyrics.
        /// </summary>
        public void LoadLrcTitle(string title)
        {
            lrc = null;
            lrcTitle = title;
            Invalidate();
        }

        /// <summary>
        /// Starts the drawing thread unless one runs.
        /// </summary>
        public void StartShowLrc()
        {
            // The flag is cleared before the check, so a thread that has not yet seen a stop
            // request keeps running and no second thread starts.
            stopShowLrc = false;
            if (t != null && t.IsAlive)
                return;
            t = new Thread(new ThreadStart(OnDraw));
            // A background thread does not keep the process alive when the program exits.
            t.IsBackground = true;
            t.Start();
        }

        private void OnDraw()
        {
            try
            {
                while (!stopShowLrc)
                {
                    // The thread may not touch the control directly, so the repaint is posted to
                    // the UI thread; once the handle is gone BeginInvoke throws
                    // InvalidOperationException, which ends the loop.
                    BeginInvoke(new MethodInvoker(Invalidate));
                    Thread.Sleep(100);
                }
            }
            catch (InvalidOperationException)
            {
                // The control's handle is gone: nothing left to draw on.
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // Each line takes the font height plus 8 pixels, and middle is the top of a vertically
            // centred line; Height 300 and font height 12 give lineHeight 20 and middle 140.
            int lineHeight = Font.Height + 8;
            int middle = (Height - lineHeight) / 2;

            if (lrc == null)
            {
                DrawLine(g, lrcTitle, middle, lineColor);
                return;
            }

            // The current line sits in the middle, the others above and below it.
            int idx = curTime == null ? -1 : lrc.GetLrcIndex(curTime);
            LrcInfo info = lrc.GetLrcInformation;
            for (int i = 0; i < info.LineInfo.Count; i++)
            {
                int y = middle + (i - idx) * lineHeight;
                // Lines that are even partly in view are drawn; the rest are skipped.
                if (y > -lineHeight && y < Height)
                    DrawLine(g, info.LineInfo[i].Text, y, i == idx ? curLineColor : lineColor);
            }
        }

        private void DrawLine(Graphics g, string text, int y, Color color)
        {
            // Null or empty text, such as a blank lyric line or an unset title, draws nothing.
            if (String.IsNullOrEmpty(text))
                return;
            // The text is centred horizontally using its measured width.
            int width = (int)g.MeasureString(text, Font).Width;
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, Font, brush, (Width - width) / 2, y);
            }
        }

        private void SearchLrc_Click(object sender, EventArgs e)
        {
            LrcSearchFrm searchFrm = new LrcSearchFrm();
            // The search starts from the song last given to SetSongInfo, or from null if none was
            // given.
            searchFrm.GetSongInfo = songInfo;
            searchFrm.Show();
        }

        private void ScreenLrc_Click(object sender, EventArgs e)
        {
            // Does nothing until GetMainWindow is set.
            if (mainWindow != null)
                mainWindow.ShowScreenLrc();
        }
    }
}
