using UnityEngine;

public static class App
{
	public class PlayedLevel
	{
		public LevelData Level;
	}

	private static User _user;
	private static Bundles _bundles;

	public static readonly Store Store = new Store();
	public static readonly ABTestManager ABTestManager = new ABTestManager();
	public static readonly PlayedLevel LastPlayedLevel = new PlayedLevel();
	/// <summary>Only read here: nothing in this code sets it.</summary>
	public static object SavedObjectives;

	public static User User
	{
		get { return _user ?? (_user = new User()); }
	}

	public static Bundles Bundles
	{
		get
		{
			if (_bundles == null)
			{
				var go = new GameObject("Bundles");
				Object.DontDestroyOnLoad(go);
				_bundles = go.AddComponent<Bundles>();
			}
			return _bundles;
		}
	}

	/// <summary>The user's progress already lives in PlayerPrefs; this writes them.</summary>
	public static void SaveGame()
	{
		PlayerPrefs.Save();
	}

	public static void PlayLevel(LevelData level)
	{
		LastPlayedLevel.Level = level;
		Application.LoadLevel("Mission");
	}

	/// <summary>Selects the region (null: the top one) and goes to the mode select.</summary>
	public static void GotoModeSelect(Region region)
	{
		User.Regions.Selected = region;
		Application.LoadLevel("ModeSelect");
	}
}
