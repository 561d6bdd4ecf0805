using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// Firmware upgrade: the menu's file dialog, ReadFirmwareFile's check, and
    /// FirmwareUpgradeForm driving the stand-in's bootloader.
    /// </summary>
    [Collection("App")]
    public class FirmwareTests : IDisposable
    {
        const int Upload = 240000;
        readonly App app;
        readonly Device device;
        readonly string path = Path.GetTempFileName();
        public FirmwareTests(AppFixture f) { app = f.App; device = f.Device; }
        public void Dispose() { app.Disconnect(); File.Delete(path); }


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
        void UpgradeEnds(byte[] table)
        {
            Form up = app.Dialog("FirmwareUpgradeForm");
            app.Wait(() => up.Text == "Загрузка завершена!", true, Upload);
            Assert.True(app.Ui(() => App.Get<Button>(up, "cancelButton").Enabled));
            string sha1 = BitConverter.ToString(SHA1.Create().ComputeHash(File.ReadAllBytes(path), 0, 477 * 128))
                .Replace("-", "").ToLowerInvariant();
            string[] log = device.Since;
            foreach (int pass in new[] { 1, 2 })
            {
                Assert.Contains("FIRMWARE pass " + pass + " blocks 477 sha1 " + sha1, log);
                Assert.Contains("FIRMWARE pass " + pass + " crcs " + string.Join(",", table), log);
            }
            app.Ui(() => App.Get<Button>(up, "cancelButton").PerformClick());
            app.Wait(() => !up.Visible);
            app.Wait(() => device.Since.Contains("READY"), false);
        }

        [Fact]
        public void AValidFileIsUploadedTwiceInBlocksWithItsChecksums()
        {
            byte[] table = Firmware.Make(path);
            app.ConnectSettled();
            device.Mark();
            int shown = app.Log.Length;
            ChooseFirmware(path);
            UpgradeEnds(table);

            // The restarted device's READY reaches the window's reopened port: the password again
            // (asked only in an active window; no window manager here to activate it).
            app.Ui(() => app.Get<Label>("pnCountLabel").Text = "");
            app.Call("OnActivated", EventArgs.Empty);
            app.EnterPassword("1111");
            app.Settled();
            app.Wait(() => app.Log.Substring(shown).Contains("Перезагрузка устройства!") &&
                           app.Log.Substring(shown).Contains("Пароль правильный"));
        }

        [Fact]
        public void ADamagedFileIsRefusedBeforeThePortIsTouched()
        {
            Firmware.Make(path, true);
            app.ConnectSettled();
            device.Mark();
            ChooseFirmware(path);
            Assert.Equal("Файл " + path + " поврежден!", app.AnswerMessageBox(DialogResult.OK));
            Assert.True(app.Ui(() => app.Get<SerialPort>("sp").IsOpen));

            // A file too short to hold the image is damaged too.
            File.WriteAllBytes(path, new byte[100]);
            ChooseFirmware(path);
            Assert.Equal("Файл " + path + " поврежден!", app.AnswerMessageBox(DialogResult.OK));
            Assert.DoesNotContain(device.Since, l => l.StartsWith("PORT") || l.StartsWith("RX"));
        }

        [Fact]
        public void ADeviceThatStopsAnsweringEndsTheUploadAndTheWindowCanBeClosed()
        {
            Firmware.Make(path);
            app.ConnectSettled();
            device.Mark();
            ChooseFirmware(path);
            Form up = app.Dialog("FirmwareUpgradeForm");
            app.Wait(() => up.Text.StartsWith("Загрузка ("), true, Upload);
            device.Send("mute 1");
            try
            {
                app.Wait(() => up.Text == "Устройство не отвечает!");
                app.Ui(() => App.Get<Button>(up, "cancelButton").PerformClick());
                app.Wait(() => !up.Visible);
                app.Wait(() => device.Since.Contains("READY"), false, 30000);   // the bootloader gives up
            }
            finally { device.Send("mute 0"); }
        }

        [Fact]
        public void AnAdapterUnpluggedAfterItWasChosenEndsTheUpgradeAndTheWindowCanBeClosed()
        {
            const string adapter = "/dev/ttyUSB9";  // the stand-in's line under a second name
            Firmware.Make(path);
            app.Disconnect();
            Process.Start("sh", "-c \"ln -sfn $(readlink " + Device.Port + ") " + adapter + "\"").WaitForExit();
            try
            {
                ChooseFirmware(path);
                Form selector = app.Dialog("DeviceSelectorForm");
                app.Ui(() =>
                {
                    App.Get<ListBox>(selector, "comPortList").SelectedItem = adapter;
                    App.Get<Button>(selector, "okButton").PerformClick();
                });
                Form up = app.Dialog("FirmwareUpgradeForm");
                Process.Start("rm", "-f " + adapter).WaitForExit();   // unplugged before the first tick
                app.Wait(() => up.Text == "Устройство не отвечает!");
                app.Ui(() => App.Get<Button>(up, "cancelButton").PerformClick());
                app.Wait(() => !up.Visible);
            }
            finally { Process.Start("rm", "-f " + adapter).WaitForExit(); }
        }

        [Fact]
        public void WhenNotConnectedThePortIsChosenFirst()
        {
            byte[] table = Firmware.Make(path);
            app.Disconnect();
            device.Mark();
            ChooseFirmware(path);
            app.ChoosePort();
            UpgradeEnds(table);
        }
    }
}
