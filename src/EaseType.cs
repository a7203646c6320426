/// <summary>
/// Eases of the vehicles' tweens (iTweenExtensions.MoveTo).
/// </summary>
public enum EaseType
{
	Linear,
	InOutSine
}
