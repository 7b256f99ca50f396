using System.IO;

namespace AdFileOps
{
    public class CAdvancedFileOperations
    {
        /// <summary>
        /// Trys to check if a file is locked.
        /// </summary>
        /// <param name="path">Path to file</param>
        /// <returns>True if locked. If the file does not exist the it returns false.</returns>
        public static bool FileIsLocked(string path)
        {
            bool Locked = false;
            try
            {
                // This will throw exception if file exists and is locked
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
                fs.Close();
                Locked = false;
            }
            catch (FileNotFoundException)
            {
            // If the file does not exist then the it will return false.
                Locked = false;
            }
            catch
            {
                // Any error other than a missing file counts as locked, including access denied, a
                // missing directory or a bad path.
                Locked = true;
            }
            return Locked;
        }
        /// <summary>
        /// This will first check if the file is locked.
        /// </summary>
        /// <param name="path">Path to the file.</param>
        /// <returns>True if succeeded.</returns>
        public static bool SecureDelete(string path)
        {
            bool Success = false;
            // A missing file passes this check, and File.Delete does not throw for it, so the
            // result is true.
            if (FileIsLocked(path) == false)
            {
                try
                {
                    File.Delete(path);
                    Success = true;
                }
                catch { Success = false; }
            }
            return Success;
        }
    }
    public class CAdvancedDirectoryOperations
    {
        public static bool DirectoryHasFiles(string path, bool ExcludeLockedFiles , bool ExcludeSubDir)
        {
            bool HasFiles = false;
            if (Directory.Exists(path) == false) { return false; }
            string[] Files = Directory.GetFiles(path);

            foreach (string FilePath in Files)
            {
                if (ExcludeLockedFiles == true)
                {
                    if (CAdvancedFileOperations.FileIsLocked(FilePath) == true) { continue; }
                }
                // Returns on the first usable file; subfolders are searched only if the top folder
                // has none.
                HasFiles = true; 
                return HasFiles; 
            }
            if (ExcludeSubDir == true) { return HasFiles; }
            string[] SubDirs = Directory.GetDirectories(path);
            foreach (string DirPath in SubDirs)
            {
                // Subfolders hold only files counted here; an empty subfolder adds nothing.
                if (DirectoryHasFiles(DirPath ,  ExcludeLockedFiles, ExcludeSubDir) == true)
                {
                    HasFiles = true;
                    break;
                }
            }
            return HasFiles;
        }
        public static bool SecureDeleteDirectory(string path , bool ExcludeSubDir)
        {
            bool Success = true;
            // A missing folder counts as already emptied.
            if (Directory.Exists(path) == false) { return true; }
            string[] Files = Directory.GetFiles(path);
            foreach (var filepath in Files)
            {

                // Locked files are skipped without affecting the result, so a true result can
                // still leave locked files behind.
                if (CAdvancedFileOperations.FileIsLocked(filepath) == false)
                {
                    // The first file that fails to delete stops the whole walk and returns false,
                    // leaving any later files and subfolders untouched.
                    if (CAdvancedFileOperations.SecureDelete(filepath) == false)
                    {
                        Success = false;
                        return Success;
                    }
                }

            }
            if (ExcludeSubDir == true) { return Success; }
            string[] Dirs = Directory.GetDirectories(path);
            foreach (string Dir in Dirs)
            {
               
                    // A subfolder failure also stops the loop, so the remaining subfolders are not
                    // visited.
                    if (SecureDeleteDirectory(Dir , ExcludeSubDir) == false)
                    {
                        Success = false;
                        break;
                    }
                    try
                    {
                        // This non-recursive delete only removes an empty folder, so one still
                        // holding skipped locked files stays and the exception is ignored.
                        Directory.Delete(Dir);
                    }
                    catch { }
             
            }
            return Success;
        }
    }
}
