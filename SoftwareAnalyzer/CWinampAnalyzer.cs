/*
 * Detects Winamp for the current user, reads its file version and reports whether its default
 * playlists exist in the roaming application data folder. Exists and the two version properties
 * each open HKCU\Software\Winamp independently and build the executable path from the stored
 * folder, so the trace checks never depend on detection having run. FileTracksEmpty looks at only
 * two playlist files, while MonitorPathList hands out the whole Winamp folder they sit in.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using AdFileOps;

namespace SoftwareAnalyzer
{
    /// <summary>
    /// Winamp analyzer; the install folder comes from the default value of HKCU\Software\Winamp,
    /// not from App Paths.
    /// </summary>
    public class CWinampAnalyzer : IOtherAnalyzer
    {
        public bool Exists
        {
            get 
            {
				bool exists = false;
                // The key is read from the current user's hive, so an install recorded only for
                // another user is not seen.
                RegistryKey regWinamp = Registry.CurrentUser.OpenSubKey("Software\\Winamp");
                if (regWinamp != null)
                {
					try
					{
						string wPath = (string)regWinamp.GetValue(null);
						// The executable name is appended to the stored folder, so the value must
						// hold a folder path without a trailing separator.
						if (File.Exists(wPath + "\\Winamp.exe"))
						{
							exists = true;
						}
					}
					catch
					{
						// A default value that is not a string makes the cast throw, and that case
						// counts as not installed.
						exists = false;
                    }
                    regWinamp.Close();
                }
                return exists;
            }
        }

        public int MajorVersion
        {
            get 
            {
				int output = 0;
                RegistryKey regWinamp = Registry.CurrentUser.OpenSubKey("Software\\Winamp");
                if (regWinamp != null)
                {
					try
					{
						string wPath = (string)regWinamp.GetValue(null);
						if (File.Exists(wPath + "\\Winamp.exe"))
						{
							// The same concatenated path is checked and then read. A stored folder
							// of C:\Apps\Winamp yields C:\Apps\Winamp\Winamp.exe for both.
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(wPath + "\\Winamp.exe");
							output = fileVersionInfo.FileMajorPart;
						}
					}
					catch
					{
						output = 0;
                    }
                    regWinamp.Close();
                }
                return output;
            }
        }

        public int MinorVersion
        {
            get 
            {
                int output = 0;
                RegistryKey regWinamp = Registry.CurrentUser.OpenSubKey("Software\\Winamp");
                if (regWinamp != null)
                {
					try
					{
						string wPath = (string)regWinamp.GetValue(null);
						if (File.Exists(wPath + "\\Winamp.exe"))
						{
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(wPath + "\\Winamp.exe");
							// This is the minor part of the file version, 8 for 7.8.x.y. It stays
							// 0 when the executable is missing.
							output = fileVersionInfo.FileMinorPart;
						}
					}
					catch
					{
						output = 0;
                    }
                    regWinamp.Close();
                }
                return output;
            }
        }

        public bool FileTracksEmpty
        {
            get
            {
                // This uses roaming ApplicationData, unlike the Messenger analyzer, which uses the
                // local folder.
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                // Either the .m3u or the .m3u8 default playlist makes tracks non-empty.
                if (File.Exists(dir_info.FullName + "\\Winamp\\winamp.m3u"))
                {
                    return false;
                }
                if (File.Exists(dir_info.FullName + "\\Winamp\\winamp.m3u8"))
                {
                    return false;
                }
                // Other files in the Winamp folder never make this false; only the two playlists
                // are checked.
                return true;
            }
        }

        public bool RegistryTracksEmpty
        {
            get 
            {
                // Always true; registry traces are never inspected.
                return true;
            }
        }

        public string[] MonitorPathList
        {
            get 
            {
                string[] strs = new string[1];
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                // The trailing separator is kept, so D:\Roaming becomes D:\Roaming\Winamp\ and the
                // entry names the folder rather than a file.
                strs[0] = dir_info.FullName + "\\Winamp\\";
                return strs;
            }
        }
    }
}
