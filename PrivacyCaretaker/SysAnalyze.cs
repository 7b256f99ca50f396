/*
 * Decides whether privacy traces remain on the machine by asking analyzer objects whether each
 * kind of trace is empty. Browser checks pair an analyzer with an options object, so a trace only
 * counts when the matching clean option is on. Messenger and media player checks test file and
 * registry traces with no options, and the Windows check has no existence test. The aggregate
 * methods call the checks in a fixed order and return false at the first dirty result, so later
 * analyzers are never created once one fails.
 */
namespace PrivacyCaretaker
{
	public class SysAnalyze
	{
		public bool OperaIsClean()
		{
			SoftwareAnalyzer.IBrowserAnalyzer ba = new SoftwareAnalyzer.COperaAnalyzer();
			// When the analyzer reports the browser absent, no options are read and the method
			// returns true.
			if (ba.Exists)
			{
				Options.IBrowserOptions io = new Options.COperaOptions();
				// Several kinds of trace here are gated by the history option rather than their
				// own: address bar, downloads, history, URL error logs and cookies. With history
				// cleaning off, only auto-fill, cache and favorites can make this method return
				// false.
				if (io.CleanHistory && !ba.AddressBarEmpty)
				{
					return false;
				}
				if (io.CleanAutoFill && !ba.AutoCompleteEmpty)
				{
					return false;
				}
				if (io.CleanCache && !ba.CacheEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.DownloadedFilesEmpty)
				{
					return false;
				}
				if (io.CleanFavorites && !ba.FavoritesListEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.HistoryEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.UrlErrorLogsEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.CookiesEmpty)
				{
					return false;
				}
			}
			return true;
		}

		public bool ExplorerIsClean()
		{
			SoftwareAnalyzer.IBrowserAnalyzer ba = new SoftwareAnalyzer.CExplorerAnalyzer();
			if (ba.Exists)
			{
				// This browser gets no URL error log check, and cookies are gated by their own
				// option instead of the history one.
				Options.IBrowserOptions io = new Options.CExplorerOptions();
				if (io.CleanHistory && !ba.AddressBarEmpty)
				{
					return false;
				}
				if (io.CleanAutoFill && !ba.AutoCompleteEmpty)
				{
					return false;
				}
				if (io.CleanCache && !ba.CacheEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.DownloadedFilesEmpty)
				{
					return false;
				}
				if (io.CleanFavorites && !ba.FavoritesListEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.HistoryEmpty)
				{
					return false;
				}
				if (io.CleanCookies && !ba.CookiesEmpty)
				{
					return false;
				}
			}
			return true;
		}

		public bool MozillaIsClean()
		{
			SoftwareAnalyzer.IBrowserAnalyzer ba = new SoftwareAnalyzer.CMozillaAnalyzer();
			if (ba.Exists)
			{
				// Address bar traces are not checked for this browser, and downloads are checked
				// last under the history option.
				Options.IBrowserOptions io = new Options.CFirefoxOptions();
				if (io.CleanAutoFill && !ba.AutoCompleteEmpty)
				{
					return false;
				}
				if (io.CleanCache && !ba.CacheEmpty)
				{
					return false;
				}
				if (io.CleanFavorites && !ba.FavoritesListEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.HistoryEmpty)
				{
					return false;
				}
				if (io.CleanCookies && !ba.CookiesEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.DownloadedFilesEmpty)
				{
					return false;
				}
			}
			return true;
		}

		public bool NetscapeIsClean()
		{
			SoftwareAnalyzer.IBrowserAnalyzer ba = new SoftwareAnalyzer.CNavigatorAnalyzer();
			if (ba.Exists)
			{
				// The checks match the previous method one for one, only with different analyzer
				// and options types.
				Options.IBrowserOptions io = new Options.CNavigatorOptions();
				if (io.CleanAutoFill && !ba.AutoCompleteEmpty)
				{
					return false;
				}
				if (io.CleanCache && !ba.CacheEmpty)
				{
					return false;
				}
				if (io.CleanFavorites && !ba.FavoritesListEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.HistoryEmpty)
				{
					return false;
				}
				if (io.CleanCookies && !ba.CookiesEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.DownloadedFilesEmpty)
				{
					return false;
				}
			}
			return true;
		}


