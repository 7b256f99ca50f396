/*
 * Finds the profile data files of Netscape Navigator and Firefox and reports whether each kind of
 * browsing trace is present. Each class builds the path of profiles.ini under roaming application
 * data, asks the Ini helper for the Path value of section Profile0, and joins that profile folder
 * onto fixed file names; only the cache sits under local application data. The *Empty properties
 * then test File.Exists on those paths, or ask CAdvancedDirectoryOperations about the cache
 * folder. Installed state and version come from the App Paths registry entry of the browser
 * executable and the version resource of the file it names. Neither class has fields, so every
 * value is recomputed on each read and the properties can be read in any order.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using AdFileOps;
using AMS.Profile;


namespace SoftwareAnalyzer
{
    /// <summary>
    /// Navigator analyzer; every trace path is built from the first profile listed in profiles.ini
    /// under the roaming application data folder.
    /// </summary>
    public class CNavigatorAnalyzer : IBrowserAnalyzer
    {
        /// <summary>
        /// Builds only the location of profiles.ini; the file is not opened here, since ProfileName
        /// hands this path to the Ini helper.
        /// </summary>
        private string PathToProfile
        {
            get
            {
                string path;
                // GetFolderPath gives the current user's roaming application data folder, and
                // FullName returns it as a full path; if that folder is not defined, the empty
                // string makes the DirectoryInfo constructor throw ArgumentException.
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                path = dir_info.FullName;
                path += "\\Netscape\\Navigator\\profiles.ini";
                return path;
            }
        }

        /// <summary>
        /// Only section "Profile0" is read, so traces in other profiles are never seen; the Path
        /// value is taken as relative to the Navigator folder. A missing profiles.ini or key gives
        /// null, so the paths point into the Navigator folder itself and the checks read empty.
        /// </summary>
        private string ProfileName
        {
            get
            {
                Ini ini = new Ini();
                ini.Name = PathToProfile;
                // GetValue returns an object, so the null-conditional call turns an absent value
                // into null instead of throwing on ToString.
                return ini.GetValue("Profile0", "Path")?.ToString();
            }
        }

        /// <summary>
        /// The cache lives under local, not roaming, application data, unlike the other profile
        /// files.
        /// </summary>
        public string PathToCache
        {
            get
            {
                string path;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                path = dir_info.FullName;
                // A null ProfileName is concatenated as an empty string, so the result then has a
                // doubled separator between Navigator and Cache.
                path = path + "\\Netscape\\Navigator\\" + ProfileName + "\\Cache\\";
                return path;
            }
        }

        /// <summary>
        /// Only this single file decides CookiesEmpty; its contents are never read.
        /// </summary>
        public string PathToCookies
        {
            get
            {
                string path;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                path = dir_info.FullName;
                path = path + "\\Netscape\\Navigator\\" + ProfileName + "\\cookies.txt";
                return path;
            }
        }

        public string[] PathToAutoComplete
        {
            get
            {
                // The array has a fixed size of two, and AutoCompleteEmpty walks it in index
                // order, stopping at the first file that exists.
                string[] paths = new string[2];
                string dir_str;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                dir_str = dir_info.FullName;
                // Form history and saved logins both count as autocomplete data.
                paths[0] = dir_str + "\\Netscape\\Navigator\\" + ProfileName + "\\formhistory.dat";
                paths[1] = dir_str + "\\Netscape\\Navigator\\" + ProfileName + "\\signons2.txt";
                return paths;
            }
        }

        public string[] PathToHistory
        {
            get
            {
                // ProfileName is evaluated once per entry, so building this array runs three
                // separate Ini lookups.
                string[] paths = new string[3];
                string dir_str;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                dir_str = dir_info.FullName;
                // The session store files are included, so a saved session counts as history.
                paths[0] = dir_str + "\\Netscape\\Navigator\\" + ProfileName + "\\history.dat";
                paths[1] = dir_str + "\\Netscape\\Navigator\\" + ProfileName + "\\sessionstore.js";
                paths[2] = dir_str + "\\Netscape\\Navigator\\" + ProfileName + "\\sessionstore.bak";
                return paths;
            }
        }

        /// <summary>
        /// The bookmarks file and its backup; a profile that has only the backup still counts as
        /// having favorites.
        /// </summary>
        public string[] PathToFavorites
        {
            get
            {
                string[] paths = new string[2];
                string dir_str;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                dir_str = dir_info.FullName;
                paths[0] = dir_str + "\\Netscape\\Navigator\\" + ProfileName + "\\bookmarks.html";
                paths[1] = dir_str + "\\Netscape\\Navigator\\" + ProfileName + "\\bookmarks.bak";
                return paths;
            }
        }

        /// <summary>
        /// Points at the download list file; DownloadedFilesEmpty tests only whether this file
        /// exists, not the downloaded files themselves.
        /// </summary>
        public string PathToDownloads
        {
            get
            {
                string path;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                path = dir_info.FullName;
                return path + "\\Netscape\\Navigator\\" + ProfileName + "\\downloads.rdf";
            }
        }

        public bool Exists
        {
            get
            {
                // Same presence rule as Internet Explorer: App Paths entry plus an existing
                // executable.
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\navigator.exe", false);
                // OpenSubKey returns null when the App Paths entry is absent, which falls through
                // to false.
                if (regK != null)
                {
                    // GetValue(null) reads the key's default value, which names the executable; a
                    // key without a default value yields null.
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    // File.Exists returns false for a null or empty path, so a key with no default
                    // value also reads as not installed.
                    if (System.IO.File.Exists(path))
                        return true;
                }

                return false;
            }
        }

        public int VersionMajor
        {
            get
            {
                // OpenSubKey with one argument opens the key read-only, the same as passing false
                // in Exists.
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\navigator.exe");
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                    {
                        FileVersionInfo iver = FileVersionInfo.GetVersionInfo(path);
                        return iver.FileMajorPart;
                    }

                }
                // 0 means not found, whether the key, its default value or the file is missing, so
                // it cannot be told apart from a real major part of 0.
                return 0;
            }
        }

        /// <summary>
        /// Repeats the whole lookup of VersionMajor; each version property opens the registry key
        /// and reads the version resource on its own.
        /// </summary>
        public int VersionMinor
        {
            get
            {
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\navigator.exe");
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                    {
                        FileVersionInfo iver = FileVersionInfo.GetVersionInfo(path);
                        return iver.FileMinorPart;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns the third part of the file version, or 0 under the same conditions as
        /// VersionMajor.
        /// </summary>
        public int VersionBuild
        {
            get
            {
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\navigator.exe");
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                    {
                        FileVersionInfo iver = FileVersionInfo.GetVersionInfo(path);
                        return iver.FileBuildPart;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Non-empty as soon as any listed file exists; file contents are not inspected.
        /// </summary>
        public bool AutoCompleteEmpty
        {
            get 
            {
                // PathToAutoComplete is evaluated once, before the loop starts, so both entries
                // come from the same lookup.
                foreach (string completor in PathToAutoComplete)
                {
                    if (System.IO.File.Exists(completor))
                        return false;
                }
                return true;
            }
        }

        public bool CacheEmpty
        {
            get
            {
                // Unlike the IE checks, the first DirectoryHasFiles flag is false here, so only
                // the cache folder's own rule applies.
                return !(CAdvancedDirectoryOperations.DirectoryHasFiles(PathToCache, false, false));
            }
        }

        /// <summary>
        /// With no profile found, this tests a file named downloads.rdf directly in the Navigator
        /// folder.
        /// </summary>
        public bool DownloadedFilesEmpty
        {
            get
            {
                return !(File.Exists(PathToDownloads));
            }
        }

        /// <summary>
        /// Empty only when bookmarks.html and bookmarks.bak are both absent.
        /// </summary>
        public bool FavoritesListEmpty
        {
            get
            {
                foreach (string favorite in PathToFavorites)
                {
                    if (File.Exists(favorite))
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns false at the first of the three files that exists, so a lone sessionstore.bak is
        /// enough to report history.
        /// </summary>
        public bool HistoryEmpty
        {
            get
            {
                foreach (string history in PathToHistory)
                {
                    if (File.Exists(history))
                        return false;
                }
                return true;
            }
        }

        public bool CookiesEmpty
        {
            get
            {
                // True whenever cookies.txt is missing, even if the profile folder itself does not
                // exist.
                return !(File.Exists(PathToCookies));
            }
        }

        // Typed addresses are kept in the history file, so this reports the history state.
        public bool AddressBarEmpty
        {
            get
            {
                return HistoryEmpty;
            }
        }

        // Not implemented, as in the Opera and Safari analyzers.
        public bool PluginsEmpty
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        // No separate URL error log is checked here, so this reports the cache state, as Opera's does.
        public bool UrlErrorLogsEmpty
        {
            get
            {
                return CacheEmpty;
            }
        }

        /// <summary>
        /// Two entries: the local cache folder and the roaming profile folder; each getter reads
        /// profiles.ini again.
        /// </summary>
        public string[] MonitoringPathList
        {
            get 
            {
                // Index 0 is the cache folder and index 1 the roaming profile folder; a new array
                // is built on every read.
                string[] strs = new string[2];
                strs[0] = PathToCache;
                string path;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                path = dir_info.FullName;
                // With a null ProfileName this entry ends in a backslash and names the Navigator
                // folder itself.
                path = path + "\\Netscape\\Navigator\\" + ProfileName;
                strs[1] = path;
                return strs;
            }
        }
    }




    /// <summary>
    /// Firefox analyzer; identical in structure to the Navigator one, but rooted at
    /// Mozilla\Firefox.
    /// </summary>
    public class CMozillaAnalyzer : IBrowserAnalyzer
    {
        /// <summary>
        /// Same construction as the Navigator version, with Mozilla\Firefox as the folder under
        /// roaming application data.
        /// </summary>
        private string PathToProfile
        {
            get
            {
                 string path;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                path = dir_info.FullName;
                path += "\\Mozilla\\Firefox\\profiles.ini";
                return path;
            }
        }

        /// <summary>
        /// Reads only "Profile0"; gives null the same way as the Navigator version when
        /// profiles.ini or the key is absent.
        /// </summary>
        private string ProfileName
        {
            get
            {
                Ini ini = new Ini();
                ini.Name = PathToProfile;
                // The value is returned as stored, so any forward slashes in it stay and are mixed
                // with the backslashes the path getters add.
                return ini.GetValue("Profile0", "Path")?.ToString();
            }
        }

        /// <summary>
        /// Example: with ProfileName "Profiles\abc.default" this yields
        /// LocalApplicationData\Mozilla\Firefox\Profiles\abc.default\Cache\ with a trailing
        /// separator.
        /// </summary>
        public string PathToCache
        {
            get
            {
                string path;
                // Local rather than roaming application data, as in the Navigator class.
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                path = dir_info.FullName;
                path = path + "\\Mozilla\\Firefox\\" + ProfileName + "\\Cache\\";
                return path;
            }
        }

        /// <summary>
        /// With ProfileName Profiles\abc.default this yields the roaming folder followed by
        /// Mozilla\Firefox\Profiles\abc.default\cookies.txt.
        /// </summary>
        public string PathToCookies
        {
            get
            {
                string path;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                path = dir_info.FullName;
                path = path + "\\Mozilla\\Firefox\\" + ProfileName + "\\cookies.txt";
                return path;
            }
        }

        public string[] PathToAutoComplete
        {
            get 
            {
                // Entries keep the order formhistory.dat, signons2.txt; each entry evaluates
                // ProfileName again.
                string[] paths = new string[2];
                string dir_str;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                dir_str = dir_info.FullName;
                paths[0] = dir_str + "\\Mozilla\\Firefox\\" + ProfileName + "\\formhistory.dat";
                paths[1] = dir_str + "\\Mozilla\\Firefox\\" + ProfileName + "\\signons2.txt";
                return paths;
            }
        }

        public string[] PathToHistory
        {
            get 
            {
                // The size is fixed at three, so adding a file means growing the array and adding
                // an index together.
                string[] paths = new string[3];        
                string dir_str;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                dir_str = dir_info.FullName;
                paths[0] = dir_str + "\\Mozilla\\Firefox\\" + ProfileName + "\\history.dat";
                paths[1] = dir_str + "\\Mozilla\\Firefox\\" + ProfileName + "\\sessionstore.js";
                paths[2] = dir_str + "\\Mozilla\\Firefox\\" + ProfileName + "\\sessionstore.bak";
                return paths;
            }
        }

        public string[] PathToFavorites
        {
            get 
            {
                // Both the HTML bookmarks file and its backup; FavoritesListEmpty is false if
                // either one exists.
                string[] paths = new string[2];
                string dir_str;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                dir_str = dir_info.FullName;
                paths[0] = dir_str + "\\Mozilla\\Firefox\\" + ProfileName + "\\bookmarks.html";
                paths[1] = dir_str + "\\Mozilla\\Firefox\\" + ProfileName + "\\bookmarks.bak";
                return paths;
            }
        }

        /// <summary>
        /// Only the existence of downloads.rdf is used, by DownloadedFilesEmpty.
        /// </summary>
        public string PathToDownloads
        {
            get 
            {
                string path;                
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                path = dir_info.FullName;
                return path + "\\Mozilla\\Firefox\\" + ProfileName + "\\downloads.rdf";
            }
        }
        
        /// <summary>
        /// Presence rule: the firefox.exe App Paths default value must point at an existing file.
        /// </summary>
        public bool Exists
        {
            get
            {
                // The key is opened read-only and closed right after its default value is read,
                // before the file check.
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\firefox.exe", false);
                if (regK != null)
                {
                    // A missing default value gives null here, and File.Exists(null) then returns
                    // false.
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Opens the App Paths key again on each read instead of sharing the lookup with Exists.
        /// </summary>
        public int VersionMajor
        {
            get
            {
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\firefox.exe");
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                    {
                        // GetVersionInfo reads the version resource of the executable;
                        // FileMajorPart is the first of its four parts.
                        FileVersionInfo iver = FileVersionInfo.GetVersionInfo(path);
                        return iver.FileMajorPart;
                    }

                }
                // 0 covers a missing key, a missing default value and a missing file alike.
                return 0;
            }
        }

        public int VersionMinor
        {
            get
            {
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\firefox.exe");
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                    {
                        FileVersionInfo iver = FileVersionInfo.GetVersionInfo(path);
                        return iver.FileMinorPart;
                    }
                }
                return 0;
            }
        }

        public int VersionBuild
        {
            get
            {
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\firefox.exe");
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                    {
                        FileVersionInfo iver = FileVersionInfo.GetVersionInfo(path);
                        return iver.FileBuildPart;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// True only when neither formhistory.dat nor signons2.txt exists in the profile.
        /// </summary>
        public bool AutoCompleteEmpty
        {
            get 
            {
                foreach (string completor in PathToAutoComplete)
                {
                    if (System.IO.File.Exists(completor))
                        return false;
                }
                return true;
            }
        }

        public bool CacheEmpty
        {
            get 
            {                
                // The negation turns the helper's has-files answer into an empty flag; PathToCache
                // is passed with its trailing separator.
                return !(CAdvancedDirectoryOperations.DirectoryHasFiles(PathToCache, false, false));
            }
        }

        public bool DownloadedFilesEmpty
        {
            get 
            {
                // True when downloads.rdf is missing from the profile folder.
                return !(File.Exists(PathToDownloads));
            }
        }

        public bool FavoritesListEmpty
        {
            get 
            {
                // Stops at the first existing bookmarks file; the order of the two entries does
                // not change the result.
                foreach(string favorite in PathToFavorites)
                {
                    if (File.Exists(favorite))
                        return false;
                }
                return true;
            }
        }

        public bool HistoryEmpty
        {
            get 
            {
                // Any one of history.dat, sessionstore.js or sessionstore.bak is enough to return
                // false.
                foreach (string history in PathToHistory)
                {
                    if (File.Exists(history))
                        return false;
                }
                return true;
            }
        }
        
        public bool CookiesEmpty
        {
            get 
            {
                // Decided by cookies.txt alone; an empty file still counts as having cookies.
                return !(File.Exists(PathToCookies));
            }
        }

        // Typed addresses are kept in the history file, so this reports the history state.
        public bool AddressBarEmpty
        {
            get
            {
                return HistoryEmpty;
            }
        }

        // Not implemented, as in the Opera and Safari analyzers.
        public bool PluginsEmpty
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        // No separate URL error log is checked here, so this reports the cache state, as Opera's does.
        public bool UrlErrorLogsEmpty
        {
            get
            {
                return CacheEmpty;
            }
        }

        /// <summary>
        /// The profile folder is returned without a trailing separator, while the cache path has
        /// one.
        /// </summary>
        public string[] MonitoringPathList
        {
            get 
            {
                // The two entries come from separate Ini lookups, one through PathToCache and one
                // for the profile folder below.
                string[] strs = new string[2];
                strs[0] = PathToCache;
                string path;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                path = dir_info.FullName;
                // With a null ProfileName this entry ends in a backslash and names the Firefox
                // folder itself.
                path = path + "\\Mozilla\\Firefox\\" + ProfileName;
                strs[1] = path;
                return  strs;
            }
        }
    }
  
}
