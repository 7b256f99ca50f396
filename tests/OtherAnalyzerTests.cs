/*
 * Checks the messenger, player and Windows analyzers in the same way. Traces the tests create must
 * turn the matching emptiness property false, and detection must follow the executable, reporting
 * version 7.8 and falling back to 0.0 once it is deleted. Yahoo's trace folders are found next to
 * its installed executable, while the others use fixed user folders. The Windows test covers run
 * history, the common dialog lists, the recycle bin and the clipboard.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using SoftwareAnalyzer;
using Xunit;

namespace Tests
{
    public class OtherAnalyzerTests : TraceTest
    {
        /// <summary>
        /// Delegates let one helper serve Yahoo, Messenger, Winamp and Media Player alike; only the
        /// major and minor parts are compared.
        /// </summary>
        private static void FindsUntilRemoved(Func<bool> exists, Func<int> major, Func<int> minor, string program)
        {
            Assert.True(exists());
            Assert.Equal(new[] { 7, 8 }, new[] { major(), minor() });
            File.Delete(program);
            Assert.False(exists());
            Assert.Equal(new[] { 0, 0 }, new[] { major(), minor() });
        }

        [Fact]
        public void YahooFindsItsFoldersBesideTheIconsProgram()
        {
            CYIMAnalyzer yahoo = new CYIMAnalyzer();
            Assert.False(yahoo.Exists);
            string program = InstallYahoo();
            // Profiles, Cache and logs are all expected beside the executable, so their folder is
            // taken from the installed path.
            string folder = Path.GetDirectoryName(program);
            EachFileTurns(() => yahoo.FileTracksEmpty, Path.Combine(folder, "Profiles/me/me.dat"), Path.Combine(folder, "Cache/a.bmp"),
                Path.Combine(folder, "logs/chat.txt"));

            Assert.True(yahoo.RegistryTracksEmpty);
            Registry.CurrentUser.CreateSubKey("SOFTWARE\\Yahoo\\pager\\profiles").Close();
            // An empty profiles key still counts as empty; only a profile subkey under it makes
            // the registry tracks non-empty.
            Assert.True(yahoo.RegistryTracksEmpty);
            Registry.CurrentUser.CreateSubKey("SOFTWARE\\Yahoo\\pager\\profiles\\me").Close();
            Assert.False(yahoo.RegistryTracksEmpty);

            FindsUntilRemoved(() => yahoo.Exists, () => yahoo.MajorVersion, () => yahoo.MinorVersion, program);
        }

        [Fact]
        public void MsnFindsFilesUnderLocalApplicationData()
        {
            CMIMAnalyzer msn = new CMIMAnalyzer();
            Assert.False(msn.Exists);
            EachFileTurns(() => msn.FileTracksEmpty, Path.Combine(LocalAppData, "Microsoft/Messenger/me/contacts.dat"));
            Assert.True(msn.RegistryTracksEmpty);
            FindsUntilRemoved(() => msn.Exists, () => msn.MajorVersion, () => msn.MinorVersion, InstallMsn());
        }

        [Fact]
        public void WinampFindsItsPlaylists()
        {
            CWinampAnalyzer winamp = new CWinampAnalyzer();
            Assert.False(winamp.Exists);
            // Either playlist on its own must count.
            EachFileTurns(() => winamp.FileTracksEmpty, Path.Combine(AppData, "Winamp/winamp.m3u"), Path.Combine(AppData, "Winamp/winamp.m3u8"));
            Assert.True(winamp.RegistryTracksEmpty);
            FindsUntilRemoved(() => winamp.Exists, () => winamp.MajorVersion, () => winamp.MinorVersion, InstallWinamp());
        }

        [Fact]
        public void MediaPlayerFindsFilesAndItsUserKey()
        {
            CWMPAnalyzer player = new CWMPAnalyzer();
            Assert.False(player.Exists);
            EachFileTurns(() => player.FileTracksEmpty, Path.Combine(LocalAppData, "Microsoft/Media Player/CurrentDatabase_372.wmdb"));
            Assert.True(player.RegistryTracksEmpty);
            // An empty MediaPlayer key is enough: the key's presence, not its contents, marks
            // registry traces.
            Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\MediaPlayer").Close();
            Assert.False(player.RegistryTracksEmpty);
            FindsUntilRemoved(() => player.Exists, () => player.MajorVersion, () => player.MinorVersion, InstallWmp());
        }

        [Fact]
        public void WindowsTracesEachReadAsNotEmpty()
        {
            CWindowsAnalyzer windows = new CWindowsAnalyzer();
            // All four must read true before any trace is written.
            Assert.True(windows.RunHostoryEmpty && windows.CommonDialogHistoryEmpty && windows.RecycleBinEmpty && windows.ApplicationLogEmpty);

            SetValue(Registry.CurrentUser, ExplorerKey + "\\RunMRU", "a", "notepad\\1");
            Assert.False(windows.RunHostoryEmpty);

            foreach (string mru in new[] { "CIDSizeMRU", "LastVisitedPidlMRU" })
            {
                // These two lists are judged by their values. One binary value each turns the
                // check false, and deleting the key restores it before the next list.
                SetValue(Registry.CurrentUser, ExplorerKey + "\\ComDlg32\\" + mru, "0", new byte[] { 1 });
                Assert.False(windows.CommonDialogHistoryEmpty, mru);
                Registry.CurrentUser.DeleteSubKeyTree(ExplorerKey + "\\ComDlg32\\" + mru);
            }
            // The open and save list is judged by its subkeys, not its values.
            SetValue(Registry.CurrentUser, ExplorerKey + "\\ComDlg32\\OpenSavePidlMRU", "0", new byte[] { 1 });
            Assert.True(windows.CommonDialogHistoryEmpty);
            Registry.CurrentUser.CreateSubKey(ExplorerKey + "\\ComDlg32\\OpenSavePidlMRU\\txt").Close();
            Assert.False(windows.CommonDialogHistoryEmpty);

            // A file under Trash/files alone, with no matching info entry, already makes the bin
            // non-empty.
            Touch(LocalAppData, "Trash/files/old.txt");
            Assert.False(windows.RecycleBinEmpty);

            // The clipboard starts empty so the first assertion does not depend on what earlier
            // code left there.
            HoldEmptyClipboard();
            Assert.True(windows.ClipboardEmpty);
            Clipboard.SetText("secret");
            try
            {
                Assert.False(windows.ClipboardEmpty);
            }
            finally
            {
                // Clearing in finally keeps the text out of later tests even when the assertion
                // fails.
                Clipboard.Clear();
            }
        }
    }
}
