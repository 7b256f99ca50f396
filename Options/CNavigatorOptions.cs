/*
 * Keeps the same six per-user flags as CExplorerOptions, but under a sibling registry key whose
 * path ends in Options\Navigator, so the two browsers' settings are stored apart. Each accessor
 * opens, uses and closes the key within one call. Reads default to true when nothing usable is
 * stored, and writes store a DWORD of 1 or 0.
 */
namespace Options
{
	public class CNavigatorOptions : IBrowserOptions
	{
		/// <summary>
		/// Gets if the options should be monitored.
		/// </summary>
		public bool Monitor
		{
			// The getter opens the Navigator key read-only and returns the default true unless a
			// stored int says otherwise.
			get
			{
				bool bMonitor = true;

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				// When the key does not exist yet, this read creates it as a side effect and
				// reports true without looking for a value. A failure while opening or creating
				// the key is not caught here.
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
					if (loKey != null)
					{
						bMonitor = true;
					}
				}
				else
				{
					try
					{
						// For example, Monitor stored as 0 gives false, while Monitor stored as 1
						// keeps true. A missing value makes GetValue return null, and the int
						// unboxing then throws.
						if (1 != (int) loKey.GetValue ("Monitor"))
						{
							bMonitor = false;
						}
					}
					catch
					{
						// Casting failures from a missing value or a value of the wrong kind are
						// treated as enabled.
						bMonitor = true;
					}
				}

				// Close runs after both the created-key path and the read path, so no handle
				// outlives the call.
				if (loKey != null) loKey.Close();
				return bMonitor;
			}
			set
			{
				// CreateSubKey returns a writable handle whether or not the key already existed.
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
							// The value is written as a DWORD because the getter unboxes it
							// directly to int; a value of another numeric kind would read back as
							// the true default.
							loKey.SetValue ("Monitor", 1, Microsoft.Win32.RegistryValueKind.DWord);
						}
						else
						{
							loKey.SetValue ("Monitor", 0, Microsoft.Win32.RegistryValueKind.DWord);
						}
					}
					catch
					{
					}
					// Errors from SetValue are ignored, so the caller gets no signal that the
					// stored value did not change.
					loKey.Close();
				}
			}
		}

		/// <summary>
		/// Gets if the favorites should be cleaned.
		/// </summary>
		public bool CleanFavorites
		{
			get
			{
				bool bCleanFavorites = true;

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
					if (loKey != null)
					{
						bCleanFavorites = true;
					}
				}
				else
				{
					try
					{
						// CleanFavorites for this browser is read from the Navigator key only. The
						// IE key's CleanFavorites value has no effect here.
						if (1 != (int) loKey.GetValue ("CleanFavorites"))
						{
							bCleanFavorites = false;
						}
					}
					catch
					{
						bCleanFavorites = true;
					}
				}

				if (loKey != null) loKey.Close();
				return bCleanFavorites;
			}
			set
			{
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
							loKey.SetValue ("CleanFavorites", 1, Microsoft.Win32.RegistryValueKind.DWord);
						}
						else
						{
							loKey.SetValue ("CleanFavorites", 0, Microsoft.Win32.RegistryValueKind.DWord);
						}
					}
					catch
					{
					}
					loKey.Close();
				}
			}
		}

		/// <summary>
		/// Gets if the cookies should be cleaned.
		/// </summary>
		public bool CleanCookies
		{
			get
			{
				bool bCleanCookies = true;

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
					if (loKey != null)
					{
						bCleanCookies = true;
					}
				}
				else
				{
					try
					{
						// CleanCookies uses the same comparison: only an int equal to 1 keeps the
						// flag on.
						if (1 != (int) loKey.GetValue ("CleanCookies"))
						{
							bCleanCookies = false;
						}
					}
					catch
					{
						bCleanCookies = true;
					}
				}

				if (loKey != null) loKey.Close();
				return bCleanCookies;
			}
			set
			{
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
							loKey.SetValue ("CleanCookies", 1, Microsoft.Win32.RegistryValueKind.DWord);
						}
						else
						{
							loKey.SetValue ("CleanCookies", 0, Microsoft.Win32.RegistryValueKind.DWord);
						}
					}
					catch
					{
					}
					loKey.Close();
				}
			}
		}

		/// <summary>
		/// Gets if the history should be cleaned.
		/// </summary>
		public bool CleanHistory
		{
			get
			{
				bool bCleanHistory = true;

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
					if (loKey != null)
					{
						bCleanHistory = true;
					}
				}
				else
				{
					try
					{
						// The CleanHistory value is read with the same rule and the same true
						// fallback.
						if (1 != (int) loKey.GetValue ("CleanHistory"))
						{
							bCleanHistory = false;
						}
					}
					catch
					{
						bCleanHistory = true;
					}
				}

				if (loKey != null) loKey.Close();
				return bCleanHistory;
			}
			set
			{
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
							loKey.SetValue ("CleanHistory", 1, Microsoft.Win32.RegistryValueKind.DWord);
						}
						else
						{
							loKey.SetValue ("CleanHistory", 0, Microsoft.Win32.RegistryValueKind.DWord);
						}
					}
					catch
					{
					}
					loKey.Close();
				}
			}
		}

		/// <summary>
		/// Gets if the cache should be cleaned.
		/// </summary>
		public bool CleanCache
		{
			get
			{
				bool bCleanCache = true;

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
					if (loKey != null)
					{
						bCleanCache = true;
					}
				}
				else
				{
					try
					{
						// The CleanCache value uses the same test; for example, a string "1" is
						// not an int and falls back to true through the catch.
						if (1 != (int) loKey.GetValue ("CleanCache"))
						{
							bCleanCache = false;
						}
					}
					catch
					{
						bCleanCache = true;
					}
				}

				if (loKey != null) loKey.Close();
				return bCleanCache;
			}
			set
			{
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
							loKey.SetValue ("CleanCache", 1, Microsoft.Win32.RegistryValueKind.DWord);
						}
						else
						{
							loKey.SetValue ("CleanCache", 0, Microsoft.Win32.RegistryValueKind.DWord);
						}
					}
					catch
					{
					}
					loKey.Close();
				}
			}
		}

		/// <summary>
		/// Gets if the auto filled info should be cleaned.
		/// </summary>
		public bool CleanAutoFill
		{
			get
			{
				bool bCleanAutoFill = true;

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
					if (loKey != null)
					{
						bCleanAutoFill = true;
					}
				}
				else
				{
					try
					{
						// The getter and setter both use the CleanAutofill spelling, matching the
						// value name used by CExplorerOptions.
						if (1 != (int) loKey.GetValue ("CleanAutofill"))
						{
							bCleanAutoFill = false;
						}
					}
					catch
					{
						bCleanAutoFill = true;
					}
				}

				if (loKey != null) loKey.Close();
				return bCleanAutoFill;
			}
			set
			{
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\Navigator");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
							// The setter stores 1 for true and 0 for false, the only two values
							// this class writes.
							loKey.SetValue ("CleanAutofill", 1, Microsoft.Win32.RegistryValueKind.DWord);
						}
						else
						{
							loKey.SetValue ("CleanAutofill", 0, Microsoft.Win32.RegistryValueKind.DWord);
						}
					}
					catch
					{
					}
					loKey.Close();
				}
			}
		}
	}
}
