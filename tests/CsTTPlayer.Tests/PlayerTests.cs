using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxWMPLib;
using CsTTPlayer;
using CsTTPlayer.common;
using CsTTPlayer.control;
using CsTTPlayer.lrc;
using WMPLib;
using Xunit;

/// <summary>
/// The main window and its playlist, started as Program starts them.
/// </summary>
public class PlayerTests
{
    private static readonly string dir = Ui.NewFolder();

    private MainFrm frm;
    private AxWindowsMediaPlayer player;
    private UcPlayList playList;
    private ListBox songs;

    private void Open(params string[] files)
    {
        frm = Ui.OpenPlayer(files);
        player = Ui.Field<AxWindowsMediaPlayer>(frm, "m_pAudioplay");
        playList = Ui.Field<UcPlayList>(frm, "playList1");
        // The song ListBox is the playlist's first child control.
        songs = (ListBox)playList.Controls[0];
    }

    private UcButton Button(CsPlayUtils.EventType type)
    {
        return Utils.GetButtonByActionType(frm, type);
    }

    private void DoubleClick(int index)
    {
        songs.SelectedIndex = index;
        Ui.Raise(songs, "OnDoubleClick", EventArgs.Empty);
    }

    private string Playing()
    {
        return player.currentMedia.getItemInfo("Title");
    }

    [Fact]
    public void AddFolderListsItsTaggedSongs()
    {
        string folder = Ui.NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        Ui.MakeSong(folder, "One", "Singer", 5);
        Ui.MakeSong(Path.Combine(folder, "sub"), "Two", "Band", 5);
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a song");
        Open();

        playList.AddFolder(folder);
        // The wait also covers the search form closing, so the list is complete. The .txt file is
        // skipped and the subfolder is searched.
        Ui.Until(() => songs.Items.Count == 2 && Application.OpenForms.OfType<CsTTPlayer.songSearch.SongSearchFrm>().Count() == 0);

        // Rows read "Author - Title", in the order the files were found.
        Assert.Equal(new[] { "Singer - One", "Band - Two" }, songs.Items.Cast<string>());
        Assert.Equal("Band", playList.GetPlaySongList[1].Author);
        frm.Close();
    }

    [Fact]
    public void CancelStopsTheFolderSearch()
    {
        string folder = Ui.NewFolder();
        // The 200 non-song files keep the search busy, so Cancel lands before "Late" is reached.
        for (int i = 0; i < 200; i++)
            File.WriteAllText(Path.Combine(folder, i + ".txt"), "");
        Ui.MakeSong(folder, "Late", "Singer", 5);
        Open();

        playList.AddFolder(folder);
        Form search = Application.OpenForms.OfType<CsTTPlayer.songSearch.SongSearchFrm>().Single();
        search.Controls.OfType<Button>().Single().PerformClick();
        Ui.Pump(500);

        Assert.True(playList.StopSearch);
        Assert.Empty(songs.Items);
        frm.Close();
    }

    [Fact]
    public void DoubleClickPlaysPauseHoldsAndTimeAndTitleFollow()
    {
        Open(Ui.MakeSong(dir, "Song A", "Singer", 30));
        UcButton play = Button(CsPlayUtils.EventType.Play);
        UcButton pause = Button(CsPlayUtils.EventType.Pause);
        Assert.True(play.Visible);
        Assert.False(pause.Visible);

        DoubleClick(0);
        // After 1.2 s of playing, the clock shows 00:01 of the 30-second song.
        Ui.Pump(1200);

        Assert.Equal(WMPPlayState.wmppsPlaying, player.playState);
        Assert.False(play.Visible);
        Assert.True(pause.Visible);
        Assert.Equal("Singer - Song A", Ui.Field<UcTitle>(frm, "ucTitle").SongTitle);
        Assert.Equal("00:01 / 00:30", Ui.Field<UcTime>(frm, "ucTime").Text);

        pause.PerformClick();
        double held = player.Ctlcontrols.currentPosition;
        Ui.Pump(300);
        Assert.Equal(WMPPlayState.wmppsPaused, player.playState);
        // While paused, the position must not move at all.
        Assert.Equal(held, player.Ctlcontrols.currentPosition);
        Assert.True(play.Visible);

        play.PerformClick();
        Assert.Equal(WMPPlayState.wmppsPlaying, player.playState);
        frm.Close();
    }

