using System.Collections;
using UnityEngine;

/// <summary>
/// A number on its label that counts up to a new value in about a second.
/// </summary>
public class AnimatedNumericalText : MonoBehaviour
{
	private int _value;

	public void SetNonAnimatedValue(int value)
	{
		_value = value;
		GetComponent<UILabel>().text = value.ToString();
	}

	public void SetValue(int value)
	{
		StartCoroutine(CountUp(value));
	}

	private IEnumerator CountUp(int value)
	{
		var from = _value;
		for (float t = 0; t < 1; t += Time.deltaTime)
		{
			GetComponent<UILabel>().text = Mathf.RoundToInt(Mathf.Lerp(from, value, t)).ToString();
			yield return null;
		}
		SetNonAnimatedValue(value);
	}
}
