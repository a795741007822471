/*
 * Holds a camera's distance range as two plain serialized fields.
 */
using UnityEngine;

public class HangarCamera : MonoBehaviour
{
	public float DistanceMin;
	public float DistanceMax;
}
