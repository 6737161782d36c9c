using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AxWMPLib;
using CsTTPlayer;
using CsTTPlayer.common;
using CsTTPlayer.framework;
using CsTTPlayer.lrc;
using CsTTPlayer.lrcScreen;
using CsTTPlayer.songSearch;
using Xunit;

/// <summary>
/// Lyric files, the lyric window, desktop lyrics and the online search, with the lyric server
/// stand-in serving a folder of the test's own.
/// </summary>
public class LyricTests : IDisposable
{
    /// <summary>
    /// The first line carries two time tags out of order, so it yields two entries. Sorting by time
    /// then places them at 00:00.50 and 00:03.00, around "second" at 00:01.00.
    /// </summary>
    private const string Moon = "[ti:Moon]\r\n[ar:Singer]\r\n[by:Maker]\r\n[00:03.00][00:00.50]走过\r\n[00:01.00]second\r\n";
    /// <summary>
    /// Lyric files are written and read back as gb2312 bytes, so "走过" survives only through this
    /// encoding.
    /// </summary>
    private static readonly Encoding gb2312 = Encoding.GetEncoding("gb2312");

    private readonly string served = Ui.NewFolder();
    private readonly LrcServer.LrcServer server;
    private MainFrm frm;

    public LyricTests()
    {
        // The lyric folder is emptied first, so a file left by another test can't satisfy a lookup
        // that should go to the server.
        foreach (string file in Directory.GetFiles(SysSetting.GetLrcPath()))
            File.Delete(file);
        // The server serves only this test's own folder, so files written by another test are
        // never found.
        server = new LrcServer.LrcServer(18086, served);
        server.Start();
    }

    public void Dispose()
    {
        server.Stop();
        if (frm != null)
            frm.Close();
    }

    private static string WriteLrc(string folder, string name, string text)
    {
        string file = Path.Combine(folder, name);
        File.WriteAllBytes(file, gb2312.GetBytes(text));
        return file;
    }

    private LrcWindow Play(string title, string author)
    {
        frm = Ui.OpenPlayer(Ui.MakeSong(Ui.NewFolder(), title, author, 30));
        UcPlayList playList = Ui.Field<UcPlayList>(frm, "playList1");
        // A song must be current before GetSelectSongfile has one to return.
        playList.CurPlayIndex = 0;
        frm.StartPlay(playList.GetSelectSongfile());
        Ui.Pump(300);
        return Ui.Field<LrcFrm>(frm, "lrcFrm").GetLrcWindow;
    }

    [Fact]
    public void ParsesTagsAndEveryTimeTagOfALineInTimeOrder()
    {
        LrcInfo info = new Lrc(WriteLrc(served, "x.lrc", Moon), "04:00").GetLrcInformation;

        Assert.Equal(new[] { "Moon", "Singer", "Maker", "04:00" }, new[] { info.Title, info.Author, info.LrcMaker, info.TotalTime });
        Assert.Equal(new[] { "00:00.50", "00:01.00", "00:03.00" }, info.LineInfo.Select(l => l.CurTime));
        Assert.Equal(new[] { "走过", "second", "走过" }, info.LineInfo.Select(l => l.Text));
    }

    [Fact]
    public void TheCurrentLineIsTheLastOneStartedAndTimesReadAsMilliseconds()
    {
        Lrc lrc = new Lrc(WriteLrc(served, "x.lrc", Moon), "04:00");

        // Before the first start time there is no current line, read as -1.
        Assert.Equal(-1, lrc.GetLrcIndex("00:00"));
        Assert.Equal(0, lrc.GetLrcIndex("00:00.50"));
        Assert.Equal(1, lrc.GetLrcIndex("00:02"));
        Assert.Equal(2, lrc.GetLrcIndex("03:59"));
        // Minutes and seconds: 1 × 60000 + 30 × 1000 = 90000. A fraction of .50 adds 500 ms.
        Assert.Equal(90000, Utils.ToDateTimeLong("01:30"));
        Assert.Equal(90500, Utils.ToDateTimeLong("01:30.50"));
    }

