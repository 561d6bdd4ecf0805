using System;
using Microsoft.Win32;

namespace MelleLor
{
    /// <summary>
    /// The auto-sync settings, kept under the same registry key as the recent files list
    /// (Form1.SaveAndRecentFiles.cs): the switch as a DWORD 0/1, the IMEIs and the file paths as
    /// two multi-string values paired by index. A value never stored reads as off and null.
    /// </summary>
    public class ApplicationSettings
    {
        private const string KEY = "HKEY_CURRENT_USER\\Software\\RC-4000 Tool";
        private const string AUTO_SYNC = "AutoSync";
        private const string AUTO_SYNC_IMEIS = "AutoSyncIMEIs";
        private const string AUTO_SYNC_PATHS = "AutoSyncPaths";

        public bool GetAutoSync()
        {
            try
            {
                object val = Registry.GetValue(KEY, AUTO_SYNC, null);
                if (val == null) return false;
                return Convert.ToInt32(val) != 0;
            }
            catch
            {
                return false;
            }
        }

        public string[] GetAutoSyncIMEIs()
        {
            return GetStrings(AUTO_SYNC_IMEIS);
        }

        public string[] GetAutoSyncPaths()
        {
            return GetStrings(AUTO_SYNC_PATHS);
        }

        public void SaveAutoSync(bool on)
        {
            Registry.SetValue(KEY, AUTO_SYNC, on ? 1 : 0, RegistryValueKind.DWord);
        }

        public void SaveAutoSyncFileIMEIs(string[] imeis)
        {
            SetStrings(AUTO_SYNC_IMEIS, imeis);
        }

        public void SaveAutoSyncFilePaths(string[] paths)
        {
            SetStrings(AUTO_SYNC_PATHS, paths);
        }

        private static string[] GetStrings(string name)
        {
            try
            {
                return Registry.GetValue(KEY, name, null) as string[];
            }
            catch
            {
                return null;
            }
        }

        private static void SetStrings(string name, string[] values)
        {
            Registry.SetValue(KEY, name, values ?? new string[0], RegistryValueKind.MultiString);
        }
    }
}
