/*
 * A popup screen whose Cancel hides it, then raises EventCancelled.
 */
using System;

public class CoinsPopUp : UIScreen
{
	public event Action EventCancelled;

	public void Cancel()
	{
		Hide();
		if (EventCancelled != null)
		{
			EventCancelled();
		}
	}
}
