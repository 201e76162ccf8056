// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (not its code): the typed Set/Get/HasKey that the game
// calls, kept unencrypted in PlayerPrefs as invariant-culture strings (round-trip format for float and
// double); an absent or unreadable key gives 0, false or "".
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key) => PlayerPrefs.GetString(key, "");

        public static void SetInt(string key, int value) => SetString(key, value.ToString(Invariant));
        public static int GetInt(string key) =>
            int.TryParse(GetString(key), NumberStyles.Integer, Invariant, out int value) ? value : 0;

        public static void SetFloat(string key, float value) => SetString(key, value.ToString("R", Invariant));
        public static float GetFloat(string key) =>
            float.TryParse(GetString(key), NumberStyles.Float, Invariant, out float value) ? value : 0f;

        public static void SetDouble(string key, double value) => SetString(key, value.ToString("R", Invariant));
        public static double GetDouble(string key) =>
            double.TryParse(GetString(key), NumberStyles.Float, Invariant, out double value) ? value : 0d;

        public static void SetBool(string key, bool value) => SetString(key, value ? "1" : "0");
        public static bool GetBool(string key) => GetString(key) == "1";
    }
}
