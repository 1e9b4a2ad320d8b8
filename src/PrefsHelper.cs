/*
 * Wraps PlayerPrefs keys for money, sound, music, steering type and high score. Missing keys fall
 * back to defaults: 0 money, sound and music on, steering type 1, high score 0. Only SetHighScore
 * writes to disk at once; other setters need Save.
 */
using UnityEngine;

public class PrefsHelper  {
	
	public static int GetMoney()
	{
		return PlayerPrefs.GetInt("player_money", 0);
	}
	
	public static void SetMoney(int money)
	{
		PlayerPrefs.SetInt("player_money", money);
	}
	
	/// <summary>
	/// Reads and writes back the sum; a negative amount lowers the balance, and nothing clamps it
	/// at zero.
	/// </summary>
	public static void AddMoney(int money)
	{
		int currentValue = PlayerPrefs.GetInt("player_money", 0);
		PlayerPrefs.SetInt("player_money", currentValue + money);
	}
		
	public static bool IsSoundOn()
	{
		// Stored as 1 or 0; any value other than 1 reads as off.
		return PlayerPrefs.GetInt("is_sound_on", 1) == 1;
	}
	
	public static void SetSoundOn(bool status)
	{
		PlayerPrefs.SetInt("is_sound_on", status ? 1 : 0);
	}
	
	public static bool IsMusicOn()
	{
		return PlayerPrefs.GetInt("is_music_on", 1) == 1;
	}
	
	public static void SetMusicOn(bool status)
	{
		PlayerPrefs.SetInt("is_music_on", status ? 1 : 0);
	}
	
	
	public static void SetSteeringTypeIndex(int index)
	{
		PlayerPrefs.SetInt("steering_type", index);
	}
	
	public static int GetSteeringTypeIndex()
	{
		return PlayerPrefs.GetInt("steering_type", 1);
	}
	
	public static void Save()
	{
		PlayerPrefs.Save();
	}

	public static void SetHighScore(int score)
	{
		PlayerPrefs.SetInt("high_score", score);
		PlayerPrefs.Save();
	}
	
	public static int GetHighScore()
	{
		return PlayerPrefs.GetInt("high_score", 0);
	}
}
