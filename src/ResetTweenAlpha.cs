using UnityEngine;


/// <summary>
/// Attach this script to an object containing TweenAlpha and you'll be able to reset
/// the tween's values automatically every time you re-enable that game object
/// </summary>

[RequireComponent(typeof(TweenAlpha))]
public class ResetTweenAlpha: MonoBehaviour 
{
	void OnEnable()
	{
		TweenAlpha tween = GetComponent<TweenAlpha>();
		// Resetting before enabling makes the fade replay from its start every time the object is
		// enabled.
		tween.Reset ();
		tween.enabled = true;
	}
}
