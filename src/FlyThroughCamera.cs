/*
 * Flies this object's camera through a list of waypoint cameras. On the first frame it snaps to
 * Waypoints[0]. Each later segment blends from one waypoint to the next over the matching
 * TimeTillNext entry, then snaps to the target. After the last waypoint it waits out one more
 * entry, if one exists, and then loads LoadSceneOnComplete when that name is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyThroughCamera : MonoBehaviour
{
	public List<Camera> Waypoints;
	
	public List<float> TimeTillNext;
	
	public string LoadSceneOnComplete;
	
	private int nextTarget;
	
	private float timer;
	
	private void Start()
	{
		nextTarget = 0;
	}
	
	private void AdvanceOneStep()
	{
		Camera cam = Waypoints[nextTarget];
		Transform camTransform = cam.transform;
		
		transform.position = camTransform.position;
		transform.rotation = camTransform.rotation;
		
		camera.fov = cam.fov;
		camera.nearClipPlane = cam.nearClipPlane;
		camera.farClipPlane = cam.farClipPlane;
		
		timer = 0.0f;
		
		nextTarget++;
	}
	
	private void Update()
	{
		if(nextTarget < Waypoints.Count) {
			if(nextTarget == 0) {
				AdvanceOneStep();
			}
			else {
				Camera cam = Waypoints[nextTarget];
				Camera prev = Waypoints[nextTarget - 1];
				float t;
				
				timer += Time.deltaTime;
				// The entry for a segment is indexed by its starting waypoint, so a 2 s entry
				// gives t = 0.5 after 1 s.
				t = timer / TimeTillNext[nextTarget - 1];
				
				Interpolation.Interpolate(camera, prev, cam, t);
				
				if(t >= 1) {
					AdvanceOneStep();
				}
			}
		}
		else {
			timer += Time.deltaTime;
			
			if(TimeTillNext.Count <= (nextTarget - 1) || timer >= TimeTillNext[nextTarget - 1]) {
				if(!string.IsNullOrEmpty(LoadSceneOnComplete)) {
					Application.LoadLevel(LoadSceneOnComplete);
				}
			}
		}
	}
}
