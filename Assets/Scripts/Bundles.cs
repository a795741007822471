using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the planes' bundles, each once, from the content server at Url.
/// </summary>
public class Bundles : MonoBehaviour
{
	/// <summary>The content server: by default the bundles folder beside the program.</summary>
	public static string Url = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "bundles")).AbsoluteUri;

	public event Action<string> EventFinishedRequest;

	private readonly HashSet<string> _requested = new HashSet<string>();
	private readonly HashSet<string> _loaded = new HashSet<string>();

	public bool IsLoaded(string bundleName)
	{
		return _loaded.Contains(bundleName);
	}

	public void Request(string bundleName)
	{
		if (_requested.Add(bundleName))
		{
			StartCoroutine(Download(bundleName));
		}
	}

	private IEnumerator Download(string bundleName)
	{
		var www = new WWW(Url + "/" + bundleName);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("Bundle " + bundleName + " failed: " + www.error);
			yield break;
		}
		_loaded.Add(bundleName);
		if (EventFinishedRequest != null)
		{
			EventFinishedRequest(bundleName);
		}
	}
}
