/*
 * Spins the object about world up while the left mouse button drags horizontally, then lets the
 * spin decay to zero. Dragging disables an attached Rotate component, and after five idle seconds
 * at zero speed it turns it back on.
 */
using UnityEngine;

public class DragRotate : MonoBehaviour {
	
	public float maxSpeed = 100.0f;
	public float deceleration = 4.0f;
	public float speed = 10.0f;
	
	private float lastX = Mathf.Infinity;
	private float rotateSpeed = 0.0f;
	private bool dragging = false;
	private Rotate rotater;
	
	private float lastIdleTime = -10.0f;
	private float idleDelay = 5.0f;
	
	void Awake() {
		rotater = (Rotate)GetComponent(typeof(Rotate));
		lastIdleTime = Time.time;
	}
	
	void FixedUpdate () {
		if (Input.GetMouseButton(0)) {
			if (rotater) {
				if (rotater.enabled) {
					rotater.enabled = false;
				}
			}
			
			float x = Input.mousePosition.x;
			
			if (dragging) {
				float diff = lastX - x;
				// Example: with speed 10, a 20-pixel move gives 200, which is clamped to maxSpeed,
				// 100.
				rotateSpeed = Mathf.Clamp(speed * diff, -maxSpeed, maxSpeed); 
			}
			else { 
				// The first held frame only records x, so no speed is computed against the
				// Infinity start value.
				dragging = true;
			}
			
			lastX = x;
		}
		else {
			dragging = false;	

			if (rotateSpeed > 0.0f) {
				rotateSpeed -= deceleration * Time.deltaTime;
				// The zero floor stops a small step from overshooting into reverse spin.
				rotateSpeed = Mathf.Clamp(rotateSpeed, 0.0f, rotateSpeed);
			}
			
			else if (rotateSpeed < 0.0f) {
				rotateSpeed += deceleration * Time.deltaTime;
				rotateSpeed = Mathf.Clamp(rotateSpeed, rotateSpeed, 0.0f);
			}
		}
		
		if (rotateSpeed != 0.0f) {
			lastIdleTime = Time.time;
		}
		else {
			// Auto-rotation resumes only after idleDelay seconds at zero speed, where there is a
			// Rotate component.
			if (rotater && lastIdleTime + idleDelay <= Time.time) {
				rotater.enabled = true;
			}
		}
		
		transform.Rotate(Vector3.up, rotateSpeed * Time.deltaTime);
	}
	
	public void StopMovement() {
		this.enabled = false;
	}
	
	public void StartMovement() {
		this.enabled = true;
	}
}
