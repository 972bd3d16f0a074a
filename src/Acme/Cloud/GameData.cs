/*
 * Defines the serializable records that make up a snapshot of the player's state, which
 * JsonUtility can store.
 */
using System;

namespace Acme.Cloud
{
	[Serializable]
	public class GameData
	{
		public int Version;

		public int Coins;
		public bool HasVip;

		public Transaction[] Transactions;
		public SaveGame[] Saves;

		/// <summary>
		/// A new snapshot starts with both volumes at 1 and the language "en" until these fields
		/// are overwritten.
		/// </summary>
		public float MusicVolume = 1;
		public float SoundVolume = 1;

		public string Language = "en";
	}

	[Serializable]
	public class SaveGame
	{
		public string Uid;
		public string Data;
	}

	[Serializable]
	public class Transaction
	{
		public long Timestamp;
		public TransactionCurrency Currency;
		public string Item;
		public int Price;
		public int Amount;
	}
}
