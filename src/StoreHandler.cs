/*
 * Coin store. A button passes a product suffix, and InAppClicked prefixes it and starts the
 * purchase with this object as the callback. PurchaseSuccessful matches the returned id, hides
 * that pack's button and adds the coins to the PlayerPrefs total. Failed purchases are ignored,
 * and Back hides the store and refreshes the coin count on the robot selection screen.
 */
using UnityEngine;

public class StoreHandler : MonoBehaviour,IGSSInAppPurchases {

	public RobotSelectionHandler RobotSelectionhandler;

	public GameObject coins500Button;
	public GameObject coins1000Button;
	public GameObject coins2000Button;

	private string get500coins = "com.example.game.get500coins";
	private string get1000coins = "com.example.game.get1000coins";
	private string get2000coins = "com.example.game.get2000coins";
	private string prefix = "com.example.game.";


	public void InAppClicked(string postfix)
	{
		SoundManager.instance.PlayButtonClickSound ();
		// For example, the suffix get1000coins yields exactly the get1000coins id that
		// PurchaseSuccessful tests.
		string prod = prefix + postfix;
		Debug.Log("Going to Purchase "+prod);
		GSSInAppPurchases.PurchaseItem(prod,this);
	}


	public void PurchaseSuccessful(string id)
	{
		// An id that matches none of the three packs falls through and changes nothing.
		if (id.Equals(get500coins))
		{
			coins500Button.SetActive(false);
			Get500Coins();
			ConsoliGSSUtills.log(ConsoliAds.Instance.productName + " => Store => 500 coins Purchased");
			Debug.Log("500 coins Purchased");
		}
		else if (id.Equals(get1000coins))
		{
			coins1000Button.SetActive(false);
			Get1000Coins();
			ConsoliGSSUtills.log(ConsoliAds.Instance.productName + " => Store => 1000 coins Purchased");
			Debug.Log("1000 coins Purchased");
		}
		else if (id.Equals(get2000coins))
		{
			coins2000Button.SetActive(false);
			Get2000Coins();
			ConsoliGSSUtills.log(ConsoliAds.Instance.productName + " => Store => 2000 coins Purchased");
			Debug.Log("2000 coins Purchased");
		}
	}

	public void PurchaseFailed(string id)
	{ }

	public void BackButtonClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();
		gameObject.SetActive (false);
		RobotSelectionhandler.SetTotalCoins ();
	}

	public void Get500Coins()
	{
		// Read, add, then write, with a default of 0: a stored 120 becomes 620.
		PlayerPrefs.SetInt(MyPlayerPrefs.coins,PlayerPrefs.GetInt(MyPlayerPrefs.coins,0)+500);
	}

	public void Get1000Coins()
	{
		PlayerPrefs.SetInt(MyPlayerPrefs.coins,PlayerPrefs.GetInt(MyPlayerPrefs.coins,0)+1000);
	}

	public void Get2000Coins()
	{
		PlayerPrefs.SetInt(MyPlayerPrefs.coins,PlayerPrefs.GetInt(MyPlayerPrefs.coins,0)+2000);
	}
}
