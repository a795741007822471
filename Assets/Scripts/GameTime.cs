/*
 * Reads Unity's frame time, the seconds since the last frame.
 */
using UnityEngine;

public static class GameTime
{
	public static float DeltaTime { get { return Time.deltaTime; } }
}
