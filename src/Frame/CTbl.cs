using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Game.Frame
{
    // A table of one "key,value" a line, split at the first comma.
    public class CTbl<T> : Singleton<T> where T : class, new()
    {
        protected Dictionary<string, string> rows = new Dictionary<string, string>();

        // Reads the table at path under the streaming assets; it is done when this returns.
        public void LoadAsync(string path)
        {
            rows.Clear();
            foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, path), Encoding.UTF8))
            {
                int comma = line.IndexOf(',');
                if (comma >= 0)
                    rows[line.Substring(0, comma)] = line.Substring(comma + 1);
            }
        }
    }

    public class CTblString : CTbl<CTblString>
    {
        // The key itself where the table has no row for it.
        public string GetValue(string key)
        {
            return rows.TryGetValue(key, out string value) ? value : key;
        }
    }

    public class CTblConfig : CTbl<CTblConfig>
    {
    }

    public class CTblForbiddenWord : CTbl<CTblForbiddenWord>
    {
    }
}
