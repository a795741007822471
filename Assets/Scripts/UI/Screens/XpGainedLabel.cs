using UnityEngine;

namespace Assets.Scripts.UI.Screens
{
	/// <summary>
	/// A "+xp" label over the XP bar.
	/// </summary>
	public class XpGainedLabel : MonoBehaviour
	{
		public void Show(int xp, float x)
		{
			gameObject.SetActive(true);
			GetComponent<UILabel>().text = "+" + xp;
			transform.localPosition = new Vector3(x, transform.localPosition.y, 0);
		}
	}
}
