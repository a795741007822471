using UnityEngine;

/// <summary>
/// A plane's hangar model and its stats.
/// </summary>
public class HangarAirplane : MonoBehaviour
{
	public float CameraDistanceMin;
	public float CameraDistanceMax;
	public float MaxSpeed;
	public float Handling;
	public float Weight;
}
