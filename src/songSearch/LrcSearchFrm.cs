/*
 * Searches for lyrics by singer and song title and saves a chosen result as a lyric file. The
 * search runs on a new thread, calls Utils.GetBaidu_LrcList, and hands the list to UpdateListView
 * on the UI thread through Invoke; each row keeps its SongInfo in Tag. Clicking a row stores that
 * SongInfo in downFileInfo. The download button then fetches its lyric text and writes it through
 * DownFile and SaveLrcFile. A new search clears downFileInfo, so a row must be chosen again before
 * downloading.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using CsTTPlayer.common;
using CsTTPlayer.lrc;
using CsTTPlayer.framework;
using System.IO;

namespace CsTTPlayer.songSearch
{
    public partial class LrcSearchFrm : Form
    {
        /// <summary>
        /// 界面委托
        /// </summary>
        /// <param name="sList"></param>
        private delegate void UpdateListViewAction(List<SongInfo> sList);
        private delegate void UpdateSearch(string text);

        /// <summary>
        /// Set by the caller before the form loads; WindowLrc_Load copies its name and singer into
        /// the search boxes.
        /// </summary>
        private SongInfo getSongInfo;

        public SongInfo GetSongInfo
        {
            get { return getSongInfo; }
            set { getSongInfo = value; }
        }
        SongInfo downFileInfo = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LrcSearchFrm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 点击搜索按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSearch_Click(object sender, EventArgs e)
        {   
            string author = txtAuthor.Text;
            string songName = txtSongName.Text;

            ParameterizedThreadStart ts = new ParameterizedThreadStart(StartSearch);
            Thread th = new Thread(ts);
            // The key is the singer and the title joined by a space, so an empty singer leaves a
            // leading space.
            th.Start((author + " " + songName));
        }

        private void StartSearch(Object key)
        {
            try
            {
                // StartSearch runs off the UI thread, so every control update goes through Invoke,
                // which waits until the UI thread has run it.
                lbInfo.Invoke(new UpdateSearch(SetSearchStatus), "正在搜索歌词.....");
                List<SongInfo> sList = Utils.GetBaidu_LrcList(key.ToString());
                songListView.Invoke(new UpdateListViewAction(UpdateListView), sList);
                lbInfo.Invoke(new UpdateSearch(SetSearchStatus), "请选择你要下载的歌词");
            }
            catch (Exception em)
            {
                MessageBox.Show(em.Message);
            }
        }

        private void SetSearchStatus(string info)
        {
            lbInfo.Text = info;
        }

        /// <summary>
        /// 更新歌词列表
        /// </summary>
        /// <param name="sList"></param>
        private void UpdateListView(List<SongInfo> sList)
        {
            // Clearing the choice keeps a download from using a row of the previous results.
            downFileInfo = null;
            songListView.Items.Clear();
            if (sList != null)
            {
                songListView.BeginUpdate();
                foreach (SongInfo info in sList)
                {
                    ListViewItem li = new ListViewItem(info.Author);
                    ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                    subItem.Text = info.Name;
                    li.SubItems.Add(subItem);
                    li.Tag = info;
                    songListView.Items.Add(li);
                }
                songListView.EndUpdate();
            }
        }

        /// <summary>
        /// 想百度网站发送下载歌词请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btDownLoad_Click(object sender, EventArgs e)
        {
            if (downFileInfo == null) return;
            // This handler runs on the UI thread, and the form waits for the lyric request to
            // return. An empty or null result saves nothing.
            string content = Utils.GetBaidu_Lyric(downFileInfo.Url);
            if (string.IsNullOrEmpty(content)) return;
            // Called on the UI thread, Invoke runs DownFile at once and returns when it finishes.
            this.Invoke(new UpdateSearch(DownFile), content);
        }


        /// <summary>
        /// 下载歌词文件
        /// </summary>
        /// <param name="content"></param>
        private void DownFile(string content)
        {
            lbInfo.Invoke(new UpdateSearch(SetSearchStatus), "正在下载歌词....");
            btDownLoad.Enabled = false;
            // The file name comes from the song's GetLrcFileName, not from the texSaveFile box.
            // ToLrcFileName cleans it before it is appended to the lyric folder.
            string lrcfile = SysSetting.GetLrcPath() + ToLrcFileName(downFileInfo.GetLrcFileName);
            if (File.Exists(lrcfile))
            {
                DialogResult dr = MessageBox.Show(this, " 已经存在了歌词文件，是否覆盖？", "确认？", MessageBoxButtons.YesNo);
                if (dr == DialogResult.No)
                {
                    btDownLoad.Enabled = true;
                    return;
                }
            }
            // SaveLrcFile truncates an existing file, which is why overwriting is confirmed first.
            SaveLrcFile(lrcfile, content);
            lbInfo.Invoke(new UpdateSearch(SetSearchStatus), "下载歌词成功！");
            btDownLoad.Enabled = true;
        }

        /// <summary>
        /// Writes a lyric file as the player reads it back, replacing any file of that name.
        /// </summary>
        internal static void SaveLrcFile(string file, string content)
        {
            // FileMode.Create overwrites an existing file. Lyrics are written as GB2312 bytes, so
            // characters outside that code page cannot be kept as they are.
            using (FileStream fs = new FileStream(file, FileMode.Create))
            {
                byte[] data = Encoding.GetEncoding("gb2312").GetBytes(content);
                fs.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Replaces each character the file system forbids in a name with an underscore, so "A/B"
        /// becomes "A_B"; all other characters are kept.
        /// </summary>
        internal static string ToLrcFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        private void WindowLrc_Load(object sender, EventArgs e)
        {
            if (getSongInfo != null)
            {
                txtSongName.Text = getSongInfo.Name;
                txtAuthor.Text = getSongInfo.Author;
            }
        }

        private void chkJoin_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.Close();
            this.Dispose();
        }

        private void songListView_Click(object sender, EventArgs e)
        {

            ListView.SelectedListViewItemCollection c = songListView.SelectedItems;

            // A click that leaves nothing selected, such as a Ctrl-click on the selected row,
            // keeps the row chosen before.
            if (c.Count == 0) return;
            // Tag holds the SongInfo set in UpdateListView; the name shown in texSaveFile is
            // "Author - Name.lrc".
            SongInfo song = (SongInfo)c[0].Tag;
            downFileInfo = song;
            texSaveFile.Text = song.Author + " - " + song.Name + ".lrc";
        }
    }
}
