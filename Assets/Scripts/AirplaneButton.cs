using System;
using UnityEngine;

/// <summary>
/// An item of the hangar's list. Its label tells the plane and whether it is owned, recommended
/// and selected.
/// </summary>
public class AirplaneButton : MonoBehaviour
{
	public event Action<AirplaneData> EventAirplaneSelected;
	public Action EventPress;

	private AirplaneData _airplane;
	private bool _recommended;
	private bool _selected;

	public void Setup(AirplaneData airplane, bool recommended)
	{
		_airplane = airplane;
		_recommended = recommended;
		Refresh();
	}

	public void SetSelected(AirplaneData selected)
	{
		_selected = selected == _airplane;
		Refresh();
	}

	public void Refresh()
	{
		GetComponent<UILabel>().text = _airplane.name
			+ (App.User.Inventory[_airplane].Amount > 0 ? " [owned]" : "")
			+ (_recommended ? " [recommended]" : "")
			+ (_selected ? " [selected]" : "");
	}

	private void OnClick()
	{
		if (EventAirplaneSelected != null)
		{
			EventAirplaneSelected(_airplane);
		}
	}

	private void OnPress()
	{
		if (EventPress != null)
		{
			EventPress();
		}
	}
}
