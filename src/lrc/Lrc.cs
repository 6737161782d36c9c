/*
 * Parses an .lrc file into LrcInfo. Each line's leading time tags become one LineInfo apiece, all
 * sharing the text after the tags. Lines without a leading time tag are checked for ti, ar and by
 * info tags. The lines are then sorted by their time in milliseconds through Utils.ToDateTimeLong.
 * GetLrcIndex relies on that order to find the line for a playback time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CsTTPlayer.common;

namespace CsTTPlayer.lrc
{
    /// <summary>
    /// A parsed .lrc file, read in GB2312 as the player writes it. A missing file gives no lines.
    /// </summary>
    public class Lrc
    {
        /// <summary>
        /// Captures "mm:ss" with an optional fraction, without the brackets.
        /// </summary>
        private static readonly Regex timeTag = new Regex(@"\[(\d+:\d+(?:\.\d+)?)\]");
        private static readonly Regex infoTag = new Regex(@"^\[(\w+):(.*)\]$");

        private LrcInfo lrcInfo = new LrcInfo();

        private string curTime;

        public string CurTime
        {
            get { return curTime; }
            set { curTime = value; }
        }

        public LrcInfo GetLrcInformation
        {
            get { return lrcInfo; }
        }

        public Lrc(string lrcFile, string endTime)
        {
            // Set before the file check, so the total time is kept even when the file is missing.
            lrcInfo.TotalTime = endTime;
            if (!File.Exists(lrcFile))
                return;

            List<LineInfo> lines = new List<LineInfo>();
            foreach (string line in File.ReadAllLines(lrcFile, Encoding.GetEncoding("gb2312")))
            {
                string text = line.Trim();

                // A line may carry several time tags, e.g. "[00:10.00][01:10.00]chorus".
                List<string> times = new List<string>();
                Match m = timeTag.Match(text);
                int pos = 0;
                // Requiring m.Index == pos keeps only tags that follow one another from the start.
                // "[00:10.00][01:10.00]x" ends with pos 20 and two times, while a tag after some
                // text stays in the text.
                while (m.Success && m.Index == pos)
                {
                    times.Add(m.Groups[1].Value);
                    pos += m.Length;
                    m = m.NextMatch();
                }

                if (times.Count == 0)
                {
                    // Blank lines also land here and are simply ignored by ReadInfo.
                    ReadInfo(text);
                    continue;
                }

                foreach (string time in times)
                {
                    LineInfo info = new LineInfo();
                    info.CurTime = time;
                    // pos is the end of the last leading tag, so each copy gets the same text.
                    info.Text = text.Substring(pos).Trim();
                    lines.Add(info);
                }
            }
            // OrderBy is stable, so lines with the same time keep the file's order.
            lrcInfo.LineInfo = lines.OrderBy(delegate(LineInfo l) { return Utils.ToDateTimeLong(l.CurTime); }).ToList();
        }

        private void ReadInfo(string text)
        {
            Match m = infoTag.Match(text);
            if (!m.Success)
                return;
            string value = m.Groups[2].Value.Trim();
            // Keys are compared without case; other keys such as "al" are skipped.
            switch (m.Groups[1].Value.ToLower())
            {
                case "ti":
                    lrcInfo.Title = value;
                    break;
                case "ar":
                    lrcInfo.Author = value;
                    break;
                case "by":
                    lrcInfo.LrcMaker = value;
                    break;
            }
        }

        /// <summary>
        /// The index of the last line whose time is at or before curTime, -1 before the first line.
        /// </summary>
        public int GetLrcIndex(string curTime)
        {
            long now = Utils.ToDateTimeLong(curTime);
            List<LineInfo> lines = lrcInfo.LineInfo;
            int index = -1;
            // The scan restarts from the first line on every call. With line times 0, 5000 and
            // 9000 ms and now at 6000, it returns 1.
            while (index + 1 < lines.Count && Utils.ToDateTimeLong(lines[index + 1].CurTime) <= now)
            {
                index++;
            }
            return index;
        }
    }
}
