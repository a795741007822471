// The start: registers the levels, then reads commands from standard input and runs a frame after
// each. The log is printed as it comes.
using System;
using System.Linq;
using UnityEngine;

public static class Commands
{
	public const string Help = "Commands: hangar R M, click NAME [N], press NAME [N], tap X Y, key NAME, wait S, "
		+ "complete S1 S2 S3 REWARD VIDEO XP, fail PRICE RETRY CAUSE, show, quit";

	public static void Main()
	{
		Setup();
		Console.WriteLine(Help);
		string line;
		// Stops at the end of input, or when Run returns false after quit.
		while ((line = Console.ReadLine()) != null && Run(line))
		{
		}
		Host.Quit();
	}

	public static void Setup()
	{
		Host.Register("Hangar", Levels.Hangar);
		Host.Register("Mission", Levels.Mission);
	}

	/// <summary>Runs one command, then a frame; false after quit.</summary>
	public static bool Run(string line)
	{
		// Empty entries are removed, so repeated spaces don't create blank words.
		var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			// A blank line gives the empty word, which falls to the default and prints the help.
			switch (w.Length == 0 ? "" : w[0])
			{
			case "hangar": // what the mode select would do
				// Picks the region by its Number and the mission by its zero-based index in that
				// region.
				var region = App.User.Regions.Find(r => r.Number == int.Parse(w[1]));
				App.User.Regions.Selected = region;
				region.SelectedLevel = region[int.Parse(w[2])];
				Application.LoadLevel("Hangar");
				break;
			case "click":
			case "press":
				// N counts from 1 among active objects with that name; without it, the first one
				// is used.
				var target = Host.Objects.Where(o => o.activeInHierarchy && o.name == w[1]).ElementAt(w.Length > 2 ? int.Parse(w[2]) - 1 : 0);
				target.SendMessage(w[0] == "click" ? "OnClick" : "OnPress");
				break;
			case "tap":
				Host.Touch(float.Parse(w[1]), float.Parse(w[2]));
				break;
			case "key":
				Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				break;
			case "wait":
				// Runs one frame fewer than the wait spans, because Run adds a frame after the
				// command: with a 0.05 s FrameTime, wait 1 runs 19 frames here and 1 after.
				for (var i = 1; i < Math.Round(float.Parse(w[1]) / Host.FrameTime); i++)
				{
					Host.Frame();
				}
				break;
			case "complete":
				UnityEngine.Object.FindObjectOfType<LevelController>().Complete(w[1] == "1", w[2] == "1", w[3] == "1", int.Parse(w[4]), int.Parse(w[5]), int.Parse(w[6]));
				break;
			case "fail":
				// The words after the retry flag are joined back into the cause.
				UnityEngine.Object.FindObjectOfType<LevelController>().Fail(int.Parse(w[1]), w[2] == "1", string.Join(" ", w.Skip(3)));
				break;
			case "show":
				Show();
				// show returns before the frame, so printing doesn't advance time.
				return true;
			case "quit":
				return false;
			default:
				Console.WriteLine(Help);
				return true;
			}
		}
		catch (Exception e)
		{
			// Any failure, such as a missing word or a bad number, is printed, and reading goes on
			// without a frame.
			Console.WriteLine("Can't do '" + line + "': " + e.Message);
			return true;
		}
		Host.Frame();
		return true;
	}

	/// <summary>The renderer's stand-in: each active object with its label, bar value or sound.</summary>
	private static void Show()
	{
		foreach (var o in Host.Objects.Where(o => o.activeInHierarchy))
		{
			var label = o.GetComponent<UILabel>();
			var bar = o.GetComponent<UIProgressBar>();
			var sound = o.GetComponent<AudioSource>();
			var particles = o.GetComponent<ParticleSystem>();
			Console.WriteLine(o.name + (label ? " \"" + label.text + "\"" : "") + (bar ? " " + bar.value.ToString("0.00") : "")
				+ (sound && sound.isPlaying ? " (sound)" : "") + (particles && particles.isPlaying ? " (particles)" : ""));
		}
	}
}
