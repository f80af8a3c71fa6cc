/*
 * Plays a sound once at the origin by loading the clip Sounds/<enum name> from Resources.
 */
using UnityEngine;

public static class cAudio
{
	public enum Sound
	{
		applause,
		coinBuyComplete
	}

	public static void PlaySound(Sound sound)
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/" + sound), new Vector3(0f, 0f, 0f));
	}
}
