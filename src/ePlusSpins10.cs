using UnityEngine;

public class ePlusSpins10 : MonoBehaviour {

    /// <summary>
    /// Unity serializes this public field, so an Inspector value replaces the default 10.
    /// </summary>
    public int count = 10;


    private void OnClick() {

        cMasterPrefs.Instance.SpinTokens += count;

        // Runs after the increment, so Refresh sees the new token count.
        cPlayerEditor.Refresh();

    }
}
