// Stand-in for the ad services (the AdDecider interstitial chooser and the AdColony video manager):
// components the host puts in the scene; no ads are shown and no rewarded video is ever available.
using UnityEngine;

public class AdDecider : MonoBehaviour
{
	public static AdDecider _instance;

	void Awake()
	{
		_instance = this;
	}

	public void ShowAd()
	{
		Debug.Log("AdDecider: no interstitial ad to show");
	}

	public void ShowAdChallenege()
	{
		Debug.Log("AdDecider: no challenge ad to show");
	}
}

public class AdcolonyManager : MonoBehaviour
{
	public static AdcolonyManager _instance;

	void Awake()
	{
		_instance = this;
	}

	public void ShowV4VCAds()
	{
		Debug.Log("AdColony: no rewarded video available");
		KeepPublicObject._instance.SetAdAvailable(false);
	}
}
