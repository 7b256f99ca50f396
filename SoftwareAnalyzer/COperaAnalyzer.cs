/*
 * Finds the per-user Opera profile under the roaming application data folder and reports whether
 * Opera is installed, what its file version is, and whether each kind of browsing trace is
 * present. Every path property is built on demand from PathToProfile, so changing the profile
 * location moves every trace path with it. The install and version checks each reopen the same
 * registry value on their own. The file-based emptiness checks look only at whether a file exists,
 * never at its size or contents.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using AdFileOps;

namespace SoftwareAnalyzer
{
	/// <summary>
	/// Summary description for COperaAnalyzer.
	/// </summary>
	public class COperaAnalyzer: IBrowserAnalyzer
	{
		#region IBrowserAnalyzer Members

		#region IPathToTracks Members

		/// <summary>
		/// Recomputed on every access from Environment.GetFolderPath; for example, a roaming folder
		/// of &lt;AppData&gt; gives &lt;AppData&gt;\Opera\Opera\Profile. Paths built from it end in
		/// a backslash when they name a folder and without one when they name a file.
		/// </summary>
		public string PathToProfile
		{
			get
			{
				string strPathToProfile;
				DirectoryInfo dirAppDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
				// Gets the application data folder.
				strPathToProfile = dirAppDataFolder.FullName;
				strPathToProfile += "\\Opera\\Opera\\Profile";			
				return strPathToProfile;
			}
		}

		public string PathToAddressBar
		{
			get
			{				
				return PathToProfile + "\\Opera.dir";
			}
		}

		public string PathToCache
		{
			get
			{
				return PathToProfile + "\\Cache4\\";
			}
		}

		public string PathToDownloads
		{
			get
			{				
				return PathToProfile + "\\download.dat";
			}
		}

		public string PathToFavorites
		{
			get
			{								
				return PathToProfile + "\\opera6.adr";								
			}
		}

		public string PathToHistory
		{
			get
			{																
				return PathToProfile + "\\global.dat";								
			}			
		}	
	
		public string PathToAutocomplete
		{
			get
			{
				return PathToProfile + "\\wand.dat";				
			}
		}

		public string PathToCookies
		{
			get
			{
				return PathToProfile + "\\cookies4.dat";
			}
		}

		public string PathToAutosave
		{
			get
			{
				return PathToProfile + "\\sessions\\";
			}
		}

		public string PathToVisited
		{
			get
			{
				return PathToProfile + "\\vlink4.dat";
			}		
		}

		#endregion
		#region IBrowserAnalyzer Members

		/// <summary>
		/// Opera counts as installed only when HKCU\Software\Opera Software exists and its "Last
		/// CommandLine" value names an existing file. A missing value makes ToString throw, and the
		/// catch turns that into false. The key is closed after the try/catch, so it is released on
		/// both outcomes.
		/// </summary>
		public bool Exists
		{
			get
			{
				bool boolExists = false;
				string strPathToOpera;				
				RegistryKey regOpera = Registry.CurrentUser.OpenSubKey("Software\\Opera Software");
				if (regOpera != null)
				{
					try
					{								
						strPathToOpera = regOpera.GetValue("Last CommandLine").ToString();
						if (File.Exists(strPathToOpera))
						{
							boolExists = true;
						}
					}
					catch					
					{
						boolExists = false;						
					}							
					
					regOpera.Close();
				}
				return boolExists;
			}
		}
		
		/// <summary>
		/// Reads the same registry value as Exists and returns the major part of that executable's
		/// file version. A missing key, value or file, or any exception, gives 0, so a result of 0
		/// cannot be told apart from a real major version of 0.
		/// </summary>
		public int VersionMajor
		{
			get
			{
				int VersionNumber = 0;
				string strPathToOpera;
				RegistryKey regOpera = Registry.CurrentUser.OpenSubKey("Software\\Opera Software");
				if (regOpera != null)
				{
					try
					{				
						strPathToOpera = regOpera.GetValue("Last CommandLine").ToString();						
						if (File.Exists(strPathToOpera))
						{							
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strPathToOpera);
							VersionNumber = fileVersionInfo.FileMajorPart;
						}
					}
					catch
					{
						VersionNumber = 0;
					}
					regOpera.Close();
				}
				return VersionNumber;
			}
		}

		/// <summary>
		/// Same lookup as VersionMajor, but returns FileMinorPart, or 0 on any failure.
		/// </summary>
		public int VersionMinor
		{
			get
			{
				int VersionNumber = 0;
				string strPathToOpera;
				RegistryKey regOpera = Registry.CurrentUser.OpenSubKey("Software\\Opera Software");
				if (regOpera != null)
				{
					try
					{				
						strPathToOpera = regOpera.GetValue("Last CommandLine").ToString();						
						if (File.Exists(strPathToOpera))
						{							
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strPathToOpera);
							VersionNumber = fileVersionInfo.FileMinorPart;
						}
					}
					catch
					{
						VersionNumber = 0;
					}
					regOpera.Close();
				}
				return VersionNumber;
			}
		}

		/// <summary>
		/// Same lookup as VersionMajor, but returns FileBuildPart, or 0 on any failure.
		/// </summary>
		public int VersionBuild
		{
			get
			{
				int VersionNumber = 0;
				string strPathToOpera;
				RegistryKey regOpera = Registry.CurrentUser.OpenSubKey("Software\\Opera Software");
				if (regOpera != null)
				{
					try
					{				
						strPathToOpera = regOpera.GetValue("Last CommandLine").ToString();						
						if (File.Exists(strPathToOpera))
						{							
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strPathToOpera);
							VersionNumber = fileVersionInfo.FileBuildPart;
						}
					}
					catch
					{
						VersionNumber = 0;
					}
					regOpera.Close();
				}
				return VersionNumber;
			}
		}

		/// <summary>
		/// Empty here only means that Opera.dir is absent; an existing file with nothing in it
		/// still counts as a trace.
		/// </summary>
		public bool AddressBarEmpty
		{
			get
			{				
				if (File.Exists(this.PathToAddressBar))
					return false;
				else
					return true;						
			}
		}

		public bool AutoCompleteEmpty
		{
			get
			{								
				if (File.Exists(this.PathToAutocomplete))				
					return false;
				else
					return true;								
			}
		}

		public bool CacheEmpty
		{
			get
			{				
				// Negates DirectoryHasFiles, so the cache counts as empty when the helper reports
				// no files under Cache4\.
				return !CAdvancedDirectoryOperations.DirectoryHasFiles(this.PathToCache,false,false);
			}
		}

		public bool DownloadedFilesEmpty
		{
			get
			{								
				if (File.Exists(this.PathToDownloads))
					return false;
				else
					return true;
			}
		}

		public bool FavoritesListEmpty
		{
			get
			{				
				if (File.Exists(this.PathToFavorites))
					return false;
				else
					return true;
			}
		}

		public bool HistoryEmpty
		{
			get
			{				
				if (File.Exists(this.PathToHistory))
					return false;
				else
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
				// Returns the cache result, so any change to how CacheEmpty is computed also
				// changes this answer.
				return this.CacheEmpty;
			}
		}

		public bool CookiesEmpty
		{
			get
			{
				if (File.Exists(this.PathToCookies))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Returns a single entry, the whole profile folder; every trace path above lies inside it.
		/// </summary>
		public string[] MonitoringPathList
		{
			get
			{
				string[] monitorPath = new string[1];			
				monitorPath[0] = this.PathToProfile;
				return monitorPath;
			}
		}

		#endregion

		#endregion
	}
}
