/*
 * Stores six on/off browser-cleanup choices in a per-user registry key whose path ends in
 * Options\IE, with one DWORD value per property. Each accessor opens the key, reads or writes a
 * single value, and closes the key again. Nothing is cached in the object, so separate instances
 * read the same stored values. Reads fall back to true when the key, the value or a readable int
 * is absent. Writes store 1 or 0.
 */
namespace Options
{
	public class CExplorerOptions : IBrowserOptions
	{
		/// <summary>
		/// Gets if the options should be monitored.
		/// </summary>
		public bool Monitor
		{
			// OpenSubKey without a writable flag opens the key read-only, which is all a read
			// needs. The handle lives only for this call and is closed before returning.
			get
			{
				bool bMonitor = true;

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				// A missing key is created on first read, and the getter then returns the default
				// true without reading any value. Opening and creating the key happen outside the
				// try, so exceptions from those calls reach the caller.
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
					if (loKey != null)
					{
						bMonitor = true;
					}
				}
				else
				{
					try
					{
						// Only a stored 1 means true, so 0 or 2 both give false. For a missing
						// value GetValue returns null, and unboxing null to int throws. A string
						// value also fails the cast. Both cases land in the catch below.
						if (1 != (int) loKey.GetValue ("Monitor"))
						{
							bMonitor = false;
						}
					}
					catch
					{
						// An absent or non-int value counts as enabled, the same default a missing
						// key gives.
						bMonitor = true;
					}
				}

				// This line is reached on every path, including after a caught read failure,
				// because the catch does not rethrow.
				if (loKey != null) loKey.Close();
				return bMonitor;
			}
			set
			{
				// CreateSubKey opens an existing key for writing or creates it, so the setter
				// works even if no getter has run yet.
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
							// The value is written as a DWORD so the getter's unboxing to int
							// succeeds on the next read. A QWORD, for example, would box as long,
							// fail the int cast and read back as true.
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
					// Write failures are swallowed, so a failed set keeps the earlier stored
					// value, and the next read returns that value or the true default.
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

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
					if (loKey != null)
					{
						bCleanFavorites = true;
					}
				}
				else
				{
					try
					{
						// The CleanFavorites value follows the same test as Monitor: anything but
						// a stored 1 turns the flag off, while a missing value is caught and stays
						// true.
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
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
							// The setter stores 1 for true and 0 for false. Those are the only
							// values this class writes, so a round trip through the setter and
							// getter keeps the flag.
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

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
					if (loKey != null)
					{
						bCleanCookies = true;
					}
				}
				else
				{
					try
					{
						// CleanCookies is read with the same rule: a stored 0 returns false, and a
						// value that was never written returns true.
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
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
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

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
					if (loKey != null)
					{
						bCleanHistory = true;
					}
				}
				else
				{
					try
					{
						// CleanHistory uses the same one-means-true comparison. A value of any
						// other registry kind fails the cast and falls through to the true
						// default.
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
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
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

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
					if (loKey != null)
					{
						bCleanCache = true;
					}
				}
				else
				{
					try
					{
						// CleanCache is read the same way as the other flags, with its own value
						// name in the same key.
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
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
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

				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				if (loKey == null)
				{
					loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
					if (loKey != null)
					{
						bCleanAutoFill = true;
					}
				}
				else
				{
					try
					{
						// The value name is spelled CleanAutofill both here and in the setter, so
						// the pair round-trips. Registry value names are matched without regard to
						// case in any event.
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
				Microsoft.Win32.RegistryKey loKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ("Software\\Selsatec\\PrivacyCaretaker\\Options\\IE");
				if (loKey != null)
				{
					try
					{
						if (value)
						{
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
					// The key is closed only when CreateSubKey returned a handle. A null handle
					// skips both the write and the close.
					loKey.Close();
				}
			}
		}
	}
}
