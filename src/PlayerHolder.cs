using UnityEngine;

/// <summary>
/// Camera states of the cameras that hold the player's view.
/// </summary>
public static class PlayerHolder
{
	public static CameraState GetCameraStateFromCamera(Camera camera)
	{
		return new CameraState(camera);
	}
}
