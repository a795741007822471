// Stand-in for the NGUI UI kit: the widgets and helpers that the game's scripts call, plainly.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour { public Vector2 localSize; }

public class UILabel : UIWidget { public string text = ""; }

public class UITexture : UIWidget { public Texture mainTexture; }

public class UIProgressBar : UIWidget { public float value; }

public class UIRoot : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	public float width;
	public UIProgressBar horizontalScrollBar;

	public void ResetPosition() { horizontalScrollBar.value = 0; }

	/// <summary>Its children reach past its own width.</summary>
	public bool shouldMoveHorizontally
	{
		get { return GetComponentsInChildren<Collider2D>().Any(c => c.transform.localPosition.x + c.bounds.size.x > width); }
	}
}

public class UIButton : MonoBehaviour
{
	public List<Action> onClick = new List<Action>();

	private void OnClick() { foreach (var a in onClick.ToArray()) a(); }
}

/// <summary>On its key's press it sends OnClick to its object.</summary>
public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	private void Update() { if (Input.GetKeyDown(keyCode)) gameObject.SendMessage("OnClick"); }
}

public static class NGUITools
{
	public static T FindInParents<T>(Transform t) where T : Component
	{
		T found = null;
		for (; t != null && found == null; t = t.parent) found = t.GetComponent<T>();
		return found;
	}
}

/// <summary>Resources/Localization.txt: KEY,English lines. An unknown key returns the key.</summary>
public static class Localization
{
	private static Dictionary<string, string> words;

	public static string Get(string key)
	{
		if (words == null)
		{
			words = ((TextAsset)Resources.Load("Localization")).text.Split('\n').Select(l => l.Trim().Split(new[] { ',' }, 2))
				.Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
		}
		string word;
		return words.TryGetValue(key, out word) ? word : key;
	}
}
