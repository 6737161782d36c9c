using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CsTTPlayer;
using CsTTPlayer.common;
using Xunit;

[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly)]

/// <summary>
/// Drives the windows as a user would: pumps their messages, raises their input events and
/// reads their state; makes tagged songs and the program's data folders.
/// </summary>
static class Ui
{
    public static void Pump(int ms)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < ms)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>Pumps until the condition holds; fails after 10 s.</summary>
    public static void Until(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>Calls a protected On… method, as the input of a user does.</summary>
    public static void Raise(Control control, string method, EventArgs e)
    {
        typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
    }

    public static void Click(Control control, int x = 5)
    {
        Raise(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
    }

    /// <summary>Drags with the left button from a point of the control, moving the pointer.</summary>
    public static void Drag(Control control, Point from, int dx, int dy)
    {
        Point start = control.PointToScreen(from);
        Cursor.Position = start;
        Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
        Cursor.Position = new Point(start.X + dx, start.Y + dy);
        Pump(50);
        Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, from.X + dx, from.Y + dy, 0));
        Raise(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, from.X + dx, from.Y + dy, 0));
    }

    public static T Field<T>(object owner, string name)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            if (field != null)
                return (T)field.GetValue(owner);
        }
        throw new ArgumentException(name);
    }

    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>A silent WAV of the given length, tagged with title and author.</summary>
    public static string MakeSong(string folder, string title, string author, double seconds)
    {
        string file = Path.Combine(folder, title + ".wav");
        int size = (int)(8000 * seconds);   // 8 kHz, 8 bit, mono
        using (BinaryWriter w = new BinaryWriter(File.Create(file)))
        {
            w.Write("RIFF".ToCharArray()); w.Write(36 + size); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000);
            w.Write((short)1); w.Write((short)8); w.Write("data".ToCharArray()); w.Write(size);
            w.Write(new byte[size]);
        }
        using (TagLib.File tags = TagLib.File.Create(file))
        {
            TagLib.Tag tag = tags.GetTag(TagLib.TagTypes.Id3v2, true);
            tag.Title = title;
            tag.Performers = new string[] { author };
            tags.Save();
        }
        return file;
    }

    /// <summary>Starts the player as Program does, with these songs in its saved list.</summary>
    public static MainFrm OpenPlayer(params string[] songs)
    {
        Utils.DeleteAllFile(Utils.GetPlayListPath, ".slst");
        PlayListInfo list = new PlayListInfo();
        foreach (string file in songs)
        {
            SongInfo song = new SongInfo();
            song.Url = file;
            song.Name = Path.GetFileNameWithoutExtension(file);
            list.SongList.Add(song);
        }
        Utils.SavePlayList("0.slst", list);

        MainFrm frm = new MainFrm();
        frm.Show();
        Pump(300);
        return frm;
    }
}