    [Fact]
    public void ASongWithALocalLyricFileShowsItsLinesFollowingTheTime()
    {
        WriteLrc(SysSetting.GetLrcPath(), "Singer - Moon.lrc", Moon);
        LrcWindow lrcWindow = Play("Moon", "Singer");
        Ui.Pump(1000);

        Lrc lrc = Ui.Field<Lrc>(lrcWindow, "lrc");
        Assert.Equal("Moon", lrc.GetLrcInformation.Title);
        Assert.Equal(1, lrc.GetLrcIndex(lrcWindow.CurTime));
        Assert.True(lrcWindow.GetThread.IsAlive);
    }

    [Fact]
    public void ASongWithoutALocalFileIsFoundOnlineAndSavedInGb2312()
    {
        WriteLrc(served, "Singer - Moon.lrc", Moon);
        WriteLrc(served, "Other - Sun.lrc", "[00:01.00]sun");
        LrcWindow lrcWindow = Play("Moon", "Singer");

        // The name is appended without a separator, so GetLrcPath must end in one.
        string saved = SysSetting.GetLrcPath() + "Singer - Moon.lrc";
        // The saved text matches the served bytes without Moon's final line break.
        Assert.Equal(Moon.Trim(), File.ReadAllText(saved, gb2312));
        Assert.Equal("Moon", Ui.Field<Lrc>(lrcWindow, "lrc").GetLrcInformation.Title);

        // A name that a file can't hold is saved as the lyric search saves it.
        frm.Close();
        WriteLrc(served, "rock.lrc", "[ti:Rock]\r\n[ar:AC/DC]\r\n[00:01.00]rock");
        Play("Rock", "AC/DC");
        Assert.True(File.Exists(SysSetting.GetLrcPath() + "AC_DC - Rock.lrc"));
    }

    [Fact]
    public void ASongTheServerLacksShowsItsTitle()
    {
        LrcWindow lrcWindow = Play("Nowhere", "Singer");

        Assert.Null(Ui.Field<Lrc>(lrcWindow, "lrc"));
        Assert.Equal("Nowhere", Ui.Field<string>(lrcWindow, "lrcTitle"));
        // A miss on the server writes no file.
        Assert.False(File.Exists(SysSetting.GetLrcPath() + "Singer - Nowhere.lrc"));

        // The desktop lyrics have no line to show, and wait between their tries.
        lrcWindow.ContextMenu.MenuItems[1].PerformClick();   // 桌面歌词
        Ui.Until(() => Ui.Field<LrcScreenFrm>(frm, "lrcScreenFrm") != null);
        TimeSpan cpu = Process.GetCurrentProcess().TotalProcessorTime;
        Ui.Pump(1000);
        // One second of pumping may cost at most 300 ms of processor time, so the retries can't
        // spin.
        Assert.InRange(Process.GetCurrentProcess().TotalProcessorTime - cpu, TimeSpan.Zero, TimeSpan.FromMilliseconds(300));
        Ui.Field<LrcScreenFrm>(frm, "lrcScreenFrm").Close();
    }

    [Fact]
    public void SearchListsTheMatchesOfEveryWordAndDownloadSavesTheChosenOne()
    {
        WriteLrc(served, "Singer - Moon.lrc", Moon);
        WriteLrc(served, "Singer - Moon River.lrc", "[ti:Moon River]\r\n[00:01.00]river");
        WriteLrc(served, "Other - Moon.lrc", "[00:01.00]other");
        LrcWindow lrcWindow = Play("Moon", "Singer");

        lrcWindow.ContextMenu.MenuItems[0].PerformClick();   // 搜索歌词
        LrcSearchFrm search = Application.OpenForms.OfType<LrcSearchFrm>().Single();
        Ui.Pump(200);
        Assert.Equal("Singer", Ui.Field<TextBox>(search, "txtAuthor").Text);
        Assert.Equal("Moon", Ui.Field<TextBox>(search, "txtSongName").Text);

        ListView found = Ui.Field<ListView>(search, "songListView");
        Ui.Field<Button>(search, "btSearch").PerformClick();
        Ui.Until(() => found.Items.Count > 0);
        Ui.Raise(found, "OnClick", EventArgs.Empty);   // a click that leaves no row selected
        // There are exactly two rows, so "Other - Moon" is left out. OrderBy is used because the
        // row order isn't checked.
        Assert.Equal(new[] { "Moon", "Moon River" }, found.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).OrderBy(n => n));

