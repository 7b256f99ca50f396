/*
 * Exercises the file helpers against files the tests create and lock. Locked files must be
 * reported and left in place, missing paths must not fail a delete, and folder scans must honour
 * their two flags. The last test fills the freedesktop.org trash layout under local application
 * data and expects the recycle bin helpers to see it and then empty it.
 */
using System.IO;
using AdFileOps;
using ShellObjectsCover;
using Xunit;

namespace Tests
{
    public class FileOpsTests : TraceTest
    {
        private static FileStream Lock(string path)
        {
            // FileShare.None refuses every other open of the file until the returned stream is
            // disposed.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);
        }

        [Fact]
        public void LockedFileIsKeptUntilClosedAndMissingFileCountsAsDeleted()
        {
            string path = Touch(Root, "held.txt");
            using (Lock(path))
            {
                Assert.True(CAdvancedFileOperations.FileIsLocked(path));
                Assert.False(CAdvancedFileOperations.SecureDelete(path));
                // A refused secure delete leaves the file in place.
                Assert.True(File.Exists(path));
            }
            Assert.False(CAdvancedFileOperations.FileIsLocked(path));
            Assert.True(CAdvancedFileOperations.SecureDelete(path));
            Assert.False(File.Exists(path));

            // Once the file is gone it is not locked, and a second delete still returns true.
            Assert.False(CAdvancedFileOperations.FileIsLocked(path));
            Assert.True(CAdvancedFileOperations.SecureDelete(path));
        }

        [Fact]
        public void FolderScanAndWipeReachSubfoldersAndLeaveLockedFiles()
        {
            string folder = Path.Combine(Root, "scan");
            string deep = Touch(folder, "sub/deep/a.txt");
            // With both flags false, a file two folders down counts. With the second flag true the
            // same file does not, so that flag limits the scan to the top level.
            Assert.True(CAdvancedDirectoryOperations.DirectoryHasFiles(folder, false, false));
            Assert.False(CAdvancedDirectoryOperations.DirectoryHasFiles(folder, false, true));

            string top = Touch(folder, "top.txt");
            string locked = Touch(folder, "held/b.txt");
            using (Lock(locked))
            {
                string held = Path.GetDirectoryName(locked);
                // With the first flag true the locked file is ignored, so the held folder reads as
                // having none.
                Assert.False(CAdvancedDirectoryOperations.DirectoryHasFiles(held, true, false));
                Assert.True(CAdvancedDirectoryOperations.DirectoryHasFiles(held, false, false));
                // The wipe reports success even though the locked file survives.
                Assert.True(CAdvancedDirectoryOperations.SecureDeleteDirectory(folder, false));
            }
            Assert.False(File.Exists(top));
            Assert.False(Directory.Exists(Path.Combine(folder, "sub")));
            Assert.True(File.Exists(locked));
            // Only held/b.txt remains, one level down, so a top-level scan finds nothing.
            Assert.False(CAdvancedDirectoryOperations.DirectoryHasFiles(folder, true, true));

            // deep was removed together with sub/, so scanning a path that no longer exists
            // returns false.
            Assert.False(CAdvancedDirectoryOperations.DirectoryHasFiles(deep, false, false));
            Assert.True(CAdvancedDirectoryOperations.SecureDeleteDirectory(Path.Combine(Root, "missing"), false));
        }

        [Fact]
        public void CleaningTheRecycleBinEmptiesIt()
        {
            Assert.True(CSimpleRecycleBinCover.RecycleBinIsEmpty());
            Touch(LocalAppData, "Trash/files/old.txt");
            Touch(LocalAppData, "Trash/info/old.txt.trashinfo");
            Assert.False(CSimpleRecycleBinCover.RecycleBinIsEmpty());

            Assert.True(CSimpleRecycleBinCover.CleanRecycleBin());
            Assert.True(CSimpleRecycleBinCover.RecycleBinIsEmpty());
            // Emptying must remove the info entries as well as the files.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(LocalAppData, "Trash/info")));
        }
    }
}
