// Stand-in for Unity Ads, namespace UnityEngine.Advertisements.
// Nothing goes over the network and nothing is drawn: after Initialize an ad is always ready.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool initialized;

        /// <summary>The stand-in plays the part of a phone, where Unity Ads is supported.</summary>
        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show()
        {
            Debug.Log("Unity Ads stand-in: ad shown and closed");
        }
    }
}
