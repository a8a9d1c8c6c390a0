using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using FreshMvvm;
using Phone;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenreRex.Tests
{
    /// <summary>
    /// The app as the phone runs it, started once for all tests (its storage is one SQLite file
    /// per process), against the server stand-in started on a free port of 127.0.0.1.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        /// <summary>
        /// Built on first access only, so the server start and the app launch happen once, however
        /// many test classes touch Instance.
        /// </summary>
        static readonly Lazy<AppHost> Shared = new Lazy<AppHost>(() => new AppHost());
        public static AppHost Instance => Shared.Value;

        readonly Process _server;
        public PhonePlatform Phone { get; }
        public Screen Screen { get; }
        public int Port { get; }
        /// <summary>The page the freshly installed app showed first.</summary>
        public Type FirstPage { get; }

        AppHost()
        {
            Port = FreePort();
            _server = StartServer(Port);
            // A new GUID per run gives the phone a storage directory no earlier run has used.
            Phone = new PhonePlatform(Path.Combine(Path.GetTempPath(), "zenrerex-tests-" + Guid.NewGuid().ToString("N")));
            // The device is configured before App is constructed, so the app sees this network,
            // position, photo and permission setup from its very first start.
            Phone.SetDevice(true, null, null, new[] { Plugin.Permissions.Abstractions.Permission.Camera });
            Screen = new Screen();
            Phone.Post(() => new App());
            // The result is not asserted: FirstPage records whatever page is shown once the wait
            // ends, even after a 20 s timeout.
            WaitFor(() => Page?.GetType().Name == "ServerPage");
            FirstPage = Page?.GetType();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Dispose();
        }

        public Page Page => Screen.CurrentPage;
        public object Model => Page?.BindingContext;

        /// <summary>Lets the phone run: the main loop, then Appearing and Disappearing.</summary>
        public void Step(int quietMs = 150)
        {
            // Pumping again after Sync lets work queued by the Appearing and Disappearing handlers
            // that Sync raises run too.
            Phone.Pump(quietMs, 1000);
            Screen.Sync();
            Phone.Pump(quietMs, 1000);
        }

        public bool WaitFor(Func<bool> condition, int ms = 20000)
        {
            // The deadline is checked only between rounds, so a wait can overrun ms by one step;
            // on timeout this returns false and leaves the assertion to the caller.
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            while (DateTime.UtcNow < end)
            {
                Step(50);
                if (condition())
                    return true;
            }
            return false;
        }

        public T WaitForPage<T>(string pageName, int ms = 20000)
        {
            // On failure the message also shows the last three phone messages.
            Assert.True(WaitFor(() => Page?.GetType().Name == pageName, ms), $"expected {pageName}, shown: {Page?.GetType().Name} ({string.Join(" | ", Phone.Messages.TakeLast(3))})");
            return (T)Model;
        }

        /// <summary>Runs an action on the main loop, as a tap would.</summary>
        public void Do(Action action)
        {
            Phone.Post(action);
            Step();
        }

        /// <summary>Answers the next alert or action sheet that offers the choice; one left over from before is cancelled.</summary>
        public void Answer(string choice)
        {
            // A dialog without the choice is dismissed with an empty answer, and the loop waits
            // for the next dialog; each wait asserts within the default 20 s.
            while (true)
            {
                Assert.True(WaitFor(() => Screen.PendingDialog != null), "no alert offering " + choice);
                bool offered = Screen.PendingDialog.Choices.Contains(choice);
                Phone.Post(() => Screen.AnswerDialog(offered ? choice : ""));
                Step();
                if (offered)
                    return;
            }
        }

        /// <summary>Chooses the item in the shown picker that offers it, through the screen as the user does.</summary>
        public void Pick(string item)
        {
            // Example: the rendered line "7 Picker [Red | Blue]" with item "Blue" has the tail
            // "Red | Blue", which contains Blue, so the command becomes "set 7 Blue".
            var line = Screen.Render().Split('\n').FirstOrDefault(l => l.Contains(" Picker") && l.Substring(l.LastIndexOf('[')).Trim('[', ']', ' ', '\r').Split(" | ").Contains(item));
            Assert.True(line != null, "no picker offers " + item);
            Type($"set {line.Trim().Split(' ')[0]} {item}");
        }

        /// <summary>Taps the button inside the shown list row that holds the text.</summary>
        public void TapInRow(string rowText, string button)
        {
            var row = Screen.Render().Split('\n').FirstOrDefault(l => l.Contains(rowText));
            // Example: a row ending in "12 (Delete)" with button "Delete" yields "tap 12".
            var number = row == null ? null : System.Text.RegularExpressions.Regex.Match(row, @"(\d+) \(" + button + @"\)");
            Assert.True(number?.Success == true, $"no row with {rowText} and {button}");
            Type("tap " + number.Groups[1].Value);
        }

        /// <summary>Types a command on the screen as it shows now.</summary>
        public void Type(string command)
        {
            // Rendering first makes the numbers in the command refer to the screen as shown now.
            // Execute then runs on the main loop and returns null on success or an error text.
            Screen.Render();
            string error = null;
            Do(() => error = Screen.Execute(command));
            Assert.True(error == null, command + ": " + error);
        }

        public string LastMessage => Phone.Messages.LastOrDefault();

        public IApi Api => FreshIOC.Container.Resolve<IApi>();

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static Process StartServer(int port)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "ZenreRex.sln")))
                dir = dir.Parent;
            var config = AppContext.BaseDirectory.Contains($"{Path.DirectorySeparatorChar}Release{Path.DirectorySeparatorChar}") ? "Release" : "Debug";
            var dll = Path.Combine(dir!.FullName, "stubs", "Server", "bin", config, "net10.0", "Server.dll");
            // Output is redirected and read asynchronously so the server's pipes keep draining and
            // a full buffer cannot block it.
            var server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:{port}") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false })!;
            server.OutputDataReceived += (s, e) => { };
            server.ErrorDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            using var http = new HttpClient();
            // Polls up to 100 times, 200 ms apart; connection errors before the server listens are
            // swallowed.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    if (http.GetAsync($"http://127.0.0.1:{port}/api/version").Result.IsSuccessStatusCode)
                        return server;
                }
                catch (Exception)
                {
                }
                Thread.Sleep(200);
            }
            throw new InvalidOperationException("The server stand-in did not start.");
        }

        public void Dispose()
        {
            // Errors from Kill are ignored, for example when the process ends between the check
            // and the call.
            try { if (!_server.HasExited) _server.Kill(); } catch (Exception) { }
        }
    }
}
