/*
 * Serves a small HTTP update location for tests. An HttpListener on a random local port answers
 * one request at a time on a background thread, from an in-memory table of paths to bytes that
 * Publish and PublishPackage fill. Each request path is logged before the credentials are checked,
 * so tests also see refused attempts. Without the expected Basic header a request gets 401 and a
 * challenge, paths under /proxy/ get 407, unknown paths get 404, and Dispose closes the listener,
 * which ends the serving loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;

namespace BriraFen.LU.Tests
{
    /// <summary>
    /// Ein Update-Ort für die Tests auf 127.0.0.1, hinter Basic-Authentifizierung für
    /// liveupdate:geheim. Unter /proxy antwortet er mit 407, was er nicht kennt, mit 404.
    /// </summary>
    internal sealed class UpdateLocation : IDisposable
    {
        #region private fields

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly List<string> requested = new List<string>();

        #endregion private fields

        public UpdateLocation()
        {
            // The upper bound of Next is exclusive, so the port lies between 20000 and 59999. The
            // prefix ends in a slash because HttpListener requires one.
            int port = new Random().Next(20000, 60000);
            Url = string.Format("http://127.0.0.1:{0}", port);
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        /// <summary>Die Pfade aller Anfragen, in ihrer Reihenfolge.</summary>
        public List<string> Requested
        {
            // Serve adds to the list on its own thread, so the caller gets a copy that was taken
            // under the same lock.
            get { lock (requested) { return new List<string>(requested); } }
        }

        /// <summary>Legt eine Datei unter dem Pfad ab, z.B. "/demo/version.txt".</summary>
        public void Publish(string path, string text)
        {
            // Publishing to a path that already has content replaces that content.
            files[path] = Encoding.UTF8.GetBytes(text);
        }

        /// <summary>Legt ein Paket ab, das eine Datei mit dem Namen und dem Inhalt enthält.</summary>
        public void PublishPackage(string path, string fileName, string text)
        {
            MemoryStream stream = new MemoryStream();
            // The archive must be disposed before ToArray, because ZipArchive writes its central
            // directory on dispose. ToArray still works after the MemoryStream is closed.
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(fileName).Open()))
            {
                writer.Write(text);
            }
            files[path] = stream.ToArray();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("liveupdate:geheim"));
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext blocks until a request arrives. When Dispose closes the listener,
                    // GetContext throws one of the two caught exceptions and the thread returns.
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                string path = context.Request.Url.AbsolutePath;
                lock (requested)
                {
                    requested.Add(path);
                }
                byte[] body;
                // The credentials are checked before the path, so a request without them gets 401
                // even for /proxy/ or an unknown path.
                if (context.Request.Headers["Authorization"] != expected)
                {
                    context.Response.StatusCode = 401;
                    // The challenge header lets a client that holds credentials send them on its
                    // next attempt.
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Liveupdate\"");
                }
                else if (path.StartsWith("/proxy/"))
                {
                    context.Response.StatusCode = 407;
                }
                else if (files.TryGetValue(path, out body))
                {
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Closing the response sends it to the client. A found file keeps the default
                // status 200.
                context.Response.Close();
            }
        }
    }
}
