/*
 * Test base class that points per-user folder lookups at a fresh temporary folder and wipes the
 * registry keys the library reads, then restores both when the test ends. The constructor
 * redirects two environment variables and snapshots each key before deleting it. Each change
 * pushes an undo action onto a shared list, and Dispose runs that list in reverse. The helpers
 * then install copies of this assembly as programs, register them where each analyzer looks,
 * create trace files, and check that a predicate flips as files appear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Gives each test its own ApplicationData and LocalApplicationData in a temporary folder and
    /// empties every registry key the library reads; when the test ends, all of it is put back.
    /// </summary>
    public abstract class TraceTest : IDisposable
    {
        protected const string OptionsKey = "Software\\Selsatec\\PrivacyCaretaker\\Options";
        protected const string RunKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
        protected const string ExplorerKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer";
        protected const string AppPaths = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths";
        protected const string YahooIcon = "SOFTWARE\\Clients\\Internet Call\\Yahoo! Messenger\\Protocols\\callto\\DefaultIcon";
        protected const string SafariCommand = "Software\\Clients\\StartMenuInternet\\Safari.exe\\Shell\\open\\command";

        /// <summary>
        /// Key paths under the current user's hive that are snapshotted and deleted for every test.
        /// </summary>
        private static readonly string[] UserKeys = { OptionsKey, RunKey, ExplorerKey + "\\RunMRU", ExplorerKey + "\\ComDlg32",
            "Software\\Microsoft\\Internet Explorer", "Software\\Microsoft\\MediaPlayer", "Software\\Opera Software", "Software\\Winamp", "SOFTWARE\\Yahoo" };
        /// <summary>
        /// The same path can appear in both lists because each list is applied to a different hive.
        /// </summary>
        private static readonly string[] MachineKeys = { AppPaths, "SOFTWARE\\Clients", "Software\\Microsoft\\MediaPlayer" };

        protected readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        protected readonly string AppData;
        protected readonly string LocalAppData;
        /// <summary>
        /// Undo steps in the order the changes were made; Dispose runs them backwards, so the
        /// latest change is undone first.
        /// </summary>
        private readonly List<Action> restore = new List<Action>();

        protected TraceTest()
        {
            AppData = Folder("XDG_CONFIG_HOME");
            LocalAppData = Folder("XDG_DATA_HOME");
            foreach (string key in UserKeys) Clear(Registry.CurrentUser, key);
            foreach (string key in MachineKeys) Clear(Registry.LocalMachine, key);
        }

        private string Folder(string variable)
        {
            string path = Path.Combine(Root, variable);
            Directory.CreateDirectory(path);
            // The old value is captured before the variable is overwritten, and it may be null if
            // the variable was unset, so the undo step puts back exactly what was there.
            string old = Environment.GetEnvironmentVariable(variable);
            restore.Add(() => Environment.SetEnvironmentVariable(variable, old));
            Environment.SetEnvironmentVariable(variable, path);
            return path;
        }

        private void Clear(RegistryKey hive, string path)
        {
            // Keys the test makes above this one, where they were missing, go as well.
            string[] parts = path.Split('\\');
            // Walks prefixes from longest to shortest, so path ends as the shortest missing
            // ancestor, never shorter than two parts. For example, if Explorer is missing under
            // CurrentVersion, Explorer\RunMRU widens to Explorer.
            for (int n = parts.Length - 1; n > 1; n--)
                using (RegistryKey upper = hive.OpenSubKey(string.Join("\\", parts, 0, n)))
                    if (upper == null) path = string.Join("\\", parts, 0, n);
            Action<RegistryKey> putBack = null;
            using (RegistryKey key = hive.OpenSubKey(path))
            {
                // The snapshot is taken while the key is open; a missing key leaves putBack null,
                // so restoring only deletes what the test created.
                if (key != null) putBack = Save(key);
            }
            // The false argument makes deletion a no-op when the key is absent.
            hive.DeleteSubKeyTree(path, false);
            restore.Add(() =>
            {
                // Anything the test wrote under path is removed before the snapshot is replayed,
                // so the key returns to exactly its saved content.
                hive.DeleteSubKeyTree(path, false);
                if (putBack != null)
                    using (RegistryKey key = hive.CreateSubKey(path)) putBack(key);
            });
        }

        private static Action<RegistryKey> Save(RegistryKey key)
        {
            // Values are read unexpanded and with their kind, so expandable strings are written
            // back raw and with their original type. ToList reads everything before the caller
            // disposes the key.
            var values = key.GetValueNames().Select(name => new { name, value = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), kind = key.GetValueKind(name) }).ToList();
            // Recurses so the whole subtree is captured; each child is closed as soon as its own
            // snapshot is built.
            var subKeys = key.GetSubKeyNames().Select(name => { using (RegistryKey sub = key.OpenSubKey(name)) return new { name, putBack = Save(sub) }; }).ToList();
            return target =>
            {
                foreach (var v in values) target.SetValue(v.name, v.value, v.kind);
                foreach (var s in subKeys)
                    using (RegistryKey sub = target.CreateSubKey(s.name)) s.putBack(sub);
            };
        }

        /// <summary>
        /// Until the test ends, xclip holds the clipboard offering no data: an empty clipboard,
        /// which Mono gives as a data object with no formats. Without xclip the test fails.
        /// </summary>
        protected void HoldEmptyClipboard()
        {
            // Redirecting from /dev/null means xclip offers no content; it keeps running while it
            // owns the selection.
            Process xclip = Process.Start(new ProcessStartInfo("xclip", "-quiet -selection clipboard -t application/x-none -i /dev/null") { UseShellExecute = false });
            // Kill only applies if xclip is still running; WaitForExit then ensures it has gone
            // before the next undo step.
            restore.Add(() => { if (!xclip.HasExited) xclip.Kill(); xclip.WaitForExit(); });
            // Polls for up to 50 × 100 ms, about five seconds, until xclip has taken the
            // clipboard; the method returns whether or not that happened.
            for (int wait = 0; wait < 50 && Clipboard.GetDataObject() == null; wait++) Thread.Sleep(100);
        }

        /// <summary>
        /// Makes a file, and the folders above it, at the path its parts join into.
        /// </summary>
        protected static string Touch(params string[] parts)
        {
            string path = Path.Combine(parts);
            // Path.GetDirectoryName needs a path with a folder part, so a bare file name would
            // fail here.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "trace");
            return path;
        }

        /// <summary>
        /// Installs a program: a copy of this assembly, whose file version is 7.8.9.
        /// </summary>
        protected string Install(string relative)
        {
            string path = Path.Combine(Root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // File.Copy does not overwrite, so a given relative path can be installed only once
            // per test.
            File.Copy(typeof(TraceTest).Assembly.Location, path);
            return path;
        }

        protected static void SetValue(RegistryKey hive, string key, string name, object value)
        {
            // CreateSubKey opens the key if it exists and otherwise creates it together with any
            // missing parents.
            using (RegistryKey k = hive.CreateSubKey(key)) k.SetValue(name, value);
        }

        /// <summary>
        /// Each file, made on its own, turns the check false; with none of them it reads true.
        /// </summary>
        protected static void EachFileTurns(Func<bool> empty, params string[] files)
        {
            // Each file is deleted before the next is made, so every assertion sees one file
            // alone. Folders made by Touch remain, so the check must depend on files rather than
            // folders.
            foreach (string file in files)
            {
                Assert.True(empty(), file);
                Touch(file);
                Assert.False(empty(), file);
                File.Delete(file);
            }
            Assert.True(empty());
        }

        // Each program is registered where its analyzer looks; each returns the program's path.
        private string Register(RegistryKey hive, string key, string name, string program)
        {
            // The empty value name used by most callers writes the key's default value.
            string path = Install(program);
            SetValue(hive, key, name, path);
            return path;
        }

        protected string InstallExplorer() { return Register(Registry.LocalMachine, AppPaths + "\\IEXPLORE.EXE", "", "ie/iexplore.exe"); }
        protected string InstallOpera() { return Register(Registry.CurrentUser, "Software\\Opera Software", "Last CommandLine", "opera/opera.exe"); }
        protected string InstallYahoo() { return Register(Registry.LocalMachine, YahooIcon, "", "Yahoo/Messenger/YahooMessenger.exe"); }
        protected string InstallMsn() { return Register(Registry.LocalMachine, AppPaths + "\\MSNMSGR.EXE", "", "msn/msnmsgr.exe"); }

        protected string InstallMozilla(string home, string exe)
        {
            // The profile path written here is the relative path that MozillaProfile and
            // MozillaCache join onto AppData and LocalAppData.
            File.WriteAllText(Touch(AppData, home, "profiles.ini"), "[General]\nStartWithLastProfile=1\n\n[Profile0]\nName=default\nPath=Profiles/ab12.default\n");
            return Register(Registry.LocalMachine, AppPaths + "\\" + exe, "", exe);
        }

        protected string InstallSafari()
        {
            string path = Install("safari/Safari.exe");
            // The path is quoted as a command line so that spaces in Root do not split it.
            SetValue(Registry.LocalMachine, SafariCommand, "", "\"" + path + "\"");
            return path;
        }

        protected string InstallWinamp()
        {
            string path = Install("winamp/Winamp.exe");
            // This program and the one below are registered by their installation folder, not by
            // the executable path.
            SetValue(Registry.CurrentUser, "Software\\Winamp", "", Path.GetDirectoryName(path));
            return path;
        }

        protected string InstallWmp()
        {
            string path = Install("wmp/WMPlayer.exe");
            SetValue(Registry.LocalMachine, "Software\\Microsoft\\MediaPlayer", "Installation Directory", Path.GetDirectoryName(path));
            return path;
        }

        protected string MozillaProfile(string home) { return Path.Combine(AppData, home, "Profiles/ab12.default"); }
        protected string MozillaCache(string home) { return Path.Combine(LocalAppData, home, "Profiles/ab12.default/Cache"); }
        protected string OperaProfile { get { return Path.Combine(AppData, "Opera/Opera/Profile"); } }
        protected string SafariRoaming { get { return Path.Combine(AppData, "Apple Computer/Safari"); } }
        protected string SafariLocal { get { return Path.Combine(LocalAppData, "Apple Computer/Safari"); } }

        public void Dispose()
        {
            // Reverse order restores nested registry keys before their wider ancestors and the
            // environment variables last. The Root folder is deleted after all of them.
            for (int i = restore.Count - 1; i >= 0; i--) restore[i]();
            Directory.Delete(Root, true);
        }
    }
}
