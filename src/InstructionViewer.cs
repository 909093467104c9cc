/*
 * Clicking this object opens the instructions view, then plays a click, disables the component and
 * destroys the flashing highlight cube. Clicks are ignored while the instructions or begin-round
 * view is already shown, or when the mouse lies inside the map viewport.
 */
using UnityEngine;
using System.Collections;

public class InstructionViewer : MonoBehaviour {
	
	private float flashTime = 0.66f;
	private Color flashColor = new Color(0,1,0,0.5f);
	private GameObject flash;
	private MapNavigation map;
	
	//Use this for initialization
	void Start () {
		map = (MapNavigation)FindObjectOfType(typeof(MapNavigation));
	}	
	
	void OnMouseDown(){
		//Don't show them the isntructions again if they are on the grid and instructions arn't visible already
		if (GUIManager.Instance && 
			GUIManager.Instance.CurrentView != GameView.InstructionsView &&
			GUIManager.Instance.CurrentView != GameView.BeginRound &&
			!map.InMapViewport(Input.mousePosition) ) 
		{
			GUIManager.Instance.ChangeView(GameView.InstructionsView);
			GUIAudio.Instance.PlayButtonClick();
			enabled = false;
			StopCoroutine("Flash");
			Destroy(flash);
		}
	}
	
	/// <summary>
	/// The inner loop never ends, so one translucent cube is built and its active flag flips every
	/// 0.66 seconds until the coroutine is stopped by name.
	/// </summary>
	public IEnumerator Flash () {
		while (true) {
			flash = GameObject.CreatePrimitive(PrimitiveType.Cube);
			flash.transform.position = gameObject.transform.position;
			flash.transform.rotation = gameObject.transform.rotation;
			flash.renderer.material.color = flashColor;
			flash.transform.localScale = new Vector3(renderer.bounds.size.x, renderer.bounds.size.y, renderer.bounds.size.z);
			flash.transform.Translate(0.15f, 0f, 0f);
			flash.renderer.material.shader = Shader.Find ("TransparentUnlit");
			// The cube goes on Ignore Raycast so it does not catch the mouse clicks this object
			// needs.
			flash.layer = LayerMask.NameToLayer("Ignore Raycast");
			while (true) {							
				flash.gameObject.active = !flash.gameObject.active;
				yield return new WaitForSeconds(flashTime);
			}							
		}
	}	
}
