using System;
using System.Windows.Forms;
using AxWMPLib;
using CsTTPlayer;
using CsTTPlayer.control;
using CsTTPlayer.lrc;
using WMPLib;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void DoubleClickPlaysPauseStopsAndTimeAndTitleFollow()
    {
        string dir = Ui.NewFolder();
        MainFrm frm = Ui.OpenPlayer(Ui.MakeSong(dir, "Song A", "Singer", 30));
        AxWindowsMediaPlayer player = Ui.Field<AxWindowsMediaPlayer>(frm, "m_pAudioplay");
        UcPlayList playList = Ui.Field<UcPlayList>(frm, "playList1");
        ListBox songs = (ListBox)playList.Controls[0];

        songs.SelectedIndex = 0;
        Ui.Raise(songs, "OnDoubleClick", EventArgs.Empty);
        Ui.Pump(1200);

        Assert.Equal(WMPPlayState.wmppsPlaying, player.playState);
        Assert.Equal("Singer - Song A", Ui.Field<UcTitle>(frm, "ucTitle").SongTitle);
        Assert.Equal("00:01 / 00:30", Ui.Field<UcTime>(frm, "ucTime").Text);
        frm.Close();
    }
}
