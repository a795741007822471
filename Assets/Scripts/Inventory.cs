using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every item of the game, owned or not. Amounts are kept in PlayerPrefs.
/// </summary>
public class Inventory
{
	public class Entry
	{
		public int Amount;
	}

	private readonly List<ItemData> _items = new List<ItemData>();
	private readonly HashSet<ItemData> _ownedAtStart = new HashSet<ItemData>();

	public Entry this[ItemData item]
	{
		get { return new Entry { Amount = PlayerPrefs.GetInt("Item" + item.UniqueId, _ownedAtStart.Contains(item) ? 1 : 0) }; }
	}

	public IEnumerable<T> GetItemsData<T>() where T : ItemData
	{
		return _items.OfType<T>();
	}

	public void Register(ItemData item, bool ownedAtStart)
	{
		_items.Add(item);
		if (ownedAtStart)
		{
			_ownedAtStart.Add(item);
		}
	}

	/// <summary>A plane pack adds the planes it lists.</summary>
	public void Add(ItemData item, int amount)
	{
		PlayerPrefs.SetInt("Item" + item.UniqueId, this[item].Amount + amount);
		var pack = item as PlanePackData;
		if (pack != null)
		{
			foreach (var plane in pack.Airplanes)
			{
				Add(plane, amount);
			}
		}
	}
}
