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
				bool yes = false;
                RegistryKey wPwd = Registry.CurrentUser.OpenSubKey("Software\\Winamp");
                if (wPwd != null)
                {
					try
					{
						string wPath = (string)wPwd.GetValue(null);
						// The executable name is appended to the stored folder, so the value must
						// hold a folder path without a trailing separator.
						if (File.Exists(wPath + "\\Winamp.exe"))
						{
							yes = true;
						}
					}
					catch
					{
						yes = false;
                    }
                    wPwd.Close();
                }
                return yes;
            }
        }

        public int MajorVersion
        {
            get 
            {
				int output = 0;
                RegistryKey wPwd = Registry.CurrentUser.OpenSubKey("Software\\Winamp");
                if (wPwd != null)
                {
					try
					{
						string wPath = (string)wPwd.GetValue(null);
						if (File.Exists(wPath + "\\Winamp.exe"))
						{
							FileVersionInfo won = FileVersionInfo.GetVersionInfo(wPath + "\\Winamp.exe");
							output = won.FileMajorPart;
						}
					}
					catch
					{
						output = 0;
                    }
                    wPwd.Close();
                }
                return output;
            }
        }

        public int MinorVersion
        {
            get 
            {
                int output = 0;
                RegistryKey wPwd = Registry.CurrentUser.OpenSubKey("Software\\Winamp");
                if (wPwd != null)
                {
					try
					{
						string wPath = (string)wPwd.GetValue(null);
						if (File.Exists(wPath + "\\Winamp.exe"))
						{
							FileVersionInfo won = FileVersionInfo.GetVersionInfo(wPath + "\\Winamp.exe");
							output = won.FileMinorPart;
						}
					}
					catch
					{
						output = 0;
                    }
                    wPwd.Close();
                }
                return output;
            }
        }

        public bool FileTracksEmpty
        {
            get
            {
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
                strs[0] = dir_info.FullName + "\\Winamp\\";
                return strs;
            }
        }
    }
}
