/*
 * Checks each browser analyzer against traces the tests create. Every emptiness property must
 * start true and turn false for each file or registry value that belongs to it, and the monitored
 * folders must come back in a fixed order. Detection is tested last: a program is not found before
 * its Install helper runs, is found with version 7.8.9 afterwards, and is lost again once its
 * executable is deleted. The Mozilla-family theory runs the same steps for Firefox and Navigator,
 * which differ only in home folder and executable name.
 */
using System;
using System.IO;
using Microsoft.Win32;
using SoftwareAnalyzer;
using Xunit;

namespace Tests
{
    public class BrowserAnalyzerTests : TraceTest
    {
        /// <summary>
        /// The analyzer finds the program and its three version parts, and loses both once the
        /// program file is gone.
        /// </summary>
        private static void FindsUntilRemoved(IBrowserAnalyzer analyzer, string program)
        {
            // Only the executable is removed in between, so the second half shows that Exists and
            // all three version parts fall back to false and 0 once that file is gone.
            Assert.True(analyzer.Exists);
            Assert.Equal(new[] { 7, 8, 9 }, new[] { analyzer.VersionMajor, analyzer.VersionMinor, analyzer.VersionBuild });
            File.Delete(program);
            Assert.False(analyzer.Exists);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { analyzer.VersionMajor, analyzer.VersionMinor, analyzer.VersionBuild });
        }

        private static string[] Slashed(string[] paths)
        {
            // Backslashes become forward slashes, so expected paths built with '/' match whichever
            // separator the analyzer appended. For example, a\b\ turns into a/b/.
            return Array.ConvertAll(paths, p => p.Replace('\\', '/'));
        }

