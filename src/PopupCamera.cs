using UnityEngine;

public enum TransitionState
{
	Idle,
	Transitioning
}

/// <summary>
/// The camera that cut scenes fly through; its state can be read and set as a whole.
/// </summary>
public class PopupCamera : MonoBehaviour
{
	private static PopupCamera instance;
	private TransitionState transitionState;

	public static PopupCamera Instance
	{
		get { return instance; }
	}

	public CameraState CamState
	{
		get { return new CameraState(camera); }
		set { value.SetCamera(camera); }
	}

	public TransitionState TransitionState
	{
		get { return transitionState; }
		set { transitionState = value; }
	}

	void Awake()
	{
		instance = this;
	}
}
