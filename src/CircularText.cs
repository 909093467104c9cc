/*
 * Builds a ring of text meshes around this object at start, one per character of text, parented so
 * the ring follows the object. Hovering shows the highlight object and a tooltip with the whole
 * text unless DisableMouseOver has switched hover off. ToggleText flips each letter on or off and
 * needs Start to have filled the letters array first.
 */
using UnityEngine;

public class CircularText : MonoBehaviour
{
	public TextMesh letter;
	public Transform highlight;
	public Texture tooltipBackground;
	
	public string text = "Cloud Computing Mission";
	public float angle = 0.3f;
	public float radius = 3;
	
	private GameObject[] letters;
	private bool showTooltip;
	
	private bool mouseOverActive = true;
	
	void Start() {
		int i = 0;
		
		letters = new GameObject[text.Length];
		
		// Temporarily set rotation to identity to get the text right
		Quaternion rotation = transform.rotation;
		// With rotation at identity, the world offsets computed below equal local offsets, so
		// restoring the rotation afterwards turns the whole ring with its parent.
		transform.rotation = Quaternion.identity;

		foreach(char c in text.ToCharArray()) {
			// Letter i sits angle*i radians round a circle in the horizontal plane; with angle 0.3
			// and radius 3, letter 2 is at 0.6 radians, about (2.48, 0, 1.69) from the centre.
			Vector3 pos = new Vector3(Mathf.Cos(angle*i), 0, Mathf.Sin(angle*i)) * radius;					
			pos += transform.position;
			
			GameObject newLetter = ((TextMesh) Instantiate(letter, pos, Quaternion.identity)).gameObject;
			newLetter.GetComponent<TextMesh>().text = c.ToString();

			newLetter.renderer.material.color = Color.red;
			
			newLetter.transform.parent = transform;			
			newLetter.transform.LookAt(transform);
			letters[i++] = newLetter;
		}
		
		// Set the rotation back again
		transform.rotation = rotation;
	}
	
	void OnMouseEnter() {
		if (mouseOverActive && highlight) {
			highlight.gameObject.active = true;
			showTooltip = true;
		}
	}
	
	void OnMouseExit() {
		if (mouseOverActive && highlight) {
			highlight.gameObject.active = false;
		}
		// Cleared even when hover is disabled, so a tooltip shown earlier cannot stay up.
		showTooltip = false;
	}

	public void EnableMouseOver() {
		mouseOverActive = true;
	}
	
	public void ToggleText() {
		foreach (GameObject letter in letters) {
			letter.active = !letter.active;
		}
	}
	
	public void DisableMouseOver() {
		mouseOverActive = false;
	}
	
	void OnGUI() {		
		Vector3 position = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		
		GUIStyle tooltipStyle;
		
		
		
		Vector3 scale = new Vector3(Screen.width/1024f, Screen.height/768f, 1);
		GUI.matrix = Matrix4x4.TRS(position, rotation, scale);
		
		if (showTooltip) {
			tooltipStyle = new GUIStyle();
			tooltipStyle.normal.textColor = Color.black;
			tooltipStyle.alignment = TextAnchor.MiddleCenter;
			// The mouse is scaled to the 1024 by 768 reference size, and as input y counts up from
			// the bottom while GUI y counts down, the flip uses the 768 reference height.
			Rect tooltipRect = new Rect( Input.mousePosition.x * 1024f / Screen.width + 50, 768 - Input.mousePosition.y * 768f / Screen.height, tooltipBackground.width * 0.75f, tooltipBackground.height * 0.75f);
			GUILayout.BeginArea(tooltipRect, tooltipBackground);
			GUILayout.FlexibleSpace();
			GUILayout.Label(text, tooltipStyle);
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
		
	}
}
