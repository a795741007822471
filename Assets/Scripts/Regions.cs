using System.Collections.Generic;
using System.Linq;

public class Regions : List<Region>
{
	private Region _selected;

	public Region Selected
	{
		get { return _selected ?? Top; }
		set { _selected = value; }
	}

	public LevelData SelectedLevel { get { return Selected.SelectedLevel; } }

	/// <summary>The first region that is not hidden and has a mission not completed, else the last.</summary>
	public Region Top
	{
		get { return this.FirstOrDefault(r => !r.Hidden && r.Any(l => !l.Completed)) ?? this.Last(); }
	}
}
