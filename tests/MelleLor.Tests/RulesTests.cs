/*
 * Calls the program's check and conversion methods by name on the running window and compares
 * their results, including the reading of a firmware file. Firmware.Make runs
 * tests/make_firmware.py under python3. The script writes the file and prints space-separated byte
 * values, and Make returns them as the table that ReadFirmwareFile should report as crc. With
 * --damage, the script's file must give no hex.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>The rules the list and device jobs rest on, called in the window as it runs.</summary>
    [Collection("App")]
    public class RulesTests
    {
        readonly App app;
        public RulesTests(AppFixture f) { app = f.App; }

        [Fact]
        public void PhoneNumbersNeedEightDigitsWithOnlyALeadingPlus()
        {
            Assert.True((bool)app.Call("IsCorrectPN", "+79991234567"));
            Assert.True((bool)app.Call("IsCorrectPN", "12345678"));
            Assert.False((bool)app.Call("IsCorrectPN", "1234567"));
            Assert.False((bool)app.Call("IsCorrectPN", "7999-123-45"));
            Assert.False((bool)app.Call("IsCorrectPN", "7999+1234567"));
            // The null goes inside an object array so that it arrives as one null argument rather
            // than as a null argument list.
            Assert.False((bool)app.Call("IsCorrectPN", new object[] { null }));
        }

        [Fact]
        public void NumbersMatchByTheirLastTenDigits()
        {
            // Longer numbers keep their last ten digits, while a number of eight digits comes back
            // whole.
            Assert.Equal("9991234567", app.Call("TrimPN", "+79991234567"));
            Assert.Equal("89991234", app.Call("TrimPN", "89991234"));
        }

        [Fact]
        public void LoadTimeIsShownWithDaysAndCheckedFieldByField()
        {
            // 90061 seconds is 86400 + 3600 + 60 + 1, which is one day, hour, minute and second;
            // with days off, the day part is left out.
            Assert.Equal("1,01:01:01", app.Call("ConvertSecondsToTimeString", 90061, true));
            Assert.Equal("01:01:01", app.Call("ConvertSecondsToTimeString", 90061, false));
            var tb = app.Get<MaskedTextBox>("loadTimeTB");
            // Each case is the masked text and whether it should pass: an all-zero time, an hour
            // of 25 and a minute of 60 fail, and the failure message is the input itself.
            foreach (var c in new[] { ("00,00:00:06", true), ("99,23:59:59", true), ("00,25:00:00", false),
                                      ("00,00:60:00", false), ("00,00:00:00", false) })
            {
                app.Ui(() => tb.Text = c.Item1);
                Assert.True(c.Item2 == (bool)app.Call("LoadTimeValidate"), c.Item1);
            }
        }

        [Fact]
        public void HexLinesBecomeBytes()
        {
            // Without the leading ':' only a single zero byte comes back; with it, each hex pair
            // becomes a byte and a zero follows.
            Assert.Equal(new byte[] { 0x1A, 0x2B, 0 }, (byte[])app.Call("StrHexToBinArray", ":1A2B"));
            Assert.Equal(new byte[] { 0 }, (byte[])app.Call("StrHexToBinArray", "1A2B"));
        }

        [Fact]
        public void FirmwareFileIsDecryptedAndEachBlockChecked()
        {
            string good = Path.GetTempFileName(), bad = Path.GetTempFileName();
            byte[] table = Firmware.Make(good);
            Firmware.Make(bad, true);

            object data = app.Call("ReadFirmwareFile", good);
            Assert.NotNull(App.Get<byte[]>(data, "hex"));
            Assert.Equal(60928, App.Get<byte[]>(data, "hex").Length);
            Assert.Equal(table, App.Get<byte[]>(data, "crc"));
            Assert.Null(App.Get<byte[]>(app.Call("ReadFirmwareFile", bad), "hex"));
        }
    }

    /// <summary>Makes firmware files through tests/make_firmware.py.</summary>
    static class Firmware
    {
        public static byte[] Make(string path, bool damage = false)
        {
            var psi = new ProcessStartInfo("python3", "\"" + Path.Combine(App.Root, "tests", "make_firmware.py") + "\" \"" + path + "\"" + (damage ? " --damage" : ""))
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                // Standard output is read to the end before WaitForExit, so the script cannot
                // block on a full pipe.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Each space-separated word printed by the script becomes one byte of the returned
                // table.
                return output.Split(' ').Select(byte.Parse).ToArray();
            }
        }
    }
}
