using UnityEngine;

/// <summary>
/// Holds the scene's UI references, set in the inspector.
/// </summary>
public class rUI : MonoBehaviour
{
	public rFBUI FBUIRefs;

	void Awake()
	{
		cUI.refs = this;
	}
}
