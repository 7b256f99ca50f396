/*
 * Reports whether the executable registered under the IEXPLORE.EXE App Paths entry is installed
 * and what file version it carries. It also reports whether the current user's typed-URL list,
 * form autocomplete storage, cache, favorites, history and cookie folders hold anything. Each
 * property does its own registry or folder lookup on every read, so there is no shared state and
 * no required call order. Registry checks count value names and treat a missing key as empty, and
 * folder checks go through CAdvancedDirectoryOperations.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using AdFileOps;

namespace SoftwareAnalyzer
{
    public class CExplorerAnalyzer : IBrowserAnalyzer
    {
        public bool Exists
        {
            get
            {
                // The key's default value (null name) holds the executable path, and the key is
                // opened read-only. The result is true only when that value names a file that
                // exists now, so a registration whose file is gone reads as false.
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\IEXPLORE.EXE", false);
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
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
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\IEXPLORE.EXE");
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                    {
                        // The version comes from the executable's version resource, not from the
                        // registry. A missing key or file yields 0, so 0 also means not installed.
                        // For a file version of 8.0.6001.18702 this returns 8, and VersionMinor
                        // and VersionBuild return 0 and 6001.
                        FileVersionInfo iver = FileVersionInfo.GetVersionInfo(path);
                        return iver.FileMajorPart;
                    }
        
                }
                return 0;
            }
        }

        public int VersionMinor
        {
            get
            {
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\IEXPLORE.EXE");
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
                RegistryKey regK = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\IEXPLORE.EXE");
                if (regK != null)
                {
                    string path = (string)regK.GetValue(null);
                    regK.Close();
                    if (System.IO.File.Exists(path))
                    {
                        // This repeats the VersionMajor lookup, so each of the three parts is read
                        // separately from the file.
                        FileVersionInfo iver = FileVersionInfo.GetVersionInfo(path);
                        return iver.FileBuildPart;
                    }
                }
                return 0;
            }
        }

        public bool AddressBarEmpty
        {
            get
            {
                // Any value name under TypedURLs counts as a stored address, whatever its data,
                // and a missing key is treated the same as an empty one. The key is closed on both
                // paths before returning.
                RegistryKey regK = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\TypedURLs");
                if (regK != null)
                {
                    if (regK.GetValueNames().Length > 0)
                    {
                        regK.Close();
                        return false;
                    }
                    regK.Close();
                }
                return true;
            }
        }

        public bool AutoCompleteEmpty
        {
            get
            {
                RegistryKey regK = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\IntelliForms\\Storage2");
                if (regK != null)
                {
                    if (regK.GetValueNames().Length > 0)
                    {
                        regK.Close();
                        return false;
                    }
                    regK.Close();
                }
                // At this point Storage2 is absent or empty. regK is reused for Storage1, and true
                // is returned only when neither key has any value names.
                regK = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\IntelliForms\\Storage1");
                if (regK != null)
                {
                    if (regK.GetValueNames().Length > 0)
                    {
                        regK.Close();
                        return false;
                    }
                    regK.Close();
                }
                return true;
            }
        }

        public bool CacheEmpty
        {
            get
            {
                string path_to_cache = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
                // The folder counts as non-empty as soon as the helper reports files in it. The
                // meaning of its two flags is defined by CAdvancedDirectoryOperations.
                if (CAdvancedDirectoryOperations.DirectoryHasFiles(path_to_cache, true, false))
                {
                    return false;
                }
                return true;
            }
        }

        public bool DownloadedFilesEmpty
        {
            get
            {
                // This reads the same InternetCache folder with the same helper call as
                // CacheEmpty, so the two properties always give the same answer.
                string path_to_cache = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
                if (CAdvancedDirectoryOperations.DirectoryHasFiles(path_to_cache, true, false))
                {
                    return false;
                }
                return true;
            }
        }

        public bool FavoritesListEmpty
        {
            get
            {
                string path_to_favorites = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
                if (CAdvancedDirectoryOperations.DirectoryHasFiles(path_to_favorites, true, false))
                {
                    return false;
                }
                return true;
            }
        }

        public bool HistoryEmpty
        {
            get
            {
                string path_to_history = Environment.GetFolderPath(Environment.SpecialFolder.History);
                // If GetFolderPath finds no such folder, it returns an empty string, and the
                // result then depends on how the helper treats that path.
                if (CAdvancedDirectoryOperations.DirectoryHasFiles(path_to_history, true, false))
                {
                    return false;
                }
                return true;
            }
        }

        public bool CookiesEmpty
        {
            get 
            {
                string path_to_cookies = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
                if (CAdvancedDirectoryOperations.DirectoryHasFiles(path_to_cookies, true, false))
                {
                    return false;
                }
                return true;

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

        public string[] MonitoringPathList
        {
            get 
            {
                // A new array is built on every read, so callers may change it freely. The order
                // is cache, local application data, favorites, history, cookies. Local application
                // data is broader than any folder the checks above look at.
                string[] strs = new string[5];
                strs[0] = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
                strs[1] = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                strs[2] = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
                strs[3] = Environment.GetFolderPath(Environment.SpecialFolder.History);
                strs[4] = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
                return strs;
            }
        }

    }
}
