/// <summary>
/// Scan manager of the puzzle scene. The puzzle targets it places report their tracking through
/// PuzzleTrackerHandler, which sets IsVisible.
/// </summary>
public class PuzzleScanManager : ScanManager
{
	private bool m_isVisible;

	public bool IsVisible
	{
		get
		{
			return m_isVisible;
		}
		set
		{
			m_isVisible = value;
			SetTargetVisible(value);
		}
	}

	void Start()
	{
		PlaceTargets();
	}

	/// <summary>
	/// A puzzle target is in view while its PuzzleTrackerHandler says so.
	/// </summary>
	protected override bool IsTracked(UnityEngine.GameObject _target)
	{
		return _target.GetComponent<PuzzleTrackerHandler>().visible;
	}
}
