/*
 * Fills a shop button's labels: the price as given and the coin amount, e.g. 500 becomes "+ 500 "
 * followed by the localized coins word.
 */
using UnityEngine;
using SmartLocalization;

public class ShopButton : MonoBehaviour {

	public UILabel lableCost;
	public UILabel lableCoins;
	public void SetValues (int coins, string cost)
	{
		lableCost.text = cost;
		lableCoins.text = "+ " + coins.ToString () + " " +LanguageManager.Instance.GetTextValue ("keyCoins");
	}


}
