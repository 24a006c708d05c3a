extern alias stub;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The stand-in web server, running in this process on a free loopback port.
/// </summary>
sealed class Site : IDisposable
{
    public readonly string sRoot;
    public readonly string sUrl;
    private readonly HttpListener listener;

    public Site() : this(NewDir()) { }

    public Site(string _sRoot)
    {
        sRoot = _sRoot;
        // Port 0 gets a free port. It is released so the stub can listen on it.
        TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        int iPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        listener = stub::WebServer.Program.Start(iPort, sRoot);
        sUrl = "http://127.0.0.1:" + iPort;
    }

    public static string NewDir()
    {
        string sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(sDir);
        return sDir;
    }

    public void Dispose()
    {
        // Stops the listener only. The root folder and its files stay on disk.
        listener.Close();
    }
}
