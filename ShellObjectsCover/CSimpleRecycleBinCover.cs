namespace ShellObjectsCover {
    /// <summary>
    /// Static wrappers that each create a fresh ShellObjectsLib.SimpleRecycleBinClass per call, so
    /// no instance is kept between calls.
    /// </summary>
    public class CSimpleRecycleBinCover {
        public static bool RecycleBinIsEmpty() {
            var simpleRecycleBin = new ShellObjectsLib.SimpleRecycleBinClass();

            return simpleRecycleBin.IsEmpty;
        }

        public static bool CleanRecycleBin() {
            var simpleRecycleBin = new ShellObjectsLib.SimpleRecycleBinClass();
            
            // Passes on the result of Clean unchanged.
            return simpleRecycleBin.Clean();
        }
    }
}
