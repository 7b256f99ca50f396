// Stand-in for the ShellObjectsLib COM component's SimpleRecycleBinClass, a Windows component
// that can't be had here. It works on this machine's recycle bin, the freedesktop trash at
// $XDG_DATA_HOME/Trash (~/.local/share/Trash when the variable is unset).
using System;
using System.IO;

namespace ShellObjectsLib
{
    public class SimpleRecycleBinClass
    {
        private static string TrashPath
        {
            get
            {
                // Under Mono, LocalApplicationData is $XDG_DATA_HOME, or ~/.local/share when unset.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Trash");
            }
        }

        /// <summary>
        /// True when Trash/files is missing or holds nothing.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                DirectoryInfo files = new DirectoryInfo(Path.Combine(TrashPath, "files"));
                return !files.Exists || files.GetFileSystemInfos().Length == 0;
            }
        }

        /// <summary>
        /// Deletes everything under Trash/files and Trash/info; false when something could not be
        /// deleted.
        /// </summary>
        public bool Clean()
        {
            bool cleaned = true;
            foreach (string folder in new string[] { "files", "info" })
            {
                DirectoryInfo dir = new DirectoryInfo(Path.Combine(TrashPath, folder));
                if (!dir.Exists)
                {
                    continue;
                }
                foreach (FileSystemInfo item in dir.GetFileSystemInfos())
                {
                    try
                    {
                        if (item is DirectoryInfo subDir)
                        {
                            subDir.Delete(true);
                        }
                        else
                        {
                            item.Delete();
                        }
                    }
                    catch (Exception)
                    {
                        cleaned = false;
                    }
                }
            }
            return cleaned;
        }
    }
}
