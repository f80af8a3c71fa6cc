using UnityEngine;

/// <summary>
/// One shop tab: its price and quantity, set in the inspector, and its widgets.
/// </summary>
public class pShopTab : MonoBehaviour
{
	public float price;
	public int Qunatity;
	public bool isSaleEnabled;
	public pBuyBtnValues buyBtnValues;
	public GameObject cutPrice;
	public GameObject saleBanner;
	public UILabel priceLbl;
	public UILabel percentageExtraLabel;
}
