using UnityEngine;

public class ABTestManager
{
	public enum TestGroup
	{
		iapPlanesGoFirst
	}

	/// <summary>A group 0-3, drawn once per install and kept in PlayerPrefs.</summary>
	public int GetGroup(TestGroup test)
	{
		var key = "ABTest" + test;
		if (!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key, new System.Random().Next(4));
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetInt(key);
	}
}
