using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A region and its missions, in order.
/// </summary>
public class Region : List<LevelData>
{
	public int Number;
	public string Title;
	public bool Hidden;
	private LevelData _selectedLevel;

	/// <summary>By default its first mission not completed, else its last.</summary>
	public LevelData SelectedLevel
	{
		get { return _selectedLevel ?? this.FirstOrDefault(l => !l.Completed) ?? this.Last(); }
		set { _selectedLevel = value; }
	}
}
