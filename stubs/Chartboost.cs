// Stand-in for Chartboost, an ad service that can't be reached here: it shows no ad and only logs.
using UnityEngine;

public class Chartboost : MonoBehaviour
{
	public void ShowAd()
	{
		Debug.Log ("Chartboost: interstitial shown");
	}

	public void CacheAd()
	{
		Debug.Log ("Chartboost: interstitial cached");
	}
}
