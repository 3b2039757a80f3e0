/*
 * Stores booleans in PlayerPrefs as the integers 1 and 0. Any nonzero stored value reads back as
 * true.
 */
using UnityEngine;

public class PlayerPrefsX
{
	public PlayerPrefsX()
	{
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	
	public static bool GetBool(string key)
	{
		// A missing key reads as 0, so this returns false.
		return PlayerPrefs.GetInt(key) != 0;
	}
	
	public static bool GetBool(string key, bool defaultValue)
	{
		if(PlayerPrefs.HasKey(key)) 
		{
			return GetBool(key);
		}
		
		return defaultValue;
	}
}
