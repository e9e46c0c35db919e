/*
 * Starts a headless chromium with a throwaway profile folder, finds the DevTools port it chose in
 * its error output, and connects one WebSocket to its page target. Open and Eval both go through
 * Call, which sends a numbered JSON command and reads messages with Receive until the reply with
 * that number arrives. The socket, the id counter and the process are shared by every call, so
 * commands must run one at a time. Dispose closes the socket, kills the processes and removes the
 * profile folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// Debian's chromium, headless, driven over its DevTools protocol, for the jobs that run in the page's own
    /// script: <see cref="Open"/> loads a page, <see cref="Eval"/> runs a script expression in it.
    /// </summary>
    internal sealed class Browser : IDisposable
    {
        /// <summary>
        /// A new folder for each instance; its path is also what Dispose passes to pkill to find
        /// every process this browser started.
        /// </summary>
        private readonly string _profile = Path.Combine(Path.GetTempPath(), "zm-chromium-" + Guid.NewGuid().ToString("N"));
        private readonly Process _chromium;
        private readonly ClientWebSocket _page = new ClientWebSocket();
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer();
        /// <summary>
        /// Last command id sent; Call increments it before each send, so the first command uses 1
        /// and each reply can be matched to its command.
        /// </summary>
        private int _id;

        public Browser()
        {
            // Port 0 lets chromium pick a free debugging port and print it on standard error;
            // about:blank gives it one page target to attach to.
            _chromium = Process.Start(new ProcessStartInfo("chromium", "--headless --no-sandbox --disable-gpu --no-first-run --disable-background-networking"
                + " --disable-component-update --disable-sync --remote-debugging-port=0 --user-data-dir=" + _profile + " about:blank")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            string line;
            // Skips error output until the line announcing the DevTools endpoint; a null line
            // means the stream ended before that line appeared.
            while ((line = _chromium.StandardError.ReadLine()) != null && !line.StartsWith("DevTools listening on "))
            {
            }
            if (line == null)
                throw new InvalidOperationException("chromium did not start");
            // Keeps reading standard error for the rest of the process's life, so the redirected
            // pipe cannot fill up and stall chromium.
            new Thread(() => _chromium.StandardError.ReadToEnd()) { IsBackground = true }.Start();
            string targets = new WebClient().DownloadString("http://127.0.0.1:" + new Uri(line.Substring(22)).Port + "/json/list");
            // Takes the first WebSocket URL containing /page/ from the list, which skips the
            // browser-level target.
            _page.ConnectAsync(new Uri(Regex.Match(targets, "\"webSocketDebuggerUrl\": \"(ws://[^\"]*/page/[^\"]*)\"").Groups[1].Value), CancellationToken.None).Wait();
        }

        /// <summary>Loads the page and waits until it has loaded.</summary>
        public void Open(string url)
        {
            // Page.navigate returns before loading ends, so the loop polls: the script yields
            // readyState only once href equals the requested URL, and false before that. It polls
            // at most 600 times 100 ms apart, about 60 seconds, and then returns without throwing.
            Call("Page.navigate", new Dictionary<string, object> { { "url", url } });
            for (int i = 0; i < 600 && Eval("location.href == " + _json.Serialize(url) + " && document.readyState") != "complete"; i++)
                Thread.Sleep(100);
        }

        /// <summary>The value of a script expression in the page (a promise is awaited), as text.</summary>
        public string Eval(string expression)
        {
            // awaitPromise makes a promise's settled value the result; returnByValue asks for the
            // value itself instead of a remote object reference.
            var answer = Call("Runtime.evaluate", new Dictionary<string, object>
            {
                { "expression", expression }, { "awaitPromise", true }, { "returnByValue", true }
            });
            // A script that throws still gets a normal reply, with exceptionDetails set, so it is
            // turned into an exception here.
            if (answer.ContainsKey("exceptionDetails"))
                throw new InvalidOperationException(_json.Serialize(answer["exceptionDetails"]));
            var result = (Dictionary<string, object>)answer["result"];
            // undefined has no value field and gives null; other values become .NET text, so a
            // script true comes back as "True".
            return result.ContainsKey("value") ? Convert.ToString(result["value"]) : null;
        }

        private Dictionary<string, object> Call(string method, Dictionary<string, object> parameters)
        {
            int id = ++_id;
            byte[] message = Encoding.UTF8.GetBytes(_json.Serialize(new Dictionary<string, object> { { "id", id }, { "method", method }, { "params", parameters } }));
            _page.SendAsync(new ArraySegment<byte>(message), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            // Events, and any replies to other ids that arrive first, are read and dropped until
            // the reply carrying this id comes.
            while (true)
            {
                var answer = _json.Deserialize<Dictionary<string, object>>(Receive());
                if (answer.ContainsKey("id") && Convert.ToInt32(answer["id"]) == id)
                {
                    // A protocol error reply becomes an exception that names the method.
                    if (answer.ContainsKey("error"))
                        throw new InvalidOperationException(method + ": " + _json.Serialize(answer["error"]));
                    return (Dictionary<string, object>)answer["result"];
                }
            }
        }

        private string Receive()
        {
            var text = new MemoryStream();
            // One message can span several frames; each read of up to 64 KB is appended until
            // EndOfMessage.
            var buffer = new byte[65536];
            WebSocketReceiveResult part;
            do
            {
                part = _page.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
                text.Write(buffer, 0, part.Count);
            } while (!part.EndOfMessage);
            return Encoding.UTF8.GetString(text.ToArray());
        }

        public void Dispose()
        {
            _page.Dispose();
            // chromium's processes, the wrapper script's children among them, all carry the profile folder
            Process.Start("pkill", "-f " + _profile).WaitForExit();
            // Waits at most 5 seconds for the started process; if a folder is still in use, the
            // IOException from deleting it is ignored.
            _chromium.WaitForExit(5000);
            try { Directory.Delete(_profile, true); } catch (IOException) { }
        }
    }
}