    [Fact]
    public void NextAndPreviousMoveThroughTheListAndStopAtItsEnds()
    {
        Open(Ui.MakeSong(dir, "First", "S", 30), Ui.MakeSong(dir, "Second", "S", 30));
        DoubleClick(0);

        Button(CsPlayUtils.EventType.PlayNext).PerformClick();
        Assert.Equal("Second", Playing());
        Assert.Equal(1, playList.CurPlayIndex);
        Button(CsPlayUtils.EventType.PlayNext).PerformClick();
        // Next on the last song keeps playing that song.
        Assert.Equal("Second", Playing());

        Button(CsPlayUtils.EventType.PlayPrev).PerformClick();
        // Two Prev clicks from the second song reach the first and stay there, still playing.
        Button(CsPlayUtils.EventType.PlayPrev).PerformClick();
        Assert.Equal("First", Playing());
        Assert.Equal(WMPPlayState.wmppsPlaying, player.playState);
        frm.Close();
    }

    [Fact]
    public void OrderModeAdvancesNearTheEndAndSingleLoopRepeats()
    {
        Open(Ui.MakeSong(dir, "Short 1", "S", 3), Ui.MakeSong(dir, "Short 2", "S", 3));
        DoubleClick(0);
        // The 3-second song ends and the order mode moves on without any click.
        Ui.Until(() => playList.CurPlayIndex == 1);
        Assert.Equal("Short 2", Playing());

        ContextMenu menu = songs.ContextMenu;
        menu.MenuItems[1].MenuItems[0].PerformClick();   // 单曲循环
        Assert.Equal(CsPlayUtils.PlayModeTypes.PlaySingleRound, playList.GetPlayMode);
        Ui.Pump(1500);
        Assert.Equal("Short 2", Playing());
        // After 1.5 s a song still playing on would be past 1.5 s. Under 1.2 s shows it started
        // again.
        Assert.True(player.Ctlcontrols.currentPosition < 1.2);
        frm.Close();
    }

