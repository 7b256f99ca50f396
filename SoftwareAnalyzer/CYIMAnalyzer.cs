/*
 * Locates Yahoo! Messenger from the default value of one HKLM DefaultIcon key and checks its
 * install, its file version and its per-user traces. GetPathToYIM derives the install folder from
 * that value, and the three folder paths are appended to it. File traces are judged by those
 * folders, and registry traces by the subkeys under the HKCU profiles key. Exists and the version
 * properties pass the same value whole to File.Exists, so they need it to be a plain file path,
 * while GetPathToYIM cuts a fixed number of characters off its end.
 */
using Microsoft.Win32;
using System.IO;
using AdFileOps;
using System.Diagnostics;
namespace SoftwareAnalyzer
{
	/// <summary>
	/// Summary description for CYIMAnalyzer.
	/// </summary>
	public class CYIMAnalyzer: IIMAnalyzer
	{
		#region Private Method
		/// <summary>
		/// Drops the last 19 characters of the registry value. For example, with a 40-character
		/// value, Remove(40 - 1 - 18) = Remove(21) keeps characters 0 to 20. A missing value, a
		/// non-string value or a value shorter than 19 characters throws inside the try, and the
		/// property returns null.
		/// </summary>
		private string GetPathToYIM
		{
			get
			{
				string strPathToYIM;
				RegistryKey regSoftware = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Internet Call\\Yahoo! Messenger\\Protocols\\callto\\DefaultIcon");
				if (regSoftware != null)
				{
					try
					{
						strPathToYIM = (string)regSoftware.GetValue(null);					
						regSoftware.Close();
						strPathToYIM = strPathToYIM.Remove(strPathToYIM.Length - 1 - 18);						
						return strPathToYIM;									
					}
					catch
					{
						return null;
					}
				}
				else					
					return null;
			}		
		}

		#endregion

		#region IPathToYIMTracks Members

		public string PathToYIMProfiles
		{
			get
			{				
				// If GetPathToYIM returns null, string concatenation treats it as empty and this
				// yields just \Profiles\; the logs and cache paths behave the same way.
				return GetPathToYIM + "\\Profiles\\";
			}
		}		

		public string PathToYIMLogs
		{
			get
			{			
				return GetPathToYIM + "\\logs\\";
			}
		}

		public string PathToYIMCache
		{
			get
			{
				return GetPathToYIM + "\\Cache\\";
			}		
		}

		#endregion
		#region IIMAnalyzer Members

		/// <summary>
		/// Checks profiles, then cache, then logs, and stops at the first folder that
		/// DirectoryHasFiles reports as holding files.
		/// </summary>
		public bool FileTracksEmpty
		{
			get
			{
				if (CAdvancedDirectoryOperations.DirectoryHasFiles(this.PathToYIMProfiles,false,false)) return false;
				if (CAdvancedDirectoryOperations.DirectoryHasFiles(this.PathToYIMCache,false,false)) return false;
				if (CAdvancedDirectoryOperations.DirectoryHasFiles(this.PathToYIMLogs,false,false)) return false;
				return true;
			}

		}

		/// <summary>
		/// A missing profiles key and a key with no subkeys both count as empty; only a key with at
		/// least one subkey makes this false. When the key was opened, it is closed on both paths.
		/// </summary>
		public bool RegistryTracksEmpty
		{
			get
			{				
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Yahoo\\pager\\profiles");
				if (regKey != null)
				{
					if (regKey.GetSubKeyNames().Length != 0)
					{
						regKey.Close();
						return false;
					}
					else
					{
						regKey.Close();
						return true;						
					}
				}
				else
				{
					return true;
				}
			}
		}

		/// <summary>
		/// The key is closed on every branch where it was opened: on success, in the catch, and
		/// after the try when the file is absent.
		/// </summary>
		public bool Exists
		{
			get
			{								
				RegistryKey regSoftware = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Internet Call\\Yahoo! Messenger\\Protocols\\callto\\DefaultIcon");
				if (regSoftware != null)
				{
					try
					{
						string strPathToYIM = (string)regSoftware.GetValue(null);					
						if (File.Exists(strPathToYIM))
						{
							regSoftware.Close();
							return true;
						}
					}

					catch
					{
						regSoftware.Close();
						return false;
					}

					regSoftware.Close();
				}
				return false;
			}
		}

		/// <summary>
		/// The version is read before the key is closed. A missing value reaches File.Exists as
		/// null, which returns false, so the property falls through to 0.
		/// </summary>
		public int MajorVersion
		{
			get
			{								
				RegistryKey regSoftware = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Internet Call\\Yahoo! Messenger\\Protocols\\callto\\DefaultIcon");
				if (regSoftware != null)
				{
					try
					{
						string strPathToYIM = (string)regSoftware.GetValue(null);					
						if (File.Exists(strPathToYIM))
						{							
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strPathToYIM);
							regSoftware.Close();
							return fileVersionInfo.FileMajorPart;
						}					
					}
					catch
					{
						regSoftware.Close();
						return 0;
					}
					regSoftware.Close();
				}
				return 0;
			}
		}

		/// <summary>
		/// Same lookup as MajorVersion, returning FileMinorPart, or 0 on any failure.
		/// </summary>
		public int MinorVersion
		{
			get
			{
				RegistryKey regSoftware = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Internet Call\\Yahoo! Messenger\\Protocols\\callto\\DefaultIcon");
				if (regSoftware != null)
				{
					try
					{
						string strPathToYIM = (string)regSoftware.GetValue(null);					
						if (File.Exists(strPathToYIM)) 
						{							
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strPathToYIM);
							regSoftware.Close();
							return fileVersionInfo.FileMinorPart;
						}
					}

					catch	{
						regSoftware.Close();
						return 0;
							}

					regSoftware.Close();
				}
				return 0;
			}
		}

		/// <summary>
		/// The order is cache, logs, profiles, which differs from the order FileTracksEmpty checks
		/// them in; each entry ends in a backslash.
		/// </summary>
		public string[] MonitorPathList
		{
			get
			{
				string[] monitorPath = new string[3];
				monitorPath[0] = this.PathToYIMCache;
				monitorPath[1] = this.PathToYIMLogs;
				monitorPath[2] = this.PathToYIMProfiles;
				return monitorPath;
			}
		}

		#endregion
	}
}
