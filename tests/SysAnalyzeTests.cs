/*
 * Checks the verdicts SysAnalyze gives, which combine each program's traces with its options and
 * with whether the program is installed. For browsers, a trace makes the verdict false only while
 * an option that governs it is on, and the helpers show this by switching on one option at a time.
 * Messenger, player and Windows traces count whatever the options say. Any program whose
 * executable is deleted reports true whatever it left. The last test ties each per-program trace
 * to its group verdict and to the whole-system verdict.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Options;
using PrivacyCaretaker;
using Xunit;

namespace Tests
{
    public class SysAnalyzeTests : TraceTest
    {
        /// <summary>
        /// These are suffixes of the IBrowserOptions properties, each looked up as "Clean" + name,
        /// for example CleanAutoFill.
        /// </summary>
        private static readonly string[] Flags = { "Favorites", "Cookies", "History", "Cache", "AutoFill" };
        /// <summary>
        /// xUnit creates a new instance of the test class for every test, so each test gets its own
        /// SysAnalyze.
        /// </summary>
        private readonly SysAnalyze analysis = new SysAnalyze();

        /// <summary>
        /// With the trace made, the verdict is dirty while any option it follows is the only one
        /// on, and clean while any other is the only one on.
        /// </summary>
        private static void FollowsOptions(Func<bool> isClean, IBrowserOptions options, Action make, Action undo, params string[] governing)
        {
            // Every flag starts on, the default OptionsTests checks, so a trace governed by any
            // option must already make the verdict false.
            make();
            Assert.False(isClean());
            foreach (string on in Flags)
            {
                // Exactly one flag is on in each round. The flags are set on a separate options
                // instance from the one SysAnalyze reads, so this relies on the settings being
                // stored outside the instance.
                foreach (string flag in Flags)
                    typeof(IBrowserOptions).GetProperty("Clean" + flag).SetValue(options, flag == on);
                // The verdict must be false exactly when the lone flag governs the trace. For the
                // Opera cache file, governed by Cache and History, only those two rounds give
                // false.
                Assert.True(isClean() != governing.Contains(on), on);
            }
            // All flags are switched back on before the trace is removed, so the next call starts
            // from the defaults and the final check sees no trace at all.
            foreach (string flag in Flags)
                typeof(IBrowserOptions).GetProperty("Clean" + flag).SetValue(options, true);
            undo();
            Assert.True(isClean());
        }

        private static void FileFollows(Func<bool> isClean, IBrowserOptions options, string file, params string[] governing)
        {
            // Creating and deleting a single file form the make and undo pair.
            FollowsOptions(isClean, options, () => Touch(file), () => File.Delete(file), governing);
        }

        /// <summary>
        /// A program that is not installed is clean whatever it left.
        /// </summary>
        private static void CleanOnceRemoved(Func<bool> isClean, string program, Action leaveTrace)
        {
            leaveTrace();
            Assert.False(isClean());
            // The trace stays; only the executable goes, so the true result must come from the
            // program no longer being found.
            File.Delete(program);
            Assert.True(isClean());
        }

        [Fact]
        public void OperaFollowsItsHistoryOptionForCookiesAndErrorLogs()
        {
            COperaOptions options = new COperaOptions();
            string program = InstallOpera();
            FileFollows(analysis.OperaIsClean, options, Path.Combine(OperaProfile, "Opera.dir"), "History");
            FileFollows(analysis.OperaIsClean, options, Path.Combine(OperaProfile, "wand.dat"), "AutoFill");
            // The Cache4 file also serves as URL error logs, so History governs it alongside
            // Cache.
            FileFollows(analysis.OperaIsClean, options, Path.Combine(OperaProfile, "Cache4/opr00001.tmp"), "Cache", "History");
            FileFollows(analysis.OperaIsClean, options, Path.Combine(OperaProfile, "download.dat"), "History");
            FileFollows(analysis.OperaIsClean, options, Path.Combine(OperaProfile, "opera6.adr"), "Favorites");
            FileFollows(analysis.OperaIsClean, options, Path.Combine(OperaProfile, "global.dat"), "History");
            // Here cookies follow History, not the Cookies flag.
            FileFollows(analysis.OperaIsClean, options, Path.Combine(OperaProfile, "cookies4.dat"), "History");
            CleanOnceRemoved(analysis.OperaIsClean, program, () => Touch(Path.Combine(OperaProfile, "cookies4.dat")));
        }

        [Fact]
        public void ExplorerFollowsItsOptions()
        {
            CExplorerOptions options = new CExplorerOptions();
            string program = InstallExplorer();
            // Anonymous pairs link each Internet Explorer key to the one option that governs it:
            // typed addresses to History, form storage to AutoFill.
            foreach (var trace in new[] { new { key = "TypedURLs", option = "History" }, new { key = "IntelliForms\\Storage2", option = "AutoFill" } })
            {
                string key = "Software\\Microsoft\\Internet Explorer\\" + trace.key;
                FollowsOptions(analysis.ExplorerIsClean, options, () => SetValue(Registry.CurrentUser, key, "url1", "http://example.org/"),
                    () => Registry.CurrentUser.DeleteSubKeyTree(key), trace.option);
            }
            CleanOnceRemoved(analysis.ExplorerIsClean, program,
                () => SetValue(Registry.CurrentUser, "Software\\Microsoft\\Internet Explorer\\TypedURLs", "url1", "http://example.org/"));
        }

        [Theory]
        [InlineData("MozillaIsClean", typeof(CFirefoxOptions), "Mozilla/Firefox", "firefox.exe")]
        [InlineData("NetscapeIsClean", typeof(CNavigatorOptions), "Netscape/Navigator", "navigator.exe")]
        public void MozillaFamilyFollowsItsOptions(string verdict, Type optionsType, string home, string exe)
        {
            // The verdict is found by name through reflection. Invoke with null arguments returns
            // the boxed bool, which is unboxed here.
            Func<bool> isClean = () => (bool)typeof(SysAnalyze).GetMethod(verdict).Invoke(analysis, null);
            IBrowserOptions options = (IBrowserOptions)Activator.CreateInstance(optionsType);
            string program = InstallMozilla(home, exe);
            string profile = MozillaProfile(home);
            FileFollows(isClean, options, Path.Combine(profile, "formhistory.dat"), "AutoFill");
            FileFollows(isClean, options, Path.Combine(MozillaCache(home), "_CACHE_001_"), "Cache");
            FileFollows(isClean, options, Path.Combine(profile, "bookmarks.html"), "Favorites");
            FileFollows(isClean, options, Path.Combine(profile, "history.dat"), "History");
            // Unlike Opera, cookies here follow the Cookies flag, while downloads follow History.
            FileFollows(isClean, options, Path.Combine(profile, "cookies.txt"), "Cookies");
            FileFollows(isClean, options, Path.Combine(profile, "downloads.rdf"), "History");
            CleanOnceRemoved(isClean, program, () => Touch(Path.Combine(profile, "cookies.txt")));
        }

        [Fact]
        public void SafariFollowsItsOptions()
        {
            CSafariOptions options = new CSafariOptions();
            string program = InstallSafari();
            FileFollows(analysis.SafariIsClean, options, Path.Combine(SafariRoaming, "Form Values.plist"), "AutoFill");
            FileFollows(analysis.SafariIsClean, options, Path.Combine(SafariLocal, "History/page.cache"), "Cache");
            FileFollows(analysis.SafariIsClean, options, Path.Combine(SafariRoaming, "Bookmarks.plist"), "Favorites");
            FileFollows(analysis.SafariIsClean, options, Path.Combine(SafariRoaming, "History.plist"), "History");
            FileFollows(analysis.SafariIsClean, options, Path.Combine(SafariRoaming, "Cookies/Cookies.plist"), "Cookies");
            FileFollows(analysis.SafariIsClean, options, Path.Combine(SafariRoaming, "Downloads.plist"), "History");
            // cache.db counts as history, not cache.
            FileFollows(analysis.SafariIsClean, options, Path.Combine(SafariLocal, "cache.db"), "History");
            CleanOnceRemoved(analysis.SafariIsClean, program, () => Touch(Path.Combine(SafariRoaming, "History.plist")));
        }

        [Fact]
        public void MessengersAndPlayersAreDirtyOnAnyTraceWhateverTheOptions()
        {
            // Every flag of every browser option set is turned off first. The verdicts below must
            // still report their traces, which shows that they ignore these options.
            foreach (IBrowserOptions options in new IBrowserOptions[] { new CExplorerOptions(), new CFirefoxOptions(), new CNavigatorOptions(), new COperaOptions(), new CSafariOptions() })
                foreach (PropertyInfo flag in typeof(IBrowserOptions).GetProperties())
                    flag.SetValue(options, false);

            string yahoo = InstallYahoo();
            Registry.CurrentUser.CreateSubKey("SOFTWARE\\Yahoo\\pager\\profiles\\me").Close();
            Assert.False(analysis.YIMIsClean());
            // Removing the profile key must restore true before the file-trace part runs.
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\Yahoo\\pager\\profiles\\me");
            Assert.True(analysis.YIMIsClean());
            CleanOnceRemoved(analysis.YIMIsClean, yahoo, () => Touch(Path.Combine(Path.GetDirectoryName(yahoo), "logs/chat.txt")));

            CleanOnceRemoved(analysis.MIMIsClean, InstallMsn(), () => Touch(Path.Combine(LocalAppData, "Microsoft/Messenger/me/contacts.dat")));
            CleanOnceRemoved(analysis.WinampIsClean, InstallWinamp(), () => Touch(Path.Combine(AppData, "Winamp/winamp.m3u")));

            string player = InstallWmp();
            Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\MediaPlayer").Close();
            Assert.False(analysis.WMPIsClean());
            Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\MediaPlayer");
            Assert.True(analysis.WMPIsClean());
            CleanOnceRemoved(analysis.WMPIsClean, player, () => Touch(Path.Combine(LocalAppData, "Microsoft/Media Player/CurrentDatabase_372.wmdb")));
        }

        [Fact]
        public void GroupVerdictsTurnDirtyWithAnyMember()
        {
            // This array is kept parallel to groups below: trace i must turn groups[i] false. The
            // order is four browsers, then Winamp and Media Player, then the two messengers, then
            // the recycle bin.
            string[] traces =
            {
                Path.Combine(OperaProfile, "global.dat"), Path.Combine(MozillaProfile("Mozilla/Firefox"), "history.dat"),
                Path.Combine(MozillaProfile("Netscape/Navigator"), "history.dat"), Path.Combine(SafariRoaming, "History.plist"),
                Path.Combine(AppData, "Winamp/winamp.m3u"), Path.Combine(LocalAppData, "Microsoft/Media Player/x.wmdb"),
                Path.Combine(LocalAppData, "Microsoft/Messenger/me/contacts.dat"), Path.Combine(Root, "Yahoo/Messenger/logs/chat.txt"),
                Path.Combine(LocalAppData, "Trash/files/old.txt")
            };
            // Every program is installed so that each trace counts; an uninstalled program would
            // report true despite it.
            InstallOpera(); InstallMozilla("Mozilla/Firefox", "firefox.exe"); InstallMozilla("Netscape/Navigator", "navigator.exe");
            InstallSafari(); InstallExplorer(); InstallWinamp(); InstallWmp(); InstallMsn(); InstallYahoo();
            // An empty clipboard keeps WindowsIsClean true before any trace is made.
            HoldEmptyClipboard();
            Func<bool>[] groups = { analysis.BrowsersAreClean, analysis.BrowsersAreClean, analysis.BrowsersAreClean, analysis.BrowsersAreClean,
                analysis.OtherAreClean, analysis.OtherAreClean, analysis.IMAreClean, analysis.IMAreClean, analysis.WindowsIsClean };
            Assert.True(analysis.BrowsersAreClean() && analysis.IMAreClean() && analysis.OtherAreClean() && analysis.WindowsIsClean());
            Assert.True(analysis.SystemIsClean());
            // Only one trace exists at a time, since each is deleted before the next, so each
            // group verdict and the system verdict must recover on their own.
            for (int i = 0; i < traces.Length; i++)
            {
                Touch(traces[i]);
                Assert.False(groups[i](), traces[i]);
                Assert.False(analysis.SystemIsClean(), traces[i]);
                File.Delete(traces[i]);
                Assert.True(groups[i](), traces[i]);
                Assert.True(analysis.SystemIsClean(), traces[i]);
            }
            // Registry traces feed the group verdicts too: run history feeds Windows, and typed
            // addresses feed browsers.
            SetValue(Registry.CurrentUser, ExplorerKey + "\\RunMRU", "a", "notepad\\1");
            Assert.False(analysis.WindowsIsClean());
            Assert.False(analysis.SystemIsClean());
            Registry.CurrentUser.DeleteSubKeyTree(ExplorerKey + "\\RunMRU");
            Assert.True(analysis.WindowsIsClean());
            Assert.True(analysis.SystemIsClean());
            // Explorer was installed above, so a typed address is enough to turn both the browser
            // group and the system false.
            SetValue(Registry.CurrentUser, "Software\\Microsoft\\Internet Explorer\\TypedURLs", "url1", "http://example.org/");
            Assert.False(analysis.BrowsersAreClean());
            Assert.False(analysis.SystemIsClean());
        }
    }
}
