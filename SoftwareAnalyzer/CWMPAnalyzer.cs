/*
 * Detects Windows Media Player from the install directory recorded under HKLM, reads its file
 * version, and reports whether per-user traces exist in the local Media Player folder or under the
 * per-user registry key. Exists and the two version properties follow one pattern: open the key,
 * build the executable path, and fall back to false or 0 on any failure. FileTracksEmpty and
 * MonitorPathList name the same folder, so the two must change together.
 */
using System;
using Microsoft.Win32;
using System.IO;
using AdFileOps;
using System.Diagnostics;

namespace SoftwareAnalyzer
{
	/// <summary>
	/// Summary description for CWMPAnalyzer.
	/// </summary>
	public class CWMPAnalyzer: IOtherAnalyzer
	{
		#region IOtherAnalyzer Members
		/// <summary>
		/// A missing "Installation Directory" value makes ToString throw, which is caught and
		/// reported as not installed. The executable path is that directory plus \WMPlayer.exe.
		/// </summary>
		public bool Exists
		{
			get
			{
				bool boolExists = false;
				RegistryKey regMediaPlayer = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\MediaPlayer");
				if (regMediaPlayer != null)
				{
					try
					{
						string strInstallDir = regMediaPlayer.GetValue("Installation Directory").ToString();
						if (File.Exists(strInstallDir + "\\WMPlayer.exe")) boolExists = true;
					}
					catch
					{
						boolExists = false;
					}
					regMediaPlayer.Close();
				}
				return boolExists;
			}
		}

		/// <summary>
		/// Returns 0 when the key, the value or the executable is missing, or when reading the
		/// version throws.
		/// </summary>
		public int MajorVersion
		{
			get
			{
				int intMajorVersion = 0;
				RegistryKey regMediaPlayer = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\MediaPlayer");
				if (regMediaPlayer != null)
				{
					try
					{
						string strInstallDir = regMediaPlayer.GetValue("Installation Directory").ToString();
						if (File.Exists(strInstallDir + "\\WMPlayer.exe"))
						{							
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strInstallDir + "\\WMPlayer.exe");
							intMajorVersion = fileVersionInfo.FileMajorPart;
						}
					}
					catch
					{
						intMajorVersion = 0;
					}
					regMediaPlayer.Close();
				}
				return intMajorVersion;
			}
		}

		/// <summary>
		/// Same lookup as MajorVersion, returning FileMinorPart, or 0 on any failure.
		/// </summary>
		public int MinorVersion
		{
			get
			{
				int intMinorVersion = 0;
				RegistryKey regMediaPlayer = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\MediaPlayer");
				if (regMediaPlayer != null)
				{
					try
					{
						string strInstallDir = regMediaPlayer.GetValue("Installation Directory").ToString();
						if (File.Exists(strInstallDir + "\\WMPlayer.exe"))
						{							
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strInstallDir + "\\WMPlayer.exe");
							intMinorVersion = fileVersionInfo.FileMinorPart;
						}
					}
					catch
					{
						intMinorVersion = 0;
					}
					regMediaPlayer.Close();
				}
				return intMinorVersion;
			}
		}

		public bool FileTracksEmpty
		{
			get
			{
				System.IO.DirectoryInfo diAppData = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData));
				String strPathToWMPTracks = diAppData.FullName + "\\Microsoft\\Media Player";
				if (CAdvancedDirectoryOperations.DirectoryHasFiles(strPathToWMPTracks,false,false)) return false;
				return true;
			}
		}

		/// <summary>
		/// Only the presence of HKCU\Software\Microsoft\MediaPlayer is checked, so a key with no
		/// values or subkeys still counts as a trace. The key is closed before returning.
		/// </summary>
		public bool RegistryTracksEmpty
		{
			get
			{
				RegistryKey regMediaPlayer = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\MediaPlayer");
				if (regMediaPlayer != null)
				{
					regMediaPlayer.Close();
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public string[] MonitorPathList
		{
			get
			{
				string[] strMonitorList = new string[1];				
				DirectoryInfo diAppData = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
				strMonitorList[0] = diAppData.FullName + "\\Microsoft\\Media Player";
				return strMonitorList;
			}
		}

		#endregion
	}
}
