/*
 * Shows a splash screen of three textures and quits three seconds after start. The g2g3 texture
 * ends 10 pixels left of centre and the logo is drawn at half size from 10 pixels right of it,
 * both centred vertically. The powered-by texture sits centred with its bottom 50 pixels above the
 * screen's edge.
 */
using UnityEngine;
using System.Collections;

public class CloseSplash : MonoBehaviour
{
	public Texture poweredByTexture;
	public Texture ibmLogoTexture;
	public Texture g2g3Texture;
	
	void Start() {                    
        StartCoroutine(DelayedShutdown());
    }
	
	void OnGUI() {		
		Rect backShadeRect = new Rect(Screen.width/2 - (g2g3Texture.width + 10), Screen.height/2 - g2g3Texture.height/2, g2g3Texture.width, g2g3Texture.height);
		GUI.Label(backShadeRect, g2g3Texture, new GUIStyle());
		Rect logoRect = new Rect(Screen.width/2 + 10, Screen.height/2 - ibmLogoTexture.height/4, ibmLogoTexture.width/2, ibmLogoTexture.height/2);
		GUI.Label(logoRect, ibmLogoTexture, new GUIStyle());
		Rect poweredRect = new Rect(Screen.width/2 - poweredByTexture.width/2, Screen.height - (poweredByTexture.height + 50), poweredByTexture.width, poweredByTexture.height);
		GUI.Label(poweredRect, poweredByTexture, new GUIStyle());

	}
	
	IEnumerator DelayedShutdown() {
		yield return new WaitForSeconds(3);
		
		Application.Quit();
	}
}
