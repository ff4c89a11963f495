/// <summary>
/// One store product: its id and its price as text.
/// </summary>
[System.Serializable]
public class StaticData_ProductItem
{
	public int productId;
	public string productPrice;
}
