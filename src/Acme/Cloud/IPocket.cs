namespace Acme.Cloud
{
	/// <summary>
	/// The player's coins and no-ads status, as written into a GameData snapshot.
	/// </summary>
	public interface IPocket
	{
		int Currency { get; }
		bool HasNoAds { get; }
	}
}
