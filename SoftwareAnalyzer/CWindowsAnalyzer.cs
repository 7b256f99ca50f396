/*
 * Answers whether several Windows-wide traces of activity are empty: the clipboard, the common
 * file dialog and Run dialog registry lists, and the Recycle Bin through CSimpleRecycleBinCover.
 * Each property checks live state on every read and shares nothing with the others.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using ShellObjectsCover;

namespace SoftwareAnalyzer
{
    public class CWindowsAnalyzer
    {
        public bool ApplicationLogEmpty
        {
            get 
            {
                // No log is inspected, so this always reports empty.
                return true;
            }
        }

        public bool ClipboardEmpty
        {
            get 
            {
                // Clipboard access needs a single-threaded apartment thread, so reading this
                // property from another kind of thread throws. Empty means a data object exists
                // but lists no formats, and a null data object falls through to false.
                IDataObject iData = Clipboard.GetDataObject();
                if (iData != null)
                {
                    if (iData.GetFormats().Length == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool CommonDialogHistoryEmpty
        {
            get
            {
                // Three ComDlg32 keys are checked in turn, and the first one that holds anything
                // returns false. Missing keys count as empty.
                RegistryKey regK = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\CIDSizeMRU");
                if (regK != null)
                {
                    if (regK.GetValueNames().Length > 0)
                    {
                        regK.Close();
                        return false;
                    }
                    regK.Close();
                }
                regK = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\LastVisitedPidlMRU");
                if (regK != null)
                {
                    if (regK.GetValueNames().Length > 0)
                    {
                        regK.Close();
                        return false;
                    }
                    regK.Close();
                }
                regK = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\OpenSavePidlMRU");
                if (regK != null)
                {
                    // OpenSavePidlMRU is judged by its subkeys instead of its values, so a key
                    // that holds values but no subkeys still counts as empty.
                    if (regK.GetSubKeyNames().Length > 0)
                    {
                        regK.Close();
                        return false;
                    }
                    regK.Close();
                }
                return true;
            }
        }

        public bool RecycleBinEmpty
        {
            get 
            {
                return CSimpleRecycleBinCover.RecycleBinIsEmpty();
            }
        }

        public bool RunHostoryEmpty
        {
            get 
            {
                // Any value under RunMRU counts as history, and a missing key counts as empty.
                RegistryKey regK = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\RunMRU");
                if (regK != null)
                {
                    if (regK.GetValueNames().Length > 0)
                    {
                        regK.Close();
                        return false;
                    }
                    regK.Close();
                }
                return true;
            }
        }
    }
}
