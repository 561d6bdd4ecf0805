// STAND-IN for serial events under Mono (see README): Mono's System.IO.Ports.SerialPort
// never raises DataReceived, and its ReadExisting blocks (ReadTimeout infinite) when nothing is
// waiting. This class, found inside namespace MelleLor before `using System.IO.Ports`, raises its
// own DataReceived from a reading thread while the port is open, and makes ReadExisting return ""
// when nothing has arrived, as on .NET. Only calls made through a MelleLor.SerialPort-typed
// variable see the `new` members; Dispose (the base's way to close) also stops the thread.
// Under Mono on a pty, preload stubs/device/ptyserial.so so that Open succeeds.
using System;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

namespace MelleLor
{
    public class SerialPort : System.IO.Ports.SerialPort
    {
        // The event args' constructor is internal: made once by reflection.
        static readonly SerialDataReceivedEventArgs charsArgs = (SerialDataReceivedEventArgs)
            typeof(SerialDataReceivedEventArgs).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(SerialData) }, null).Invoke(new object[] { SerialData.Chars });

        // One flag object per Open, so a thread still running a handler after Close (or a
        // quick Close + Open) ends on its own and never overlaps with the next one's raises.
        class RunFlag { public volatile bool Run = true; }
        RunFlag flag;
        Thread reader;

        public new event SerialDataReceivedEventHandler DataReceived;

        public SerialPort() { }
        public SerialPort(string portName, int baudRate) : base(portName, baudRate) { }

        public new void Open()
        {
            base.Open();                    // throws if already open or unavailable: no thread then
            StopReader();
            var f = flag = new RunFlag();
            reader = new Thread(() => ReadLoop(f)) { IsBackground = true, Name = "SerialPort events " + PortName };
            reader.Start();
        }

        public new void Close()
        {
            StopReader();
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            StopReader();
            base.Dispose(disposing);
        }

        /// <summary>As on .NET: what has arrived, or "" at once when nothing has.</summary>
        public new string ReadExisting()
        {
            return BytesToRead > 0 ? base.ReadExisting() : "";
        }

        void StopReader()
        {
            if (flag != null) flag.Run = false;
            Thread t = reader;
            reader = null;
            // A handler may be waiting on the UI thread (Invoke) that is calling Close: wait only a
            // little, never for good. The thread ends by itself once its handler returns.
            if (t != null && t != Thread.CurrentThread) t.Join(200);
        }

        // Waits for bytes without taking them and raises DataReceived on this thread, then loops:
        // no new raise until the handler has returned. Bytes a handler leaves unread raise again
        // only when more arrive (as .NET raises per arrival, not per byte waiting).
        void ReadLoop(RunFlag f)
        {
            int seen = 0;
            while (f.Run)
            {
                int n;
                try { n = IsOpen ? BytesToRead : -1; }
                catch (Exception) { n = -1; }
                if (n < 0) break;            // closed or gone
                if (n == 0 || n == seen)
                {
                    seen = n;
                    Thread.Sleep(5);
                    continue;
                }
                try
                {
                    SerialDataReceivedEventHandler h = DataReceived;
                    if (h != null) h(this, charsArgs);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("SerialPort " + PortName + ": DataReceived handler threw: " + e.Message);
                }
                try { seen = IsOpen ? BytesToRead : 0; }
                catch (Exception) { seen = 0; }
            }
        }
    }
}
