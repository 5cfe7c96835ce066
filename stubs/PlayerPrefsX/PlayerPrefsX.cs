// Replacement of PlayerPrefsX, the PlayerPrefs add-on: the Get/Set pairs the game's scripts call,
// each value kept under its own key in UnityEngine.PlayerPrefs, so PlayerPrefs.HasKey sees it.
// A bool is the int 0 or 1. The others are strings: an int array "1,2,3", a bool array "0110",
// a Vector3 "x|y|z", a Color "r|g|b|a", floats written in their round-trip ("R") form so every
// value comes back exactly. A missing key gives false, an empty array, Vector3.zero or Color.black.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static bool GetBool(string name)
	{
		return PlayerPrefs.GetInt(name) == 1;
	}

	public static void SetIntArray(string key, int[] intArray)
	{
		string[] parts = new string[intArray.Length];
		for (int i = 0; i < intArray.Length; i++)
		{
			parts[i] = intArray[i].ToString(CultureInfo.InvariantCulture);
		}
		PlayerPrefs.SetString(key, string.Join(",", parts));
	}

	public static int[] GetIntArray(string key)
	{
		string s = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : "";
		if (s == "")
		{
			return new int[0];
		}
		string[] parts = s.Split(',');
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			values[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
		}
		return values;
	}

	public static void SetBoolArray(string key, bool[] boolArray)
	{
		char[] chars = new char[boolArray.Length];
		for (int i = 0; i < boolArray.Length; i++)
		{
			chars[i] = boolArray[i] ? '1' : '0';
		}
		PlayerPrefs.SetString(key, new string(chars));
	}

	public static bool[] GetBoolArray(string key)
	{
		string s = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : "";
		bool[] values = new bool[s.Length];
		for (int i = 0; i < s.Length; i++)
		{
			values[i] = s[i] == '1';
		}
		return values;
	}

	public static void SetVector3(string key, Vector3 vector)
	{
		SetFloats(key, vector.x, vector.y, vector.z);
	}

	public static Vector3 GetVector3(string key)
	{
		float[] f = GetFloats(key, 3);
		return f == null ? Vector3.zero : new Vector3(f[0], f[1], f[2]);
	}

	public static void SetColor(string key, Color color)
	{
		SetFloats(key, color.r, color.g, color.b, color.a);
	}

	public static Color GetColor(string key)
	{
		float[] f = GetFloats(key, 4);
		return f == null ? Color.black : new Color(f[0], f[1], f[2], f[3]);
	}

	static void SetFloats(string key, params float[] values)
	{
		string[] parts = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
		}
		PlayerPrefs.SetString(key, string.Join("|", parts));
	}

	// Null when the key is missing or does not hold count floats.
	static float[] GetFloats(string key, int count)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return null;
		}
		string[] parts = PlayerPrefs.GetString(key).Split('|');
		if (parts.Length != count)
		{
			return null;
		}
		float[] values = new float[count];
		for (int i = 0; i < count; i++)
		{
			values[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
		}
		return values;
	}
}
