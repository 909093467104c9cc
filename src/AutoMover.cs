using UnityEngine;

/// <summary>
/// Walks the player along a path of points, then turns it to face a target; it also answers the
/// EnableMovement and DisableMovement messages sent to the player, and walks only while movement
/// is enabled.
/// </summary>
public class AutoMover : MonoBehaviour, IPlayerMover
{
	public float speed = 5.0f;

	private Vector3[] path = new Vector3[0];
	private int nextPoint;
	private Transform lookAtTransform;
	private Vector3 lookAtPoint;
	private bool movementEnabled = true;

	public bool Moving
	{
		get { return nextPoint < path.Length; }
	}

	public void Move(Vector3[] path, Transform lookAt)
	{
		lookAtTransform = lookAt;
		StartPath(path, lookAt ? lookAt.position : transform.position + transform.forward);
	}

	public void Move(Vector3[] path, Vector3 lookAt)
	{
		lookAtTransform = null;
		StartPath(path, lookAt);
	}

	private void StartPath(Vector3[] path, Vector3 lookAt)
	{
		this.path = path;
		nextPoint = 0;
		lookAtPoint = lookAt;
	}

	public void EnableMovement()
	{
		movementEnabled = true;
	}

	public void DisableMovement()
	{
		movementEnabled = false;
	}

	void Update()
	{
		if (!movementEnabled || !Moving)
		{
			return;
		}
		// The player keeps its own height and walks on the level of the ground it stands on.
		Vector3 target = path[nextPoint];
		target.y = transform.position.y;
		Vector3 toTarget = target - transform.position;
		float step = speed * Time.deltaTime;
		if (toTarget.magnitude <= step)
		{
			transform.position = target;
			nextPoint++;
			if (!Moving)
			{
				Vector3 look = lookAtTransform ? lookAtTransform.position : lookAtPoint;
				look.y = transform.position.y;
				transform.LookAt(look);
			}
		}
		else
		{
			transform.position += toTarget.normalized * step;
			transform.LookAt(target);
		}
	}
}
