using System;
using Microsoft.Win32;
using System.Reflection;

namespace Options
{
    /// <summary>
    /// General options, stored directly in the Options key that holds the per-browser subkeys.
    /// AutoStart instead uses the Windows Run key. Every access opens the registry afresh, with no
    /// caching.
    /// </summary>
    public class CCleanOptions
    {
        /// <summary>
        /// The value name is "CleanOnLogOut", not the property name, so renaming the property
        /// leaves stored settings intact. Only 1 reads true; a missing or non-DWORD value reads
        /// true.
        /// </summary>
        public Boolean CleanOnWindowsShutdown { get {
            Boolean cleanOnWindowsShutdown = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("CleanOnLogOut");
                    if (value != 1) cleanOnWindowsShutdown = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    cleanOnWindowsShutdown = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
                // CreateSubKey sits outside the try here and in the getters below, so an exception
                // it raises reaches the caller rather than yielding the default.
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanOnWindowsShutdown = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanOnWindowsShutdown;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value == true) {
                        reg.SetValue("CleanOnLogOut", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("CleanOnLogOut", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        public Int32 WipeMethod { get {
            Int32 wipemethod = 0; // default we used to do a Dod character wipe
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                try {
                    // Any stored DWORD is returned unchanged, with no check against the known
                    // methods; a stored 5 comes back as 5. A missing or non-DWORD value gives 0.
                    Int32 value = (Int32)reg.GetValue("WipeMethod");
                    wipemethod = value; // 0 = Character Wipe 1 = Zero wipe
                } catch {
                    //error reading registry, either non-existent or bad value, so set to 0 (character wipe)
                    wipemethod = 0;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
                if (reg != null) {
                    // we have created key succesfully, value should be set to character wipe (0)
                    wipemethod = 0;
                }
            }
            if (reg != null) reg.Close();
            return wipemethod;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    // Writes whatever Int32 the caller passes, without a range check.
                    reg.SetValue("WipeMethod", value, RegistryValueKind.DWord);
                } catch {
                }
                reg.Close();
            }
        } }
        public Int32 WipeCount { get {
            Int32 wipeCount = 1; // standard.  we only wipe each file once
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                try {
                    // Returned exactly as stored, so 0 or a negative count comes back as is. The
                    // default of 1 applies only when the value is missing or not a DWORD.
                    Int32 value = (Int32)reg.GetValue("WipeCount");
                    wipeCount = value; // wipe count
                } catch {
                    //error reading registry, either non-existent or bad value, so set to 1 (standard)
                    wipeCount = 1;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
                if (reg != null) {
                    // we have created key succesfully, value should be set to 1 (standard)
                    wipeCount = 1;
                }
            }
            if (reg != null) reg.Close();
            return wipeCount;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    reg.SetValue("WipeCount", value, RegistryValueKind.DWord);
                } catch {
                }
                reg.Close();
            }
        } }
        /// <summary>
        /// True only when the Run value "PrivCare" equals the entry assembly's path exactly. String
        /// == is ordinal and case-sensitive, so a quoted path, a different case or a moved
        /// executable reads false. A missing Run key also gives false, and the key is not created.
        /// </summary>
        public Boolean AutoStart { get {
            Boolean autoStart = false;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
            if (reg != null) {
                try {
                    // GetEntryAssembly can return null when no managed entry assembly exists; the
                    // resulting exception is caught and reads false.
                    Assembly thisApp = Assembly.GetEntryAssembly();
                    // A missing "PrivCare" value casts to null and compares unequal, giving false
                    // without an exception.
                    if (thisApp.Location == (String)reg.GetValue("PrivCare"))
                    {
                        autoStart = true;
                    }
                } catch {
                    //error reading registry, either non-existent or bad value, so set to false
                    autoStart = false;
                }
            }
            if (reg != null) reg.Close();
            return autoStart;
        } set {
            // The Run key is opened writable but never created; if it is missing, the setter does
            // nothing.
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (reg != null) {
                // we were able to open registry key
                try {
                    if (value == true) {
                        Assembly thisApp = Assembly.GetEntryAssembly();
                        // Stores the path unquoted as a plain string, matching what the getter
                        // compares against.
                        reg.SetValue("PrivCare", thisApp.Location, RegistryValueKind.String);
                    }
                    else {
                        // DeleteValue throws when "PrivCare" is absent. The catch turns that into
                        // a no-op, so switching auto-start off twice is harmless.
                        reg.DeleteValue("PrivCare");
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        /// <summary>
        /// The panic key defaults to on: a missing key, missing value or non-DWORD value all read
        /// true.
        /// </summary>
        public Boolean PanicKeyEnabled { get {
            Boolean panicKey = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("PanicKey");
                    if (value != 1) panicKey = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    panicKey = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    panicKey = true;
                }
            }
            if (reg != null) reg.Close();
            return panicKey;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value) {
                        reg.SetValue("PanicKey", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("PanicKey", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        public Boolean SafePanicKeyEnabled { get {
            // Although the variable starts true, both the error path and the newly-created-key
            // path set false, so false is the effective default. True is kept only if CreateSubKey
            // returns null.
            Boolean safePanicKey = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("SafePanicKey");
                    if (value != 1) safePanicKey = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to false
                    safePanicKey = false;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
                if (reg != null) {
                    // we have created key succesfully, value should be false
                    safePanicKey = false;
                }
            }
            if (reg != null) reg.Close();
            return safePanicKey;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value) {
                        reg.SetValue("SafePanicKey", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("SafePanicKey", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        public Boolean CleanBrowsersKeyEnabled { get {
            // Stored as "BrowserKey". As with SafePanicKey, a missing or bad value and a new key
            // all read false.
            Boolean cleanBrowsersKeyEnabled = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("BrowserKey");
                    if (value != 1) cleanBrowsersKeyEnabled = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to false
                    cleanBrowsersKeyEnabled = false;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
                if (reg != null) {
                    // we have created key succesfully, value should be false
                    cleanBrowsersKeyEnabled = false;
                }
            }
            if (reg != null) reg.Close();
            return cleanBrowsersKeyEnabled;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value) {
                        reg.SetValue("BrowserKey", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("BrowserKey", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        public Boolean CleanWindowsKeyEnabled { get {
            // Stored as "WindowsKey", defaulting to false in every path except a null result from
            // CreateSubKey.
            Boolean cleanWindowsKeyEnabled = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("WindowsKey");
                    if (value != 1) cleanWindowsKeyEnabled = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to false
                    cleanWindowsKeyEnabled = false;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
                if (reg != null) {
                    // we have created key succesfully, value should be false
                    cleanWindowsKeyEnabled = false;
                }
            }
            if (reg != null) reg.Close();
            return cleanWindowsKeyEnabled;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value) {
                        reg.SetValue("WindowsKey", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("WindowsKey", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
    }
}