        private static void EachValueTurns(Func<bool> empty, params string[] keys)
        {
            // Keys are tried one at a time, each deleted before the next, so a property that
            // looked only at the first key would fail on the second. The key name serves as the
            // assertion message.
            foreach (string key in keys)
            {
                Assert.True(empty(), key);
                SetValue(Registry.CurrentUser, key, "url1", "http://example.org/");
                Assert.False(empty(), key);
                // Deleting the whole subtree, not just url1, leaves nothing behind to trip the
                // next key's first assertion.
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
            // After the loop every key is gone again, so the property must read true once more.
            Assert.True(empty());
        }

        [Fact]
        public void ExplorerIsFoundAndReadsItsRegistryTraces()
        {
            CExplorerAnalyzer explorer = new CExplorerAnalyzer();
            EachValueTurns(() => explorer.AddressBarEmpty, "Software\\Microsoft\\Internet Explorer\\TypedURLs");
            EachValueTurns(() => explorer.AutoCompleteEmpty, "Software\\Microsoft\\Internet Explorer\\IntelliForms\\Storage2",
                "Software\\Microsoft\\Internet Explorer\\IntelliForms\\Storage1");
            // The cache, history, favorites and cookie folders are empty strings under Mono.
            Assert.True(explorer.CacheEmpty && explorer.HistoryEmpty && explorer.FavoritesListEmpty && explorer.CookiesEmpty);
            // The method group keeps the expected list short. The asserted order is cache, local
            // application data, favorites, history, cookies.
            Func<Environment.SpecialFolder, string> folder = Environment.GetFolderPath;
            Assert.Equal(new[] { folder(Environment.SpecialFolder.InternetCache), LocalAppData, folder(Environment.SpecialFolder.Favorites),
                folder(Environment.SpecialFolder.History), folder(Environment.SpecialFolder.Cookies) }, explorer.MonitoringPathList);

            Assert.False(explorer.Exists);
            FindsUntilRemoved(explorer, InstallExplorer());
        }

        [Theory]
        [InlineData(typeof(CMozillaAnalyzer), "Mozilla/Firefox", "firefox.exe")]
        [InlineData(typeof(CNavigatorAnalyzer), "Netscape/Navigator", "navigator.exe")]
        public void MozillaFamilyFindsItsProfileThroughProfilesIni(Type type, string home, string exe)
        {
            // Activator builds the analyzer from the theory's type, so both classes need a public
            // parameterless constructor.
            IBrowserAnalyzer browser = (IBrowserAnalyzer)Activator.CreateInstance(type);
            Assert.False(browser.Exists);
            string program = InstallMozilla(home, exe);
            string profile = MozillaProfile(home);

            // Each property is paired with every file that must make it false. For example,
            // AutoCompleteEmpty is paired with both formhistory.dat and signons2.txt.
            EachFileTurns(() => browser.AutoCompleteEmpty, Path.Combine(profile, "formhistory.dat"), Path.Combine(profile, "signons2.txt"));
            EachFileTurns(() => browser.CacheEmpty, Path.Combine(MozillaCache(home), "_CACHE_001_"));
            EachFileTurns(() => browser.FavoritesListEmpty, Path.Combine(profile, "bookmarks.html"), Path.Combine(profile, "bookmarks.bak"));
            // The session files count as history, alongside history.dat.
            EachFileTurns(() => browser.HistoryEmpty, Path.Combine(profile, "history.dat"), Path.Combine(profile, "sessionstore.js"), Path.Combine(profile, "sessionstore.bak"));
            EachFileTurns(() => browser.CookiesEmpty, Path.Combine(profile, "cookies.txt"));
            EachFileTurns(() => browser.DownloadedFilesEmpty, Path.Combine(profile, "downloads.rdf"));
            // The cache folder comes first and carries a trailing separator; the profile folder
            // has none.
            Assert.Equal(new[] { MozillaCache(home) + "/", profile }, Slashed(browser.MonitoringPathList));

            // Before the first run there is no profiles.ini: every check reads empty.
            File.Delete(Path.Combine(AppData, home, "profiles.ini"));
            Assert.True(browser.AutoCompleteEmpty && browser.CacheEmpty && browser.FavoritesListEmpty && browser.HistoryEmpty
                && browser.CookiesEmpty && browser.DownloadedFilesEmpty);

            FindsUntilRemoved(browser, program);
        }

        [Fact]
        public void OperaIsFoundThroughItsLastCommandLine()
        {
            COperaAnalyzer opera = new COperaAnalyzer();
            EachFileTurns(() => opera.AddressBarEmpty, Path.Combine(OperaProfile, "Opera.dir"));
            EachFileTurns(() => opera.AutoCompleteEmpty, Path.Combine(OperaProfile, "wand.dat"));
            // The two properties are joined, so the single cache file only has to be seen by one
            // of them for the false assertion to pass, while both must read true without it.
            EachFileTurns(() => opera.CacheEmpty && opera.UrlErrorLogsEmpty, Path.Combine(OperaProfile, "Cache4/opr00001.tmp"));
            EachFileTurns(() => opera.DownloadedFilesEmpty, Path.Combine(OperaProfile, "download.dat"));
            EachFileTurns(() => opera.FavoritesListEmpty, Path.Combine(OperaProfile, "opera6.adr"));
            EachFileTurns(() => opera.HistoryEmpty, Path.Combine(OperaProfile, "global.dat"));
            EachFileTurns(() => opera.CookiesEmpty, Path.Combine(OperaProfile, "cookies4.dat"));
            // Opera watches only its profile folder.
            Assert.Equal(new[] { OperaProfile }, Slashed(opera.MonitoringPathList));

            Assert.False(opera.Exists);
            FindsUntilRemoved(opera, InstallOpera());
        }

        [Fact]
        public void SafariIsFoundThroughItsQuotedOpenCommand()
        {
            CSafariAnalyzer safari = new CSafariAnalyzer();
            // cache.db sits in the local folder yet drives the address bar check, not the cache
            // check.
            EachFileTurns(() => safari.AddressBarEmpty, Path.Combine(SafariLocal, "cache.db"));
            EachFileTurns(() => safari.AutoCompleteEmpty, Path.Combine(SafariRoaming, "Form Values.plist"));
            EachFileTurns(() => safari.CacheEmpty, Path.Combine(SafariLocal, "History/page.cache"));
            EachFileTurns(() => safari.DownloadedFilesEmpty, Path.Combine(SafariRoaming, "Downloads.plist"));
            EachFileTurns(() => safari.FavoritesListEmpty, Path.Combine(SafariRoaming, "Bookmarks.plist"));
            EachFileTurns(() => safari.HistoryEmpty, Path.Combine(SafariRoaming, "History.plist"), Path.Combine(SafariRoaming, "LastSession.plist"));
            EachFileTurns(() => safari.CookiesEmpty, Path.Combine(SafariRoaming, "Cookies/Cookies.plist"));
            // The local History subfolder comes first, with a trailing separator, followed by the
            // roaming folder.
            Assert.Equal(new[] { SafariLocal + "/History/", SafariRoaming }, Slashed(safari.MonitoringPathList));

            Assert.False(safari.Exists);
            FindsUntilRemoved(safari, InstallSafari());
        }
    }
}
