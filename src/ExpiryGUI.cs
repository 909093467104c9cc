/*
 * Draws the expiry screen. It shows a centred notice, a button that opens the download page and a
 * Close button that quits. The logos sit near the top and the powered-by texture is centred near
 * the bottom.
 */
using UnityEngine;

public class ExpiryGUI : MonoBehaviour
{
	public Texture poweredByTexture;
	public Texture ibmLogoTexture;
	public Texture g2g3Texture;
	
	private string url = "http://velveren.info";
	private string page = "http://velveren.info/ibmvsim/play.php";
	
	void OnGUI() {
		
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.black;
		style.alignment = TextAnchor.MiddleCenter;
		style.wordWrap = true;

		Rect rect = new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 200, 100);
		GUI.Label(rect, "This application has expired. Please visit " + url + " to download the latest version", style);
		
		// Each button is 165 wide; the two sit 5 pixels either side of the centre, spanning from
		// 170 left to 170 right of it.
		Rect visitRect = new Rect(Screen.width / 2 - 170, Screen.height / 2 + 125, 165, 25);
		if (GUI.Button(visitRect, "Visit " + url)) {
			Application.OpenURL( page );
		}

		Rect closeRect = new Rect(Screen.width / 2 + 5, Screen.height / 2 + 125, 165, 25);
		if (GUI.Button(closeRect, "Close")) {
			Application.Quit();
		}

		// Shade/Shadow texture
		Rect backShadeRect = new Rect(Screen.width/2 - (g2g3Texture.width + 10), 75 - g2g3Texture.height/2, g2g3Texture.width, g2g3Texture.height);
		GUI.Label(backShadeRect, g2g3Texture, new GUIStyle());
		// Drawn at half size, so offsetting by a quarter of its height centres it on y 75, like
		// the shade texture beside it.
		Rect logoRect = new Rect(Screen.width/2 + 10, 75 - ibmLogoTexture.height/4, ibmLogoTexture.width/2, ibmLogoTexture.height/2);
		GUI.Label(logoRect, ibmLogoTexture, new GUIStyle());
		Rect poweredRect = new Rect(Screen.width/2 - poweredByTexture.width/2, Screen.height - (poweredByTexture.height + 50), poweredByTexture.width, poweredByTexture.height);
		GUI.Label(poweredRect, poweredByTexture, new GUIStyle());
	}
	
	
}
