/*
 * Picks the text language from the device setting and starts the asynchronous loads of the config,
 * localized string and forbidden-word tables once per run. CTblStringEx builds prefixed keys over
 * the loaded string table.
 */
using Game.Frame;
using UnityEngine;

public class GameInit : MonoBehaviour
{
	public enum ELanguage : int
	{
		Chinese = 0,
		English = 1
	}


	public ELanguage lang = ELanguage.Chinese;

	string[] lang_options = new string[] {
		"zh-cn",
		"en-us" };

	void Awake()
    {
        Init();
    }


	/// <summary>
	/// The language is chosen on every call, but the tables load only once, because hasLoaded is
	/// static and shared by all instances.
	/// </summary>
	public void Init()
	{
		if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			lang = ELanguage.Chinese;
        }
		else {
			lang = ELanguage.English;
		}

		if (hasLoaded)
		{
			Debug.Log("Data Has Loaded");
			return;
		}

		CTblConfig.Instance.LoadAsync("Data/Config.csv");
		// The enum value indexes lang_options, so English gives Data/lang/en-us.csv.
		CTblString.Instance.LoadAsync(string.Format("Data/lang/{0}.csv", lang_options[(int)lang]));
		CTblForbiddenWord.Instance.LoadAsync("Data/ForbiddenWord.csv");
		hasLoaded = true;
		Debug.Log("DataLoader success!");
	}

	static bool hasLoaded = false;
}


public class CTblStringEx : Singleton<CTblStringEx>
{
	public string GetEnemyName(string enemyID)
	{

		string key = string.Format("EnemyName_{0}", enemyID);
		return CTblString.Instance.GetValue(key);
	}

	public string GetEnemyAbility(string enemyID)
	{
		string key = string.Format("EnemyAbility_{0}", enemyID);
		return CTblString.Instance.GetValue(key);
	}



	public string GetUnitName(string unitID)
	{
		string key = string.Format("UnitName_{0}", unitID);
		return CTblString.Instance.GetValue(key);
	}

	public string GetQuestName(string questID)
	{
		string key = string.Format("QuestName_{0}", questID);
		return CTblString.Instance.GetValue(key);
	}

	public string GetSkillName(string skillID)
	{
		string key = string.Format("SkillName_{0}", skillID);
		return CTblString.Instance.GetValue(key);
	}
}
