/*
 * Blends transforms, live Camera objects and CameraState snapshots between two endpoints by a
 * fraction t. Continuous values are lerped and rotations are slerped. Integer culling masks switch
 * from a to b at a threshold, and the projection mode and size switch to b once t passes 0.1.
 * SmoothStep turns elapsed time into an eased fraction, as used by the camera switcher.
 */
using UnityEngine;

public static partial class Interpolation
{
	public static void Interpolate(Transform dest, Transform a, Transform b, double t)
	{
		dest.position = Vector3.Lerp(a.position, b.position, (float)t);
		// Blends the world scales of a and b but assigns the result as dest's local scale.
		dest.localScale = Vector3.Lerp(a.lossyScale, b.lossyScale, (float)t);
		dest.rotation = Quaternion.Slerp(a.rotation, b.rotation, (float)t);
	}
	
	public static void Interpolate(Camera dest, Camera a, Camera b, double t)
	{
		Rect rect;
		Transform destTransform = dest.transform;
		Transform aTransform = a.transform;
		Transform bTransform = b.transform;
		
		Interpolate(destTransform, aTransform, bTransform, t);
		
		Interpolate(out rect, a.pixelRect, b.pixelRect, t);
		
		dest.pixelRect = rect;
		
		dest.fov = Mathf.Lerp(a.fov, b.fov, (float)t);
		dest.nearClipPlane = Mathf.Lerp(a.nearClipPlane, b.nearClipPlane, (float)t);
		dest.farClipPlane = Mathf.Lerp(a.farClipPlane, b.farClipPlane, (float)t);
		// Masks cannot be blended, so the mask flips at the midpoint.
		if(t < 0.5) {
			dest.cullingMask = a.cullingMask;
		}
		else {
			dest.cullingMask = b.cullingMask;
		}
		// The projection switches early, as soon as t exceeds 0.1, taking b's mode and size
		// together.
		if(t > 0.1) {
			dest.orthographic = b.orthographic;
			dest.orthographicSize = b.orthographicSize;
		}
		else {
			dest.orthographic = a.orthographic;
			dest.orthographicSize = a.orthographicSize;
		}
	}
	
	public static void Interpolate(out CameraState dest, CameraState a, CameraState b, double t)
	{
		dest.location = Vector3.Lerp(a.location, b.location, (float)t);
		dest.orientation = Quaternion.Slerp(a.orientation, b.orientation, (float)t);
		dest.nearZ = Mathf.Lerp(a.nearZ, b.nearZ, (float)t);
		dest.farZ = Mathf.Lerp(a.farZ, b.farZ, (float)t);
		dest.fov = Mathf.Lerp(a.fov, b.fov, (float)t);
		
		Rect rect;
		
		Interpolate(out rect, a.viewport, b.viewport, t);
		
		dest.viewport = rect;
			
		dest.depth = Mathf.Lerp(a.depth, b.depth, (float)t);
		if(t < 0.5) {
			dest.layerMask = a.layerMask;
		}
		else {
			dest.layerMask = b.layerMask;
		}
		if(t > 0.1) {
			dest.orthographic = b.orthographic;
			dest.orthographicSize = b.orthographicSize;
		}
		else {
			dest.orthographic = a.orthographic;
			dest.orthographicSize = a.orthographicSize;
		}
	}
	
	/// <summary>
	/// Same as the overload above, except the mask switches from a to b once t reaches
	/// changeLayerMask instead of 0.5; for example, 0.9 keeps a's mask for 90% of the blend.
	/// </summary>
	public static void Interpolate(out CameraState dest, CameraState a, CameraState b, double t, double changeLayerMask)
	{
		dest.location = Vector3.Lerp(a.location, b.location, (float)t);
		dest.orientation = Quaternion.Slerp(a.orientation, b.orientation, (float)t);
		dest.nearZ = Mathf.Lerp(a.nearZ, b.nearZ, (float)t);
		dest.farZ = Mathf.Lerp(a.farZ, b.farZ, (float)t);
		dest.fov = Mathf.Lerp(a.fov, b.fov, (float)t);
		
		Rect rect;
		
		Interpolate(out rect, a.viewport, b.viewport, t);
		
		dest.viewport = rect;
			
		dest.depth = Mathf.Lerp(a.depth, b.depth, (float)t);
		
		if(t < changeLayerMask) {
			dest.layerMask = a.layerMask;
		}
		else {
			dest.layerMask = b.layerMask;
		}
		
		if(t > 0.1) {
			dest.orthographic = b.orthographic;
			dest.orthographicSize = b.orthographicSize;
		}
		else {
			dest.orthographic = a.orthographic;
			dest.orthographicSize = a.orthographicSize;
		}
	}
	
	public static double SmoothStep(double t)
	{
		t = Mathf.Clamp01((float)t);
		// Applies the cubic ease 3t² − 2t³ to a clamped t: 0 maps to 0, 0.5 to 0.5 and 1 to 1,
		// with zero slope at both ends.
		return t * t * (3 - 2 * t);
	}

	public static double SmoothStep(double t, double t0, double t1)
	{
    	// Rescales t from the range t0..t1 to 0..1 before easing; for example, t = 0.25 in 0..0.5
    	// gives 0.5, which eases to 0.5.
    	return SmoothStep((t - t0) / (t1 - t0));
	}
}