        ListViewItem river = found.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "Moon River");
        river.Selected = true;
        Ui.Raise(found, "OnClick", EventArgs.Empty);
        Ui.Field<Button>(search, "btDownLoad").PerformClick();

        // The file is named from the searched author and the chosen title, and holds the served
        // text unchanged.
        Assert.Equal("[ti:Moon River]\r\n[00:01.00]river", File.ReadAllText(SysSetting.GetLrcPath() + "Singer - Moon River.lrc", gb2312));
        search.Close();
    }

    [Fact]
    public void DesktopLyricsShowTheStripAndItsOverlayCarriesIt()
    {
        WriteLrc(SysSetting.GetLrcPath(), "Singer - Moon.lrc", Moon);
        LrcWindow lrcWindow = Play("Moon", "Singer");

        lrcWindow.ContextMenu.MenuItems[1].PerformClick();   // 桌面歌词
        Ui.Until(() => Ui.Field<LrcScreenFrm>(frm, "lrcScreenFrm") != null);
        LrcScreenFrm strip = Ui.Field<LrcScreenFrm>(frm, "lrcScreenFrm");
        Ui.Pump(300);
        Assert.True(strip.Visible);
        Assert.True(strip.GetThread.IsAlive);

        // PointToScreen asks the X server where the window stands, not Form.Location.
        LrcScreenToolWindow overlay = Ui.Field<LrcScreenToolWindow>(strip, "lrcMoveWin");
        Point from = strip.PointToScreen(Point.Empty);
        Cursor.Position = new Point(from.X + 20, from.Y + 20);
        Ui.Until(() => overlay.Visible);
        // The overlay appears exactly over the strip's top-left corner.
        Assert.Equal(from, overlay.PointToScreen(Point.Empty));
        Ui.Drag(overlay, new Point(20, 20), 30, 40);
        // A drag of 30, 40 on the overlay moves the strip by the same amount.
        Ui.Until(() => strip.PointToScreen(Point.Empty) == new Point(from.X + 30, from.Y + 40));

        WriteLrc(SysSetting.GetLrcPath(), "Singer - Sun.lrc", "[00:00.10]sun");
        frm.StartPlay(Ui.MakeSong(Ui.NewFolder(), "Sun", "Singer", 30));   // as a double-click does
        // The strip's thread restarts for the new song and its lyric.
        Ui.Until(() => strip.GetThread != null && strip.GetThread.IsAlive);
        Assert.Equal("sun", Ui.Field<List<LineInfo>>(strip, "list")[0].Text);
        strip.Close();
    }

    [Fact]
    public void TheLyricWindowResizesFromItsBottomRightCorner()
    {
        LrcFrm lrcFrm = new LrcFrm();
        lrcFrm.Show();
        Size size = lrcFrm.Size;

        // The grip point is 3 px inside the bottom-right corner.
        Ui.Drag(lrcFrm, new Point(size.Width - 3, size.Height - 3), 40, 30);

        Assert.Equal(new Size(size.Width + 40, size.Height + 30), lrcFrm.Size);
        // The lyric window stays 10 px narrower than its form after the resize.
        Assert.Equal(lrcFrm.Width - 10, lrcFrm.GetLrcWindow.Width);
        lrcFrm.Dispose();
    }
}

/// <summary>
/// No server is started here, so nothing answers the lyric requests.
/// </summary>
public class OfflineLyricTests
{
    [Fact]
    public void WithoutTheServiceNoLyricIsFound()
    {
        // A single lyric lookup yields an empty string, while the list lookup lets the
        // WebException through.
        Assert.Equal("", Utils.GetBaidu_Lrc("Moon"));
        Assert.Throws<System.Net.WebException>(() => Utils.GetBaidu_LrcList("Moon"));
    }
}
