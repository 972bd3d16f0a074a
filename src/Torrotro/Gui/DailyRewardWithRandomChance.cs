/*
 * Picks the rewards offered on each daily reward visit. Trick first resets the stored day to 0
 * when more than two days have passed since the previous call. It then takes that day's
 * configuration, clamped to the last configured day, and advances the stored day. Finally it draws
 * three distinct reward entries, weighted by their Chance values. Both the day and the last call
 * time are stored through IDataService.
 */
using System;
using System.Collections.Generic;
using Acme;
using Acme.Cloud.DataService;
using Acme.Rewards;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
	public class DailyRewardWithRandomChance : IRewardMagic
	{
		private const string DAY = "coloring.Rewards.Day";
		private const string TIMESTAMP = "coloring.Rewards.DayTimestamp";
		/// <summary>
		/// One day in seconds (86400), used to measure the gap between calls.
		/// </summary>
		private const long DAY_LENGTH = 24 * 60 * 60;
		private readonly Settings settings;
		private readonly IDataService dataService;
		private readonly ITimestamp timestamp;

		[Inject]
		public DailyRewardWithRandomChance(IDataService dataService, Settings settings, ITimestamp timestamp)
		{
			this.dataService = dataService;
			this.settings = settings;
			this.timestamp = timestamp;
		}

		private long Abs(long a)
		{
			return a < 0 ? -a : a;
		}

		private void CheckAndReset()
		{
			var today = timestamp.Timestamp;
			// On the first run nothing is stored, so the default is today and the gap is 0.
			var previous = dataService.GetLong(TIMESTAMP, today);
			dataService.SetLong(TIMESTAMP, today);
			var diff = today - previous;

			// The second condition decides the result: a gap of 1.5 days keeps the streak, while a
			// gap of 2.5 days resets it.
			if (diff > DAY_LENGTH && diff > 2 * DAY_LENGTH)
			{
				Day = 0;
			}
		}

		public int Day
		{
			// Clamped, so a streak longer than the configuration keeps reusing the last configured
			// day.
			get { return Mathf.Min(dataService.GetInt(DAY, 0), settings.Days.Length - 1); }
			set { dataService.SetInt(DAY, value); }
		}

		public Reward[] Trick()
		{
			CheckAndReset();

			var day = settings.Days[Day];
			Day++;

			var sum = 0;

			for (int i = 0, max = day.rewards.Length; i < max; i++)
				sum += day.rewards[i].Chance;

			var indices = new List<int>();

			while (indices.Count < 3)
			{
				// Integer Random.Range excludes sum, so index falls in [0, sum).
				var index = UnityEngine.Random.Range(0, sum);

				// Walks the cumulative ranges: with chances 5, 3 and 2 (sum 10), index 6 falls in
				// [5, 8) and picks entry 1. Repeats are ignored, and the outer loop keeps drawing
				// until three distinct indices exist.
				for (int i = 0, max = day.rewards.Length, current = 0; i < max; i++)
					if (index >= current && index < current + day.rewards[i].Chance)
					{
						if (!indices.Contains(i)) indices.Add(i);
						break;
					}
					else current += day.rewards[i].Chance;
			}

			var rewards = new List<Reward>();

			// Rewards come back in draw order, not configuration order.
			for (int i = 0, max = indices.Count; i < max; i++)
				rewards.Add(day.rewards[indices[i]]);

			return rewards.ToArray();
		}

		[Serializable]
		public class Settings
		{
			public DailyReward[] Days;
		}
	}
}
