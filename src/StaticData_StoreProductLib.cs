/// <summary>
/// Store product table; GetStoreProductById returns the first product with that id, or null.
/// </summary>
[System.Serializable]
public class StaticData_StoreProductLib
{
	public StaticData_ProductItem[] productList = new StaticData_ProductItem[0];

	public StaticData_ProductItem GetStoreProductById(int id)
	{
		for (int i = 0; i < productList.Length; i++)
		{
			if (productList[i].productId == id)
				return productList[i];
		}
		return null;
	}
}
