using UnityEngine;


/// <summary>
/// Attach this script to an object containing TweenScale and you'll be able to reset
/// the tween's values automatically every time you re-enable that game object
/// </summary>

[RequireComponent(typeof(TweenScale))]
public class ResetTweenScale: MonoBehaviour 
{
	void OnEnable()
	{
		TweenScale tween = GetComponent<TweenScale>();
		// Resetting before enabling makes the scale tween replay from its start every time the
		// object is enabled.
		tween.Reset ();
		tween.enabled = true;
	}
}
