using UnityEngine;

/// <summary>
/// Keeps the limited-time pack on offer ("LPack") and whether it was already bought.
/// </summary>
public class LimitTimeProductManager : MonoBehaviour {

	private static LimitTimeProductManager _instance = null;

	private const string OFFER_DISABLED_RECORD = "LimitOfferDisabled";

	// What one pack holds.
	public int offerCoin = 50;
	public int offerCorn = 1000;
	public int offerLive = 5;
	public int offerShovel = 1;
	public int offerCandyChange = 1;
	public int offerWinBoomCandy = 1;
	public int offerExtraStep = 1;

	void Awake () {
		_instance = this;
	}

	public static LimitTimeProductManager GetInstance()
	{
		return _instance;
	}

	public void GetOfferNums(out int numCoin, out int numCorn, out int numLive, out int numShovel, out int numCandyChange, out int numWinBoomCandy, out int numExtraStep)
	{
		numCoin = offerCoin;
		numCorn = offerCorn;
		numLive = offerLive;
		numShovel = offerShovel;
		numCandyChange = offerCandyChange;
		numWinBoomCandy = offerWinBoomCandy;
		numExtraStep = offerExtraStep;
	}

	/// <summary>
	/// The pack is sold once; after the purchase it is no longer offered.
	/// </summary>
	public void DisalbeCurrentOffer()
	{
		PlayerPrefs.SetInt(OFFER_DISABLED_RECORD, 1);
		PlayerPrefs.Save();
	}
}
