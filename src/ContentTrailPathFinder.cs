using UnityEngine;

/// <summary>
/// Tells the navigation triggers and the PDF manager whether the player is on a content trail;
/// nothing starts a trail, so the player never is.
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
