using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screens under it: one is shown at a time, and Back returns to the one before.
/// </summary>
public class ScreenController : MonoBehaviour
{
	private UIScreen _current;
	private readonly Stack<UIScreen> _previous = new Stack<UIScreen>();

	public T GetScreen<T>() where T : UIScreen
	{
		return GetComponentInChildren<T>();
	}

	public void ShowScreen<T>() where T : UIScreen
	{
		var next = GetScreen<T>();
		if (_current != null && _current != next)
		{
			_current.Hide();
			_previous.Push(_current);
		}
		_current = next;
		_current.Show();
	}

	public void Back()
	{
		if (_previous.Count > 0)
		{
			_current.Hide();
			_current = _previous.Pop();
			_current.Show();
		}
	}
}
