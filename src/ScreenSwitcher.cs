/*
 * Moves this object between three poses copied from the left, center and right reference cameras.
 * The arrow keys or Move start a one-step slide; the position is clamped to -1..1, and the storage
 * screen manager is told the new screen before the slide begins. The moving flag blocks any new
 * move until the slide over moveTime ends.
 */
using UnityEngine;
using System.Collections;

public class ScreenSwitcher : MonoBehaviour
{
	float moveTime = 0.75f;
	public Camera centerScreenCam;
	public Camera leftScreenCam;
	public Camera rightScreenCam;
	
	CameraState playerCamStartState;
	CameraState centerCamState;
	CameraState leftCamState;
	CameraState rightCamState;
	
	bool moving = false;
	/// <summary>
	/// -1 is left, 0 is center and 1 is right.
	/// </summary>
	int currentPosition = 0;
	
	public enum MoveDirection { Left = -1, None = 0, Right = 1 }
	
	void Awake ()
	{
		centerCamState = new CameraState(centerScreenCam);
		leftCamState = new CameraState(leftScreenCam);
		rightCamState = new CameraState(rightScreenCam);
	}
	
	void Update ()
	{
		if (!moving)
		{
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				StartCoroutine(MoveCamera(MoveDirection.Left));
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				StartCoroutine(MoveCamera(MoveDirection.Right));
			}
		}
	}
	
	IEnumerator MoveToStartScreen()
	{
		yield return 0f;
	}
	
	bool GetNextState(MoveDirection dir, out CameraState nextState)
	{
		// For example, at -1 a Left move clamps to -1, which equals the current position, so false
		// is returned and nothing moves.
		int nextPosition = Mathf.Clamp(currentPosition + (int)dir, -1, 1);
		
		// An out parameter must be assigned even when no move happens.
		nextState = new CameraState();
		if (nextPosition != currentPosition)
		{
			// The new position and moving are recorded first, so the screen manager's call back
			// into Move is ignored; it is told about the new screen before the camera starts moving.
			currentPosition = nextPosition;
			moving = true;
			switch (nextPosition)
			{
				case 1:
					nextState = rightCamState;
                    StorageScreenManager.Instance.ChangeScreen(StorageScreen.RightScreen);
					break;
				case 0:
					nextState = centerCamState;
                    StorageScreenManager.Instance.ChangeScreen(StorageScreen.CenterScreen);
					break;
				case -1:
					nextState = leftCamState;
                    StorageScreenManager.Instance.ChangeScreen(StorageScreen.LeftScreen);
					break;
			}
			return true;
		}
		return false;
	}

    public void Move(MoveDirection direction)
    {
        if (!moving)
        {
            StartCoroutine(MoveCamera(direction));
        }
    }

	IEnumerator MoveCamera(MoveDirection dir)
	{
		CameraState nextState;
		if (GetNextState(dir, out nextState))
		{
			// Takes a snapshot of the starting pose so the interpolation runs from a fixed origin,
			// not from the transform as it changes.
			CameraState currentCamState = new CameraState();
			currentCamState.location = transform.localPosition;
			currentCamState.orientation = transform.localRotation;
			
			float startTime = Time.time;
			// t runs from 0 toward 1, but the last frame can stop short of 1, so the pose is set
			// exactly after the loop.
			while (Time.time - startTime <= moveTime)
			{
				float t = (Time.time - startTime) / moveTime;
				
				// Vector3.Slerp treats the positions as vectors from the parent's origin, so the
				// path arcs instead of running straight.
				transform.localPosition = Vector3.Slerp(currentCamState.location, nextState.location, t);
				transform.localRotation = Quaternion.Slerp(currentCamState.orientation, nextState.orientation, t);
				
				yield return new WaitForEndOfFrame();
			}
			moving = false;
			
			transform.localPosition = nextState.location;
			transform.localRotation = nextState.orientation;
		}
		
		yield return 0f;
	}
}
