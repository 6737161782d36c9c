using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CsBrower;
using Xunit;

/// <summary>
/// The browser program's window, as its Program creates it. Under Mono no browser engine shows
/// the pages.
/// </summary>
public class BrowserTests
{
    [Fact]
    public void AnAddressTypedWithEnterOrBrowseNavigatesAndEntersTheHistoryOnce()
    {
        Form1 frm = new Form1();
        frm.Show();
        Ui.Pump(200);
        ComboBox address = (ComboBox)frm.Controls.Find("comboBox1", true).Single();

        address.Text = "http://localhost/page";
        Ui.Raise(address, "OnKeyUp", new KeyEventArgs(Keys.Return));
        ((Button)frm.Controls.Find("btsearch", true).Single()).PerformClick();

        Assert.Equal(new object[] { "http://localhost/page" }, address.Items.Cast<object>());
        frm.Close();
    }

    [Fact]
    public void ANewWindowIsCancelledOnceLoaded()
    {
        Form1 frm = new Form1();
        frm.Show();
        ExWebBrowser browser = (ExWebBrowser)frm.Controls.Find("webBrowser1", true).Single();

        // What the browser engine's NewWindow3 event hands on.
        object[] args = { "about:blank", false };
        typeof(ExWebBrowser).GetMethod("OnBeforeNewWindow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(browser, args);

        Assert.True((bool)args[1]);
        frm.Close();
    }
}
