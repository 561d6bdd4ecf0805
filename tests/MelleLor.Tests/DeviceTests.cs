using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>The device jobs, against the device stand-in.</summary>
    [Collection("App")]
    public class DeviceTests : IDisposable
    {
        readonly App app;
        readonly Device device;
        public DeviceTests(AppFixture f) { app = f.App; device = f.Device; }
        public void Dispose() { app.Disconnect(); }

        [Fact]
        public void ConnectingAsksThePasswordAndFillsTheInfo()
        {
            app.Connect();
            app.Wait(() => app.Get<Label>("imeiLabel").Text.Length > "IMEI: ".Length);
            Assert.Equal("Подключено", app.Status("connectedStatus"));
            Assert.Equal(Device.Port, app.Status("comPortStatus"));
            Assert.Equal("Подтвержден", app.Status("authStatus"));
            Assert.Contains("Пароль правильный", app.Log);
        }
    }
}
