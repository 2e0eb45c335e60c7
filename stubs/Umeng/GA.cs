// Stand-in for the Umeng analytics Unity SDK (Umeng.GA). Events are written to the log, not sent.
namespace Umeng
{
    public static class GA
    {
        public enum PaySource
        {
            AppStore
        }

        public static void FailLevel(string level)
        {
            UnityEngine.Debug.Log("Umeng GA FailLevel " + level);
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            UnityEngine.Debug.Log("Umeng GA Pay " + cash + " " + source + " " + coin);
        }
    }
}
