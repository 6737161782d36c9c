using System;
using System.Collections.Generic;

namespace CsTTPlayer.common
{
    /// <summary>
    /// A named playlist, saved as one .slst file.
    /// </summary>
    [Serializable]
    public class PlayListInfo
    {
        /// <summary>
        /// 列表名称
        /// </summary>
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 列表中的歌曲
        /// </summary>
        private List<SongInfo> songList = new List<SongInfo>();

        public List<SongInfo> SongList
        {
            get { return songList; }
            set { songList = value; }
        }
    }
}
