using System;

namespace CsTTPlayer.common
{
    [Serializable]
    public class CsPlayUtils
    {
        public CsPlayUtils()
        {
        }
        #region
        /// <summary>
        /// Button actions. UcButton.EventCode holds these numbers and is cast back to this type, so
        /// renumbering one detaches its skin button.
        /// </summary>
        [Serializable]
        public enum EventType
        {
            /// <summary>
            /// 播放
            /// </summary>
            Play = 1011,
            /// <summary>
            /// 暂停
            /// </summary>
            Pause = 1012,
            /// <summary>
            /// 停止
            /// </summary>
            Stop = 1013,
            /// <summary>
            /// 上一曲
            /// </summary>
            PlayPrev = 1014,
            /// <summary>
            /// 下一曲
            /// </summary>
            PlayNext = 1015,
            /// <summary>
            /// 最小化
            /// </summary>
            WinMin = 1002,
            /// <summary>
            /// 关闭
            /// </summary>
            WinClose = 1001,
            /// <summary>
            /// 总在最前面
            /// </summary>
            WinAlwayTop = 1003,
            /// <summary>
            /// 显示歌词
            /// </summary>
            ShowLrc = 1025

        }
        #endregion

        /// <summary>
        /// 播放模式
        /// </summary>
        [Serializable]
        public enum PlayModeTypes
        {
            PlaySingleRound=0, //单曲循环
            PlayOrder=1, //顺序播放
            PlayRandom=2 //随机播放
        }
    }
}
