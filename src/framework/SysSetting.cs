using System.IO;
using System.Windows.Forms;

namespace CsTTPlayer.framework
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class SysSetting
    {
        /// <summary>
        /// The lyric folder under the program folder, ending in "/" and created when missing.
        /// </summary>
        public static string GetLrcPath()
        {
            string path = Application.StartupPath.Replace("\\", "/") + "/lrc/";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }
    }
}
