/*
 * Label that shows the playing position and the song length as "current / total". Each setter
 * rebuilds the text, so the two strings appear exactly as they were given.
 */
using System.Windows.Forms;

namespace CsTTPlayer.control
{
    /// <summary>
    /// 播放时间，显示为 "01:30 / 03:00"
    /// </summary>
    public class UcTime : Label
    {
        private string curTime = "00:00";
        private string totalTime = "00:00";

        public UcTime()
        {
            // Shows "00:00 / 00:00" before any time is set.
            ShowTime();
        }

        public string CurTime
        {
            get { return curTime; }
            set
            {
                curTime = value;
                ShowTime();
            }
        }

        public string TotalTime
        {
            get { return totalTime; }
            set
            {
                totalTime = value;
                ShowTime();
            }
        }

        private void ShowTime()
        {
            this.Text = curTime + " / " + totalTime;
        }
    }
}
