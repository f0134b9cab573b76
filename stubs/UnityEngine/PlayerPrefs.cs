// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        static string Un64(string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));

        static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (prefs != null) Save(); }; }

        static Dictionary<string, string> Prefs
        {
            get
            {
                string path = FilePath;
                if (prefs != null && loadedFrom == path) return prefs;
                prefs = new Dictionary<string, string>(); loadedFrom = path;
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        var p = line.Split(' ');
                        if (p.Length == 2) prefs[Un64(p[0])] = Un64(p[1]);
                    }
                return prefs;
            }
        }

        /// <summary>
        /// Only string values exist in this stub; Unity's PlayerPrefs also stores ints and floats
        /// and offers HasKey, DeleteKey and DeleteAll.
        /// </summary>
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(kv => B64(kv.Key) + " " + B64(kv.Value)));
    }
}