    [Fact]
    public void ASongUnderASecondAdvancesAndALengthNotYetReadDoesNot()
    {
        Open(Ui.MakeSong(dir, "Blip", "S", 0.5), Ui.MakeSong(dir, "After", "S", 30));
        DoubleClick(0);   // its length reads 00:00
        Ui.Until(() => playList.CurPlayIndex == 1);
        Assert.Equal("After", Playing());

        // A tick while the next song still loads, so that its length reads 0.
        player.URL = Ui.MakeSong(dir, "Loading", "S", 0);
        // timer1_Tick is private, so it is called by reflection. With the length still 0, the tick
        // must not move to another song.
        typeof(MainFrm).GetMethod("timer1_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { null, EventArgs.Empty });
        Assert.Equal("Loading", Playing());
        frm.Close();
    }

    [Fact]
    public void SeekAndVolumeSlidersDriveThePlayer()
    {
        Open(Ui.MakeSong(dir, "Long", "S", 200));
        DoubleClick(0);
        UcSliderBar song = Ui.Field<UcSliderBar>(frm, "songSlider");
        UcSliderBar volume = Ui.Field<UcSliderBar>(frm, "volSlider");

        // The track is 12 px shorter than the control, so its middle of a 200-second song seeks to
        // about 100 s.
        Ui.Click(song, (song.Width - 12) / 2);
        Assert.InRange(player.Ctlcontrols.currentPosition, 95, 105);

        // A click at the far left sets the volume to 0.
        Ui.Click(volume, 0);
        Assert.Equal(0, player.settings.volume);
        Ui.Click(volume, 40);
        Ui.Pump(100);
        // A click at x = 40 sets the volume to 50. The player and the slider's TrackValue must
        // agree.
        Assert.Equal(50, player.settings.volume);
        Assert.Equal(50, volume.TrackValue);
        Assert.Equal(40, Ui.Field<Rectangle>(volume, "tickPointRectangle").X);   // the tick stands where clicked
        frm.Close();
    }

    [Fact]
    public void SpectrumRunsWhilePlayingAndAClickTogglesBarsAndLines()
    {
        Open(Ui.MakeSong(dir, "Bars", "S", 30));
        UcSpectrum spectrum = Ui.Field<UcSpectrum>(frm, "ucSpectrum");
        Bitmap background = Draw(spectrum);
        DoubleClick(0);
        Ui.Pump(300);
        // rndBar gets filled only once playing has started.
        Assert.NotNull(Ui.Field<int[]>(spectrum, "rndBar"));

        Ui.Raise(spectrum, "OnClick", EventArgs.Empty);
        Assert.Equal(UcSpectrum.ChartTypes.lineType, spectrum.ChartType);
        Ui.Pump(300);
        // A point a pixel column, each joined to the next: every column but the last is drawn
        // on, and mostly over more than a pixel.
        Bitmap lines = Draw(spectrum);
        int[] drawn = Enumerable.Range(0, spectrum.Width - 1).Select(x => Enumerable.Range(0, spectrum.Height)
            .Count(y => lines.GetPixel(x, y) != background.GetPixel(x, y))).ToArray();
        // The last column has no next point to join, so it is left out of the count.
        Assert.DoesNotContain(0, drawn);
        // The columns average more than 3 changed pixels each.
        Assert.True(drawn.Sum() > 3 * drawn.Length);
        Ui.Raise(spectrum, "OnClick", EventArgs.Empty);
        Assert.Equal(UcSpectrum.ChartTypes.barType, spectrum.ChartType);
        frm.Close();
    }

    [Fact]
    public void DraggingTheWindowCarriesTheLyricWindowAtItsRight()
    {
        Open();
        LrcFrm lrcFrm = Ui.Field<LrcFrm>(frm, "lrcFrm");
        Assert.True(lrcFrm.Visible);
        Point from = frm.Location;

        Ui.Drag(frm, new Point(150, 300), -30, 20);

        Assert.Equal(new Point(from.X - 30, from.Y + 20), frm.Location);
        // The lyric window sits against the main window's top-right corner.
        Assert.Equal(new Point(frm.Right, frm.Top), lrcFrm.Location);
        frm.Close();
    }

    private static Bitmap Draw(Control control)
    {
        Bitmap bitmap = new Bitmap(control.Width, control.Height);
        control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
        return bitmap;
    }

    [Fact]
    public void TheLyricButtonHidesTheLyricWindowUntilItShowsItAgain()
    {
        Open(Ui.MakeSong(dir, "First", "S", 30), Ui.MakeSong(dir, "Second", "S", 30));
        LrcFrm lrcFrm = Ui.Field<LrcFrm>(frm, "lrcFrm");
        UcButton lyrics = Button(CsPlayUtils.EventType.ShowLrc);
        DoubleClick(0);

        lyrics.PerformClick();
        Assert.False(lrcFrm.Visible);
        Button(CsPlayUtils.EventType.PlayNext).PerformClick();
        Assert.False(lrcFrm.Visible);
        lyrics.PerformClick();
        Assert.True(lrcFrm.Visible);
        frm.Close();
    }

    [Fact]
    public void MinimiseAndCloseButtonsWork()
    {
        Open();
        // A button looks pressed only while held, and hovered only while the pointer is on it.
        UcButton next = Button(CsPlayUtils.EventType.PlayNext);
        Ui.Raise(next, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        Ui.Raise(next, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        Assert.False(Ui.Field<bool>(next, "mouseDown"));
        Ui.Raise(next, "OnMouseHover", EventArgs.Empty);
        Ui.Raise(next, "OnMouseLeave", EventArgs.Empty);
        Assert.False(Ui.Field<bool>(next, "mouseover"));
        Assert.Null(Button(CsPlayUtils.EventType.Stop));   // the skin has Pause, no Stop

        Ui.Click(Button(CsPlayUtils.EventType.WinMin));
        Ui.Until(() => frm.WindowState == FormWindowState.Minimized);

        Ui.Click(Button(CsPlayUtils.EventType.WinClose));
        // The close button disposes the form instead of hiding it.
        Assert.True(frm.IsDisposed);
    }

    [Fact]
    public void SavedListsLoadInNumberOrderAndWithNoneTheListStartsEmpty()
    {
        // With no saved lists, loading gives exactly one list, and that list is empty.
        Utils.DeleteAllFile(Utils.GetPlayListPath, ".slst");
        UcPlayList playList = new UcPlayList();
        playList.LoadPlayList(Utils.loadPlayList());
        Assert.Empty(Assert.Single(playList.GetPlayListinfo()).SongList);

        // Files 0 to 10 are saved so "10.slst" would sort between 1 and 2 by name. The expected
        // order is numeric.
        for (int i = 0; i <= 10; i++)
        {
            PlayListInfo list = new PlayListInfo();
            list.Name = "list " + i;
            Utils.SavePlayList(i + ".slst", list);
        }
        Assert.Equal(Enumerable.Range(0, 11).Select(i => "list " + i), Utils.loadPlayList().Select(l => l.Name));
    }

    [Fact]
    public void ClosingSavesTheListsAndTheNextStartShowsThem()
    {
        Open(Ui.MakeSong(dir, "Kept", "S", 30));
        // The author is changed only in memory, so only the save on close can keep it.
        playList.GetPlaySongList[0].Author = "Kept by";
        frm.Close();

        // A plain MainFrm with no files starts from the saved lists alone.
        frm = new MainFrm();
        frm.Show();
        Ui.Pump(200);
        UcPlayList reopened = Ui.Field<UcPlayList>(frm, "playList1");
        Assert.Equal("Kept by", reopened.GetPlaySongList[0].Author);
        Assert.Equal("Kept by - Kept", ((ListBox)reopened.Controls[0]).Items[0]);
        frm.Close();
    }
}
