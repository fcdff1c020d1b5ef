/*
 * Checks that GameInit takes its language from CurrentUICulture and loads the matching string
 * table. StartWithCulture sets the culture first, then clears the load flag, then adds the
 * component. Each new GameInit therefore loads its tables again.
 */
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameInitTests
{
    // GameInit loads the tables once per process; this lets it load them again, as a new process would.
    internal static void LetTablesLoadAgain()
    {
        // The flag is private and static, so reflection clears it. Without this, the zh-TW start
        // would keep the Chinese table.
        typeof(GameInit).GetField("hasLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    static GameInit StartWithCulture(string culture)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        LetTablesLoadAgain();
        return new GameObject("GameInit").AddComponent<GameInit>();
    }

    [Fact]
    public void InitLoadsTheStringTableOfTheSystemLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            Assert.Equal(GameInit.ELanguage.Chinese, StartWithCulture("zh-CN").lang);
            Assert.Equal("攀登者", CTblStringEx.Instance.GetUnitName("1"));

            // Traditional Chinese gets English.
            Assert.Equal(GameInit.ELanguage.English, StartWithCulture("zh-TW").lang);
            CTblStringEx strings = CTblStringEx.Instance;
            Assert.Equal("Crow", strings.GetEnemyName("2"));
            Assert.Equal("Flies, then dives", strings.GetEnemyAbility("1"));
            Assert.Equal("Runner", strings.GetUnitName("2"));
            Assert.Equal("Reach the roof", strings.GetQuestName("1"));
            Assert.Equal("Double jump", strings.GetSkillName("1"));
            // An id with no row gives back a placeholder of the key's prefix and the id, and does
            // not fail.
            Assert.Equal("QuestName_9", strings.GetQuestName("9"));
        }
        finally
        {
            // Restoring the culture keeps the later tests from running in the culture set here.
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
