/*
 * Label whose text is the song title shown in the skin.
 */
using System.Windows.Forms;

namespace CsTTPlayer.control
{
    /// <summary>
    /// 当前歌曲标题
    /// </summary>
    public class UcTitle : Label
    {
        public string SongTitle
        {
            get { return this.Text; }
            set { this.Text = value; }
        }
    }
}
