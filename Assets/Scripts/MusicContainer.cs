using UnityEngine;

/// <summary>
/// The scene's music, an AudioSource on this object.
/// </summary>
public class MusicContainer : MonoBehaviour
{
	public static void PlayMusic()
	{
		FindObjectOfType<MusicContainer>().audio.Play();
	}

	public static void StopMusic()
	{
		FindObjectOfType<MusicContainer>().audio.Stop();
	}
}
