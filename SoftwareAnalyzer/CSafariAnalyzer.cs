/*
 * Describes where Safari keeps its traces on Windows and checks whether Safari is installed, what
 * its file version is, and whether each kind of trace exists. Each path property returns a newly
 * built array, so a caller can keep or alter the result without affecting later calls. History,
 * form values, cookies, bookmarks and downloads sit under the roaming application data folder,
 * while the cache folder and cache.db sit under local application data. The emptiness checks walk
 * those arrays and report a trace as soon as one entry exists. The install and version checks each
 * reread the default value of the same HKLM command key.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using AdFileOps;

namespace SoftwareAnalyzer
{
	/// <summary>
	/// Summary description for CSafariAnalyzer.
	/// </summary>
	public class CSafariAnalyzer: IBrowserAnalyzer
	{
		#region IBrowserAnalyzer Members

		#region IPathToTracks Members

		/// <summary>
		/// History is made up of two files, so HistoryEmpty is false when either History.plist or
		/// LastSession.plist exists.
		/// </summary>
		public string[] PathToHistory
		{
			get
			{
				string[] strPathToHistory = new string[2];				
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));							
				string strFullNameOfAppDataDirectory = dirAppDataFolder.FullName;				
				strPathToHistory[0] = strFullNameOfAppDataDirectory + "\\Apple Computer\\Safari\\History.plist";
				strPathToHistory[1] = strFullNameOfAppDataDirectory + "\\Apple Computer\\Safari\\LastSession.plist";				
				return strPathToHistory;
			}
		}

		public string[] PathToAutoComplete
		{
			get
			{
				string[] strPathToAutoComplete = new string[1];				
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));							
				string strFullNameOfAppDataDirectory = dirAppDataFolder.FullName;								
				strPathToAutoComplete[0] = strFullNameOfAppDataDirectory + "\\Apple Computer\\Safari\\Form Values.plist";				
				return strPathToAutoComplete;
			}
		}

		public string[] PathToCookies
		{
			get
			{
				string[] strPathToCookies = new string[1];				
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));							
				string strFullNameOfAppDataDirectory = dirAppDataFolder.FullName;								
				strPathToCookies[0] = strFullNameOfAppDataDirectory + "\\Apple Computer\\Safari\\Cookies\\Cookies.plist";
				return strPathToCookies;
			}
		}

		public string[] PathToFavorites
		{
			get
			{
				string[] strPathToFavorites = new string[1];
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));				
				string strFullNameOfAppDataDirectory = dirAppDataFolder.FullName;				
				strPathToFavorites[0] = strFullNameOfAppDataDirectory + "\\Apple Computer\\Safari\\Bookmarks.plist";
				return strPathToFavorites;
			}
		}

		public string[] PathToDownloads
		{
			get
			{
				string[] strPathToDownloads = new string[1];				
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));				
				string strFullNameOfAppDataDirectory = dirAppDataFolder.FullName;				
				strPathToDownloads[0] = strFullNameOfAppDataDirectory + "\\Apple Computer\\Safari\\Downloads.plist";
				return strPathToDownloads;
			}
		}

		/// <summary>
		/// Uses LocalApplicationData, unlike the roaming paths above. The path ends in a backslash
		/// because it names a folder, which CacheEmpty tests with DirectoryHasFiles rather than
		/// File.Exists.
		/// </summary>
		public string[] PathToCache
		{
			get
			{			
				string[] strPathToCache = new string[1];				
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));							
				string strFullNameOfAppDataDirectory = dirAppDataFolder.FullName;								
				strPathToCache[0] = strFullNameOfAppDataDirectory + "\\Apple Computer\\Safari\\History\\";								
				return strPathToCache;
			}
		}

		/// <summary>
		/// This points at cache.db in the local folder, and AddressBarEmpty tests only whether that
		/// one file exists.
		/// </summary>
		public string[] PathToAddressBar
		{
			get
			{
				string[] strPathToAddressBar = new string[1];				
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));											
				string strFullNameOfAppDataDirectory = dirAppDataFolder.FullName;								
				strPathToAddressBar[0] = strFullNameOfAppDataDirectory + "\\Apple Computer\\Safari\\cache.db";								
				return strPathToAddressBar;								
			}
		}

		#endregion

		#region IBrowserAnalyzer Members

		public bool Exists
		{
			get
			{				
				// The default value of the StartMenuInternet command key is taken as Safari's
				// executable path. Trim strips double quotes only from the two ends, so the check
				// passes only when the value is a bare or quoted path with no arguments after it.
				RegistryKey regInstallPath = Registry.LocalMachine.OpenSubKey("Software\\Clients\\StartMenuInternet\\Safari.exe\\Shell\\open\\command");
				if (regInstallPath != null)				
				{
					string strSafariCommandPath = regInstallPath.GetValue(null).ToString();					
					// The key is closed as soon as its value is read, before any file check, so
					// neither return below needs to clean up.
					regInstallPath.Close();
					strSafariCommandPath = strSafariCommandPath.Trim(new char[]{'"'});
					if (File.Exists(strSafariCommandPath))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Same lookup as Exists, returning FileMajorPart of the executable; a missing key or a
		/// missing file gives 0.
		/// </summary>
		public int VersionMajor
		{
			get
			{
				RegistryKey regInstallPath = Registry.LocalMachine.OpenSubKey("Software\\Clients\\StartMenuInternet\\Safari.exe\\Shell\\open\\command");
				if (regInstallPath != null)
				{
					string strSafariCommandPath = regInstallPath.GetValue(null).ToString().Trim(new char[]{'"'});
					regInstallPath.Close();
					if (File.Exists(strSafariCommandPath))
					{
						FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strSafariCommandPath);
						return fileVersionInfo.FileMajorPart;
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// Same lookup as VersionMajor, returning FileMinorPart, or 0 when the key or file is
		/// missing.
		/// </summary>
		public int VersionMinor
		{
			get			
			{
				RegistryKey regInstallPath = Registry.LocalMachine.OpenSubKey("Software\\Clients\\StartMenuInternet\\Safari.exe\\Shell\\open\\command");
				if (regInstallPath != null)
				{
					string strSafariCommandPath = regInstallPath.GetValue(null).ToString().Trim(new char[]{'"'});
					regInstallPath.Close();
					if (File.Exists(strSafariCommandPath))
					{
						FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strSafariCommandPath);
						return fileVersionInfo.FileMinorPart;
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// Same lookup as VersionMajor, returning FileBuildPart, or 0 when the key or file is
		/// missing.
		/// </summary>
		public int VersionBuild
		{
			get
			{
				RegistryKey regInstallPath = Registry.LocalMachine.OpenSubKey("Software\\Clients\\StartMenuInternet\\Safari.exe\\Shell\\open\\command");
				if (regInstallPath != null)
				{
					string strSafariCommandPath = regInstallPath.GetValue(null).ToString().Trim(new char[]{'"'});
					regInstallPath.Close();
					if (File.Exists(strSafariCommandPath))
					{
						FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strSafariCommandPath);
						return fileVersionInfo.FileBuildPart;
					}
				}
				return 0;
			}
		}

		public bool AddressBarEmpty
		{
			get
			{								
				// Returns false at the first path that exists and true when none do, which
				// includes an empty array. The other file-based checks below follow the same rule.
				foreach (string file in PathToAddressBar)
				{
					if (File.Exists(file))
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool AutoCompleteEmpty
		{
			get
			{				
				foreach (string file in PathToAutoComplete)
				{
					if (File.Exists(file))
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool CacheEmpty
		{
			get
			{										
				// Cache paths are folders, so presence is judged with DirectoryHasFiles instead of
				// File.Exists; one folder with files is enough to return false.
				foreach (string cacheDirectory in PathToCache)
				{
					if (CAdvancedDirectoryOperations.DirectoryHasFiles(cacheDirectory,false,false))
					{
						return false;
					}
				}
				return true;					
			}
		}

		public bool DownloadedFilesEmpty
		{
			get
			{				
				foreach (string file in PathToDownloads)
				{
					if (File.Exists(file))
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool FavoritesListEmpty
		{
			get
			{				
				foreach (string file in PathToFavorites)
				{
					if (File.Exists(file))
					{
						return false;					
					}
				}
				return true;
			}			
		}

		public bool HistoryEmpty
		{
			get
			{				
				foreach (string file in PathToHistory)
				{
					if (File.Exists(file))
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool PluginsEmpty
		{
			get
			{				
				throw new NotImplementedException();				
			}
		}

		public bool UrlErrorLogsEmpty
		{
			get
			{				
				throw new NotImplementedException();			
			}
		}

		public bool CookiesEmpty
		{
			get
			{				
				foreach (string file in PathToCookies)
				{
					if (File.Exists(file))
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Builds an array one longer than PathToCache, with the cache folders first and then the
		/// roaming Safari folder that holds every other trace. With the single cache path this
		/// gives two entries: [0] is the local History\ folder and [1] is &lt;AppData&gt;\Apple
		/// Computer\Safari.
		/// </summary>
		public string[] MonitoringPathList
		{
			get
			{
				// PathToCache is evaluated twice, here and in the loop below. Both calls build the
				// same fixed-length array, so the sizes match.
				int Size = PathToCache.Length + 1;
				int i = 0;
				string[] monitorPath = new string[Size];
				foreach(string cachePath in PathToCache)
				{
					monitorPath[i] = cachePath;
					i++;
				}
	
				string strPrefFolder;
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));				
				strPrefFolder = dirAppDataFolder.FullName;
				strPrefFolder += "\\Apple Computer\\Safari";				
				// After the loop, i equals PathToCache.Length, which is the extra slot reserved by
				// the +1.
				monitorPath[i] = strPrefFolder;												
				return monitorPath;
			}
		}

		#endregion

		#endregion
	}
}
