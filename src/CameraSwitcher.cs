/*
 * Moves one camera, movableCamera, between a normal pose and an overview pose over time, using
 * stored start and end CameraStates. SwitchToOverview(bool) starts a move with a default duration
 * of 0.5 s. Update then eases the timer with SmoothStep and applies the blended state each frame.
 * When the move ends, Update records whether the camera is now in overview, toggles the separate
 * overview camera, and sends EnableMovement to the player when the camera is back to normal.
 */
using UnityEngine;

public partial class CameraSwitcher : MonoBehaviour
{
	private static CameraSwitcher instance;
	
	private bool inTransition;
	private bool transitionToOverview = false;
	private bool inOverview = false;
	private double transitionTimer;
	private double transitionDuration;
	private double layerMaskChange;
	
	private CameraState transitionStartCameraPosition;
	private CameraState transitionEndCameraPosition;
	private CameraState normalCameraPosition;
	
	public Camera movableCamera;
	public Camera overviewCamera;
    public Camera fullScreenOverviewCamera;
    private GameObject player;

	public static CameraSwitcher Instance
	{
		get {return instance;}
	}
	
	public bool IsInOverview()
	{
		// Reports true as soon as a move toward overview starts, and stays true until a move back
		// to normal has finished.
		return inOverview || (inTransition && transitionToOverview);
	}
	
	public void SwitchToOverview(bool overview)
	{
		SwitchToOverview(overview, 0.5);
	}
	
	private void Update()
	{
		if(inTransition) {
			// Clamping to the duration makes the last frame land exactly on t = 1, so the finish
			// check below fires.
			transitionTimer = Mathf.Min((float)(transitionTimer + Time.deltaTime), (float)transitionDuration);
			
			double t = Interpolation.SmoothStep(transitionTimer, 0.0, transitionDuration);
			
			CameraState cstate;
			
			Interpolation.Interpolate(out cstate, transitionStartCameraPosition, transitionEndCameraPosition, t, layerMaskChange);
			
			// The viewport is not blended; the normal viewport is kept for the whole move.
			cstate.viewport = normalCameraPosition.viewport;
			
			cstate.SetCamera(movableCamera);
			
			if(transitionTimer >= transitionDuration) //transition finished
            {
				inTransition = false;
				inOverview = transitionToOverview;
				// The overview camera object is active only while the camera is not in overview.
				if(overviewCamera) overviewCamera.gameObject.active = !inOverview;
				if(!inOverview) player.SendMessage("EnableMovement"); //if not in overview, set player movable again
			}
		}
	}
}
