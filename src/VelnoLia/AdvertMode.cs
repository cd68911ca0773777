namespace VelnoLia
{
	/// <summary>
	/// How adverts are offered. WatchToContinue lets a crashed run go on after a rewarded advert.
	/// </summary>
	public enum AdvertMode
	{
		None,
		WatchToContinue
	}
}
