/*
 * A popup that shows the player's level, worked out from the saved XP, and raises EventPopUpClosed
 * when closed.
 */
using System;
using UnityEngine;

public class LevelUpPopup : MonoBehaviour
{
	public event Action EventPopUpClosed;

	public void Show()
	{
		gameObject.SetActive(true);
		GetComponent<UILabel>().text = Localization.Get("LevelUpPopUpLevelLabel") + " " + App.User.LevelFromXP(App.User.XP);
	}

	public void Close()
	{
		gameObject.SetActive(false);
		if (EventPopUpClosed != null)
		{
			EventPopUpClosed();
		}
	}
}
