/*
 * Run the promotion feature against a catalog server: CatalogServerProcess starts one server for
 * the test class, the tests point http_proxy at it or at a port of their own, and each runs
 * PromoteExample and checks the requests and tiles written to Engine.log, the list in
 * PromoteAppManager.Manager and the scale of the page. Parse stands up a one-reply server to test
 * how a reply body is read into AppInfo records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The catalog server as a child process on a free port, for the tests of one class; http_proxy is cleared after them.</summary>
public class CatalogServerProcess : IDisposable {
    readonly Process process;
    public readonly int port;

    public CatalogServerProcess() {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "CatalogServer.dll") + "\" 0");
        info.RedirectStandardOutput = true;
        process = Process.Start(info);
        string line = process.StandardOutput.ReadLine();
        // The server's first output line must end with a colon and the port number, read from
        // after the last colon.
        port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
    }

    public void Dispose() {
        process.Kill();
        process.WaitForExit();
        // Tests set http_proxy themselves, so it is cleared here once the class's tests are done.
        Environment.SetEnvironmentVariable("http_proxy", null);
    }
}

public class PromotionTests : GameTest, IClassFixture<CatalogServerProcess> {
    readonly CatalogServerProcess catalog;

    public PromotionTests(CatalogServerProcess catalog) {
        this.catalog = catalog;
    }

    static void Proxy(int port) { Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port); }

    static float PageScale() { return Obj("bg").transform.localScale.x; }

    [Fact]
    public void TheIconOpensThePageOfTheOtherAppsAndATileOpensItsStoreLink() {
        Proxy(catalog.port);
        PromoteExample.Run("colorblocks", "huawei");
        // The zh-CN culture from GameTest gives LANG=CN; the three tiles and the opening of the
        // first app's store link are read back from the log.
        Assert.Contains("http://catalog.example/?CODE=colorblocks&LANG=CN&CHANNEL=huawei", Engine.log);
        Assert.Equal(new[] {
            "promote: tile 1 \"文字花园\" icon 64x64",
            "promote: tile 2 \"滑动拼块\" icon 64x64",
            "promote: tile 3 \"星星分类\" icon 64x64"
        }, Engine.log.FindAll(l => l.StartsWith("promote: tile")));
        Assert.Equal(1, PageScale());
        Assert.Contains("host: open https://store.example/app/wordgarden", Engine.log);

        Assert.Null(Host.Click("bg/btnClose"));
        Host.Wait(0.5f);
        Assert.Equal(0, PageScale());

        // Asked again from scratch: the list is emptied, then refilled with the same three apps.
        PromoteAppManager.Manager.RegetPromoteInfo();
        // Right after RegetPromoteInfo the status is false, and WaitFor waits until the new reply
        // has been read.
        Assert.False(PromoteAppManager.Manager.CheckRequestStatus());
        PromoteExample.WaitFor(() => PromoteAppManager.Manager.CheckRequestStatus());
        Assert.Equal(new[] { "wordgarden", "tileslide", "starsort" }, PromoteAppManager.Manager.appInfoList.ConvertAll(a => a.projectID));
        Assert.Null(Host.Click("iconCN"));
        Host.Wait(0.5f);
        Assert.Equal(1, PageScale());
        Assert.Equal(3, Obj("contentView").transform.childCount);
    }

    [Fact]
    public void AFailedRequestIsRetriedThreeTimesThenGivenUpAndTheIconDoesNothing() {
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        // Starting and stopping a listener yields a loopback port that nothing listens on, so each
        // request through the proxy fails.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        closed.Stop();
        Proxy(((IPEndPoint)closed.LocalEndpoint).Port);
        PromoteExample.Run("colorblocks", "huawei");
        // Four requests and four errors: the first try and three retries, with LANG=EN from the
        // en-US culture.
        Assert.Equal(4, Engine.log.FindAll(l => l == "http://catalog.example/?CODE=colorblocks&LANG=EN&CHANNEL=huawei").Count);
        Assert.Equal(4, Engine.log.FindAll(l => l.StartsWith("Request Error")).Count);
        Assert.Contains("promote: no catalog", Engine.log);
        Assert.False(Obj("iconCN").activeSelf);
        Assert.Equal(0, PageScale());
        Assert.Equal(0, Obj("contentView").transform.childCount);
    }

    // Answers every request with the same reply, in place of the catalog server.
    static List<AppInfo> Parse(string reply) {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() => {
            while (true) {
                using (TcpClient client = listener.AcceptTcpClient()) {
                    StreamReader reader = new StreamReader(client.GetStream());
                    // Reads header lines until the blank line ending them, or the end of the
                    // stream, and ignores the request itself.
                    while (!string.IsNullOrEmpty(reader.ReadLine())) {
                    }
                    byte[] body = Encoding.UTF8.GetBytes(reply);
                    // Content-Length is the UTF-8 byte count of the body, and Connection: close
                    // ends each reply with its connection.
                    client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                    client.GetStream().Write(body);
                }
            }
        });
        Proxy(((IPEndPoint)listener.LocalEndpoint).Port);
        PromoteExample.Start("colorblocks", "huawei");
        // Waits until the log shows the reply was read, then stops the listener and returns the
        // parsed list.
        PromoteExample.WaitFor(() => Engine.log.Contains("Request Successed"));
        listener.Stop();
        return PromoteAppManager.Manager.appInfoList;
    }

    [Fact]
    public void RecordsOfOneLengthMapByPositionUpToTheFirstFieldThatIsNotACount() {
        // Each record begins with its length, counting the leading number itself: 4 gives
        // projectID, storeLink and iconLink, and end, not a number, stops reading before x.
        List<AppInfo> apps = Parse("4|a|store-a|icon-a|4|b|store-b|icon-b|end|x");
        Assert.Equal(new[] { "a", "b" }, apps.ConvertAll(a => a.projectID));
        Assert.Equal(new[] { "store-a", "store-b" }, apps.ConvertAll(a => a.storeLink));
        Assert.Equal(new[] { "icon-a", "icon-b" }, apps.ConvertAll(a => a.iconLink));
        Assert.Null(apps[1].projectName);

        // A shorter record after a longer one is read with shifted positions.
        apps = Parse("6|a|store-a|icon-a|A|about a|5|b|store-b|icon-b|B");
        Assert.Equal("A", apps[0].projectName);
        Assert.Null(apps[1].projectID);
        Assert.Equal("b", apps[1].storeLink);
        Assert.Equal("icon-b", apps[1].projectName);
    }

    [Fact]
    public void AReplyWithNoRecordsIsNotRetriedAndTheIconDoesNothing() {
        // An empty body gives no records, one request only and a false status; clicking the icon
        // goes through but opens no page.
        Assert.Empty(Parse(""));
        Assert.Single(Engine.log, l => l.StartsWith("http://catalog.example/"));
        Assert.False(PromoteAppManager.Manager.CheckRequestStatus());
        Assert.Null(Host.Click("iconCN"));
        Host.Wait(0.5f);
        Assert.Equal(0, PageScale());
        Assert.Equal(0, Obj("contentView").transform.childCount);
    }
}
