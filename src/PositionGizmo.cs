/*
 * Draws an editor wire sphere of radius 0.5 at the object's position.
 */
using UnityEngine;

public class PositionGizmo : MonoBehaviour
{
	public Color gizmoColor = Color.yellow;
	
	private void OnDrawGizmos()
	{
		Gizmos.color = gizmoColor;
		Gizmos.DrawWireSphere(transform.position, 0.5f);
	}
}
