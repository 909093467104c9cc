using System.Collections;
using UnityEngine;

public partial class ClickZoom : MonoBehaviour
{
	private const float zoomTime = 2f;

	void Awake()
	{
		popup = GetComponent<MissionOverviewGUI>();
		circularText = GetComponent<CircularText>();
		planetGUI = (PlanetGUI) FindObjectOfType(typeof(PlanetGUI));
		missionListClick = (MissionListClick) FindObjectOfType(typeof(MissionListClick));
		zooms = (ClickZoom[]) FindObjectsOfType(typeof(ClickZoom));
		useMidPoint = midPointCamera != null;
	}

	/// <summary>
	/// Zooms the main camera from the globe view, through the mid point camera when there is one, to
	/// this mission's camera and then shows its overview; called again it hides the overview and
	/// zooms back out. While zoomed the globe stands still, its buttons are hidden and only this
	/// mission answers clicks.
	/// </summary>
	public void Zoom()
	{
		if (!clickable || zooming)
		{
			return;
		}
		zoomed = !zoomed;
		if (zoomed)
		{
			SetGlobeActive(false);
			planetGUI.ShowOptions = false;
			planetGUI.ShowMissionList = false;
			highlight.gameObject.active = false;
			startState = new CameraState(Camera.main);
			endState = new CameraState(missionCamera);
			if (useMidPoint)
			{
				midPointState = new CameraState(midPointCamera);
			}
		}
		popup.enabled = false;
		StartCoroutine(zoomed ? Fly(startState, endState) : Fly(endState, startState));
	}

	private IEnumerator Fly(CameraState from, CameraState to)
	{
		zooming = true;
		Camera camera = Camera.main;
		for (float t = 0; t < 1; t += Time.deltaTime / zoomTime)
		{
			if (!useMidPoint)
			{
				CameraState.Interpolate(from, to, t).SetCamera(camera);
			}
			else if (t < 0.5f)
			{
				CameraState.Interpolate(from, midPointState, t * 2).SetCamera(camera);
			}
			else
			{
				CameraState.Interpolate(midPointState, to, t * 2 - 1).SetCamera(camera);
			}
			yield return null;
		}
		to.SetCamera(camera);
		zooming = false;
		popup.enabled = zoomed;
		if (!zoomed)
		{
			SetGlobeActive(true);
		}
	}

	private void SetGlobeActive(bool active)
	{
		foreach (ClickZoom zoom in zooms)
		{
			if (zoom != this)
			{
				zoom.Clickable = active;
			}
			if (active)
			{
				zoom.circularText.EnableMouseOver();
			}
			else
			{
				zoom.circularText.DisableMouseOver();
			}
		}
		missionListClick.Clickable = active;
		planetGUI.ButtonsClickable = active;
		planetGUI.ShowIbm = active;
		globe.SendMessage(active ? "StartMovement" : "StopMovement");
	}
}
