using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CsTTPlayer.control;

namespace CsTTPlayer.common
{
    /// <summary>
    /// Helpers shared by the windows: skin buttons, time text, colours, playlist files and the
    /// online lyric service.
    /// </summary>
    public static class Utils
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// 按事件类型查找皮肤按钮
        /// </summary>
        public static UcButton GetButtonByActionType(Control parent, CsPlayUtils.EventType type)
        {
            foreach (Control item in parent.Controls)
            {
                UcButton button = item as UcButton;
                if (button != null && button.EventCode == (int)type)
                    return button;
            }
            return null;
        }

        /// <summary>
        /// "mm:ss" or "mm:ss.xx" in milliseconds, e.g. "01:30" gives 90000.
        /// </summary>
        public static long ToDateTimeLong(string time)
        {
            double seconds = 0;
            foreach (string part in time.Split(':'))
            {
                seconds = seconds * 60 + double.Parse(part, CultureInfo.InvariantCulture);
            }
            return (long)Math.Round(seconds * 1000);
        }

        /// <summary>
        /// 随机数，min ≤ n &lt; max
        /// </summary>
        public static int GenRandom(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// "#RRGGBB" 转换为颜色
        /// </summary>
        public static Color ToRGB(string color)
        {
            return ColorTranslator.FromHtml(color);
        }

        /// <summary>
        /// 播放列表目录，不存在时创建
        /// </summary>
        public static string GetPlayListPath
        {
            get
            {
                string path = Application.StartupPath + "/playlist/";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Reads the saved lists in number order: 0.slst, 1.slst … 10.slst.
        /// </summary>
        public static List<PlayListInfo> loadPlayList()
        {
            string[] files = Directory.GetFiles(GetPlayListPath, "*.slst");
            // Same folder, so a shorter path is a smaller number.
            Array.Sort(files, delegate(string a, string b)
            {
                return a.Length != b.Length ? a.Length - b.Length : String.CompareOrdinal(a, b);
            });

            List<PlayListInfo> lists = new List<PlayListInfo>();
            BinaryFormatter formatter = new BinaryFormatter();
            foreach (string file in files)
            {
                using (FileStream fs = File.OpenRead(file))
                {
                    lists.Add((PlayListInfo)formatter.Deserialize(fs));
                }
            }
            return lists;
        }

        /// <summary>
        /// 保存播放列表
        /// </summary>
        public static void SavePlayList(string fileName, PlayListInfo playList)
        {
            using (FileStream fs = new FileStream(GetPlayListPath + fileName, FileMode.Create))
            {
                new BinaryFormatter().Serialize(fs, playList);
            }
        }

        /// <summary>
        /// 删除目录下某种扩展名的所有文件
        /// </summary>
        public static void DeleteAllFile(string path, string ext)
        {
            foreach (string file in Directory.GetFiles(path, "*" + ext))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The lyrics the lyric service finds for the key: Author, Name and, in Url, the address of
        /// the lyric text.
        /// </summary>
        public static List<SongInfo> GetBaidu_LrcList(string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Download(ConfigurationManager.AppSettings["LrcServerUrl"] + "search?key=" + Uri.EscapeDataString(key)));

            List<SongInfo> list = new List<SongInfo>();
            foreach (XmlElement item in doc.DocumentElement.SelectNodes("lrc"))
            {
                SongInfo song = new SongInfo();
                song.Author = item.GetAttribute("author");
                song.Name = item.GetAttribute("name");
                song.Url = item.GetAttribute("url");
                list.Add(song);
            }
            return list;
        }

        /// <summary>
        /// The lyric text at url, "" when it can't be had.
        /// </summary>
        public static string GetBaidu_Lyric(string url)
        {
            try
            {
                return Download(url);
            }
            catch (WebException)
            {
                return "";
            }
        }

        /// <summary>
        /// The first lyric found for the key word, "" when there is none or the service can't be
        /// reached, so that playing never fails for want of the service.
        /// </summary>
        public static string GetBaidu_Lrc(string keyWord)
        {
            try
            {
                List<SongInfo> list = GetBaidu_LrcList(keyWord);
                return list.Count == 0 ? "" : GetBaidu_Lyric(list[0].Url);
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static string Download(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(url);
            }
        }
    }
}
