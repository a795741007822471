/*
 * A screen is its game object: shown and hidden by activation.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
