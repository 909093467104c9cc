using UnityEngine;

/// <summary>
/// Follows the player along a content trail.
/// </summary>
public class ContentTrailPathFinder : MonoBehaviour
{
	private static ContentTrailPathFinder instance;
	private bool onATrail;

	public static ContentTrailPathFinder Instance { get { return instance; } }
	public bool OnATrail { get { return onATrail; } }

	void Awake()
	{
		instance = this;
	}
}
