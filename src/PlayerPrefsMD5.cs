using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// PlayerPrefs with each value signed by the MD5 of its key and value. A value whose signature does
/// not match reads as the default, as a missing key does.
/// </summary>
public static class PlayerPrefsMD5
{
	public static int GetInt(string key)
	{
		int value = PlayerPrefs.GetInt(key);
		return IsSigned(key, "" + value) ? value : 0;
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + "_md5", Signature(key, "" + value));
	}

	public static string GetString(string key)
	{
		string value = PlayerPrefs.GetString(key);
		return IsSigned(key, value) ? value : "";
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + "_md5", Signature(key, value));
	}

	static bool IsSigned(string key, string value)
	{
		return PlayerPrefs.GetString(key + "_md5") == Signature(key, value);
	}

	static string Signature(string key, string value)
	{
		return BitConverter.ToString(MD5.HashData(Encoding.UTF8.GetBytes(key + "=" + value))).Replace("-", "");
	}
}
