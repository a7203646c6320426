using UnityEngine;

/// <summary>
/// Short forms of iTween's MoveTo and ScaleTo for the characters: the position (or scale) is
/// tweened to the target over time seconds, after delay seconds.
/// </summary>
public static class iTweenExtensions
{
	public static void MoveTo(this GameObject go, Vector3 position, float time, float delay)
	{
		iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "delay", delay));
	}

	public static void MoveTo(this GameObject go, Vector3 position, float time, float delay, iTween.EaseType easeType)
	{
		iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "delay", delay, "easeType", easeType));
	}

	public static void ScaleTo(this GameObject go, Vector3 scale, float time, float delay)
	{
		iTween.ScaleTo(go, iTween.Hash("scale", scale, "time", time, "delay", delay));
	}
}
