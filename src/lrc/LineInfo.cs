namespace CsTTPlayer.lrc
{
    /// <summary>
    /// 一行歌词
    /// </summary>
    public class LineInfo
    {
        /// <summary>
        /// 歌词内容
        /// </summary>
        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// The line's time as written in the file, "mm:ss.xx".
        /// </summary>
        private string curTime;

        public string CurTime
        {
            get { return curTime; }
            set { curTime = value; }
        }
    }
}
