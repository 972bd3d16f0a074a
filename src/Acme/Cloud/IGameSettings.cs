namespace Acme.Cloud
{
	/// <summary>
	/// Volumes and language code, as written into a GameData snapshot.
	/// </summary>
	public interface IGameSettings
	{
		float Music { get; }
		float Sound { get; }
		string CurrentLanguage { get; }
	}
}
