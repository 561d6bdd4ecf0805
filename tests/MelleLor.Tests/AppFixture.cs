using System;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// One main window for the whole run, as the program has one, and the device stand-in. The
    /// window starts by asking for the device's port; the fixture declines, so every test starts
    /// disconnected.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public App App { get; }
        public Device Device { get; }

        public AppFixture()
        {
            Device = new Device();
            App = new App();
            Form selector = App.Dialog("DeviceSelectorForm");
            App.Ui(() => App.Get<Button>(selector, "cancelButton").PerformClick());
            App.Wait(() => !selector.Visible);
        }

        public void Dispose() { App.Dispose(); Device.Dispose(); }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