		public bool SafariIsClean()
		{
			SoftwareAnalyzer.IBrowserAnalyzer ba = new SoftwareAnalyzer.CSafariAnalyzer();
			if (ba.Exists)
			{
				Options.IBrowserOptions io = new Options.CSafariOptions();
				// Same checks as the two methods above, plus a final address bar check gated by
				// the history option.
				if (io.CleanAutoFill && !ba.AutoCompleteEmpty)
				{
					return false;
				}
				if (io.CleanCache && !ba.CacheEmpty)
				{
					return false;
				}
				if (io.CleanFavorites && !ba.FavoritesListEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.HistoryEmpty)
				{
					return false;
				}
				if (io.CleanCookies && !ba.CookiesEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.DownloadedFilesEmpty)
				{
					return false;
				}
				if (io.CleanHistory && !ba.AddressBarEmpty)
				{
					return false;
				}


			}
			return true;
		}

		public bool YIMIsClean()
		{
			SoftwareAnalyzer.IIMAnalyzer im = new SoftwareAnalyzer.CYIMAnalyzer();
			// Messenger checks take no options: whenever the program exists, any file or registry
			// trace makes the result false.
			if (im.Exists)
			{
				if (!im.FileTracksEmpty)
				{
					return false;
				}
				if (!im.RegistryTracksEmpty)
				{
					return false;
				}
			}
			return true;
		}

		public bool MIMIsClean()
		{
			SoftwareAnalyzer.IIMAnalyzer im = new SoftwareAnalyzer.CMIMAnalyzer();
			if (im.Exists)
			{
				if (!im.FileTracksEmpty)
				{
					return false;
				}
				if (!im.RegistryTracksEmpty)
				{
					return false;
				}
			}
			return true;
		}

		public bool WinampIsClean()
		{
			SoftwareAnalyzer.IOtherAnalyzer other = new SoftwareAnalyzer.CWinampAnalyzer();
			// Follows the messenger pattern but goes through the other-software analyzer
			// interface; an absent program counts as clean.
			if (other.Exists)
			{
				if (!other.FileTracksEmpty)
				{
					return false;
				}

				if (!other.RegistryTracksEmpty)
				{
					return false;
				}
			}
			return true;
		}

		public bool WMPIsClean()
		{
			SoftwareAnalyzer.IOtherAnalyzer other = new SoftwareAnalyzer.CWMPAnalyzer();
			if (other.Exists)
			{
				if (!other.FileTracksEmpty)
				{
					return false;
				}
				if (!other.RegistryTracksEmpty)
				{
					return false;
				}
			}
			return true;
		}

		public bool OtherAreClean()
		{
			// Returns true only when both media player checks pass; the second player's analyzer
			// is not created if the first fails.
			if (!WinampIsClean())
			{
				return false;
			}
			if (!WMPIsClean())
			{
				return false;
			}
			return true;
		}

		public bool IMAreClean()
		{
			// The messengers are checked in the same short-circuit order as the media players.
			if (!YIMIsClean())
			{
				return false;
			}
			if (!MIMIsClean())
			{
				return false;
			}
			return true;
		}

		public bool BrowsersAreClean()
		{
			// Browsers are checked in a fixed order, and the first dirty one ends the scan. For
			// example, a non-empty cache with cache cleaning on in the first browser returns false
			// before the other four analyzers are created.
			if (!OperaIsClean())
			{
				return false;
			}
			if (!ExplorerIsClean())
			{
				return false;
			}
			if (!MozillaIsClean())
			{
				return false;
			}
			if (!NetscapeIsClean())
			{
				return false;
			}
			
			if (!SafariIsClean())
			{
				return false;
			}
			return true;
		}

		public bool WindowsIsClean()
		{
			// Windows traces are checked whatever the options: recycle bin, application log,
			// clipboard and run history must all be empty. Each probe runs only when the previous
			// one passed.
			SoftwareAnalyzer.CWindowsAnalyzer ca = new SoftwareAnalyzer.CWindowsAnalyzer();
			if (!ca.RecycleBinEmpty)
			{
				return false;
			}
			if (!ca.ApplicationLogEmpty)
			{
				return false;
			}
			if (!ca.ClipboardEmpty)
			{
				return false;
			}
			if (!ca.RunHostoryEmpty)
			{
				return false;
			}

			return true;
		}

		public bool SystemIsClean()
		{
			// The top-level order is browsers, messengers, Windows, then media players. A
			// non-empty clipboard therefore returns false before either media player analyzer is
			// created.
			if (!BrowsersAreClean())
			{
				return false;
			}
			if (!IMAreClean())
			{
				return false;
			}
			if (!WindowsIsClean())
			{
				return false;
			}
			if (!OtherAreClean())
			{
				return false;
			}
			return true;
		}
	}
}
