/*
 * Decides whether an instant messenger is installed, reads its file version and reports whether
 * its per-user folder under local application data holds any files. Exists, MajorVersion and
 * MinorVersion each open the same App Paths key on their own, read its default value as the
 * executable path and check that file, so none of them depends on another being called first.
 * FileTracksEmpty and MonitorPathList both build on PathToTracks, which is recomputed on every
 * read.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using AdFileOps;

namespace SoftwareAnalyzer
{
    /// <summary>
    /// Messenger analyzer; file traces are whatever sits in the local Microsoft\Messenger folder.
    /// </summary>
    public class CMIMAnalyzer : IIMAnalyzer
    {
        public string PathToTracks
        {
            get 
            {
                string path;
                DirectoryInfo dir_info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                path = dir_info.FullName;
                // FullName makes the special folder absolute. If it resolves to D:\Data\Local, the
                // result is D:\Data\Local\Microsoft\Messenger, with no trailing separator.
                return path + "\\Microsoft\\Messenger";
            }
        }

        public bool FileTracksEmpty
        {
             get 
            {
                // With both flags false, a file anywhere below the folder counts, even one in a
                // per-account subfolder such as me\contacts.dat. A folder that does not exist
                // reports no files, so the property then returns true.
                if (CAdvancedDirectoryOperations.DirectoryHasFiles(PathToTracks, false, false))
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

        public bool Exists
        {
            get
            {
                bool exists = false;
                // Presence needs the MSNMSGR.EXE App Paths key and an existing executable; any
                // exception while reading counts as not present.
                RegistryKey regMessenger = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\MSNMSGR.EXE");
                // A missing key means the program is not registered, so the property returns false
                // without touching the file system.
                if (regMessenger != null)
                {
                    try
                    {
                        // GetValue(null) reads the key's default value. A value that is not a
                        // string makes the cast throw, and the catch turns that into false.
                        string pathToMessenger = (string)regMessenger.GetValue(null);
                        // File.Exists returns false for a null or empty path, so a key without a
                        // default value also reads as absent.
                        if (File.Exists(pathToMessenger))
                        {
                            // The key is closed here because the early return skips the Close
                            // after the try block.
                            regMessenger.Close();
                            return true;
                        }
                    }
                    catch
                    {
                        exists = false;
                    }
                    // Reached when the file is missing or reading failed, so the key is closed on
                    // both paths.
                    regMessenger.Close();
                }
                return exists;
            }
        }

        /// <summary>
        /// Returns 0 when the key, file or version read is unavailable, including on any exception.
        /// </summary>
        public int MajorVersion
        {
            get
            {
                int output = 0;
                // The lookup mirrors Exists, so a version other than 0 comes only from an
                // executable that Exists would also accept.
                RegistryKey regMessenger = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\MSNMSGR.EXE");
                if (regMessenger != null)
                {
                    try
                    {
                        string pathToMessenger = (string)regMessenger.GetValue(null);
                        if (File.Exists(pathToMessenger))
                        {                          
                            // FileMajorPart comes from the executable's version resource. For a
                            // file version of 7.8.x.y it yields 7.
                            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(pathToMessenger);
                            output = fileVersionInfo.FileMajorPart;
                        }
                    }
                    catch
                    {
                        output = 0;
                    }
                    // Closing after the catch releases the key even when reading the version
                    // threw.
                    regMessenger.Close();
                }
                return output;
            }
        }

        public int MinorVersion
        {
            get
            {
                int output = 0;
                RegistryKey regMessenger = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\MSNMSGR.EXE");
                if (regMessenger != null)
                {
                    try
                    {
                        string pathToMessenger = (string)regMessenger.GetValue(null);
                        if (File.Exists(pathToMessenger))
                        {
                            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(pathToMessenger);
                            // FileMinorPart is the second field of the file version, 8 for
                            // 7.8.x.y.
                            output = fileVersionInfo.FileMinorPart;
                        }
                    }
                    catch
                    {
                        output = 0;
                    }
                    regMessenger.Close();
                }
                return output;
            }
        }

        /// <summary>
        /// A single entry, the same folder FileTracksEmpty checks.
        /// </summary>
        public string[] MonitorPathList
        {
            get 
            {
                // A fresh array is built on each read, so a caller that changes the entry does not
                // affect later reads.
                string[] strs = new string[1];
                strs[0] = PathToTracks;
                return strs;
            }
        }
    }
}
