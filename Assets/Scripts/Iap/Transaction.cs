namespace Iap
{
	public class Transaction
	{
		/// <summary>The store item's IAP id, e.g. airplane01.</summary>
		public string Id;

		/// <summary>That id's product in Adunion4Unity.products: their common prefix followed by Id.</summary>
		public string ProductId
		{
			get
			{
				var products = Adunion4Unity.Instance.products;
				var prefix = products[0];
				foreach (var product in products)
				{
					while (!product.StartsWith(prefix))
					{
						prefix = prefix.Substring(0, prefix.Length - 1);
					}
				}
				return prefix + Id;
			}
		}
	}
}
