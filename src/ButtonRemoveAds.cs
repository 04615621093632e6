/*
 * Purchase button for ad removal: once the flag is set, either on load or after a successful
 * purchase, the button is disabled and its animator stopped.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ButtonRemoveAds : MonoBehaviour {

	void Awake ()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
		if (AdsManager.IsRemoveAds)
		{ 
 
			GetComponent<Button>().interactable = false;
			GetComponent<Animator>().enabled = false;
		}
	}
	
	void OnClick()
	{
		UnityIap.Instance.BuyConsumable("com.tormevex.ixralin.remove_ads", () =>
		{
			AdsManager.IsRemoveAds=true;
			GetComponent<Button>().interactable = false;
			GetComponent<Animator>().enabled = false;
			// Resets any scale the now-disabled animator left on the button.
			transform.localScale = Vector3.one;
		}, null);
	}
}
