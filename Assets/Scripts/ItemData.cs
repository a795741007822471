/*
 * Base of every sold item: its id and its StoreItem.
 */
using UnityEngine;

public class ItemData : ScriptableObject
{
	public string UniqueId;
	public StoreItem StoreItem;
}
