/*
 * Records purchases in memory, stamping each one with the time from ITimestamp. BuildSnapshot then
 * copies the pocket, the settings and the recorded lists into a new GameData tagged with VERSION.
 */
using System.Collections.Generic;

using Zenject;

namespace Acme.Cloud
{
	public class SaveGameService
	{
		public const int VERSION = 1;

		private readonly IPocket pocket;
		private readonly ITimestamp timestamp;
		private readonly IGameSettings settings;

		private List<Transaction> transactions = new List<Transaction>();
		private List<SaveGame> saves = new List<SaveGame>();

		[Inject]
		public SaveGameService(IPocket pocket, ITimestamp timestamp, IGameSettings settings)
		{
			this.pocket = pocket;
			this.timestamp = timestamp;
			this.settings = settings;
		}

		public void Transaction(TransactionCurrency currency, string item, int price, int amount)
		{
			// The time is read when the transaction is recorded, not when the snapshot is built.
			transactions.Add(new Transaction {
				Timestamp = timestamp.Timestamp,
				Currency = currency,
				Item = item,
				Price = price,
				Amount = amount
			});
		}

		public GameData BuildSnapshot()
		{
			GameData data = new GameData();
			data.Version = VERSION;
			data.Coins = pocket.Currency;
			data.HasVip = pocket.HasNoAds;
			data.MusicVolume = settings.Music;
			data.SoundVolume = settings.Sound;
			data.Language = settings.CurrentLanguage;
			// ToArray copies the list, so transactions recorded later do not change a snapshot
			// that was already built.
			data.Transactions = transactions.ToArray();
			data.Saves = saves.ToArray();
			return data;
		}
	}
}
