// Stand-in for the NGUI interface kit's tweens and SpringPosition. Not the kit's code.
using UnityEngine;

/// <summary>
/// Runs from its start to its end over duration seconds, then switches itself off.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;

	protected void Update()
	{
		tweenFactor = System.Math.Min(1f, tweenFactor + Time.deltaTime / duration);
		OnUpdate(tweenFactor);
		if (tweenFactor >= 1f)
		{
			enabled = false;
		}
	}

	/// <summary>
	/// Puts the tween back at its start.
	/// </summary>
	public void Reset()
	{
		tweenFactor = 0f;
		OnUpdate(0f);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float alpha = 1f;

	protected override void OnUpdate(float factor)
	{
		alpha = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void OnUpdate(float factor)
	{
		transform.localScale = new Vector3(from.x + (to.x - from.x) * factor, from.y + (to.y - from.y) * factor, from.z + (to.z - from.z) * factor);
	}
}

/// <summary>
/// Moves its object to the target; here it arrives in the next frame.
/// </summary>
public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public bool ignoreTimeScale;
	public bool worldSpace;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition spring = go.GetComponent<SpringPosition>();
		if (spring == null)
		{
			spring = go.AddComponent<SpringPosition>();
		}
		spring.target = pos;
		spring.enabled = true;
		return spring;
	}

	void Update()
	{
		if (worldSpace)
		{
			transform.position = target;
		}
		else
		{
			transform.localPosition = target;
		}
		enabled = false;
	}
}
