/*
 * Refresh copies the saved spin-token count into the loaded player editor's label, if there is
 * one.
 */
using UnityEngine;

public class cPlayerEditor : MonoBehaviour
{
	public UILabel spinTokensLabel;

	public static void Refresh()
	{
		cPlayerEditor editor = FindObjectOfType(typeof(cPlayerEditor)) as cPlayerEditor;
		if (editor != null)
		{
			editor.spinTokensLabel.text = cMasterPrefs.Instance.SpinTokens.ToString();
		}
	}
}
