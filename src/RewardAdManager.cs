using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Gives the player the reward of a rewarded video they watched to the end.
/// </summary>
public class RewardAdManager : MonoBehaviour {

	private static RewardAdManager _instance = null;

	void Awake () {
		_instance = this;
	}

	public static RewardAdManager GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// The reward Chartboost reports is paid in coins.
	/// </summary>
	public void HandleChartboostRewardVideoComplete(CBLocation location, int reward)
	{
		Debug.Log("RewardAdManager reward " + reward + " at " + location);
		UserManager.GetInstance().AddCorns(reward);
	}
}
