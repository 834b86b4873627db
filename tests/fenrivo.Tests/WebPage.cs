using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace fenrivo.Tests
{
    /// <summary>
    /// Serves a CDN from loopback: files by path, changeable while the setup runs.
    /// </summary>
    public sealed class LoopbackCdn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public ConcurrentDictionary<string, byte[]> Files { get; } = new ConcurrentDictionary<string, byte[]>();
        public string BaseUrl { get; }

        public LoopbackCdn()
        {
            BaseUrl = $"http://127.0.0.1:{Net.Instance.get_random_unused_port()}";
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Puts a setup file and its .sha1 under the CDN base; a sha1 may be given to make it wrong.
        /// </summary>
        public void Put(string cdn, string file, byte[] content, string sha1 = null)
        {
            Files[$"/{cdn}/{file}"] = content;
            Files[$"/{cdn}/{file}.sha1"] = Encoding.ASCII.GetBytes((sha1 ?? Convert.ToHexString(SHA1.HashData(content)).ToLowerInvariant()) + "  " + file + "\n");
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                if (Files.TryGetValue(context.Request.Url.AbsolutePath, out byte[] body))
                {
                    context.Response.ContentLength64 = body.Length;
                    await context.Response.OutputStream.WriteAsync(body);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Stop();
    }

    /// <summary>
    /// Plays the installer's web page: the host runs the setup under an installer's name and this
    /// page connects to its websocket, reads its commands and sends the user's.
    /// </summary>
    public sealed class WebPage : IDisposable
    {
        public const string SetupFile = "setup.sh";

        private readonly ClientWebSocket socket = new ClientWebSocket();
        private readonly BlockingCollection<string> received = new BlockingCollection<string>();
        public List<string> Seen { get; } = new List<string>();
        public Process Host { get; }
        public string TempDir { get; }
        public string RanMarker => Path.Combine(TempDir, "ran");
        public string SetupPath => Path.Combine(TempDir, SetupFile);

        public WebPage(params string[] cdn_list)
        {
            TempDir = Tests.TempDir.Create();
            // The download writes over this file, so it keeps the execute bit.
            File.WriteAllText(SetupPath, "");
            File.SetUnixFileMode(SetupPath, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

            int port = Net.Instance.get_random_unused_port();
            Host = HostProcess.Start("earnapp-setup", TempDir, "web", port.ToString(), string.Join(",", cdn_list), SetupFile);
            var deadline = DateTime.Now.AddSeconds(20);
            while (true)
            {
                try
                {
                    socket.ConnectAsync(new Uri($"ws://127.0.0.1:{port}/"), CancellationToken.None).Wait();
                    break;
                }
                catch (AggregateException) when (DateTime.Now < deadline)
                {
                    Thread.Sleep(100);
                    socket = new ClientWebSocket();
                }
            }
            Task.Run(Receive);
        }

        /// <summary>
        /// A setup script that leaves a marker and exits with the code.
        /// </summary>
        public byte[] Script(int exit_code) => Encoding.ASCII.GetBytes($"#!/bin/sh\ntouch '{RanMarker}'\nexit {exit_code}\n");

        private async Task Receive()
        {
            var buffer = new byte[4096];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    received.Add(Encoding.UTF8.GetString(buffer, 0, result.Count));
                }
            }
            catch (WebSocketException)
            {
            }
            received.CompleteAdding();
        }

        public void Send(string command)
        {
            socket.SendAsync(Encoding.UTF8.GetBytes(command), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }

        /// <summary>
        /// Reads the page's commands until one starts with the text, and gives it.
        /// </summary>
        public string Expect(string start)
        {
            var deadline = DateTime.Now.AddSeconds(60);
            while (received.TryTake(out string message, deadline - DateTime.Now))
            {
                Seen.Add(message);
                if (message.StartsWith(start, StringComparison.Ordinal))
                    return message;
            }
            Assert.Fail($"no '{start}' among: {string.Join(" | ", Seen)}");
            return null;
        }

        /// <summary>
        /// True when the setup ended by itself.
        /// </summary>
        public bool Ended() => Host.WaitForExit(20000);

        public void Dispose()
        {
            if (!Host.HasExited)
            {
                Host.Kill();
            }
            Host.Dispose();
            socket.Dispose();
        }
    }
}
