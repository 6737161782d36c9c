using System;

namespace CsTTPlayer.common
{
    /// <summary>
    /// One song of a playlist, or one lyric found online (Url is then the lyric text's address).
    /// </summary>
    [Serializable]
    public class SongInfo
    {
        /// <summary>
        /// 歌名
        /// </summary>
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 歌手
        /// </summary>
        private string author;

        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        private string url;

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// The lyric file name the player looks lyrics up by, e.g. "A - B.lrc".
        /// </summary>
        public string GetLrcFileName
        {
            get { return author + " - " + name + ".lrc"; }
        }
    }
}
