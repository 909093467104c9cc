using UnityEngine;

public class GameObjectTooltip : MonoBehaviour
{
 

	public string text;
	
	private Texture tooltipTexture;
	private GUIStyle style;
	private MapNavigation map;
	
	private bool showTooltip = false;
		
	/// <summary>
	/// Needs a HUDScript and a MapNavigation in the scene; Start throws if either is missing.
	/// </summary>
	private void Start()
	{
		HUDScript hud = (HUDScript)FindObjectOfType(typeof(HUDScript));
		tooltipTexture = hud.tooltipTexture;
		style = hud.style;
		
		map = (MapNavigation)FindObjectOfType(typeof(MapNavigation));
	}
	
	private void OnMouseEnter()
	{
		// No tooltip while the cursor is over the map viewport.
		if (!map.InMapViewport (Input.mousePosition))
		{
			showTooltip = true;
		}
	}
	
	private void OnMouseExit()
	{
		showTooltip = false;
	}
	
	private void OnGUI()
	{
		Vector3 translation = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		// Scales a 1024x768 layout to the real screen, so GUI coordinates stay in reference units.
		Vector3 scale = new Vector3(Screen.width /1024f, Screen.height /768f, 1f);
		GUI.matrix = Matrix4x4.TRS(translation, rotation, scale); 
		
		if (showTooltip)
		{
			// Puts the tooltip to the left of the cursor, with the mouse scaled to reference units and
			// y flipped, because Input.mousePosition starts at the bottom and GUI coordinates start
			// at the top.
			Rect iconRect = new Rect(Input.mousePosition.x * 1024f / Screen.width - tooltipTexture.width, 768 - Input.mousePosition.y * 768f / Screen.height, tooltipTexture.width, tooltipTexture.height);
			GUI.Label(iconRect, tooltipTexture, style);
			
			GUI.contentColor = Color.black;
			style.alignment = TextAnchor.MiddleCenter;
			GUI.Label(iconRect, text, style);
		}

	}

}
