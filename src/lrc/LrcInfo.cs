using System.Collections.Generic;


namespace CsTTPlayer.lrc
{
    /// <summary>
    /// Holds one song's lyric metadata and its lines. Times such as TotalTime are kept as text, as
    /// read, not parsed.
    /// </summary>
    public class LrcInfo
    {     
        /// <summary>
        /// 标题
        /// </summary>
        private string title;

        public string Title
        {
            get { return title; }
            set { title = value; }    
        }

        /// <summary>
        /// 作者
        /// </summary>
        private string author;

        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        /// <summary>
        /// 歌词制作者
        /// </summary>
        private string lrcMaker;

        public string LrcMaker
        {
            get { return lrcMaker; }
            set { lrcMaker = value; }
        }

        /// <summary>
        ///总时间
        /// </summary>
        private string totalTime;

        public string TotalTime
        {
            get { return totalTime; }
            set { totalTime = value; }
        }


        /// <summary>
        /// Both constructors start with an empty LineInfo list so lines can be added at once.
        /// </summary>
        public LrcInfo()
        {
            lineInfo = new List<LineInfo>();
        }

        public LrcInfo(string title, string author, string time) : this()
        {
            this.title = title;
            this.author = author;
            this.totalTime = time;
        }

        private List<LineInfo> lineInfo;

        public List<LineInfo> LineInfo
        {
            get { return lineInfo; }
            set { lineInfo = value; }
        }
    }
}
