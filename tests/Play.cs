using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new install: no prefs, no bundles, an empty level.
/// </summary>
public abstract class Play
{
	protected Play()
	{
		Commands.Setup();
		PlayerPrefs.DeleteAll();
		App.SavedObjectives = null;
		App.User.Regions.Selected = null;
		App.User.Regions.ForEach(region => region.SelectedLevel = null);
		UnityEngine.Object.Destroy(App.Bundles.gameObject);
		Application.LoadLevel("Empty");
		Run("wait 0.1");
	}

	/// <summary>Types commands into the start, each followed by a frame; returns what was printed.</summary>
	protected static string Run(params string[] commands)
	{
		return Log(() => Array.ForEach(commands, c => Commands.Run(c)));
	}

	protected static string Log(Action action)
	{
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
