namespace Acme.Cloud
{
	/// <summary>
	/// Tells DataManager.Load which saved versions of the game data exist.
	/// </summary>
	public interface ISaveGameTypeChecker
	{
		bool HasCloudVersion { get; }
		bool HasOldVersion { get; }
		bool HasSavedVersion { get; }
	}
}
