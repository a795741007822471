/*
 * A level whose completed flag is kept in PlayerPrefs under its UniqueId.
 */
using UnityEngine;

public class LevelData : ScriptableObject
{
	public string UniqueId;

	public bool Completed
	{
		get { return PlayerPrefs.GetInt("Completed" + UniqueId) == 1; }
		set { PlayerPrefs.SetInt("Completed" + UniqueId, value ? 1 : 0); }
	}
}
