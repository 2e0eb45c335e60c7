using UnityEngine;

/// <summary>
/// Lazy singleton with the fixed hero table. HeroIDs run from 1 to GetHeroCount(); a hero with
/// price 0 is free and starts unlocked.
/// </summary>
public class HeroManager {

    private static HeroManager _instance = null;

    /// <summary>
    /// Coin price of each of the 26 heroes, by HeroID - 1. The first two are free.
    /// </summary>
    private int[] _prices = {
        0, 0, 500, 800, 1000, 1200, 1500, 1800, 2000, 2500,
        3000, 3500, 4000, 4500, 5000, 6000, 7000, 8000, 9000, 10000,
        12000, 14000, 16000, 18000, 20000, 25000
    };

    private HeroManager()
    {
    }

    public static HeroManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new HeroManager();
        }
        return _instance;
    }

    public int GetHeroCount()
    {
        return _prices.Length;
    }

    public int GetHeroPrice(int heroID)
    {
        return _prices[heroID - 1];
    }
}
