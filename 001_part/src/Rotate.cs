using UnityEngine;

public class Rotate : MonoBehaviour {

	public float rotateSpeed = -10.0f;
	public Vector3 axis = Vector3.up;
	
	void Update() {
		// Spins about world-up; the axis field is not used here.
		transform.Rotate(Vector3.up, rotateSpeed * Time.deltaTime);
	}
	
	public void StopMovement() {
		this.enabled = false;
	}
	
	public void StartMovement() {
		this.enabled = true;
	}
}
