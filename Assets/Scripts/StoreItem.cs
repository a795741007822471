/// <summary>
/// How an item is sold: for coins, or in the app store when it has an IAP id.
/// </summary>
public class StoreItem
{
	public string IapId;
	public int SoftCurrencyCost;
	public ItemData Item;
}
