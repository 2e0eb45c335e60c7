// Stand-in for the phone store's billing service behind the game's IAPConnection. There is no
// store here: every purchase is answered unpaid ("FAIL"). Only a test's own call may set
// PaidForTest, which makes the next purchases answer paid with the product id, as a store does.
namespace Billing
{
	public static class StoreBilling
	{
		public static bool PaidForTest = false;

		public static string Purchase(string productId)
		{
			UnityEngine.Debug.Log("StoreBilling Purchase " + productId + " paid=" + PaidForTest);
			return PaidForTest ? productId : "FAIL";
		}
	}
}
