using UnityEngine;
using Billing;

/// <summary>
/// Sends the player's purchases to the store. The store's answer (the product id when paid,
/// "FAIL" when not) goes to GameEngine.PurchaseCorns, which adds the pack and clears Purchasing.
/// </summary>
public class IAPConnection : MonoBehaviour {

	private static IAPConnection _instance = null;

	// Set while a purchase waits for the store's answer, so a second one is not started.
	public bool Purchasing = false;

	void Awake () {
		_instance = this;
	}

	public static IAPConnection GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// productId is one of the packs PurchaseCorns knows: dPack1 to dPack6 or LPack.
	/// </summary>
	public void Purchase(string productId)
	{
		if (Purchasing)
			return;
		Purchasing = true;
		GameEngine.GetInstance().PurchaseCorns(StoreBilling.Purchase(productId));
	}
}
