/*
 * Opens the loaded main menu's dialog, and does nothing when no main menu is loaded.
 */
using UnityEngine;

public class cMainMenu : MonoBehaviour
{
	public GameObject menuDialog;

	public static void ShowMenuDialog()
	{
		cMainMenu menu = FindObjectOfType(typeof(cMainMenu)) as cMainMenu;
		if (menu != null)
		{
			NGUITools.SetActive(menu.menuDialog, true);
		}
	}
}
