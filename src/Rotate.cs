using UnityEngine;

public class Rotate : MonoBehaviour {

	public float rotateSpeed = -10.0f;
	public Vector3 axis = Vector3.up;
	
	void Update() {
		// Spins about the axis field, world-up unless set otherwise.
		transform.Rotate(axis, rotateSpeed * Time.deltaTime);
	}
	
	public void StopMovement() {
		this.enabled = false;
	}
	
	public void StartMovement() {
		this.enabled = true;
	}
}
