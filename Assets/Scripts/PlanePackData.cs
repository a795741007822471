/*
 * An item whose listed planes Inventory.Add also grants.
 */
using System.Collections.Generic;

public class PlanePackData : ItemData
{
	public List<AirplaneData> Airplanes = new List<AirplaneData>();
}
