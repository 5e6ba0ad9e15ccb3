/*
 * Checks the sheet-data path. A GlobalData holding tab-separated text feeds GoogleDataController,
 * whose lookups by row index or by Row key return floats or strings, or a caller's default, and
 * whose text is drawn as GUI lines. WWW_HOSTS then points the docs host at a local HttpListener so
 * Refresh fetches a new sheet, and later at no host so the failure is logged.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class SheetDataTests : SceneTest
{
    static GlobalData Sheet(string text)
    {
        GameObject go = Make("GoogleData");
        Add<GoogleDataController>(go);
        GlobalData sheet = Add<GlobalData>(go);
        Add<GlobalDataTest>(go);
        sheet.Name = "S";
        sheet.Data = text;
        Activate(go);
        // One frame lets the controller see the sheet, but it is not Ready until the 0.2 s run.
        Engine.Frame();
        return sheet;
    }

    [Fact]
    public void GlobalDataFeedsTheControllerAndTheGuiAndRefreshesFromItsUrl()
    {
        // Rows may end with \r\n or \n. Row index 1 is Bob, whose Row key is 7.
        GlobalData sheet = Sheet("Row\tName\tScore\n0\tAnn\t1\r\n7\tBob\t3");
        Assert.False(GoogleDataController.Ready());
        Assert.Equal(0f, GoogleDataController.Complete());
        Engine.Run(0.2f);
        Assert.True(GoogleDataController.Ready());
        Assert.Equal(1f, GoogleDataController.Complete());
        // GetValue indexes rows from 0, while GetValueTable looks up by the Row column, so index 1
        // and key 7 both give Bob's score of 3.
        Assert.Equal(3f, GoogleDataController.GetValue("S", "Score", 1, -1));
        Assert.Equal("Ann", GoogleDataController.GetValueString("S", "Name", 0, ""));
        Assert.Equal(3f, GoogleDataController.GetValueTable("S", "Score", "7", -1));
        Assert.Equal(2, GoogleDataController.GetLength("S"));
        Assert.Equal(new[] { "Row\tName\tScore", "0\tAnn\t1", "7\tBob\t3" }, Engine.GUILines);

        // Opening a listener on port 0 and stopping it picks a free port for the HttpListener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        string asked = null;
        server.GetContextAsync().ContinueWith(t =>
        {
            asked = t.Result.Request.Url.PathAndQuery;
            byte[] body = Encoding.UTF8.GetBytes("Row\tName\n1\tCat");
            t.Result.Response.OutputStream.Write(body, 0, body.Length);
            t.Result.Response.Close();
        });
        // WWW_HOSTS maps docs.google.com to the local server. It is cleared in finally, so later
        // requests fail to resolve.
        Environment.SetEnvironmentVariable("WWW_HOSTS", "docs.google.com=127.0.0.1:" + port);
        try
        {
            sheet.key = "k";
            sheet.gid = 2;
            sheet.Refresh();
            // Waits up to 1000 frames with 5 ms sleeps, at least about 5 s, for the download to
            // finish.
            for (int i = 0; i < 1000 && !sheet.isDone; i++)
            {
                Engine.Frame();
                Thread.Sleep(5);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_HOSTS", null);
            server.Stop();
        }
        Engine.Frame();
        // The request path carries the key, the gid and txt output.
        Assert.Equal("/spreadsheet/pub?key=k&single=true&gid=2&output=txt", asked);
        Assert.Equal(new[] { "Row\tName", "1\tCat" }, Engine.GUILines);
        Assert.True(GoogleDataController.Ready());
        Assert.Equal("Cat", GoogleDataController.GetValueString("S", "Name", 0, ""));

        // With the host mapping gone, Refresh finishes at once and logs that docs.google.com could
        // not be resolved.
        sheet.Refresh();
        Assert.True(sheet.isDone);
        Assert.Equal(1, Logged("An exception has occured:Could not resolve host: docs.google.com"));
    }

    [Fact]
    public void TsvParsingAndLookupFallbacks()
    {
        TSV t = new TSV();
        // Duplicate key values are kept: Query on a = 2 returns both rows, and adding b = z
        // narrows it to one.
        t.Load("a\tb\r\n1\tx\r\n2\ty\r\n2\tz");
        Assert.Equal(new[] { "a", "b" }, t.keys);
        Assert.Equal("x", t.First("a", "1")["b"]);
        Assert.Equal(2, t.Query("a", "2").Count);
        Assert.Equal("z", Assert.Single(t.Query("a", "2", "b", "z"))["b"]);
        Assert.Null(t.First("a", "3"));
        // Text ending in a newline makes Load throw IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => t.Load("a\tb\n1\t2\n"));

        Sheet("Row\tV\n4\t5.5");
        Engine.Run(0.2f);
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // Under de-DE, where a comma is the decimal mark, 5.5 must still read as 5.5.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Assert.Equal(5.5f, GoogleDataController.GetValue("S", "V", 0, -1));
            Assert.Equal(5.5f, GoogleDataController.GetValueTable("S", "V", "4", -1));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
        // An unknown sheet, an unknown column or a missing Row key returns the caller's default,
        // and GetLength gives -1 for an unknown sheet.
        Assert.Equal(-1f, GoogleDataController.GetValue("None", "V", 0, -1));
        Assert.Equal(-2f, GoogleDataController.GetValue("S", "W", 0, -2));
        Assert.Equal("d", GoogleDataController.GetValueString("S", "W", 0, "d"));
        Assert.Equal(-3f, GoogleDataController.GetValueTable("S", "V", "9", -3));
        Assert.Equal(-1, GoogleDataController.GetLength("None"));
    }
}
