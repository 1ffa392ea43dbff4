/*
 * Answers HTTP requests from the files dictionary, keyed by the path without its leading slash,
 * and gives 404 for any path it lacks. The accept loop runs on a background task and hands each
 * request to a task of its own, so a held request does not block the others. Tests change files
 * and held while requests are being answered, hence the concurrent dictionaries.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Serves the test's own files over HTTP on a loopback port that it picks. A held path is answered
/// only once released.
/// </summary>
public sealed class TestServer : IDisposable
{
    public readonly ConcurrentDictionary<string, string> files = new ConcurrentDictionary<string, string>();
    public readonly ConcurrentDictionary<string, bool> held = new ConcurrentDictionary<string, bool>();
    public readonly string url = "http://127.0.0.1:" + FreePort() + "/";
    readonly HttpListener listener = new HttpListener();

    public TestServer()
    {
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                _ = Task.Run(() => Answer(context));
            }
        });
    }

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        // The probe is stopped so that the port is free for the caller to bind.
        probe.Stop();
        return port;
    }

    void Answer(HttpListenerContext context)
    {
        // The URL path "/1.0/Android/voices.fr" becomes the key "1.0/Android/voices.fr".
        string path = context.Request.Url.AbsolutePath.TrimStart('/');
        // Polled every 5 ms; Dispose clears held first, which lets any answer still waiting go on.
        while (held.ContainsKey(path))
        {
            Thread.Sleep(5);
        }
        string body;
        if (files.TryGetValue(path, out body))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        else
        {
            // A missing path gets an empty 404, which WWW reports as an error beginning with 404.
            context.Response.StatusCode = 404;
        }
        context.Response.Close();
    }

    public void Dispose()
    {
        held.Clear();
        listener.Close();
    }
}
