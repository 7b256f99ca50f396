/*
 * Supplies two fixed lists of lowercase process names. BrowserProcNames holds five entries, and
 * ProcNames repeats those five in the same order before adding five more. Both getters build a
 * fresh array on each read, so callers can modify the result without affecting later reads.
 */
namespace SoftwareAnalyzer
{
    public class CProcNames 
    {
        public static string[] ProcNames
        {
            get
            {
                string[] strs = new string[10];
                strs[0] = "iexplore";
                strs[1] = "opera";
                strs[2] = "firefox";
                strs[3] = "navigator";
                strs[4] = "safari";
                strs[5] = "yahoom~1";
                strs[6] = "yahoomessenger";
                strs[7] = "msnmsgr";
                strs[8] = "winamp";
                strs[9] = "wmplayer";
                return strs;
            }
        }

        public static string[] BrowserProcNames
        {
            get
            {
                string[] strs = new string[5];
                strs[0] = "iexplore";
                strs[1] = "opera";
                strs[2] = "firefox";
                strs[3] = "navigator";
                strs[4] = "safari";
                return strs;
            }

        }
    }
}
