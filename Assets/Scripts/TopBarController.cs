/*
 * The top bar's buttons: back runs the last registered action, or nothing if none was registered.
 */
using System;
using UnityEngine;

public class TopBarController : MonoBehaviour
{
	public event Action EventMoreCoinsPressed;
	private Action _back;

	public void RegisterBack(Action back)
	{
		_back = back;
	}

	public void BackPressed()
	{
		if (_back != null)
		{
			_back();
		}
	}

	public void MoreCoinsPressed()
	{
		if (EventMoreCoinsPressed != null)
		{
			EventMoreCoinsPressed();
		}
	}
}
