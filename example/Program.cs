/*
 * Console driver that builds one SysAnalyze and prints each verdict as its name followed by True
 * or False. The per-program results come first, then the group results, and finally the
 * whole-system result.
 */
using System;
using PrivacyCaretaker;

namespace Example
{
    /// <summary>
    /// Runs the system analysis and prints each of its verdicts, one line each.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// STAThread gives the main thread a single-threaded apartment, which COM-based APIs such
        /// as the Windows Forms clipboard need.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // One instance answers every call below.
            SysAnalyze analysis = new SysAnalyze();
            Console.WriteLine("OperaIsClean " + analysis.OperaIsClean());
            Console.WriteLine("ExplorerIsClean " + analysis.ExplorerIsClean());
            Console.WriteLine("MozillaIsClean " + analysis.MozillaIsClean());
            Console.WriteLine("NetscapeIsClean " + analysis.NetscapeIsClean());
            Console.WriteLine("SafariIsClean " + analysis.SafariIsClean());
            Console.WriteLine("YIMIsClean " + analysis.YIMIsClean());
            Console.WriteLine("MIMIsClean " + analysis.MIMIsClean());
            Console.WriteLine("WinampIsClean " + analysis.WinampIsClean());
            Console.WriteLine("WMPIsClean " + analysis.WMPIsClean());
            Console.WriteLine("BrowsersAreClean " + analysis.BrowsersAreClean());
            Console.WriteLine("IMAreClean " + analysis.IMAreClean());
            Console.WriteLine("OtherAreClean " + analysis.OtherAreClean());
            Console.WriteLine("WindowsIsClean " + analysis.WindowsIsClean());
            Console.WriteLine("SystemIsClean " + analysis.SystemIsClean());
        }
    }
}
