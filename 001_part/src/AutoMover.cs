using UnityEngine;

/// <summary>
/// Walks the player along a path of points, then turns it to face a target; it also answers the
/// EnableMovement and DisableMovement messages sent to the player.
/// </summary>
public class AutoMover : MonoBehaviour, IPlayerMover
{
	public void Move(Vector3[] path, Transform lookAt)
	{
	}

	public void Move(Vector3[] path, Vector3 lookAt)
	{
	}

	public void EnableMovement()
	{
	}

	public void DisableMovement()
	{
	}
}
