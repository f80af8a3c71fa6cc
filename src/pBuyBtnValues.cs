using UnityEngine;

/// <summary>
/// The values a tab's buy button buys with.
/// </summary>
public class pBuyBtnValues : MonoBehaviour
{
	public bool isSale;
}
