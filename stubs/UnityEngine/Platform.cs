// Stand-in for the engine's platform services (UnityEngine): saved prefs, system language,
// streaming assets and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Keeps every key in PlayerPrefs.txt in the working directory, read back on first use.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                return prefs ??= File.Exists(file)
                    ? File.ReadAllLines(file).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1])
                    : new Dictionary<string, string>();
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        /// <summary>
        /// Only Save writes the file; Unity also writes prefs when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(file, Prefs.Select(pair => pair.Key + "\t" + pair.Value));
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
        }
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        Unknown
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                if (culture.StartsWith("zh"))
                    return culture == "zh-CN" || culture == "zh-SG" || culture.StartsWith("zh-Hans") ? SystemLanguage.ChineseSimplified : SystemLanguage.ChineseTraditional;
                // Every language but Chinese and English reports Unknown here, where Unity names
                // many more.
                return culture.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
