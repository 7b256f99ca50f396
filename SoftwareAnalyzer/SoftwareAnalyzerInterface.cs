/*
 * Declares the contracts that software analyzers implement. Browsers expose a three-part version
 * and a check per kind of trace, while instant messengers and other software expose a two-part
 * version and split their traces into file and registry checks. Each contract also returns the
 * folders to watch for changes.
 */
namespace SoftwareAnalyzer
{
	/// <summary>
	/// Summary description for ISoftwareAnalyzer.
	/// </summary>


	#region Interface for Browser Analyzers
	public interface IBrowserAnalyzer 		
	{			
		bool Exists {get;}
		int	VersionMajor { get;}
		int VersionMinor { get;}
		int VersionBuild { get;}
		bool AddressBarEmpty { get;}
		bool AutoCompleteEmpty { get;}
		bool CacheEmpty { get;}
		bool DownloadedFilesEmpty { get;}
		bool FavoritesListEmpty { get;}
		bool HistoryEmpty { get;}
		bool PluginsEmpty { get;}
		bool UrlErrorLogsEmpty { get;}
		bool CookiesEmpty { get;}
		string[] MonitoringPathList { get;} //This property retrun the folder where we can monitor any changes on this software
		
	}
	#endregion
	#region Interface for Intant Messengers Analyzers
	/// <summary>
	/// IIMAnalyzer and IOtherAnalyzer declare the same members but are distinct types, so an
	/// implementation of one cannot be used where the other is expected.
	/// </summary>
	public interface IIMAnalyzer  
	{		
		bool FileTracksEmpty { get; }
		bool RegistryTracksEmpty { get; }
		bool Exists {get;}
		int	MajorVersion { get;}
		int MinorVersion { get;}
		string[] MonitorPathList { get;}
	}

	#endregion

	#region Interface for other Analyzers
	public interface IOtherAnalyzer
	{
		bool Exists {get;}
		int	MajorVersion { get;}
		int MinorVersion { get;}
		bool FileTracksEmpty{ get; }			
		bool RegistryTracksEmpty{ get; }
		string[] MonitorPathList { get;}
	}
	#endregion
}
