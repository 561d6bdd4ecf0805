using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// Firmware upgrade (issue 9): the menu's file dialog, ReadFirmwareFile's check, and
    /// FirmwareUpgradeForm driving the stand-in's bootloader.
    /// </summary>
    [Collection("App")]
    public class FirmwareTests : IDisposable
    {
        const int Upload = 240000;
        readonly App app;
        readonly Device device;
        public FirmwareTests(AppFixture f) { app = f.App; device = f.Device; }
        public void Dispose() { app.Disconnect(); }

        int Mark { get { return device.Log.Length - 1; } }
        string[] Since(int mark) { return device.Log.Skip(mark).ToArray(); }

        void Connect()
        {
            int mark = Mark;
            app.Connect();
            app.Wait(() => Since(mark).Any(l => l.StartsWith("TX") && l.Contains("+GETPWD: ")), false);
            app.Wait(() => !app.Get<Timer>("timer1").Enabled);
        }

        /// <summary>
        /// Opens the menu and picks the file in its OpenFileDialog as a user does: the name typed
        /// in the dialog's file name box and its Open button pressed (Mono's dialog is a form).
        /// </summary>
        void ChooseFirmware(string path)
        {
            app.Click("firmwareUpgradeMenu_Click");
            app.Dialog("DialogForm");
            app.Ui(() =>
            {
                var dlg = app.Get<OpenFileDialog>("firmDialog");
                Func<string, object> part = name => typeof(FileDialog)
                    .GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
                ((ComboBox)part("fileNameComboBox")).Text = path;
                ((Button)part("openSaveButton")).PerformClick();
            });
        }

        /// <summary>
        /// Waits for the upgrade to end, checks what the stand-in received, closes the form and
        /// waits for the device's restart.
        /// </summary>
        void UpgradeEnds(string path, byte[] table, int mark)
        {
            Form up = app.Dialog("FirmwareUpgradeForm");
            app.Wait(() => up.Text == "Загрузка завершена!", true, Upload);
            Assert.True(app.Ui(() => App.Get<Button>(up, "cancelButton").Enabled));
            string sha1 = BitConverter.ToString(SHA1.Create().ComputeHash(File.ReadAllBytes(path), 0, 477 * 128))
                .Replace("-", "").ToLowerInvariant();
            string[] log = Since(mark);
            foreach (int pass in new[] { 1, 2 })
            {
                Assert.Contains("FIRMWARE pass " + pass + " blocks 477 sha1 " + sha1, log);
                Assert.Contains("FIRMWARE pass " + pass + " crcs " + string.Join(",", table), log);
            }
            app.Ui(() => App.Get<Button>(up, "cancelButton").PerformClick());
            app.Wait(() => !up.Visible);
            device.WaitLog("READY");
            Assert.Equal("READY", Since(mark).Last(l => l.StartsWith("READY") || l.StartsWith("FIRMWARE")));
        }

        [Fact]
        public void AValidFileIsUploadedTwiceInBlocksWithItsChecksums()
        {
            string path = Path.GetTempFileName();
            byte[] table = Firmware.Make(path);
            Connect();
            int mark = Mark;
            ChooseFirmware(path);
            UpgradeEnds(path, table, mark);

            // The restarted device asks for the password again on the window's reopened port.
            app.EnterPassword("1111");
            app.Wait(() => app.Log.Contains("Перезагрузка устройства!"));
        }

        [Fact]
        public void ADamagedFileIsRefusedBeforeThePortIsTouched()
        {
            string path = Path.GetTempFileName();
            Firmware.Make(path, true);
            Connect();
            int mark = Mark;
            ChooseFirmware(path);
            Assert.Equal("Файл " + path + " поврежден!", app.AnswerMessageBox(DialogResult.OK));
            Assert.True(app.Ui(() => app.Get<SerialPort>("sp").IsOpen));
            Assert.DoesNotContain(Since(mark), l => l.StartsWith("PORT") || l.StartsWith("RX"));
        }

        [Fact]
        public void WhenNotConnectedThePortIsChosenFirst()
        {
            string path = Path.GetTempFileName();
            byte[] table = Firmware.Make(path);
            app.Disconnect();
            int mark = Mark;
            ChooseFirmware(path);
            app.ChoosePort();
            UpgradeEnds(path, table, mark);
            app.EnterPassword("1111");
        }
    }
}
