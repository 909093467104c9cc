using UnityEngine;

public partial class CameraSwitcher : MonoBehaviour
{
	void Awake()
	{
		instance = this;
		player = GameObject.FindWithTag("Player");
	}

	/// <summary>
	/// Blends the movable camera to the full-screen overview, or back to the normal view it had
	/// before, over the given number of seconds.
	/// </summary>
	public void SwitchToOverview(bool overview, double duration)
	{
		if (overview && !IsInOverview())
		{
			normalCameraPosition = new CameraState(movableCamera);
		}
		transitionStartCameraPosition = new CameraState(movableCamera);
		transitionEndCameraPosition = overview ? new CameraState(fullScreenOverviewCamera) : normalCameraPosition;
		// The overview's culling mask comes in at the end of the blend there, and the normal
		// view's at the start of the blend back.
		layerMaskChange = overview ? 0.9 : 0.1;
		transitionToOverview = overview;
		transitionTimer = 0.0;
		transitionDuration = duration;
		inTransition = true;
		if (overview)
		{
			player.SendMessage("DisableMovement");
		}
	}
}
