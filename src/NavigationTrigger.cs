/*
 * When the player enters this trigger, it shows a centered text label and spawns a pointer in the
 * chosen color that hovers in front of the player and aims at this trigger. Leaving the trigger
 * hides the label and destroys the pointer. Enabling or disabling the component shows or hides any
 * existing pointer.
 */
using UnityEngine;

public class NavigationTrigger : MonoBehaviour 
{
	public Transform pointerPrefab;
	
	public string displayText;
	public Color color;
	public Font font;
	
	private bool showDirection;
	
	private Transform player;
	private Transform pointerInstance;
	
	private GUIStyle displayStyle;
	
	// Use this for initialization
	void Start () 
	{
		player = GameObject.FindWithTag("Player").transform;
		
		displayStyle = new GUIStyle();
		displayStyle.alignment = TextAnchor.MiddleCenter;
		displayStyle.wordWrap = true;
		displayStyle.font = font;
		displayStyle.normal.textColor = color;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Entries within two seconds of a level load, or while the pathfinder reports a trail, are
		// ignored.
		if(collider.tag == "Player" && Time.timeSinceLevelLoad > 2 && !ContentTrailPathFinder.Instance.OnATrail)
		{
			showDirection = true;
			
			// Create a direction pointer
			pointerInstance = (Transform)Instantiate(pointerPrefab);
			foreach(Transform child in pointerInstance)
			{
				if(child.renderer)
				{
					child.renderer.material.color = color;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.tag == "Player")
		{
			showDirection = false;

			Destroy(gameObject.GetComponent<LineRenderer>());
			if(pointerInstance)
			{
				Destroy(pointerInstance.gameObject);
			}
		}
	}
	
	void OnGUI()
	{
		if(showDirection && GUIManager.Instance.CurrentView == GameView.ExploreView)
		{
			Vector3 position = Vector3.zero;
			Quaternion rotation = Quaternion.identity;
			Vector3 scale = new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1);
			GUI.matrix = Matrix4x4.TRS(position, rotation, scale);
			
			// A 400x200 box at (312, 284) is centered on the 1024x768 virtual screen: 312 + 200 =
			// 512, 284 + 100 = 384.
			Rect labelRect = new Rect(312, 284, 400, 200);
			GUI.Label(labelRect, displayText, displayStyle);
		}
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if(showDirection && pointerInstance)
		{
			// The pointer is placed half a unit up and 1.2 units ahead of the player, then turned
			// to face this trigger.
			pointerInstance.position = player.position + Vector3.up * 0.5f + player.forward * 1.2f;
			Vector3 target = transform.position;
			pointerInstance.LookAt(target);
		}
	}
	
	private void OnEnable()
	{
		if(pointerInstance)
		{
			pointerInstance.gameObject.SetActiveRecursively(true);
		}
	}
	
	private void OnDisable()
	{
		if(pointerInstance)
		{
			pointerInstance.gameObject.SetActiveRecursively(false);
		}
	}
}
