using System;
using Microsoft.Win32;
namespace Options
{
    /// <summary>
    /// Safari settings, stored as DWORD flags under the Safari subkey of the current user's
    /// options. Nothing is cached. Every get and set opens the key again, so a change made outside
    /// this class shows on the next read.
    /// </summary>
    public class CSafariOptions : IBrowserOptions
    {
        public Boolean Monitor { get {
            Boolean monitor = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                try {
                    // GetValue returns null for a missing value, and unboxing null throws. A
                    // string or other non-DWORD value fails the cast. Both cases land in the catch
                    // and read as true.
                    Int32 value = (Int32)reg.GetValue("Monitor");
                    // Only a stored 1 reads as true; 0, 2 or any other number reads as false.
                    if (value != 1) monitor = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    monitor = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
                // Reading has a side effect: an absent Safari key gets created here. The result is
                // true whether or not creation succeeds, because monitor already starts true.
                // CreateSubKey sits outside the try, so an exception it raises reaches the caller.
                if (reg != null) {
                    // we have created key succesfully, monitor should be true
                    monitor = true;
                }
            }
            if (reg != null) reg.Close();
            return monitor;
        } set {
            // CreateSubKey opens an existing key for writing or creates a missing one, so the
            // first write also makes the key.
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    // Writes 1 or 0 as a DWORD to match the getter, which accepts only 1 as true
                    // and fails the cast on any other kind.
                    if (value == true) {
                        reg.SetValue("Monitor", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("Monitor", 0, RegistryValueKind.DWord);
                    }
                }catch {
                }
                reg.Close();
            }
        } }
        /// <summary>
        /// Favourites are cleaned by default: a missing key, missing value or non-DWORD value all
        /// read as true.
        /// </summary>
        public Boolean CleanFavorites { get {
            Boolean cleanFavorites = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("CleanFavorites");
                    if (value != 1) cleanFavorites = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    cleanFavorites = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanFavorites = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanFavorites;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value == true) {
                        reg.SetValue("CleanFavorites", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("CleanFavorites", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        /// <summary>
        /// Cookies are cleaned unless a DWORD other than 1 is stored.
        /// </summary>
        public Boolean CleanCookies { get {
            Boolean cleanCookies = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("CleanCookies");
                    if (value != 1) cleanCookies = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    cleanCookies = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanCookies = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanCookies;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value == true){
                        reg.SetValue("CleanCookies", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("CleanCookies", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        /// <summary>
        /// History follows the same rule: true unless a DWORD other than 1 is stored.
        /// </summary>
        public Boolean CleanHistory { get {
            Boolean cleanHistory = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("CleanHistory");
                    if (value != 1) cleanHistory = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    cleanHistory = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanHistory = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanHistory;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value == true) {
                        reg.SetValue("CleanHistory", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("CleanHistory", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        /// <summary>
        /// Cache follows the same rule, defaulting to true.
        /// </summary>
        public Boolean CleanCache { get {
            Boolean cleanCache = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("CleanCache");
                    if (value != 1) cleanCache = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    cleanCache = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanCache = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanCache;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value == true) {
                        reg.SetValue("CleanCache", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("CleanCache", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        /// <summary>
        /// Getter and setter both use the value name "CleanAutofill", which is spelled differently
        /// from the property. Renaming either side alone would split the setting into two values.
        /// </summary>
        public Boolean CleanAutoFill { get {
            Boolean cleanAutoFill = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("CleanAutofill");
                    if (value != 1) cleanAutoFill = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    cleanAutoFill = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanAutoFill = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanAutoFill;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Safari");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value == true) {
                        reg.SetValue("CleanAutofill", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("CleanAutofill", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }

        } }
    }
}
