/*
 * Six read-write cleanup flags that each browser's options class persists.
 */
namespace Options
{
	public interface IBrowserOptions
	{
		bool Monitor {get; set;}
		bool CleanFavorites {get; set;}
		bool CleanCookies {get; set;}
		bool CleanHistory {get; set;}
		bool CleanCache {get; set;}
		bool CleanAutoFill {get; set;}
	}
}
