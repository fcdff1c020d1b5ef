/*
 * Tests GameData, the saved progress. The constructor empties PlayerPrefs and calls Load, so every
 * test begins from the defaults on the shared singleton. The tests check that Save then Load
 * brings the fields back, that ChangeCoin refuses to go below zero, and that an unlocked hero is
 * still unlocked after a load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The scripts keep static state (singletons, Modules, prefs), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameDataTests
{
    /// <summary>
    /// Every test uses the same instance, so its fields carry over unless the constructor reloads
    /// them.
    /// </summary>
    readonly GameData data = GameData.Instance;

    public GameDataTests()
    {
        PlayerPrefs.DeleteAll();
        // Load on emptied prefs falls back to the defaults that the first assertion expects.
        data.Load();
    }

    [Fact]
    public void SaveThenLoadBringsBackProgressAndFirstLoadGivesDefaults()
    {
        Assert.Equal((2, 1, 0, 0), (data.MaxLevelUnlock, data.LevelSelected, data.Coin, data.HeroSelected));
        Assert.Equal(new List<int> { 0 }, data.HeroUnlockList);

        data.MaxLevelUnlock = 7;
        data.LevelSelected = 5;
        data.Coin = 40;
        data.HeroSelected = 3;
        data.HeroUnlockList = new List<int> { 0, 3 };
        data.Save();
        // Zeroing the fields after Save shows that Load reads them back from prefs rather than
        // finding them still in memory.
        data.MaxLevelUnlock = data.LevelSelected = data.Coin = data.HeroSelected = 0;
        data.Load();

        Assert.Equal((7, 5, 40, 3), (data.MaxLevelUnlock, data.LevelSelected, data.Coin, data.HeroSelected));
        Assert.Equal(new List<int> { 0, 3 }, data.HeroUnlockList);
    }

    [Fact]
    public void ChangeCoinEarnsSpendsAndRefusesASpendBelowZero()
    {
        Assert.True(data.ChangeCoin(5));
        Assert.True(data.ChangeCoin(-3));
        // Coin is 2 after +5 then -3, so a second -3 would give -1; it is refused and Coin stays
        // at 2.
        Assert.False(data.ChangeCoin(-3));
        Assert.Equal(2, data.Coin);

        // Reloading still gives 2, so ChangeCoin stores its change without a call to Save.
        data.Load();
        Assert.Equal(2, data.Coin);
    }

    [Fact]
    public void UnlockedHeroOutlivesALoad()
    {
        data.UnlockHero(2);
        data.Load();

        Assert.True(data.HasUnlockHero(2));
        Assert.False(data.HasUnlockHero(1));
    }
}
