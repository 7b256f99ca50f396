using System;
using Microsoft.Win32;

namespace Options
{
    public class CFirefoxOptions : IBrowserOptions
    {
        /// <summary>
        /// Firefox settings, as DWORD flags under the Firefox subkey. Only a stored 1 reads as
        /// true. A missing or non-DWORD value makes the cast throw and reads as true.
        /// </summary>
        public Boolean Monitor { get {
            Boolean monitor = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
            if (reg != null) {
                try {
                    Int32 value = (Int32)reg.GetValue("Monitor");
                    if (value != 1) monitor = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    monitor = true;
                }
            }
            else {
                // Unlike the other getters in these classes, this one does not create a missing
                // Firefox key. Reading Monitor leaves the registry untouched and still reports
                // true.
                monitor = true;
            }
            if (reg != null) reg.Close();
            return monitor;
        } set {
            // Creates the Firefox key if needed. This is the only path by which Monitor itself
            // makes the key.
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    // Stored as DWORD 1 or 0. The getter treats any number but 1 as false, so
                    // writing another number would also read as off.
                    if (value == true) {
                        reg.SetValue("Monitor", 1, RegistryValueKind.DWord);
                    }
                    else {
                        reg.SetValue("Monitor", 0, RegistryValueKind.DWord);
                    }
                } catch {
                }
                reg.Close();
            }
        } }
        /// <summary>
        /// This getter and the rest below do create an absent Firefox key on read, and still return
        /// true either way.
        /// </summary>
        public Boolean CleanFavorites { get {
            Boolean cleanFavorites = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanFavorites = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanFavorites;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
        /// Cookies default to being cleaned; only a stored non-1 DWORD turns them off.
        /// </summary>
        public Boolean CleanCookies { get {
            Boolean cleanCookies = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanCookies = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanCookies;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    if (value == true) {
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
        /// History defaults to being cleaned under the same rule.
        /// </summary>
        public Boolean CleanHistory { get {
            Boolean cleanHistory = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanHistory = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanHistory;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
        /// Cache defaults to being cleaned under the same rule.
        /// </summary>
        public Boolean CleanCache { get {
            Boolean cleanCache = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanCache = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanCache;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
        /// The stored name is "CleanAutofill", spelled differently from the property. Keep getter
        /// and setter on the same string, or reads and writes will diverge.
        /// </summary>
        public Boolean CleanAutoFill { get {
            Boolean cleanAutoFill = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanAutoFill = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanAutoFill;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Firefox");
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
