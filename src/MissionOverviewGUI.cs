/*
 * Shows a centred mission briefing panel with the text asset and Start Mission and Cancel buttons.
 * Start Mission switches to a loading view and runs LoadLevel, which stops every ClickZoom in the
 * scene from responding. On web player builds it then waits until the named level has streamed,
 * showing progress, and then loads the level. Cancel asks the ClickZoom on the same object to
 * zoom.
 */
using UnityEngine;
using System.Collections;

public class MissionOverviewGUI : MonoBehaviour
{
	public Texture briefingBackground;
	public string levelName;
	public TextAsset missionBriefing;
	public Vector2 borderWidthHeight;
	
	private bool loading;
	
	private void OnGUI() {
		#region Make our continue button scaled relative to the current resolution.
		Vector3 pos = Vector3.zero;
		Quaternion q = Quaternion.identity;
		Vector3 scale = new Vector3(Screen.width / 1024f, Screen.height / 768f, 1);
		GUI.matrix = Matrix4x4.TRS(pos, q, scale);
		#endregion
		
		// The background is centred on 512,384 of the 1024 by 768 virtual space.
		Rect briefingRect = new Rect (512 - (briefingBackground.width/2), (384 - (briefingBackground.height/2)), briefingBackground.width, briefingBackground.height);
		GUI.Label (briefingRect, briefingBackground);
		
		// The area is inset by half the border on each side; for example, a 400-wide texture with
		// a border x of 40 starts 20 in and is 360 wide.
		Rect briefingAreaRect = new Rect (512 - (briefingBackground.width/2) + borderWidthHeight.x/2, 384 - (briefingBackground.height/2) + borderWidthHeight.y/2, briefingBackground.width - borderWidthHeight.x, briefingBackground.height - borderWidthHeight.y);
			
		GUILayout.BeginArea (briefingAreaRect);

		if (loading) {
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Loading...");
			// Streaming progress exists only on web player platforms.
			if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
				GUILayout.Label(Formatter.FormatPercentage(Application.GetStreamProgressForLevel(levelName)));
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		}
		else
		{
			GUILayout.FlexibleSpace();
			GUILayout.Label (missionBriefing.text);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button ("Start Mission")) {
				// Because loading is set, later frames draw the loading view, so the button cannot
				// be pressed twice.
				loading = true;
				GUIAudio.Instance.PlayButtonClick();
				StartCoroutine (LoadLevel());
			}
			
			if (GUILayout.Button ("Cancel")) {
				GUIAudio.Instance.PlayButtonClick();
				ClickZoom clickZoom = (ClickZoom) GetComponent (typeof(ClickZoom));
				clickZoom.Zoom ();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		}

		GUILayout.EndArea();
	}
	
	IEnumerator LoadLevel() {
		
		// Disabling every ClickZoom prevents zooming while the level loads.
		ClickZoom[] clickZooms = (ClickZoom[]) FindObjectsOfType (typeof(ClickZoom));
		
		foreach (ClickZoom clickZoom in clickZooms) {
			clickZoom.Clickable = false;
		}

		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) {
			// yield return 0 waits one frame between checks.
			while (!Application.CanStreamedLevelBeLoaded(levelName)) {
				yield return 0;
			}
		}

		Application.LoadLevel (levelName);
	}
	
		
}
