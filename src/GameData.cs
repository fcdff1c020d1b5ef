/*
 * Keeps the player's progress, coins and unlocked heroes in one shared instance, read from
 * PlayerPrefs by Load and written back by Save. Load must run before anything touches
 * HeroUnlockList, since only Load creates the list. UnlockHero and ChangeCoin save right after
 * each change, while fields set directly persist only at the next Save.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Frame;

public class GameData : Singleton<GameData>
{
    public int TotalLevel = 36;// 총 레벨수
    public int MaxLevelUnlock = 2; // 풀린레벨
    public int LevelSelected = 1; // 선택된 레벨

    public float Height;
    public int Coin;

    public int HeroSelected = 0;
    public List<int> HeroUnlockList;

    public void Load()
    {
        MaxLevelUnlock = PlayerPrefs.GetInt("MaxLevelUnlock", 2);
        LevelSelected = PlayerPrefs.GetInt("LevelSelected", 1);
        Coin = PlayerPrefs.GetInt("Coin", 0);
        HeroSelected = PlayerPrefs.GetInt("HeroSelected", 0);

        // The list is stored as ids joined by semicolons, for example "0;3;5", and Save writes it
        // back the same way. The default "0" means a fresh save starts with hero 0 unlocked.
        string heroUnlockStr = PlayerPrefs.GetString("HeroUnlockList", "0");
        string[] items = heroUnlockStr.Split(';');
        HeroUnlockList = new List<int>();
        for (int i = 0; i < items.Length; i++)
        {
            HeroUnlockList.Add(int.Parse(items[i]));
        }
    }

    public void UnlockHero( int heroId)
    {
        HeroUnlockList.Add(heroId);
        Save();
    }

    public bool HasUnlockHero(int heroId)
    {
        foreach(var i in HeroUnlockList)
        {
            if(i == heroId)
            {
                return true;
            }
        }
        return false;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("MaxLevelUnlock", MaxLevelUnlock);
        PlayerPrefs.SetInt("LevelSelected", LevelSelected);
        PlayerPrefs.SetInt("Coin", Coin);
        PlayerPrefs.SetInt("HeroSelected", HeroSelected);

        string heroUnlockStr = string.Empty;
        for(int i=0;i<HeroUnlockList.Count;i++)
        {
            heroUnlockStr += HeroUnlockList[i].ToString();
            if (i < HeroUnlockList.Count- 1)
                heroUnlockStr += ";";
        }
        PlayerPrefs.SetString("HeroUnlockList", heroUnlockStr);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Applies a coin change and returns whether it was made. Only a deduction that would push the
    /// balance below zero is refused, leaving Coin unchanged: with Coin 10, -15 returns false and
    /// -10 leaves 0. Gains are always applied. With showEffect the signed amount, such as "+5",
    /// goes into the first child of the bonus effect, whose animation restarts from its first
    /// frame.
    /// </summary>
    public bool ChangeCoin( int bonusCoin, bool showEffect = false)
    {
        if (bonusCoin < 0)
        {
            if (Coin + bonusCoin < 0)//금화가 부족합니다
            {
                return false;
            }
        }
        Coin += bonusCoin;

        if (showEffect)
        {
            string str = bonusCoin.ToString();
            if (bonusCoin > 0)
            {
                str = "+" + str;
            }
            GameManager.Instance.effectBonus.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = str;
            GameManager.Instance.effectBonus.SetActive(true);
            GameManager.Instance.effectBonus.GetComponent<Animator>().Play("CoinsBonusPlay", 0, 0);
            GameManager.Instance.PlayAudioBonus();
        }
        Save();
        return true;
    }
}
