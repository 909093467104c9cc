/*
 * Moves the object along its own forward axis at one unit per second.
 */
using UnityEngine;

public class ForwardMovement : MonoBehaviour
{
	void Update()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * 1f );
	}
}
