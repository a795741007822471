/*
 * A popup with a title, a text and one button; both of its actions hide it before raising their
 * event.
 */
using System;
using UnityEngine;

public class InfoPopupScreen : UIScreen
{
	public const string PopupButtonGotIt = "PopupButtonGotIt";

	[SerializeField] private UILabel _title;
	[SerializeField] private UILabel _text;
	[SerializeField] private UILabel _button;

	public event Action EventButtonPressed;
	public event Action EventCancelPressed;

	public void Setup(string title, string text, string button)
	{
		_title.text = title;
		_text.text = text;
		// Only the button text is a localization key; title and text are shown as given.
		_button.text = Localization.Get(button);
	}

	public void ButtonPressed()
	{
		Hide();
		if (EventButtonPressed != null)
		{
			EventButtonPressed();
		}
	}

	public void CancelPressed()
	{
		Hide();
		if (EventCancelPressed != null)
		{
			EventCancelPressed();
		}
	}
}
