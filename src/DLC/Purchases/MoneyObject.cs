/*
 * A label that shows the gold coin balance. Each enabled instance joins a static list so that
 * UpdateAll can refresh every visible label, and disabling removes it from the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DLC.Purchases
{
	public class MoneyObject : MonoBehaviour
	{
		private static List<MoneyObject> _all;

		public UILabel value;

		public static void UpdateAll()
		{
			if (_all != null)
			{
				foreach (MoneyObject item in _all)
				{
					item.Change();
				}
			}
		}

		private static void AddToAll(MoneyObject item)
		{
			if (_all == null)
			{
				_all = new List<MoneyObject>();
			}
			_all.Add(item);
		}

		private static void RemoveFromAll(MoneyObject item)
		{
			if (_all != null)
			{
				_all.Remove(item);
			}
		}

		public void Change()
		{
			// Unity's bool conversion skips a label that is unassigned or destroyed.
			if (value)
			{
				value.text = GameStoreAssets.GetMoneyBalance().ToString();
			}
		}

		private void OnEnable()
		{
			AddToAll(this);
			// When no label is assigned, falls back to a UILabel on the same GameObject.
			if (!value)
			{
				value = GetComponent<UILabel>();
			}
			Change();
		}

		private void OnDisable()
		{
			RemoveFromAll(this);
		}
	}
}
