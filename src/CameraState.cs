/*
 * Snapshots a Camera's position, rotation, clip planes, field of view, viewport, depth, culling
 * mask and projection into a value type. The constructor captures the state and SetCamera writes
 * it back, so states can be stored, blended through Interpolation and then reapplied to any
 * camera.
 */
using UnityEngine;

public struct CameraState
{
	public Vector3 location;
	public Quaternion orientation;
	public float nearZ;
	public float farZ;
	public float fov;
	public Rect viewport;
	public float depth;
	public int layerMask;
	public bool orthographic;
	public float orthographicSize;
	
	public CameraState(Camera camera)
	{
		location = camera.transform.position;
		orientation = camera.transform.rotation;
		nearZ = camera.nearClipPlane;
		farZ = camera.farClipPlane;
		fov = camera.fieldOfView;
		depth = camera.depth;
		viewport = camera.rect;
		layerMask = camera.cullingMask;
		orthographic = camera.orthographic;
		orthographicSize = camera.orthographicSize;
	}
	
	/// <summary>
	/// Position and rotation are written in world space, matching how the constructor read them.
	/// </summary>
	public void SetCamera(Camera camera)
	{
		camera.transform.position = location;
		camera.transform.rotation = orientation;
		camera.nearClipPlane = nearZ;
		camera.farClipPlane = farZ;
		camera.fieldOfView = fov;
		camera.depth = depth;
		camera.rect = viewport;
		camera.cullingMask = layerMask;
		camera.orthographic = orthographic;
		camera.orthographicSize = orthographicSize;
	}

	/// <summary>
	/// The state a fraction t of the way from a to b.
	/// </summary>
	public static CameraState Interpolate(CameraState a, CameraState b, float t)
	{
		// The out overload assigns every field, so result is fully set.
		CameraState result;
		Interpolation.Interpolate(out result, a, b, t);
		return result;
	}
}
