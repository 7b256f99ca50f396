using System;
using Microsoft.Win32;

namespace Options
{
    /// <summary>
    /// Opera settings, as DWORD flags under the Opera subkey. The key is reopened on every get and
    /// set, so values are never cached here.
    /// </summary>
    public class COperaOptions : IBrowserOptions
    {
        public Boolean Monitor { get {
            Boolean monitor = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
            if (reg != null) {
                try {
                    // A missing value unboxes null and throws, and a non-DWORD value fails the
                    // cast. Either way the catch reports true.
                    Int32 value = (Int32)reg.GetValue("Monitor");
                    // Only exactly 1 reads as true; any other stored number reads false.
                    if (value != 1) monitor = false;
                } catch {
                    //error reading registry, either non-existent or bad value, so set to true
                    monitor = true;
                }
            }
            else {
                // attempt to create key
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
                // A read creates the Opera key when absent. Monitor is true whether creation
                // succeeds or not. An exception from CreateSubKey is outside the try and
                // propagates.
                if (reg != null) {
                    // we have created key succesfully, monitor should be true
                    monitor = true;
                }
            }
            if (reg != null) reg.Close();
            return monitor;
        } set {
            // CreateSubKey returns the existing key writable or creates it, so a set works on a
            // fresh profile.
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
            if (reg != null) {
                // we were able to open or create registry key
                try {
                    // Writes 1 or 0 as a DWORD, the only form the getter reads back as a flag.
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
        /// Favourites are cleaned unless a DWORD other than 1 is stored.
        /// </summary>
        public Boolean CleanFavorites { get {
            Boolean cleanFavorites = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanFavorites = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanFavorites;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanCookies = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanCookies;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
        /// History is cleaned unless a DWORD other than 1 is stored.
        /// </summary>
        public Boolean CleanHistory { get {
            Boolean cleanHistory = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanHistory = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanHistory;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
        /// Cache is cleaned unless a DWORD other than 1 is stored.
        /// </summary>
        public Boolean CleanCache { get {
            Boolean cleanCache = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanCache = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanCache;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
        /// Uses the value name "CleanAutofill" in both getter and setter, spelled differently from
        /// the property. The two must stay on the same string.
        /// </summary>
        public Boolean CleanAutoFill { get {
            Boolean cleanAutoFill = true;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
                reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
                if (reg != null) {
                    // we have created key succesfully, value should be true
                    cleanAutoFill = true;
                }
            }
            if (reg != null) reg.Close();
            return cleanAutoFill;
        } set {
            RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\Selsatec\\PrivacyCaretaker\\Options\\Opera");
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
