/*
 * A component whose single method ignores its product argument and does nothing.
 */
using UnityEngine;

public class UI_PurchasePanel : MonoBehaviour {
	public void OnBuyItem(StaticData_ProductItem productData){
	}
}
