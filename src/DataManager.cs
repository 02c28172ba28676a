/*
 * Holds player preferences and stage definitions behind a lazily created instance. GetInstance
 * creates that instance on first use and loads both: preferences from a PlayerPrefs string through
 * Serializer, falling back to defaults when that yields null, and stages from a JSON array
 * resource keyed by level. SavePreference writes the current preferences back under the same key.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager {
    private static string KEY_PLAYER_PREF = "PLAYER_PREF";

    public static string path = "Data/";

    public static DataManager instance;

    [System.Serializable]
    public class Preference {
        public int highestLevel;
        public int hints;
        public int newbie;
        /// <summary>
        /// Defaults used when nothing could be loaded: level 1, 10 hints, newbie flag 1.
        /// </summary>
        public Preference() {
            highestLevel = 1;
            hints = 10;
            newbie = 1;
        }
    }
    private static Preference preference;
    private static Dictionary<int, Stage> stageMap;

    [System.Serializable]
    public class Stage {
        public int level;
        public int[] dices;
        public int portal;
        public int aisle;
        public int maxArithDice;
        public int arithDiceRate;

        public Stage() { }
    }

    public class JsonHelper {
        [System.Serializable]
        private class Wrapper<T> {
            public T[] array;
        }
        /// <summary>
        /// JsonUtility cannot parse a top-level JSON array, so the text is wrapped as the array
        /// field of an object first: [a,b] becomes { "array" : [a,b] }.
        /// </summary>
        public static T[] GetJsonArray<T>(string json) {
            string newJson = "{ \"array\" : " + json + " }";
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
            return wrapper.array;
        }
    }

    public static DataManager GetInstance() {
        if (instance == null) {
  			instance = new DataManager();
            LoadPreference();
            LoadStageData();
		}
		return instance;
    }

    public static void LoadPreference() {
        string preferenceString = PlayerPrefs.GetString(KEY_PLAYER_PREF, string.Empty);
        preference = Serializer.Deserialize<Preference>(preferenceString);

        if (preference == null) {
            preference = new Preference();
        }
    }

    public Preference GetPreference() {
        return preference;
    }

    public static void SavePreference() {
        string prefString = Serializer.ObjectToStringSerialize(preference);
        PlayerPrefs.SetString(KEY_PLAYER_PREF, prefString);
    }

    /// <summary>
    /// Reads Data/Stage from Resources; a missing asset leaves the map empty. Dictionary.Add throws
    /// on a level already in the map, whether repeated in the file or loaded again.
    /// </summary>
    public static void LoadStageData() {
        if (stageMap == null) {
            stageMap = new Dictionary<int, Stage>();
        }
        TextAsset txtAsset = (TextAsset)Resources.Load(path + "Stage", typeof(TextAsset));
        if (txtAsset == null) {
            return;
        }
        string jstr = txtAsset.text;
        var stageArr = JsonHelper.GetJsonArray<Stage>(jstr);
        for (var i = 0; i < stageArr.Length; ++i) {
            stageMap.Add(stageArr[i].level, stageArr[i]);
        }
    }

    /// <summary>
    /// Null when stages were never loaded or the level is missing.
    /// </summary>
    public Stage GetStage(int level) {
        if (stageMap == null) {
            return null;
        }
        if (stageMap.ContainsKey(level) == false) {
            return null;
        }
        return stageMap[level];
    }
}
