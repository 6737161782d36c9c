/*
 * Main player window built around a hidden Windows Media Player control, a playlist control, a
 * lyric window docked to its right and an optional desktop lyric window. Playback starts either by
 * file name or by playlist index. The player's PlayStateChange event starts timer1 and loads the
 * lyrics for the new media. Each tick pushes the position into the lyric windows, the progress
 * slider and the time display, and moves on to the next song near the end. The firstShowLrc and
 * firstShowScreenLrc flags make each lyric window start drawing once and are set again whenever
 * playback is not running. Closing stops the lyric thread, the player and the timer, then rewrites
 * the playlist files.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using CsTTPlayer.common;
using WMPLib;
using CsTTPlayer.control;
using CsTTPlayer.lrc;
using CsTTPlayer.Properties;
using CsTTPlayer.lrcScreen;
using CsTTPlayer.framework;
using CsTTPlayer.songSearch;
using System.Threading;
using System.Drawing;

namespace CsTTPlayer
{
    public class MainFrm :UcBasicFrm
    {
        private UcPlayList playList1;
        private AxWMPLib.AxWindowsMediaPlayer m_pAudioplay;
        private System.Windows.Forms.Timer timer1;
        protected LrcFrm lrcFrm;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set after the first background paint has wired the buttons, so InitButtons runs only
        /// once.
        /// </summary>
        protected bool isPostBack;

        /// <summary>
        /// Path of the current song's lyric file, built in InitLrcShow; the desktop lyric window
        /// also loads this path on its first tick.
        /// </summary>
        protected string _lrcFile;

        private string curSongUrl = null; //当前播放歌曲url

        /// <summary>
        /// Copied from playList1.CurPlayIndex before every step and clamped to the list bounds by
        /// StartPlay(int).
        /// </summary>
        private int playIndex = 0; //当前播放下标

        /// <summary>
        /// Null until a previous, next or automatic step reads it from the playlist; StartPlay(int)
        /// does nothing while it is null or empty.
        /// </summary>
        private List<SongInfo> playSongList = null; //歌曲

        /// <summary>
        /// Toggled by the lyric button; InitLrcShow brings the lyric window forward only while this
        /// is true.
        /// </summary>
        private bool hasShowLrc = true;  //歌词面板已经显示

        /// <summary>
        /// When true, the next tick during playback calls StartShowLrc once and clears it.
        /// </summary>
        private bool firstShowLrc = false; //是否第一次调入歌词面板

        /// <summary>
        /// Starts true, so the first playing tick after ShowScreenLrc shows, loads and starts the
        /// desktop window.
        /// </summary>
        private bool firstShowScreenLrc = true;

        protected LrcScreenFrm lrcScreenFrm;

        /// <summary>
        /// Set by ShowScreenLrc; nothing in this class clears it.
        /// </summary>
        protected bool showScreenLrc = false; //桌面歌词

        /// <summary>
        /// Found by event code in InitButtons after the first paint; they are null before that.
        /// </summary>
        private UcButton btPlay, btPause, btClose, btMin,
            btNext, btPre, btShowLrc; //播放界面上的按钮

        public MainFrm()
        {
            InitializeComponent();
            SkinName = "MainContainer";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            this.playList1 = new CsTTPlayer.lrc.UcPlayList();
            this.m_pAudioplay = new AxWMPLib.AxWindowsMediaPlayer();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_pAudioplay)).BeginInit();
            this.SuspendLayout();
            // 
            // playList1
            // 
            this.playList1.GetFatherPlayer = null;
            this.playList1.Location = new System.Drawing.Point(5, 161);
            this.playList1.Name = "playList1";
            this.playList1.Size = new System.Drawing.Size(285, 222);
            this.playList1.StopSearch = false;
            this.playList1.TabIndex = 5;
            // 
            // m_pAudioplay
            // 
            this.m_pAudioplay.Enabled = true;
            this.m_pAudioplay.Location = new System.Drawing.Point(12, 12);
            this.m_pAudioplay.Name = "m_pAudioplay";
            this.m_pAudioplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_pAudioplay.OcxState")));
            this.m_pAudioplay.Size = new System.Drawing.Size(10, 10);
            this.m_pAudioplay.TabIndex = 6;
            this.m_pAudioplay.Visible = false;
            this.m_pAudioplay.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(this.m_pAudioplay_PlayStateChange);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MainFrm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(300, 395);
            this.Controls.Add(this.m_pAudioplay);
            this.Controls.Add(this.playList1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainFrm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "C#版千千静听";
            ((System.ComponentModel.ISupportInitialize)(this.m_pAudioplay)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // The lyric window is created before the playlist is loaded. The playlist then gets
            // the player and a back reference to this form.
            base.OnLoad(e);
            InitLrcFrm();
            playList1.LoadPlayList(Utils.loadPlayList());
            this.playList1.Player = this.m_pAudioplay;
            playList1.GetFatherPlayer = this;
            RegisterDrag(this);
        }

        /// <summary>
        /// The form is created once, but every call moves it to this window's right edge and shows
        /// it. For example, a main window at X 100 and width 300 places it at Left 400.
        /// </summary>
        private void InitLrcFrm()
        {
            if (this.lrcFrm == null)
                lrcFrm = new LrcFrm();
            lrcFrm.Left = this.Location.X + this.Width;
            lrcFrm.Top = this.Top;
            lrcFrm.StartPosition = FormStartPosition.Manual;
            lrcFrm.Show();
            lrcFrm.GetLrcWindow.GetMainWindow = this;
            this.BindSonFrame(lrcFrm, BindTypes.Right);
        }

        public void ShowLrcWindow()
        {
            // The flag is set first so that InitLrcShow shows and selects the window.
            hasShowLrc = true;
            InitLrcFrm();
            InitLrcShow();
        }

        /// <summary>
        /// 界面重载事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // Runs only on the first paint; the flag then skips it, so the handlers are never
            // attached twice.
            if (!isPostBack)
            {
                InitButtons();
                isPostBack = true;
            }

        }

        private void bt_MouseClick(object sender, MouseEventArgs e)
        {
            // Dispatches on the button's EventCode cast to EventType. Only the close and minimize
            // buttons are wired to this handler; the Play case skips a null selection.
            UcButton item = (UcButton)sender;
            switch ((CsPlayUtils.EventType)item.EventCode)
            {
                case CsPlayUtils.EventType.WinClose:
                    this.Close();
                    break;
                case CsPlayUtils.EventType.WinMin:
                    this.WindowState = FormWindowState.Minimized;
                    break;
                case CsPlayUtils.EventType.Play:

                    string fileName = playList1.GetSelectSongfile();
                    if ( fileName != null)
                        StartPlay(fileName);

                    break;
            }
        }

        public void StartPlay(string fileName)
        {
            // A null or empty name is ignored. This overload does not touch playIndex or the
            // playlist's current index.
            if (String.IsNullOrEmpty(fileName))
                return;

            curSongUrl = fileName;
            volSlider.Enabled = true;
            // Stops the current media before swapping the URL.
            m_pAudioplay.Ctlcontrols.stop();
            m_pAudioplay.URL = fileName;
            m_pAudioplay.Ctlcontrols.play();
        }

        /// <summary>
        /// 初始化按钮
        /// </summary>
        private void InitButtons()
        {
            btPlay = Utils.GetButtonByActionType(this, CsPlayUtils.EventType.Play);
            btPlay.Click+=new EventHandler(btPlay_Click);

            btPause = Utils.GetButtonByActionType(this, CsPlayUtils.EventType.Pause);
            btPause.Click += new EventHandler(btPause_Click);

            btClose = Utils.GetButtonByActionType(this, CsPlayUtils.EventType.WinClose);
            btClose.MouseClick += new MouseEventHandler(bt_MouseClick);
            btMin = Utils.GetButtonByActionType(this, CsPlayUtils.EventType.WinMin);
            btMin.MouseClick += new MouseEventHandler(bt_MouseClick);
            btNext = Utils.GetButtonByActionType(this, CsPlayUtils.EventType.PlayNext);
            btNext.Click+=new EventHandler(btNext_Click);

            btPre = Utils.GetButtonByActionType(this, CsPlayUtils.EventType.PlayPrev);
            btPre.Click+=new EventHandler(btPre_Click);

            btShowLrc = Utils.GetButtonByActionType(this, CsPlayUtils.EventType.ShowLrc);
            btShowLrc.Click+=new EventHandler(btShowLrc_Click);

            InitEvent();

        }

        private void btPre_Click(object sender, EventArgs e)
        {
            // Takes the index one below the playlist's current one. StartPlay(int) clamps -1 to 0,
            // so on the first song this replays that song.
            playSongList = playList1.GetPlaySongList;
            this.playIndex = playList1.CurPlayIndex;
            playIndex--;
            m_pAudioplay.Ctlcontrols.stop();
            StartPlay(playIndex);
        }
        /// <summary>
        /// 下一首
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btNext_Click(object sender, EventArgs e)
        {
            // Takes the index one above the current one. On the last of 5 songs, 5 is clamped to
            // 4, so that song starts again.
            playSongList = playList1.GetPlaySongList;
            this.playIndex = playList1.CurPlayIndex;
            playIndex++;
            m_pAudioplay.Ctlcontrols.stop();
            StartPlay(playIndex);
        }

        private void btShowLrc_Click(object sender, EventArgs e)
        {
            // InitLrcFrm always shows the window first, so the branches below decide its final
            // visibility and toggle the flag.
            InitLrcFrm();
            if (hasShowLrc == true)
            {
                this.lrcFrm.Visible = false;
                hasShowLrc = false;
            }
            else
            {
                hasShowLrc = true;
                lrcFrm.Visible = true;
            }
        }

        private void btPause_Click(object sender, EventArgs e)
        {
            // Only the buttons are swapped here; the playing state change swaps them back.
            m_pAudioplay.Ctlcontrols.pause();
            btPause.Visible = false;
            btPlay.Visible = true;
        }

        private void btPlay_Click(object sender, EventArgs e)
        {
            // Sets the selected file's URL again rather than resuming the paused media.
            this.StartPlay(playList1.GetSelectSongfile());
        }

        protected void InitEvent()
        {
            // Called from InitButtons, so the slider handlers are attached once.
            songSlider.ValueChange+=new EventHandler(songSlider_ValueChange);
            volSlider.ValueChange+=new EventHandler(volSlider_ValueChange);
        }

        private void songSlider_ValueChange(object sender, EventArgs e)
        {
            // Seeks only while playing. TrackValue is a percentage, so 50 on a 200-second song
            // gives (50.1 / 100) × 200 = 100.2 seconds. Any exception from the player is swallowed
            // and the position stays as it is.
            if (m_pAudioplay.playState == WMPPlayState.wmppsPlaying)
            {
                try
                {
                    double time = this.m_pAudioplay.currentMedia.duration;
                    this.m_pAudioplay.Ctlcontrols.currentPosition = (songSlider.TrackValue + 0.1) / 100 * time;
                }
                catch (Exception)
                {
                }
            }
        }

        private void volSlider_ValueChange(object sender, EventArgs e)
        {
            // The slider value goes straight to the player volume, which runs from 0 to 100.
            m_pAudioplay.settings.volume = volSlider.TrackValue;
        }


        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The lyric thread is stopped before its form is closed. LrcFrm's own OnClosing
            // cancels the close, so Close only hides that form.
            if (this.lrcFrm != null)
            {
                LrcWindow lrcWindow = lrcFrm.GetLrcWindow;
                if (lrcWindow != null)
                {
                    lrcWindow.StopShowLrc = true;
                    if (lrcWindow.GetThread != null)
                    {
                        lrcWindow.GetThread.Abort();
                        lrcWindow.Dispose();
                    }
                }

                this.lrcFrm.Close();
            }

            // Errors while shutting down the player or the timer are swallowed, so the playlists
            // below are still saved.
            try
            {
                m_pAudioplay.Ctlcontrols.stop();
                m_pAudioplay.close();
                m_pAudioplay.Dispose();
                if (this.timer1 != null)
                {
                    timer1.Stop();
                    timer1 = null;
                }
            }
            catch (Exception)
            {
            }

            //清除之前的slst文件
            Utils.DeleteAllFile(Utils.GetPlayListPath, ".slst");

            List<PlayListInfo> playListInfo = this.playList1.GetPlayListinfo();

            //保存播放列表
            if (playListInfo != null)
            {
                int count = playListInfo.Count;

                for (int i = 0; i < count; i++)
                {
                    Utils.SavePlayList(i + ".slst", playListInfo[i]);
                }
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Called on each change to the playing state and from ShowLrcWindow. Lyric data is loaded
        /// only while the player is actually playing.
        /// </summary>
        private void InitLrcShow()
        {
            if (lrcFrm != null)
            {
                // A window the user has hidden stays hidden; its lyrics still follow the song.
                if (hasShowLrc)
                {
                    lrcFrm.Show();
                    lrcFrm.Select();
                }

                if (m_pAudioplay.playState == WMPPlayState.wmppsPlaying)
                {
                    string title = m_pAudioplay.currentMedia.getItemInfo("Title");
                    string author = m_pAudioplay.currentMedia.getItemInfo("Author");

                    if (String.IsNullOrEmpty(author))
                        author = "";

                    if (String.IsNullOrEmpty(title))
                        title = "";

                    // Lyric file name is "author - title.lrc" under the startup lrc folder, e.g.
                    // "A" and "B" give …/lrc/A - B.lrc, with the characters a file name can't hold
                    // replaced as the lyric search saves them. Missing tags become empty strings,
                    // not null.
                    string key = author.Trim() + " - " + title.Trim();
                    _lrcFile = SysSetting.GetLrcPath() + LrcSearchFrm.ToLrcFileName(key + ".lrc");

                    lrcFrm.GetLrcWindow.Player = m_pAudioplay;

                    lrcFrm.GetLrcWindow.EndTime = m_pAudioplay.currentMedia.durationString;

                    // Reset to the start until the first tick sends the real position.
                    lrcFrm.GetLrcWindow.CurTime = "00:00";

                    SongInfo songInfo = new SongInfo();
                    songInfo.Name = title;
                    songInfo.Author = author;

                    lrcFrm.GetLrcWindow.SetSongInfo = songInfo;

                    // A lyric file already on disk is loaded and started at once. Otherwise
                    // SearchLrc is run with the title alone, while the saved path still uses
                    // "author - title".
                    if (File.Exists(_lrcFile))
                    {
                        firstShowLrc = true;
                        lrcFrm.GetLrcWindow.LoadLrc(_lrcFile);
                        lrcFrm.GetLrcWindow.StartShowLrc();
                    }
                    else
                    {
                        // Invoke is called from this form's own event handlers, so SearchLrc runs
                        // on the UI thread and blocks until the search returns.
                        this.Invoke(new SearchLrcFromBaidu(SearchLrc), title, _lrcFile);
                    }
                }
            }
        }

        #region 播放状态改变事件
        /// <summary>
        /// Playing enables the sliders, takes the player's volume into the volume slider, starts
        /// the spectrum and the timer, and reloads the lyrics. Stopped reverses this and sets both
        /// first-show flags, so the next song starts lyric drawing again. Other states are not
        /// handled here; the timer's else branch covers them.
        /// </summary>
        private void m_pAudioplay_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            if (e.newState == (int)WMPLib.WMPPlayState.wmppsPlaying)
            {
                volSlider.Enabled = true;
                volSlider.TrackValue = m_pAudioplay.settings.volume;
                ucSpectrum.StartShowChart();
                btPlay.Visible = false;
                btPause.Visible = true;
                if (!songSlider.Enabled)
                    songSlider.Enabled = true;
                timer1.Start();

                #region 重载歌词信息
                InitLrcShow();

                #endregion
            }

            if (e.newState == (int)WMPLib.WMPPlayState.wmppsStopped)
            {
                timer1.Stop();
                ucSpectrum.StopShowChart();
                volSlider.Enabled = false;
                songSlider.Enabled =false ;
                if (lrcScreenFrm != null)
                    lrcScreenFrm.StopShowScreenLrc();
                firstShowLrc = true;
                firstShowScreenLrc = true;
                btPlay.Visible = true;
                btPause.Visible = false;
            }
        }
        #endregion

        /// <summary>
        /// Used with Invoke to show the desktop lyric window from the tick handler.
        /// </summary>
        private delegate void StartShowScreenLrc();

        private void MethodShowScreenLrc()
        {
            this.lrcScreenFrm.Show();
        }

        /// <summary>
        /// 定时器事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {

            // Each tick while playing feeds the current and total time strings to every consumer.
            // Any other state stops the spectrum and sets the first-show flags again, so lyric
            // drawing restarts when playback resumes.
            if (m_pAudioplay.playState == WMPPlayState.wmppsPlaying)
            {
                string curTime = m_pAudioplay.Ctlcontrols.currentPositionString;
                string endTime = m_pAudioplay.currentMedia.durationString;

                /***
                 * 歌词秀
                 */
                if (lrcFrm != null)
                {
                    this.lrcFrm.GetLrcWindow.CurTime = curTime;
                    lrcFrm.GetLrcWindow.EndTime = endTime;
                    if (firstShowLrc == true)
                    {
                        lrcFrm.GetLrcWindow.StartShowLrc();
                        firstShowLrc = false;
                    }
                }

                #region 桌面歌词
                if (this.showScreenLrc == true)
                {
                    // The desktop lyric window is created on the first playing tick after
                    // ShowScreenLrc.
                    if (lrcScreenFrm == null)
                    {
                        lrcScreenFrm = new LrcScreenFrm();
                    }

                    lrcScreenFrm.CurTime = curTime;
                    lrcScreenFrm.EndTime = endTime;

                    if (firstShowScreenLrc == true)
                    {
                        #region 初始化启动界面

                        // Shown before the drawing thread starts, so that the window is made on
                        // this thread and not by that thread's CreateGraphics.
                        this.Invoke(new StartShowScreenLrc(MethodShowScreenLrc));

                        // Loads the path built in InitLrcShow for the current song.
                        lrcScreenFrm.LoadLrc(_lrcFile);
                        lrcScreenFrm.StartShowLrc();

                        firstShowScreenLrc = false;

                        #endregion

                    }

                }
                #endregion

                // Elapsed time as a percentage of the total, e.g. 01:30 of 03:00 gives 50. A
                // length that reads 00:00 leaves the slider as it is.
                long total = Utils.ToDateTimeLong(endTime);
                if (total > 0)
                    this.songSlider.TrackValue = (int)(100 * Utils.ToDateTimeLong(curTime) / total);
                this.ucTime.TotalTime = endTime;
                this.ucTime.CurTime = curTime;
                string title = m_pAudioplay.currentMedia.getItemInfo("Title");
                string author = m_pAudioplay.currentMedia.getItemInfo("Author");
                // Shown as "author - title" with no substitution for missing tags.
                this.ucTitle.SongTitle = author + " - " + title;
            }
            else
            {
                ucSpectrum.StopShowChart();
                if (lrcScreenFrm != null)
                    lrcScreenFrm.StopShowScreenLrc();
                firstShowLrc = true;
                firstShowScreenLrc = true;
            }

            // Runs on every tick; it only acts within 2 seconds of the end of a media whose
            // length is known.
            PlayNextSong();
           
        }

        public void ShowScreenLrc()
        {
            // Only sets the flag; the window appears on the next tick during playback.
            this.showScreenLrc = true;
        }

        private delegate void SearchLrcFromBaidu(string keyWord, string fileName);

        /// <summary>
        /// 从网上搜索歌词
        /// </summary>
        /// <param name="keyWord"></param>
        private void SearchLrc(string keyWord, string fileName)
        {
                // A status message is shown while the lookup runs.
                lrcFrm.GetLrcWindow.LoadLrcTitle("正在搜索歌词....");

                string content = Utils.GetBaidu_Lrc(keyWord).Trim();
                if (String.IsNullOrEmpty(content))
                {
                    // With no result, the keyword is shown as the lyric title.
                    lrcFrm.GetLrcWindow.LoadLrcTitle(keyWord);
                }
                else
                {
                    // Saved as the lyric search saves a download, overwriting any existing file.
                    LrcSearchFrm.SaveLrcFile(fileName, content);
                    Thread.Sleep(10);
                    lrcFrm.GetLrcWindow.LoadLrc(fileName);
                    lrcFrm.GetLrcWindow.StartShowLrc();
                }
        }

        /// <summary>
        /// PlayOrder adds one, which StartPlay(int) clamps, so at the end of the list the last song
        /// plays again. PlayRandom draws from the bounds 0 and Count, also clamped. PlaySingleRound
        /// keeps the same index.
        /// </summary>
        private void PlayNextSong()
        {
            // Two seconds before the end counts as finished, so the next song starts without
            // waiting for the stop event. A length of 0, as while the next song still loads, is
            // no end.
            if (this.m_pAudioplay.currentMedia.duration > 0 && this.m_pAudioplay.Ctlcontrols.currentPosition >= this.m_pAudioplay.currentMedia.duration - 2)
            {
                playIndex = playList1.CurPlayIndex;
                playSongList = playList1.GetPlaySongList;

                switch (playList1.GetPlayMode)
                {
                    case CsPlayUtils.PlayModeTypes.PlayOrder:   //顺序播放
                        playIndex++;
                        break;
                    case CsPlayUtils.PlayModeTypes.PlayRandom://随机播放
                        playIndex = Utils.GenRandom(0, playSongList.Count);
                        break;
                    case CsPlayUtils.PlayModeTypes.PlaySingleRound://单曲循环
                        break;
                }

                StartPlay(playIndex);
            }
        }

        public void StartPlay(int sIndex)
        {
            // Clamps the index into range; with 3 songs, 7 becomes 2 and -1 becomes 0. The clamped
            // index is written back to the playlist. Unlike StartPlay(string), this overload does
            // not set curSongUrl or stop the player first.
            if (playSongList == null || playSongList.Count == 0)
                return;

            if (sIndex > playSongList.Count - 1)
                sIndex = playSongList.Count - 1;

            if (sIndex < 0)
                sIndex = 0;

            playList1.CurPlayIndex = sIndex;
            m_pAudioplay.URL = playSongList[sIndex].Url;
            m_pAudioplay.Ctlcontrols.play();
        }
    }
}
