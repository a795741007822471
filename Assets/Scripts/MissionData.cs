/*
 * A mission: the planes it offers, and flags for the plane kinds it supports.
 */
using System.Collections.Generic;

public class MissionData : LevelData
{
	public List<AirplaneData> MissionAirplanes = new List<AirplaneData>();
	public bool AirplanesRequired;
	public bool SupportsGlider;
	public bool SupportsSeaAirplanes;
	public bool SupportsAmphibiusAirplanes;
}
