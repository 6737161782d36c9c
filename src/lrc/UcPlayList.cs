/*
 * Holds the loaded playlists and shows the first one. Each ListBox row reads "author - name" and
 * sits at the same index as its SongInfo, so the selected index leads straight to a song and its
 * file. A double-click hands that file to the main window's StartPlay. Adding a folder runs a
 * worker thread that walks the folder tree, then adds each found song through Invoke on the UI
 * thread. There the player reads the song's tags, the list and the box grow together, and a
 * SongSearchFrm shows progress; StopSearch ends the walk and every later UI step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AxWMPLib;
using WMPLib;
using CsTTPlayer.common;
using CsTTPlayer.songSearch;

namespace CsTTPlayer.lrc
{
    /// <summary>
    /// Playlist panel of the main window. It shows the current list's songs, plays one on a
    /// double-click, and from its menu adds a folder of songs, sets the play mode and shows the
    /// lyric window.
    /// </summary>
    public class UcPlayList : UserControl
    {
        /// <summary>
        /// Extensions are compared after lower-casing, so "Song.MP3" counts as ".mp3".
        /// </summary>
        private static readonly string[] songTypes = { ".mp3", ".wma", ".wav", ".ogg", ".flac", ".m4a" };

        private ListBox songListBox;
        private MenuItem[] modeItems;
        private List<PlayListInfo> playLists;
        private PlayListInfo curPlayList;
        private CsPlayUtils.PlayModeTypes playMode = CsPlayUtils.PlayModeTypes.PlayOrder;
        private SongSearchFrm searchFrm;
        private bool stopSearch;
        private MainFrm fatherPlayer;
        private AxWindowsMediaPlayer player;

        public UcPlayList()
        {
            songListBox = new ListBox();
            songListBox.Dock = DockStyle.Fill;
            songListBox.BorderStyle = BorderStyle.None;
            // With IntegralHeight off, the docked box fills the panel exactly instead of snapping
            // to whole rows.
            songListBox.IntegralHeight = false;
            songListBox.DoubleClick += new EventHandler(songListBox_DoubleClick);
            this.Controls.Add(songListBox);

            modeItems = new MenuItem[] {
                new MenuItem("单曲循环", new EventHandler(PlayMode_Click)),
                new MenuItem("顺序播放", new EventHandler(PlayMode_Click)),
                new MenuItem("随机播放", new EventHandler(PlayMode_Click)) };
            // The mode indexes the items here, and PlayMode_Click casts an item's index back to
            // PlayModeTypes, so the menu order must follow the enum's numbering.
            modeItems[(int)playMode].Checked = true;

            ContextMenu menu = new ContextMenu();
            menu.MenuItems.Add("添加目录...", new EventHandler(AddFolder_Click));
            menu.MenuItems.Add("播放模式", modeItems);
            menu.MenuItems.Add("歌词秀", new EventHandler(ShowLrc_Click));
            songListBox.ContextMenu = menu;
        }

        #region 属性
        public MainFrm GetFatherPlayer
        {
            get { return fatherPlayer; }
            set { fatherPlayer = value; }
        }

        /// <summary>
        /// The player that reads the added songs' tags.
        /// </summary>
        public AxWindowsMediaPlayer Player
        {
            get { return player; }
            set { player = value; }
        }

        /// <summary>
        /// True stops a running folder search at its next file.
        /// </summary>
        public bool StopSearch
        {
            get { return stopSearch; }
            set { stopSearch = value; }
        }

        public List<SongInfo> GetPlaySongList
        {
            // This is the list the box rows index into, so a song added here needs a matching row.
            get { return curPlayList.SongList; }
        }

        /// <summary>
        /// The current song, shown selected; -1 when none.
        /// </summary>
        public int CurPlayIndex
        {
            get { return songListBox.SelectedIndex; }
            // Setting it selects and scrolls to that row; -1 clears the selection.
            set { songListBox.SelectedIndex = value; }
        }

        public CsPlayUtils.PlayModeTypes GetPlayMode
        {
            get { return playMode; }
        }
        #endregion

        /// <summary>
        /// Shows the first of the lists; with none, starts one empty list.
        /// </summary>
        public void LoadPlayList(List<PlayListInfo> lists)
        {
            // A null or empty input is replaced, so curPlayList always refers to a list.
            if (lists == null || lists.Count == 0)
            {
                lists = new List<PlayListInfo>();
                PlayListInfo list = new PlayListInfo();
                list.Name = "默认列表";
                lists.Add(list);
            }
            playLists = lists;
            // Only the first list is shown; the others are kept for GetPlayListinfo.
            curPlayList = lists[0];

            songListBox.Items.Clear();
            foreach (SongInfo song in curPlayList.SongList)
            {
                // Rows follow the song order, so row i is SongList[i].
                songListBox.Items.Add(song.Author + " - " + song.Name);
            }
        }

        public List<PlayListInfo> GetPlayListinfo()
        {
            return playLists;
        }

        /// <summary>
        /// 选中歌曲的文件，没有选中时为null
        /// </summary>
        public string GetSelectSongfile()
        {
            int index = songListBox.SelectedIndex;
            // The row index is used as the song index, which holds while rows and songs are added
            // together.
            return index < 0 ? null : curPlayList.SongList[index].Url;
        }

        private void songListBox_DoubleClick(object sender, EventArgs e)
        {
            string fileName = GetSelectSongfile();
            // A double-click that leaves no selection plays nothing.
            if (fileName != null)
                fatherPlayer.StartPlay(fileName);
        }

        private void PlayMode_Click(object sender, EventArgs e)
        {
            foreach (MenuItem item in modeItems)
            {
                // Exactly one mode item stays checked.
                item.Checked = item == sender;
            }
            playMode = (CsPlayUtils.PlayModeTypes)Array.IndexOf(modeItems, sender);
        }

        private void ShowLrc_Click(object sender, EventArgs e)
        {
            fatherPlayer.ShowLrcWindow();
        }

        #region 添加目录
        private void AddFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog(this) == DialogResult.OK)
                AddFolder(dialog.SelectedPath);
        }

        /// <summary>
        /// Searches the folder and its subfolders for songs on a worker thread and adds them, with
        /// the search window over the list until it ends or is cancelled.
        /// </summary>
        internal void AddFolder(string path)
        {
            stopSearch = false;
            searchFrm = new SongSearchFrm();
            searchFrm.FatherCtrl = this;
            // Centres the search window over the panel in screen coordinates; a 400×300 panel and
            // a 200×100 window place it at panel point (100,100).
            searchFrm.Location = PointToScreen(new Point((Width - searchFrm.Width) / 2, (Height - searchFrm.Height) / 2));
            // Owned by the parent form, so it stays above that form.
            searchFrm.Show(this.ParentForm);

            Thread t = new Thread(new ParameterizedThreadStart(SearchFolder));
            t.IsBackground = true;
            // The walk runs off the UI thread so the window keeps responding; as a background
            // thread it ends with the program.
            t.Start(path);
        }

        private void SearchFolder(object path)
        {
            OnSearchForm(delegate { searchFrm.UpdateTipInfo("正在查找歌曲...."); });
            List<string> songs = new List<string>();
            // The whole tree is walked before anything is added, so progress can be shown against
            // the total.
            FindSongs((string)path, songs);

            OnSearchForm(delegate { searchFrm.UpdateTipInfo("正在添加歌曲...."); });
            for (int i = 0; i < songs.Count && !stopSearch; i++)
            {
                string song = songs[i];
                // Copies are made on each pass so every delegate reports its own song and count;
                // the third of 12 songs reports 3 of 12.
                int cur = i + 1;
                OnSearchForm(delegate
                {
                    AddSong(song);
                    searchFrm.ReportProgress(cur, songs.Count);
                });
            }
            // Skipped once stopped, like every step that goes through OnSearchForm.
            OnSearchForm(delegate { searchFrm.Close(); });
        }

        private void FindSongs(string path, List<string> songs)
        {
            foreach (string file in Directory.GetFiles(path))
            {
                // Checked before each file; songs already collected stay in the list.
                if (stopSearch)
                    return;
                // Every file examined is shown in the search window, whether it is a song or not.
                OnSearchForm(delegate { searchFrm.ShowSearchWaitInfo(file); });
                if (Array.IndexOf(songTypes, Path.GetExtension(file).ToLower()) >= 0)
                    songs.Add(file);
            }
            // Subfolders are searched depth first after a folder's own files, so songs are added
            // folder by folder.
            foreach (string dir in Directory.GetDirectories(path))
            {
                FindSongs(dir, songs);
            }
        }

        /// <summary>
        /// Runs the action on the window's thread, unless the search was cancelled: Cancel closes
        /// the search window.
        /// </summary>
        private void OnSearchForm(MethodInvoker action)
        {
            // Invoke waits for the UI thread, so the worker never runs ahead of the window, and
            // stopSearch is read on the UI thread just before each step.
            Invoke(new MethodInvoker(delegate
            {
                if (!stopSearch)
                    action();
            }));
        }

        private void AddSong(string file)
        {
            // Tags come from the player's media object; Title and Author are copied exactly as it
            // returns them.
            IWMPMedia media = player.newMedia(file);
            SongInfo song = new SongInfo();
            song.Name = media.getItemInfo("Title");
            song.Author = media.getItemInfo("Author");
            song.Url = file;
            // The song and its row are added together to keep their indexes matched.
            curPlayList.SongList.Add(song);
            songListBox.Items.Add(song.Author + " - " + song.Name);
        }
        #endregion
    }
}
