using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MelleLor.Tests
{
    /// <summary>
    /// The device stand-in (stubs/device/device.py) on a port of its own for the run; lines written
    /// to it make it send what the device sends by itself, and its log tells what it was sent.
    /// </summary>
    public sealed class Device : IDisposable
    {
        public const string Port = "/dev/ttyUSB5";
        readonly Process process;
        readonly string logPath = Path.Combine(Path.GetTempPath(), "mellelor-device-test.log");

        public Device()
        {
            var psi = new ProcessStartInfo("python3", "\"" + Path.Combine(App.Root, "stubs", "device", "device.py") +
                "\" --port " + Port + " --log \"" + logPath + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            process = Process.Start(psi);
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("READY")) { }
            if (line == null) throw new InvalidOperationException("device stand-in did not start");
        }

        /// <summary>A line for the stand-in's standard input (see device.py).</summary>
        public void Send(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        public string[] Log
        {
            get
            {
                using (var fs = new FileStream(logPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var r = new StreamReader(fs))
                    return r.ReadToEnd().Split('\n');
            }
        }

        /// <summary>Waits until the stand-in's log holds a line starting with prefix; returns it.</summary>
        public string WaitLog(string prefix, int ms = 15000)
        {
            return Wait(() => Log.LastOrDefault(l => l.StartsWith(prefix)), prefix, ms);
        }

        int mark;                                   // the log's length when the job started

        /// <summary>Remembers where the log ends now: Since and Sent look only after it.</summary>
        public void Mark() { mark = Log.Length - 1; }

        /// <summary>The log's lines since Mark().</summary>
        public string[] Since { get { return Log.Skip(mark).ToArray(); } }

        /// <summary>Waits for a log line since Mark() that starts with prefix; returns it.</summary>
        public string Sent(string prefix)
        {
            return Wait(() => Since.FirstOrDefault(l => l.StartsWith(prefix)), prefix, 15000);
        }

        static string Wait(Func<string> find, string prefix, int ms)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                string hit = find();
                if (hit != null) return hit;
                Thread.Sleep(50);
            }
            throw new TimeoutException("device log has no " + prefix);
        }

        /// <summary>Logs the device's state and returns that line.</summary>
        public string State()
        {
            int before = Log.Count(l => l.StartsWith("STATE"));
            Send("state");
            var sw = Stopwatch.StartNew();
            while (Log.Count(l => l.StartsWith("STATE")) == before && sw.ElapsedMilliseconds < 5000) Thread.Sleep(20);
            return Log.Last(l => l.StartsWith("STATE"));
        }

        public void Dispose()
        {
            try { Send("quit"); if (!process.WaitForExit(3000)) process.Kill(); } catch { }
        }
    }

    public static class Connection
    {
        /// <summary>
        /// Connects as a user does: the reconnect menu, the port chosen in the selector, the
        /// connection check, then the password asked by the program.
        /// </summary>
        public static void Connect(this App app, string password = "1111")
        {
            app.Click("переподключитьToolStripMenuItem_Click");
            ChoosePort(app);
            EnterPassword(app, password);
        }

        /// <summary>Connects and waits until the info asked after the password is shown and any
        /// first-start list sync is over.</summary>
        public static void ConnectSettled(this App app)
        {
            app.Ui(() => app.Get<Label>("pnCountLabel").Text = "");
            app.Connect();
            app.Settled();
        }

        /// <summary>Waits (after pnCountLabel was cleared) for the info and the window's timers.</summary>
        public static void Settled(this App app)
        {
            app.Wait(() => app.Get<Label>("pnCountLabel").Text != "" && !app.Get<bool>("first_start")
                && !app.Get<System.Windows.Forms.Timer>("actionTimer").Enabled && !app.Get<bool>("is_reading") && !app.Get<bool>("is_writing"));
        }

        public static void ChoosePort(this App app)
        {
            Form selector = app.Dialog("DeviceSelectorForm");
            app.Ui(() =>
            {
                var list = App.Get<ListBox>(selector, "comPortList");
                list.SelectedItem = Device.Port;
                App.Get<Button>(selector, "okButton").PerformClick();
            });
        }

        public static void EnterPassword(this App app, string password)
        {
            Form auth = app.Dialog("AuthentificationForm");
            app.Ui(() =>
            {
                App.Get<TextBox>(auth, "passwordTB").Text = password;
                App.Get<Button>(auth, "okButton").PerformClick();
            });
            app.Wait(() => !auth.Visible);
        }

        public static void Disconnect(this App app)
        {
            app.Call("отключитьToolStripMenuItem_Click", null, EventArgs.Empty);
        }

        public static string Status(this App app, string label)
        {
            return app.Ui(() => app.Get<ToolStripStatusLabel>(label).Text);
        }
    }
}
