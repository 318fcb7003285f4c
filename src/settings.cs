/*
 * Mirrors the sound manager's music and sound levels in two sliders and pushes slider changes back
 * to it. Also handles the rate-us, back and remove-ads buttons. The purchase is started with this
 * object as the callback receiver, so PurchaseSuccessful runs afterwards; when the returned id
 * matches, it removes ads and hides the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class settings : MonoBehaviour,IGSSInAppPurchases {

	public Slider musicSlider;
	public Slider soundSlider;

	public GameObject removeAdsButton;

	string removeads="com.vg.moto.bike.robot.transform.flying.pigeon.spy.games.remove_ads";

	// Use this for initialization
	void Start () {
		// A stored RemoveAds value of 1 hides the button; with the default of 0 the button stays
		// visible.
		if (PlayerPrefs.GetInt ("RemoveAds", 0) == 1)
			removeAdsButton.SetActive (false);

		musicSlider.value = SoundManager.instance.musicValue;
		soundSlider.value = SoundManager.instance.soundValue;
	}
	
	public void MusicSliderValueChanged() {
		SoundManager.instance.musicValueChanged (musicSlider.value);
	}

	public void SoundSliderValueChanged() {
		SoundManager.instance.soundValueChanged (soundSlider.value);
	}

	public void RateUsClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();
		// Stores RateUs as 1 before the browser is sent to the rate URL.
		PlayerPrefs.SetInt ("RateUs", 1);

		Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
	}

	public void BackButtonClicked () {
		SoundManager.instance.PlayButtonClickSound ();
		Application.LoadLevel ("GamePlay");
	}

	public void RemoveAdsButtonClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();
		string id = removeads;
		Debug.Log("Going to Purchase "+id);
		GSSInAppPurchases.PurchaseItem(id, this);//Calling UnitySDK InApp Purchase
	}

	public void PurchaseSuccessful(string id)
	{
		//Check if Purchased productId is matching with any Purchase using Unique Product Id
		if (id.Equals (removeads)) {
			ConsoliGSSUtills.removeAds ();
			removeAdsButton.SetActive (false);
			ConsoliGSSUtills.log (ConsoliAds.Instance.productName+" => Store => Unlock All Levels Purchased");

			Debug.Log("Unlock All Levels Purchased");


		}
	}
	public void PurchaseFailed(string id)
	{
	}
}
